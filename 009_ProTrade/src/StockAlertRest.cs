/*
 * Sends alert requests to the server and turns the replies into models or result strings for the
 * caller. Each public method builds a JSON request, adds session identifiers read from
 * RestClient.Instance, and encrypts it with Crypto.prepareParameters using the session's
 * sUserToken. It then posts the result through NetworkManager.GetData and handles the reply in a
 * matching private handler. Handlers first require the outer "status" to be 1 and then look at the
 * inner "stat". Every outcome reaches the caller through Device.BeginInvokeOnMainThread, so
 * callbacks run on the UI thread. After a successful create, modify or cancel, the handler calls
 * GetAlertHistory(null), which silently refills the shared history list.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class StockAlertRest : IStockAlertService
    {
        /// <summary>
        /// One Crypto instance per service object, reused for every request it encrypts.
        /// </summary>
        Crypto Crypto;
        internal const string IndexSource = "indxalrt";

        /// <summary>
        /// Created once and handed to every history callback. Later responses clear and refill this
        /// same instance, so a view bound to it updates in place rather than receiving a new list.
        /// </summary>
        ObservableCollection<AlertHistoryModel> AlertHistoryList;
        /// <summary>
        /// Not created in the constructor. It stays null until an index response succeeds and is
        /// replaced by a new collection on each success.
        /// </summary>
        ObservableCollection<IndexModel> AlertIndexList;
        ObservableCollection<OpenOrderModel> OpenOrderList;

        /// <summary>
        /// Maps the labels shown to the user to the short codes the server expects, with the codes
        /// kept as they stand. The dictionary is static, so every instance shares it.
        /// </summary>
        public static Dictionary<string, string> SourceDict = new Dictionary<string,string>{
            {"Security Last trade Price","SLTP"},
            {"Total Traded Volume for the day", "TTVOLFD"},
            {"Total traded value for the day", "TTVALFD"},
            {"Security Volume weighted Avg price", "SVWAP"}
        }; 

        public static string[] TergetIdArray = new string[]{"cancelled","modified","complete"};

        /// <summary>
        /// Creates the collections that are reused across calls. AlertIndexList is left null here.
        /// </summary>
        public StockAlertRest()
        {
            Crypto = new Crypto();
            AlertHistoryList = new ObservableCollection<AlertHistoryModel>();
            OpenOrderList = new ObservableCollection<OpenOrderModel>();
        }


        /// <summary>
        /// The array is serialized to text and stored as the string value of "exarry", so the
        /// server receives JSON text inside a string field, not a nested array. For example, an
        /// array holding "A" becomes {"exarry":"[\n  \"A\"\n]"}, because JArray.ToString indents by
        /// default.
        /// </summary>
        public void GetAlertIndex(JArray dataArray, Action<ObservableCollection<IndexModel>, int, string> responseCallback)
        {
            JObject jObj = new JObject();
            jObj.Add("exarry", dataArray.ToString());
            Log.print(jObj.ToString());
            // The token is read on every call, so whatever session token is current at call time
            // encrypts the request.
            string crypt = Crypto.prepareParameters(jObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.AlertIndex, crypt, (object o) =>
            {
                indExcResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Has three outcomes. A status other than 1 passes the server's error_message on. Stat
        /// "Ok" with a non-empty IndexDetail delivers the list with "success". Everything else
        /// delivers null with "Error", including stat "Ok" with an empty IndexDetail.
        /// </summary>
        void indExcResponse(object response, Action<ObservableCollection<IndexModel>, int, string> responseCallback)
        {
            JObject Response = (JObject)response;
            int statusCode = Convert.ToInt32(Response["status"].ToString());

            if (statusCode != 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, statusCode, Response["error_message"].ToString());
                });
                return;
            }

            JObject dataObj = (JObject)Response["data"];
            if (dataObj["stat"].ToString() == "Ok")
            {
                JArray jArray = (JArray)dataObj["IndexDetail"];
                // ToObject deserializes into a new collection, so earlier callers keep the old
                // list and are not updated.
                AlertIndexList = (jArray).ToObject<ObservableCollection<IndexModel>>();
                if (AlertIndexList.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        responseCallback(AlertIndexList, statusCode, "success");
                    });
                    return;
                }
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(null, statusCode, "Error");
            });
        }


        /// <summary>
        /// Adds UserID and AccountID to the caller's own object before sending. JObject.Add throws
        /// if a key already exists, so each call needs an object that does not yet hold those keys,
        /// and the same object cannot be sent twice.
        /// </summary>
        public void CreateSecTradeAlert(JObject sendJson, Action<string, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());

            sendJson.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            Log.print(sendJson.ToString());
            string crypt = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SecTradeAlert, crypt, (object o) =>
            {
                secTradeResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// On success the Result string goes to the callback, and the history is then refreshed
        /// with no callback attached. Failures report null, carrying error_message when status is
        /// not 1 and "error" when stat is not "Ok".
        /// </summary>
        void secTradeResponse(object response, Action<string, int, string> responseCallback)
        {
            JObject Response = (JObject)response;
            int statusCode = Convert.ToInt32(Response["status"].ToString());

            if (statusCode != 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, statusCode, Response["error_message"].ToString());
                });
                return;
            }

            JObject dataObject = (JObject)Response["data"];
            if (dataObject["stat"].ToString() == "Ok")
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    string successString = (dataObject["Result"].ToString());
                    responseCallback(successString, statusCode, "success");
                    // Passing null is allowed because AlertHistoryResponse checks the callback
                    // before calling it. This refresh only updates AlertHistoryList.
                    GetAlertHistory(null);
                });
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(null, statusCode, "error");
            });
        }

        /// <summary>
        /// The exchange is passed through as given. The product alias comes from the user
        /// parameters, and GetUserParameter must return non-null because ToString is called on it.
        /// </summary>
        public void GetOpenOrders(string exchange, Action<ObservableCollection<OpenOrderModel>, int, string> responseCallback)
        {
            JObject jObj = new JObject();

            jObj.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            jObj.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            jObj.Add(Keys.Exchange , exchange);
            jObj.Add(Keys.S_Prdt_Ali, RestClient.Instance.UserParameter.GetUserParameter(Keys.S_Prdt_Ali).ToString());

            string crypt = Crypto.prepareParameters(jObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.OpenOrders, crypt, (object o) =>
            {
                openOrdersResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Success requires "data" to be a JArray. A JObject or any other shape ends with null and
        /// "Error", even though status was 1.
        /// </summary>
        void openOrdersResponse(object response, Action<ObservableCollection<OpenOrderModel>, int, string> responseCallback)
        {
            JObject Response = (JObject)response;
            int statusCode = Convert.ToInt32(Response["status"].ToString());

            if (statusCode != 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, statusCode, Response["error_message"].ToString());
                });
                return;
            }

            JToken DataToken = Response["data"];

            if (DataToken is JArray)
            {
                // Clearing happens before stat is checked, so orders from an earlier call never
                // survive into this result.
                OpenOrderList.Clear();
                var array = (JArray)DataToken;
                if (array != null)
                {
                    // The first element's stat decides for the whole array. For example,
                    // [{"stat":"Not_Ok"}] clears the list, adds nothing, and still reports the
                    // empty list with "success". A first element with no stat key is treated as
                    // order data.
                    JObject obja = (JObject)array.First;
                    string stat = obja == null ? null : (string)obja["stat"];
                    if (stat == null || stat != "Not_Ok")
                    {
                        int count = array.Count;
                        if (count > 0)
                        {
                            // Every element must carry all six keys. An absent key makes item[...]
                            // null, and the ToString call on it throws.
                            foreach (JObject item in array)
                            {
                                OpenOrderModel alertHistoryModel = new OpenOrderModel();
                                alertHistoryModel.Status = item["Status"].ToString();
                                alertHistoryModel.Trsym = item["Trsym"].ToString();
                                alertHistoryModel.Exchange = item["Exchange"].ToString();
                                alertHistoryModel.ExchSeg = item["ExchSeg"].ToString();
                                alertHistoryModel.Symbol = item["Symbol"].ToString();
                                alertHistoryModel.Nstordno = item["Nstordno"].ToString();
                                OpenOrderList.Add(alertHistoryModel);
                            }
                        }
                    }
                }
                // Delivers the shared OpenOrderList instance, which the next response will clear
                // and refill.
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(OpenOrderList, statusCode, "success");
                });
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(null, statusCode, "Error");
            });
        }

        /// <summary>
        /// Works like CreateSecTradeAlert, with the same rule about adding keys to the caller's
        /// object, but posts to PerTradeAlert.
        /// </summary>
        public void CreateOrderTradeAlert(JObject sendJson, Action<string, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            string crypt = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.PerTradeAlert, crypt, (object o) =>
            {
                OrderAlertResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Same outcomes as secTradeResponse: the Result string on success followed by a silent
        /// history refresh, and null with "error" or error_message otherwise.
        /// </summary>
        void OrderAlertResponse(object response, Action<string, int, string> responseCallback)
        {
            JObject Response = (JObject)response;
            int statusCode = Convert.ToInt32(Response["status"].ToString());

            if (statusCode != 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, statusCode, Response["error_message"].ToString());
                });
                return;
            }

            JObject dataObject = (JObject)Response["data"];
            if (dataObject["stat"].ToString() == "Ok")
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    string successString = (dataObject["Result"].ToString());
                    responseCallback(successString, statusCode, "success");
                    GetAlertHistory(null);
                });
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(null, statusCode, "error");
            });
        }

        /// <summary>
        /// The callback may be null, which is how the create, modify and cancel handlers refresh
        /// the list without notifying anyone. The user id goes under the literal key "uid".
        /// </summary>
        public void GetAlertHistory(Action<ObservableCollection<AlertHistoryModel>, int, string> responseCallback)
        {
            JObject jObj = new JObject();
            jObj.Add("uid", RestClient.Instance.LoginParameter.getUserId());
            jObj.Add(Keys.S_Prdt_Ali, RestClient.Instance.UserParameter.GetUserParameter(Keys.S_Prdt_Ali).ToString());
            Log.print(jObj.ToString());
            string crypt = Crypto.prepareParameters(jObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.AlertHistory, crypt, (object o) =>
            {
                AlertHistoryResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// A status other than 1 gives null with "error". When the first element's stat is
        /// "Not_Ok", the list is cleared only if Emsg is exactly "No Data". Any other error keeps
        /// the previous entries, which the callback receives with "error". Otherwise the list is
        /// rebuilt from every element.
        /// </summary>
        void AlertHistoryResponse(object jObj, Action<ObservableCollection<AlertHistoryModel>, int, string> responseCallback)
        {
            JObject Response = (JObject)jObj;
            int ResponseCode = Convert.ToInt32(Response["status"].ToString());

            if (ResponseCode != 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (responseCallback != null)
                    {
                        responseCallback(null, ResponseCode, "error");
                    }
                });
                return;
            }

            JArray arr = (JArray)Response["data"];
            JObject obj = (JObject)arr.First;

            // Only the first element is checked, so a single "Not_Ok" at the front rejects the
            // whole response.
            if (obj != null && obj["stat"].ToString() == "Not_Ok")
            {
                if (obj["Emsg"].ToString() == "No Data")
                {
                    AlertHistoryList.Clear();
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (responseCallback != null)
                    {
                        responseCallback(AlertHistoryList, ResponseCode, "error");
                    }
                });
                return;
            }

            if (arr != null)
            {
                JArray array = (arr as JArray);

                if (array.Count > 0)
                {
                    // Clearing comes just before the refill, so the bound list is briefly empty
                    // and then grows one entry at a time on the calling thread.
                    AlertHistoryList.Clear();
                    foreach (JObject order in array.Children<JObject>())
                    {
                        AlertHistoryModel alertHistoryModel = new AlertHistoryModel();
                        alertHistoryModel.Source = order["Source"].ToString();
                        alertHistoryModel.Operation = order["Operation"].ToString();
                        alertHistoryModel.Exchange = order["Exchange"].ToString();
                        alertHistoryModel.ExchSeg = order["ExchSeg"].ToString();
                        alertHistoryModel.Symbol = order["Symbol"].ToString();
                        // Assigning Senton runs the icon color lookup, which reads
                        // Application.Current resources on this thread.
                        alertHistoryModel.Senton = order["Senton"].ToString();
                        alertHistoryModel.Target = order["Target"].ToString();
                        alertHistoryModel.Field = order["Field"].ToString();
                        alertHistoryModel.ATMNumbr = order["ATMNumbr"].ToString();
                        alertHistoryModel.Nordno = order["Nordno"].ToString();
                        alertHistoryModel.Comment = order["Comment"].ToString();
                        alertHistoryModel.Tsym = order["Tsym"].ToString();
                        alertHistoryModel.Stat = order["stat"].ToString();
                        AlertHistoryList.Add(alertHistoryModel);
                        // Each element is logged after it is added.
                        Log.print(order.ToString());
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (responseCallback != null)
                    {
                        responseCallback(AlertHistoryList, ResponseCode, "success");
                    }
                });
            }           
        }

        /// <summary>
        /// Also sends the product alias. Like the create methods, it adds these keys to the
        /// caller's object, so the same rule against existing keys applies. Both modify methods
        /// share ModifyAlertResponse.
        /// </summary>
        public void ModifyPerTradeAlert(JObject sendJson, Action<string, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            sendJson.Add(Keys.S_Prdt_Ali, RestClient.Instance.UserParameter.GetUserParameter(Keys.S_Prdt_Ali).ToString());
          
            string crypt = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ModifyPerTradeAlert, crypt, (object o) =>
            {
                ModifyAlertResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Differs from ModifyPerTradeAlert only in logging the request and posting to
        /// ModifySecTradeAlert.
        /// </summary>
        public void ModifySecTradeAlert(JObject sendJson, Action<string, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            sendJson.Add(Keys.S_Prdt_Ali, RestClient.Instance.UserParameter.GetUserParameter(Keys.S_Prdt_Ali).ToString());
            Log.print(sendJson.ToString());
            string crypt = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ModifySecTradeAlert, crypt, (object o) =>
            {
                ModifyAlertResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Same outcomes as the create handlers: the Result string and a silent history refresh on
        /// success, otherwise null with "error" or error_message.
        /// </summary>
        void ModifyAlertResponse(object response, Action<string, int, string> responseCallback)
        {
            JObject Response = (JObject)response;
            int statusCode = Convert.ToInt32(Response["status"].ToString());

            if (statusCode != 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, statusCode, Response["error_message"].ToString());
                });
                return;
            }

            JObject dataObject = (JObject)Response["data"];
            if (dataObject["stat"].ToString() == "Ok")
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    string successString = (dataObject["Result"].ToString());
                    responseCallback(successString, statusCode, "success");
                    GetAlertHistory(null);
                });
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(null, statusCode, "error");
            });
        }

        /// <summary>
        /// Sends only AlertId. No user or account id is added, and the session is carried by the
        /// encryption token alone.
        /// </summary>
        public void CancelAlert(string alertId, Action<string, int, string> responseCallback)
        {
            JObject jObj = new JObject();
            jObj.Add("AlertId", alertId);

            string crypt = Crypto.prepareParameters(jObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.CancelAlert, crypt, (object o) =>
            {
                CancelAlertResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// The Result string is read before the work moves to the main thread, unlike the create
        /// handlers, which read it inside the lambda.
        /// </summary>
        void CancelAlertResponse(object response, Action<string, int, string> responseCallback)
        {
            JObject Response = (JObject)response;

            int statusCode = Convert.ToInt32(Response["status"].ToString());

            if (statusCode != 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, statusCode, Response["error_message"].ToString());
                });
                return;
            }

            JObject dataObject = (JObject)Response["data"];
            if (dataObject["stat"].ToString() == "Ok")
            {
                string successString = (dataObject["Result"].ToString());
                
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(successString, statusCode, "success");
                    GetAlertHistory(null);
                });
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                // When stat is not "Ok", the message comes from an Emsg key in the data object
                // if one exists, and otherwise this fixed text is used.
                string message = "Error, try again.";
                if (dataObject["Emsg"] != null)
                {
                     message = (dataObject["Emsg"].ToString());
                }
                responseCallback(null, statusCode, message);
            });
        }

        /// <summary>
        /// Sends the caller's object unchanged, with no user or account id added.
        /// </summary>
        public void CreateScripSearchAlert(JObject sendJson, Action<ObservableCollection<ScripListBean>, int, string> responseCallback)
        {
            Log.print(sendJson.ToString());
            string crypt = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ScriptSearchAlert, crypt, (object o)=>
            {
                ScriptSearchAlertResponse(o, responseCallback);
            });
        }

        /// <summary>
        /// Does not read the outer "status". It checks "stat" and "ScripList" at the top level of
        /// the reply. The codes 200 and 404 passed to the callback are set here, not taken from the
        /// server.
        /// </summary>
        void ScriptSearchAlertResponse(object data, Action<ObservableCollection<ScripListBean>, int, string> responseCallback)
        {
            Log.print(" ScriptSearchAlertResponse ");
            JObject Response  = (JObject)data;
            if(Response["stat"].ToString() == "Ok")
            {
                JArray arr = (JArray) Response["ScripList"];
                 // A new collection is built for every search, so results are never shared between
                 // calls.
                 ObservableCollection<ScripListBean> ScripList = new ObservableCollection<ScripListBean>();
                foreach (JObject item in arr.Children<JObject>())
                {
                    ScripListBean scripListBean = new ScripListBean();
                    // The explicit JToken conversion needs DecPrec to hold a value convertible to
                    // int, and it throws if the key is absent.
                    scripListBean.DecPrec = (int)(item["DecPrec"]);
                    scripListBean.Token = item["Token"].ToString();
                    scripListBean.TradSymbol = item["TradSymbol"].ToString();
                    ScripList.Add(scripListBean);
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(ScripList, 200, "success");
                });
            }
            else{
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The failure path needs an Emsg key, since ToString is called on it directly.
                    responseCallback(null, 404, Response["Emsg"].ToString());
                });
            }
        }
    }


    /// <summary>
    /// Funds-limit figures kept as strings exactly as received. Only
    /// MarginAvailableForFundWithdrawal is numeric.
    /// </summary>
    public class LimitModel
    {
        public string PayoutAmt { get; set; }
        public string StockValuation { get; set; }
        public string DirectCollVal { get; set; }
        public string Netcashavailable { get; set; }
        public string OpeningBalance { get; set; }
        public string IPOAmount { get; set; }
        public string Utilizedamount { get; set; }
        public string PayinAmt { get; set; }
        public string BookedPNL { get; set; }
        public string UnbookedPNL { get; set; }
        public string Adhoc { get; set; }
        public string AdhocMargin { get; set; }
        public string NotionalCash { get; set; }
        public string Segment { get; set; }
        public string LienFunds { get; set; }
        public string CreditForDematSell { get; set; }
        public string FinanceLimit { get; set; }
        public string CashMargin { get; set; }
        public string NonCashMargin { get; set; }
        public string MarginAvailableForUnlienFo { get; set; }
        public string MarginAvaolableForUnlienCash { get; set; }
        /// <summary>
        /// Nullable, so an absent or null value stays null instead of becoming 0.
        /// </summary>
        public double? MarginAvailableForFundWithdrawal { get; set; }
    }
}
