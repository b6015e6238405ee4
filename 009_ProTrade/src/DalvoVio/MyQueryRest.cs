/*
 * REST calls behind the query page: fetching query categories with their sub-queries, fetching the
 * account profile, and submitting a query. Each request either builds a JSON body from the
 * logged-in ids or takes one from the caller, and sends it through NetworkManager. The raw reply
 * then goes to a parser that reports back through the caller's callback. The two
 * GetMyQueryResponse overloads differ only in callback type, and that type is how each request's
 * lambda picks its parser. MyQueryModel and SubQueryModel are the shapes filled from the category
 * reply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace DalvoVio
{
    /// <summary>
    /// One query category as filled by the category parser: Query holds the category name and
    /// QueryData its sub-query rows.
    /// </summary>
    public class MyQueryModel
    {
       
            public String Query { get; set; }
            /// <summary>
            /// Initialized inline so the parser can add rows directly; a category with an empty
            /// array keeps an empty list.
            /// </summary>
            public List<SubQueryModel> QueryData = new List<SubQueryModel>();
            public String  Message { get; set; }
            public int Code { get; set; }

    }

    class MyQueryRest : IMyQueryService
    {
        /// <summary>
        /// Used here only to combine the profile request with the session token.
        /// </summary>
        Crypto Crypto = new Crypto();
        public void GetMyQuery(Action<ObservableCollection<MyQueryModel>, int, string> myQueryResponseCallback)
        {

            var obj = new JObject();
            obj.Add("accountid", RestClient.Instance.UserParameter.getAccountId());
            obj.Add("userid", RestClient.Instance.LoginParameter.getUserId());

            NetworkManager.PostDalvovioPlusAdminData(ServerUrl.GetMyQuery, obj.ToString(), true, o => { GetMyQueryResponse((object)o, myQueryResponseCallback); });
        }


        public void GetMyQueryResponse(object data, Action<ObservableCollection<MyQueryModel>, int, string> myQueryResponseCallback)
        {
            var respMsg = (JObject)data;
            // Created up front, so the callback receives an empty collection rather than null on
            // failure, unlike MailBoxRest.
            ObservableCollection<MyQueryModel> Data = new ObservableCollection<MyQueryModel>();
            // Casting the nullable ParseInt result throws InvalidOperationException if status is
            // not numeric.
            int response = (int)Utility.ParseInt(respMsg["status"].ToString());
            string message = respMsg["error_message"].ToString();
            if (response == 1)
            {

                var respData = (JObject)respMsg["data"];
                var code = Utility.ParseInt(respData["code"].ToString());
                // code stays int? here; a non-numeric code gives null, which is unequal to 200 and
                // falls to the error branch.
                if (code == 200)
                {
                    // An empty data object is treated as a failure and reported as -1 with the
                    // SOMETHING_WRONG text.
                    if (((JObject)respData["data"]).Count > 0)
                    {
                        // data is keyed by category name, with each value an array of sub-query
                        // objects. For example, {"A": [{...}, {...}]} yields one MyQueryModel with
                        // Query "A" and two SubQueryModel rows.
                        foreach (var json in (JObject)respData["data"])
                        {
                            JArray Values = (JArray)json.Value;

                            MyQueryModel myQuery = new MyQueryModel();

                            myQuery.Query = json.Key;
                            foreach (JObject jsonValues in Values)
                            {
                                
                                    SubQueryModel SubQuery = new SubQueryModel();
                                // Each of these keys must be present; for a missing one the
                                // indexer yields null and ToString throws.
                                SubQuery.Id = jsonValues["id"].ToString();                  
                                SubQuery.Category_id = jsonValues["category_id"].ToString();
                                SubQuery.Sub_query_type = jsonValues["sub_query_type"].ToString();                               
                                SubQuery.Query_resolution = jsonValues["query_resolution"].ToString();
                                SubQuery.File_name = jsonValues["file_name"].ToString();
                                myQuery.QueryData.Add(SubQuery);
                            }

                            Data.Add(myQuery);
                        }
                   }
                    else
                    {
                        response = -1;
                        message = L10n.Localize("SOMETHING_WRONG", "");
                    }
                }
                else
                {
                    response = -1;
                    message = L10n.Localize("ErrorMessage", "");
                }
               

            }
            else
            {
                response = -1;
            }

            myQueryResponseCallback.Invoke(Data, response, message);
        }

        public void GetUserDetails(Action<List<string>> response)
        {

            JObject json = new JObject();
            json.Add("acctId", RestClient.Instance.UserParameter.getAccountId());

            // The account JSON and the sUserToken value are combined by Crypto.prepareParameters
            // into the string sent with the GET.
            String postData = Crypto.prepareParameters(json.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
           
              NetworkManager.GetData(ServerUrl.UserAccount,postData, (obj) => { UserDetailResponse((object)obj, response); });

        }
        private void UserDetailResponse(object data, Action<List<string>> response)
        {
            var respMsg = (JObject)data;
            var userDetail = (JObject)respMsg["data"];
            List<string> profileData = new List<string>();
            // Each field falls back to "-" when absent or empty. The list order is what
            // ProfileResponse reads by index.
            profileData.Add(userDetail["accountId"] == null || userDetail["accountId"].ToString() == "" ? "-" : userDetail["accountId"].ToString());
            profileData.Add(userDetail["accountName"] == null || userDetail["accountName"].ToString() == "" ? "-" : userDetail["accountName"].ToString());
            profileData.Add(userDetail["cellAddr"] == null || userDetail["cellAddr"].ToString() == "" ? "-" : userDetail["cellAddr"].ToString());
            profileData.Add(userDetail["dpAccountNumber"] == null || userDetail["dpAccountNumber"].ToString() == "" ? "-" : userDetail["dpAccountNumber"].ToString());
            response.Invoke(profileData);
        }

       
        public void SendUserDetails(JObject UserDetail, Action<string, Int32> responseCallback)
        {

            // The Action<string, Int32> callback selects the second GetMyQueryResponse overload,
            // not the category parser.
            NetworkManager.PostDalvovioPlusAdminData(ServerUrl.SendMyQuery, UserDetail.ToString(), true, obj=> { GetMyQueryResponse((object)obj, responseCallback); });

        }
        public void GetMyQueryResponse(object data, Action<string,Int32> responseCallback)
        {
            var respMsg = (JObject)data;
            string message = respMsg["error_message"].ToString();
            // Unlike the category parser, status is read with Convert.ToInt32, which throws
            // FormatException on non-numeric text.
            int response = Convert.ToInt32(respMsg["status"].ToString());
            if (response == 1)
            {
                var respData = (JObject)respMsg["data"];
                var code = Utility.ParseInt(respData["code"].ToString()).Value;
                if (code == 200)
                {
                     MyQueryModel myQuery = new MyQueryModel();
                    myQuery.Code = Utility.ParseInt(respData["code"].ToString()).Value;
                    myQuery.Message = respData["data"].ToString();
                    
                }
                else
                {
                    response = -1;
                    message = L10n.Localize("ErrorMessage", "");
                }


            }
            
            // An outer status other than 1 arrives here unchanged, with the server's message. Only
            // a non-200 nested code is rewritten to -1.
            responseCallback.Invoke(message,response);


        }
    }


    /// <summary>
    /// One row of a category's array, with every value kept as a string.
    /// </summary>
    public class SubQueryModel
    {
        public string Id { get; set; }
        public string Category_id { get; set; }
        public string Sub_query_type { get; set; }
        public string Query_resolution { get; set; }
        public string File_name { get; set; }

    }

}
