/*
 * Research calls (recommendations) of one kind, read from the trading server for the dashboard's
 * recommendation tile. The request is prepared with the session token like the other post-login
 * calls; the reply's data holds one object per call.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public static class ZenberixResearchCallService
    {
        /// <summary>
        /// Reports the calls with 1 and "OK", or null with the server's status and message.
        /// </summary>
        public static void GetResearchCalls(string callType, Action<ObservableCollection<OmneResearchCallModel>, int, string> responseCallback)
        {
            JObject request = new JObject();
            request.Add("uid", RestClient.Instance.LoginParameter.getUserId());
            request.Add("type", callType);
            string body = new Crypto().prepareParameters(request.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.GetResearchCalls, body, o =>
            {
                JObject reply = (JObject)o;
                int status = Convert.ToInt32(reply["status"].ToString());
                JArray calls = reply["data"] as JArray;
                if (status != 1 || calls == null)
                {
                    responseCallback(null, status == 1 ? -1 : status, ((reply["data"] as JObject)?["Emsg"] ?? reply["error_message"])?.ToString());
                    return;
                }
                ObservableCollection<OmneResearchCallModel> list = new ObservableCollection<OmneResearchCallModel>();
                foreach (JObject call in calls)
                {
                    if ("Ok".Equals(call["stat"]?.ToString()))
                    {
                        list.Add(new OmneResearchCallModel { subject = call["subject"]?.ToString() ?? "", description = call["description"]?.ToString() ?? "" });
                    }
                }
                responseCallback(list, 1, "OK");
            });
        }
    }
}
