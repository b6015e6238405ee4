/*
 * Sends every order-related request to the trading server and turns the replies into models and
 * callbacks. Each request method builds a JObject, adds the logged-in user and account fields,
 * encrypts it with Crypto.prepareParameters using the session token, and posts it through
 * NetworkManager.GetData. Each reply goes to a matching Process handler. The handler unwraps the
 * common envelope and calls back with the data, a code (1 success, -1 failure) and a message.
 * GetAllOrders remembers the filter it was given, so exits, cancels and bracket placements can
 * quietly refresh the cached order book and re-filter it with the same settings. CancelAllOrders
 * sends one request per open order and counts the replies, while TriggerRangeForCoverOrder is a
 * pure price calculation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Localization;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class OrderRest :IOrderService
    {
        /// <summary>
        /// Encrypts every outgoing payload; one instance serves all requests of this service.
        /// </summary>
        private Crypto Crypto;
        /// <summary>
        /// Full cached order book as last received from the server. FilterOrderBook reads it, and
        /// CancelAllOrders walks it to find open orders.
        /// </summary>
        ObservableCollection<OrderModel> OrderModelListOrignal;
        /// <summary>
        /// Filtered view of the order book. The same instance is cleared and refilled on every
        /// filter pass and handed back to callers, so a reference they hold changes with each
        /// refresh.
        /// </summary>
        ObservableCollection<OrderModel> OrderModelListForUser;
        /// <summary>
        /// History rows of the last order queried. This single instance is cleared and refilled per
        /// request and returned to the caller.
        /// </summary>
        ObservableCollection<OrderHistoryModel> OrderHistoryModelList;
        /// <summary>
        /// Filter details from the last GetAllOrders call. The refresh after an exit, cancel or
        /// bracket placement reuses them.
        /// </summary>
        FilterDataModel OrderFilter;
        /// <summary>
        /// Status filter from the last GetAllOrders call, used in the same silent refreshes as
        /// OrderFilter.
        /// </summary>
        OrderFilterType filtertype;
        JObject retentionTypes;
        IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
        string PreviousAccountId = "";
        /// <summary>
        /// The collections are created once and never replaced, which keeps the references already
        /// given to callers valid across refreshes.
        /// </summary>
        public OrderRest()
        {
        Crypto = new Crypto();
        OrderModelListOrignal = new ObservableCollection<OrderModel>();
            OrderModelListForUser = new ObservableCollection<OrderModel>();
            OrderHistoryModelList = new ObservableCollection<OrderHistoryModel>();
            filtertype = OrderFilterType.All;
            retentionTypes = new JObject();
        }
        /// <summary>
        /// Returns true when the exchange of the scrip offers at least one product other than the
        /// current one, CO and BO. For example, with products MIS, NRML, CO and BO and pCode MIS,
        /// NRML remains and the result is true. With only MIS, CO and BO it is false.
        /// </summary>
        public static bool IsPositionConversionPossiable(string pCode, string exchange,string token,string excSegment)
        {
            ScripModel model = RestClient.Instance.OmneFeeder.GetScripModels(token,excSegment, true);
            // The exchange name is written onto the fetched scrip model before the product list is
            // looked up for it.
            model.ExchangeName = exchange;
            IOrderService orderService = RestClient.Instance.GetOrderService();
            List<string> productList = Utility.GetAllProductForExchange(model.ExchangeName);
            List<string> ConversionProd = new List<string>();
            foreach (var item in productList)
            {
                // The current product and the CO and BO products are never targets, so only the
                // remaining codes count.
                if (!((string)item).Equals(pCode) && !((string)item).Equals("CO") && !((string)item).Equals("BO"))
                {
                    ConversionProd.Add((string)item);
                }
            }

            var ConvProd = ConversionProd.ToArray();
            if(ConvProd.Length>0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds the order types the entry screen may offer. It starts from the user parameter
        /// "orarr" and keeps that array's order. For example, from L, MKT, SL, SL-M and AU, product
        /// CO gives L and MKT. Any other product with IOC also gives L and MKT, and with another
        /// retention it gives L, MKT, SL and SL-M.
        /// </summary>
        public JArray GetOrderTypeForProduct(string ProductType , string retentionType, ScripModel model)
        {
            JArray orderTypes = (JArray)RestClient.Instance.UserParameter.GetUserParameter("orarr");
            JArray returnJArray = new JArray();
            for (int i = 0; i < orderTypes.Count; i++)
            {
                // These order types are always dropped, whatever the product or retention.
                if(orderTypes[i].ToString() == "AU" || orderTypes[i].ToString() == "SP" || orderTypes[i].ToString() == "SP-M" || orderTypes[i].ToString() == "2L" || orderTypes[i].ToString() == "3L" || orderTypes[i].ToString() == "4L")
                {
                    continue;
                }
                else 
                {
                    // With IOC retention, the stop-loss types SL and SL-M are left out before the
                    // product rules apply.
                    if (retentionType == "IOC" && (orderTypes[i].ToString() == "SL" || orderTypes[i].ToString() == "SL-M"))
                    {
                        continue;
                    }
                    // CO orders and NCDEX instruments named COMDTY share one rule: only market and
                    // limit types are offered.
                    if (ProductType == "CO" || (model.ExchangeName == "NCDEX" && model.InstrumentName == "COMDTY"))
                    {
                        if(orderTypes[i].ToString() == "MKT" || orderTypes[i].ToString() == "L")
                        {
                            returnJArray.Add(orderTypes[i].ToString());
                        }
                    }
                    else if (ProductType == "BO")
                    {
                        // Bracket orders are limited to the limit type L.
                        if (orderTypes[i].ToString() == "L")
                        {
                            returnJArray.Add(orderTypes[i].ToString());
                        }
                    }
                    else
                    {
                        // Any other product keeps every type that passed the checks above.
                        returnJArray.Add(orderTypes[i].ToString());
                    }
                }
            }
            return returnJArray;
        }
        /// <summary>
        /// Asks the server for the retention types valid on one exchange. ProcessRetentionType
        /// handles the reply and passes the "Ret" array to the callback.
        /// </summary>
        public void LoadRetentionType(string Exchange, Action<JArray, int, string> responseCallback)
        {
            JObject sendJson = new JObject();
            sendJson.Add(Keys.Exchange, Exchange);
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.LoadRetentionType, packet, o => { ProcessRetentionType(o, responseCallback); });
        }
        /// <summary>
        /// Reads the common envelope. A top-level status of 1 means the request went through, and
        /// data.stat "Ok" means the server accepted it. Any other stat takes the message from
        /// data.Emsg and sets the code to -1. With a status other than 1, the error_message text
        /// and status are passed on unchanged with a null array.
        /// </summary>
        public void ProcessRetentionType(object data, Action<JArray, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            string message = res["error_message"].ToString();

            int code = Convert.ToInt32(res["status"].ToString());
            JArray retTypeArray = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    Log.print("ok");
                    JObject jsonData = (JObject)res["data"];
                    retTypeArray = (JArray)jsonData["Ret"];
                    message = "OK";
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            // The callback runs on whatever thread NetworkManager answers on. Unlike the order
            // book and history handlers, it is not moved to the main thread.
            responseCallback(retTypeArray, code, message);
        }
        /// <summary>
        /// Posts the caller's payload as given, without adding user fields. The caller must already
        /// have filled in everything the price-range check needs.
        /// </summary>
        public void CheckCrktPriceRange(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.CheckCrktPriceRange, packet, o => { ProcessCheckCrktPriceRange(o, responseCallback); });
        }
        /// <summary>
        /// Uses the same envelope rules as ProcessRetentionType. On success it hands back the whole
        /// data object and sets the message to "OK".
        /// </summary>
        public void ProcessCheckCrktPriceRange(object data, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            JObject jsonData = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    Log.print("ok");
                    jsonData = (JObject)res["data"];
                    message = "OK";
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Sends the caller's payload unchanged to the SL-M price check. ProcessValidateSLMPrice
        /// decodes the reply.
        /// </summary>
        public void ValidateSLMPrice(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ValidateSLMPrice, packet, o => { ProcessValidateSLMPrice(o, responseCallback); });
        }
        /// <summary>
        /// On success it returns the data object with "OK". When stat is not "Ok" it returns a null
        /// object, code -1 and the server's Emsg.
        /// </summary>
        public void ProcessValidateSLMPrice(object data, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            JObject jsonData = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    Log.print("ok");
                    jsonData = (JObject)res["data"];
                    message = "OK";
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Sends the caller's payload unchanged to the GTD validity check. The reply is logged in
        /// full before decoding.
        /// </summary>
        public void ValidateGTD(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ValidateGTD, packet, o => { ProcessValidateGTD(o, responseCallback); });
        }
        public void ProcessValidateGTD(object data, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            Log.print(res.ToString());
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            JObject jsonData = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    Log.print("ok");
                    jsonData = (JObject)res["data"];
                    message = "OK";
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Places a regular order. It appends user id, account id, the product alias, and MOB as
        /// both order source and user tag. JObject.Add throws if a key already exists, so the
        /// caller must not set these keys and cannot reuse the same JObject for a second placement.
        /// </summary>
        public void PlaceOreder(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            sendJson.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            sendJson.Add("orderSource", "MOB");
            sendJson.Add("userTag", "MOB");
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.PlaceOreder, packet, o => { ProcessPlaceOrder(o, responseCallback); });
        }
        /// <summary>
        /// Unlike the bracket, exit and cancel handlers, a successful placement does not refresh
        /// the cached order book. Callers must reload it themselves.
        /// </summary>
        public void ProcessPlaceOrder(object data, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            JObject jsonData = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    jsonData = (JObject)res["data"];                 
                    message = "OK";
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Modifies an order. The account id goes under the AccountIDOrder key, not the AccountID
        /// key used when placing. The same duplicate-key rule applies to the passed JObject.
        /// </summary>
        public void ModifyOrder(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add(Keys.AccountIDOrder, RestClient.Instance.UserParameter.getAccountId());
            sendJson.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            Log.print(sendJson.ToString());
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ModifyOrder, packet, obj => { ProcessModifyOrder(obj, responseCallback); });
        }
        /// <summary>
        /// Returns the server's data object and "OK" on success. A modification does not trigger an
        /// order book refresh here.
        /// </summary>
        public void ProcessModifyOrder(object data, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            JObject jsonData = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {                  
                    jsonData = (JObject)res["data"];
                    message = "OK";
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Exits an open order. A ptype of CO goes to the cover-order exit endpoint, and every
        /// other value goes to the bracket-order exit endpoint.
        /// </summary>
        public void ExecuteExitOrder(JObject sendJson,string ptype, Action<JObject, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());           
            if (ptype=="CO")
            {
                NetworkManager.GetData(ServerUrl.ExecuteExitOrder, packet, obj => { ProcessExitOrder(obj, responseCallback); });
            }
            else
            {
                NetworkManager.GetData(ServerUrl.ExitBracketOrder, packet, obj => { ProcessExitOrder(obj, responseCallback); });
            } 
        }
        /// <summary>
        /// After a successful exit it refreshes the order book with the remembered filter and no
        /// callback, so only the cached lists change. The caller's callback runs right away and
        /// does not wait for that refresh.
        /// </summary>
        public void ProcessExitOrder(object data, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            JObject jsonData = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    jsonData = (JObject)res["data"];
                    message = "OK";
                    // OrderFilter and filtertype still hold the values from the last GetAllOrders
                    // call. If none was made yet, the refresh uses the All filter and a null
                    // filter object.
                    GetAllOrders(filtertype, OrderFilter, null);
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Cancels one order. The reply goes through ProcessCancelOrder, which also triggers the
        /// order book refresh.
        /// </summary>
        public void CancelOrder(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());    
            NetworkManager.GetData(ServerUrl.CancelOrder, packet, obj => { ProcessCancelOrder(obj, responseCallback); });
        }
        /// <summary>
        /// Sends one request per entry at once and fires the callback a single time, with 1, after
        /// the last reply is handled. Failed replies count the same as successes, so the result
        /// does not say whether every cancel worked.
        /// </summary>
        void ProcessCancelAllOrders(JArray sendArray, Action<int> responseCallback)
        {
            // Replies may arrive on different threads, so the counter is only changed under the
            // lock. This keeps two replies from both seeing the final count or both missing it.
            int resCount = 0;
            int count = sendArray.Count;
            for (int i = 0; i < count; i++)
            {
                JObject sendJson = (JObject)sendArray[i];
                sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
                // Bracket entries are exited through the bracket exit endpoint. All other entries
                // are cancelled normally and also get the product alias.
                if (sendJson["ProductCode"].ToString().Equals("BO"))
                {
                    string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
                    NetworkManager.GetData(ServerUrl.ExitBracketOrder, packet, obj =>
                    {
                        ProcessExitOrder(obj, (JObject response, int responseCode, string message) =>
                        {
                            // Every successful reply also starts its own order book refresh inside
                            // the Process handler. Cancelling N orders can therefore start up to N
                            // refreshes.
                            lock (this)
                            {
                                if (++resCount == count)
                                    responseCallback(1);
                            }
                        });
                    });
                }
                else
                {
                    sendJson.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
                    string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
                    NetworkManager.GetData(ServerUrl.CancelOrder, packet, obj =>
                    {
                        ProcessCancelOrder(obj, (JObject response, int responseCode, string message) =>
                        {
                            lock (this)
                            {
                                if (++resCount == count)
                                    responseCallback(1);
                            }
                        });
                    });
                }

            }
        }
        /// <summary>
        /// Shared by single cancels, BO cancels and cancel-all. On success it refreshes the cached
        /// order book with the remembered filter and then calls back with the server data and "OK".
        /// </summary>
        public void ProcessCancelOrder(object data, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            JObject jsonData = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {                 
                    jsonData = (JObject)res["data"];
                    message = "OK";
                    GetAllOrders(filtertype, OrderFilter, null);
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Places a bracket order. It adds the same user, account, alias and MOB source fields as a
        /// regular placement, plus algoFlag N.
        /// </summary>
        public void PlaceBracketOreder(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            sendJson.Add("orderSource", "MOB");
            sendJson.Add("userTag", "MOB");
            sendJson.Add("algoFlag", "N");
            sendJson.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.PlaceBracketOrder, packet, o => { ProcessBracketPlaceOrder(o, responseCallback); });
        }
        /// <summary>
        /// A successful bracket placement refreshes the cached order book, unlike a regular
        /// placement.
        /// </summary>
        public void ProcessBracketPlaceOrder(object data, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)data;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            JObject jsonData = null;
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    jsonData = (JObject)res["data"];
                    message = "OK";
                    GetAllOrders(filtertype, OrderFilter, null);
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Loads the event history of one order, identified by its order number, for the current
        /// user and product alias.
        /// </summary>
        public void GetOrderHistory(string orderId,Action<ObservableCollection<OrderHistoryModel>, int, string> responseCallback)
        {          
            JObject sendJson = new JObject();
            sendJson.Add("uid",RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            sendJson.Add("NOrdNo", orderId);
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.OrderHistory, packet, o => { NetworkManagerOrderHistoryCallback(o, orderId, responseCallback); });
        }
        /// <summary>
        /// Turns the history array into OrderHistoryModel rows in server order. The reply is a JSON
        /// array, and only its first element's stat decides success.
        /// </summary>
        void NetworkManagerOrderHistoryCallback(object jObj, string orderId, Action<ObservableCollection<OrderHistoryModel>, int, string> responseCallback)
        {
            JObject res = (JObject)jObj;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            ObservableCollection<OrderHistoryModel> OrderHistoryModelListTemp = null;
          
            if (code == 1)
            {
                // The decimal precision comes from the order model the feeder holds for this order
                // number. Every history row uses it. It is read before the stat check, so it needs
                // that model with a value for Decprec.
                int dec_prec = RestClient.Instance.OmneFeeder.GetOrderModels(orderId).Decprec.Value;
                JArray list = (JArray)res["data"];
                JObject obj = (JObject)list[0];
                string status = obj["stat"].ToString();
                if (status == "Ok")
                {
                    // The shared history list is emptied before refilling, so earlier rows never
                    // mix with this order's rows.
                    OrderHistoryModelList.Clear();
                    foreach (JObject item in list.Children<JObject>())
                    {
                        OrderHistoryModel model = new OrderHistoryModel();
                        model.TradingSymbol=item["Trsym"].ToString();
                        model.Quantity = Utility.ParseInt(item["Qty"].ToString());
                        model.PendingQuantity = Utility.ParseInt(item["unfilledSize"].ToString());
                        model.Price = Utility.ParseDouble(item["Prc"].ToString());
                        model.Action = item["Action"].ToString();                       
                        model.Type = item["Ordtype"].ToString();
                        // The server sends "--" when there is no rejection reason, and it is
                        // stored as an empty string.
                        if (!item["rejectionreason"].ToString().Equals("--"))
                        {
                            model.RejectionReason = item["rejectionreason"].ToString();
                        }
                        else
                        {
                            model.RejectionReason = "";
                        }
                        // Statuses are title-cased with the current culture, so "open" becomes
                        // "Open".
                        model.Status = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(item["Status"].ToString());
                        model.TimeStamp = Utility.FormatDateTime(item["ExchTimeStamp"].ToString(), Utility.DateType.DATETIME);
                        model.DecPrec = dec_prec;
                        model.FilledSharesQuantity =Utility.ParseInt(item["filledShares"].ToString());
                        OrderHistoryModelList.Add(model);
                    }
                    OrderHistoryModelListTemp = OrderHistoryModelList;
                    message = "OK";
                }
                else
                {
                    message = obj["Emsg"].ToString();
                    code = -1;
                    // "No Data" counts as success with an empty list, so the screen shows an empty
                    // history and no error.
                    if (message == "No Data")
                    {
                        code = 1;
                        OrderHistoryModelList.Clear();
                        OrderHistoryModelListTemp = OrderHistoryModelList;
                    }
                }
            }
            
            // The callback runs on the main thread so the UI can bind the returned collection.
            // Building the list happened on the network callback's thread before this.
            Device.BeginInvokeOnMainThread(() =>
            {
                if(responseCallback!=null)
                {
                    responseCallback(OrderHistoryModelListTemp, code, message);
                }              
            });
        }
        /// <summary>
        /// Stores the filter type and filter data before sending the request. These are the values
        /// later used by the silent refreshes after exit, cancel and bracket placement.
        /// </summary>
        public void GetAllOrders(OrderFilterType filterType, FilterDataModel OrderFilter, Action<ObservableCollection<OrderModel>, int, string> responseCallback)
        {         
            filtertype = filterType;
            this.OrderFilter = OrderFilter;
            JObject sendJson = new JObject();
            sendJson.Add("uid", RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.OrderBook, packet, o => { NetworkManagerCallback(o, responseCallback);  });
        }
        /// <summary>
        /// Maps each order book row into an OrderModel, adds new orders to the cached list, starts
        /// the order subscription, and returns the filtered view. On the main thread it then calls
        /// back with the list, the code and the message.
        /// </summary>
        void NetworkManagerCallback(object jObj, Action<ObservableCollection<OrderModel>, int, string> responseCallback)
        {
            JObject res = (JObject)jObj;
            string message = res["error_message"].ToString();
            int code = Convert.ToInt32(res["status"].ToString());
            ObservableCollection<OrderModel> OrderModelListTemp = null;
            if (code == 1)
            {
                JArray list = (JArray)res["data"];
                JObject obj = (JObject)list[0];
                string status = obj["stat"].ToString();
                if (status == "Ok")
                {
                    int k = 0;
                    foreach (JObject item in list.Children<JObject>())
                    {
                        // The model comes from the feeder by order number and is filled in from
                        // this row. It is added to the cached list only if the list does not
                        // already contain it.
                        OrderModel model = RestClient.Instance.OmneFeeder.GetOrderModels(item["Nstordno"].ToString());
                        model.Exchange = item["Exchange"].ToString();
                        model.TradeSymbol = item["Trsym"].ToString();
                        model.ExchangeOrderNo = item["ExchOrdID"].ToString();
                        model.Action = item["Trantype"].ToString();
                        // Looks up a localized label under "DETAIL_" plus the code. Any "DETAIL_"
                        // prefix left in the result is stripped, so a lookup that returns its key
                        // shows just the raw code, for example "B".
                        model.ActionDisplay = L10n.Localize("DETAIL_" + model.Action, "").Replace("DETAIL_", "");
                        model.OrderType = item["Prctype"].ToString();
                        // Hyphens are removed from the order type before lookup, so "SL-M" is
                        // looked up as "DETAIL_SLM".
                        model.OrderTypeDisplay = L10n.Localize("DETAIL_" + item["Prctype"].ToString().Replace("-", ""), "").Replace("DETAIL_", "");
                        model.DiscQty = Utility.ParseInt(item["Dscqty"].ToString());
                        model.CanceledQty = Utility.ParseInt(item["Cancelqty"].ToString());
                        model.Price = Utility.ParseDouble(item["Prc"].ToString());
                        model.TriggerPrice = Utility.ParseDouble(item["Trgprc"].ToString());
                        model.Validity = item["Validity"].ToString();
                        model.ScripName = item["Scripname"].ToString();
                        model.SymbolName = item["Sym"].ToString();
                        model.Status = item["Status"].ToString();
                        model.FilledShares = Utility.ParseInt(item["Fillshares"].ToString());
                        model.ProductCode = item["Pcode"].ToString();
                        model.ProductCodeDisplay = L10n.Localize("DETAIL_" + model.ProductCode, "").Replace("DETAIL_", "");
                        model.AvgPrice = Utility.ParseDouble(item["Avgprc"].ToString());
                        model.TotalQty = Utility.ParseInt(item["Qty"].ToString());
                        model.PendingQty = Utility.ParseInt(item["Unfilledsize"].ToString());
                        model.ExchangeTimeStamp = Utility.FormatDateTime(item["ExchConfrmtime"].ToString(), Utility.DateType.EXCHANGEDATE);
                        model.RejectionReason = item["RejReason"].ToString();
                        model.OrderValidityDate = item["Ordvaldate"].ToString();
                        model.MarketProtectionPercentage = item["Mktpro"].ToString();
                        model.AccountId = item["accountId"].ToString();
                        model.RefLmtPrice = Utility.ParseDouble(item["RefLmtPrice"].ToString());
                        model.BrokerClient = item["BrokerClient"].ToString();
                        model.ExpSsbDate = item["ExpSsbDate"].ToString();
                        // The server sends the cover percentage as a fraction, and it is stored in
                        // percent. For example, 0.03 becomes 3.
                        model.COPercentage = Convert.ToDouble(item["COPercentage"].ToString()) * 100;

                        model.RequestID = item["RequestID"].ToString();
                        model.Token = item["token"].ToString();
                        model.Ticksize = Utility.ParseInt(item["ticksize"].ToString());
                        model.NoMktPro = Utility.ParseDouble(item["noMktPro"].ToString());
                        model.Bqty = Utility.ParseInt(item["bqty"].ToString());
                        model.MarketProtectionFlag = Utility.ParseInt(item["mpro"].ToString());
                        model.Multiplier = Utility.ParseDouble(item["multiplier"].ToString());
                        model.Stat = item["stat"].ToString();
                        model.DiscQtyPerc = Utility.ParseDouble(item["discQtyPerc"].ToString());
                        model.SyomOrderId = item["SyomOrderId"].ToString();
                        model.Defmktproval = Utility.ParseDouble(item["defmktproval"].ToString());
                        model.ExpDate = item["ExpDate"].ToString();
                        model.Minqty = Utility.ParseInt(item["Minqty"].ToString());
                        model.Exseg = item["Exseg"].ToString();
                        model.User = item["user"].ToString();
                        model.Decprec = Utility.ParseInt(item["decprec"].ToString());
                        model.CurrencyIcon = FontIcon.RUPEE;

                        // The tick size shown on screen is worked out from tick size, multiplier
                        // and decimal precision. Ticksize, Multiplier and Decprec must therefore
                        // have values when this line runs.
                        model.TicksizeToDisplay = Utility.TickSizeToDisplay(model.Ticksize.Value, (int)model.Multiplier.Value, model.Decprec.Value);
                        model.InstName = item["InstName"].ToString();
                        // An empty instrument name is shown as "--".
                        model.InstName = model.InstName.Equals("") ? "--" : model.InstName;
                        model.PriceNumerator = item["PriceNumerator"].ToString();
                        model.GeneralNumerator = item["GeneralNumerator"].ToString();
                        model.PriceDenomenator = item["PriceDenomenator"].ToString();
                        model.GeneralDenomenator = item["GeneralDenomenator"].ToString();
                        // These fields may be missing from a row. Each one falls back to "-"
                        // instead of calling ToString on a null token.
                        model.series = item["series"] != null ? item["series"].ToString() : "-";
                        model.orderentrytime = item["OrderedTime"] != null ? Utility.FormatDateTime(item["OrderedTime"].ToString(), Utility.DateType.DATETIME): "-";
                        model.ordergenerationtype = item["ordergenerationtype"] != null ? item["ordergenerationtype"].ToString() : "-";
                        model.sipindicator = item["sipindicator"] != null ? item["sipindicator"].ToString() : "-";
                        model.ModifiedBy = item["modifiedBy"] != null ? item["modifiedBy"].ToString() : "-";
                        model.optionType = item["optionType"].ToString();
                        model.strikePrice = item["strikePrice"].ToString();
                        // The display symbol and company name come from the trade symbol together
                        // with scrip, symbol, expiry, strike, option type and series.
                        JObject details = Utility.ExtractCompanyNameFromSymbol(model.TradeSymbol, model.ScripName, model.SymbolName, model.ExpDate,model.strikePrice, model.optionType, model.series);
                        model.DisplaySymbol = details["DisplaySymbol"].ToString();
                        model.SymbolDetail = details["CompanyName"].ToString();
                        model.UserRemark = item["Usercomments"] != null ? item["Usercomments"].ToString() : "--";
                        // A remark of "NA" is shown as "--", the same as a missing remark.
                        if (model.UserRemark.Equals("NA"))
                        {
                            model.UserRemark = "--";
                        }
                        // New orders go in at the front in the order of the reply: the first new
                        // one at index 0, the next at 1, and so on. Orders already in the list
                        // keep their place.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (!OrderModelListOrignal.Contains(model))
                            {
                                OrderModelListOrignal.Insert(k++, model);
                            }
                        });
                    }
                    // Order subscription starts after the whole book is loaded.
                    RestClient.Instance.OmneFeeder.SubscribeOrderNow();
                    message = "OK";
                    // The result is the filtered view built from the stored filter, not the full
                    // list. The callback therefore always receives OrderModelListForUser.
                    OrderModelListTemp = OrderModelListForUser;
                    OrderFilterType currentType = filtertype;
                    FilterDataModel currentFilter = OrderFilter;
                    Device.BeginInvokeOnMainThread(() => FilterOrderBook(currentType, currentFilter));
                }
                else
                {
                    message = obj["Emsg"].ToString();
                    code = -1;
                    // "No Data" means the user has no orders. Both lists are cleared and the empty
                    // filtered list is returned with code 1.
                    if (message == "No Data")
                    {
                        code = 1;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OrderModelListForUser.Clear();
                            OrderModelListOrignal.Clear();
                        });
                        OrderModelListTemp = OrderModelListForUser;
                    }
                }
            }
            else
            {
                // A failed request clears both cached lists and passes a null list with code -1.
                code = -1;
                Device.BeginInvokeOnMainThread(() =>
                {
                    OrderModelListForUser.Clear();
                    OrderModelListOrignal.Clear();
                });
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                if (responseCallback != null)
                {
                    responseCallback(OrderModelListTemp, code, message);
                }
            });
        }        
        /// <summary>
        /// Rebuilds the shared filtered list from the cached order book. A non-null filterData sets
        /// the status filter from its Status field. Otherwise filterType sets it.
        /// </summary>
        public ObservableCollection<OrderModel> FilterOrderBook(OrderFilterType filterType, FilterDataModel filterData = null)
        {
           
            OrderFilterType currentFilterType;

            if(filterData == null)
            {
                currentFilterType = filterType;
            }
            else
            {
                currentFilterType = GetOrderFilterType(filterData);
            }     

            // The shared list is cleared first, so the early return below hands back an empty
            // list.
            OrderModelListForUser.Clear();
            // When both a requested type and a status from filterData are present and they
            // disagree, nothing can match, so an empty list is returned. For example, filterType
            // open with filterData.Status "COMPLETE" gives no orders. A zero-valued status from
            // the filter data takes on the requested type instead.
            if (filterType !=0)
            {
                if (currentFilterType == 0)
                {
                    currentFilterType = filterType;
                }
                else if (filterType != currentFilterType)
                {
                    return OrderModelListForUser;
                }
            }

            // Each order must pass the status check first, then the exchange, product and side
            // checks.
            for (int i = 0; i < OrderModelListOrignal.Count; i++)
            {
                bool isfkter = false;
                OrderModel orderModel = OrderModelListOrignal[i];
                // The zero-valued filter type accepts every status.
                if (currentFilterType == 0)
                {
                    isfkter = true;
                }
                else
                {
                    // Server statuses are matched in lower case and exactly. A status missing from
                    // these cases never passes a status filter, though it does pass the
                    // zero-valued one.
                    switch (OrderModelListOrignal[i].Status)
                    {

                        case "open":
                        case "validation pending":
                        case "trigger pending":
                        case "modify after market order req received":
                        case "after market order req received":
                            if (currentFilterType == OrderFilterType.open)
                                isfkter = true;
                            break;

                        case "complete":
                            if (currentFilterType == OrderFilterType.complete)
                                isfkter = true;
                            break;
                       
                        case "cancelled":
                        case "rejected":
                        case "cancelled after market order":
                            if (currentFilterType == OrderFilterType.cancelled)
                                isfkter = true;
                            break;
                        default:
                            break;
                    }
                    if (!isfkter)
                        continue;
                }
                // The detail filters only apply when filterData is given. "ALL" in a field turns
                // off that check.
                if(filterData != null)
                {
                    if (!filterData.Exchange.Equals("ALL") || !filterData.ProductType.Equals("ALL") || !filterData.Action.Equals("ALL"))
                    {
                        // An order is dropped if any active field differs from its value, ignoring
                        // case. For example, Exchange "NSE" with product and side "ALL" keeps only
                        // NSE orders. When all three fields are "ALL", the status result stands.
                        if (!filterData.Exchange.Equals("ALL") && !orderModel.Exchange.Equals(filterData.Exchange, StringComparison.InvariantCultureIgnoreCase) ||
                            !filterData.ProductType.Equals("ALL") && !orderModel.ProductCode.Equals(filterData.ProductType, StringComparison.InvariantCultureIgnoreCase) ||
                            !filterData.Action.Equals("ALL") && !orderModel.Action.Equals(filterData.Action, StringComparison.InvariantCultureIgnoreCase))
                        {
                            isfkter = false;
                        }
                        else
                        {
                            isfkter = true;
                        }
                    }
                }
                if (isfkter)
                {
                    OrderModelListForUser.Add(OrderModelListOrignal[i]);
                }

            }
            return OrderModelListForUser;
        }
        /// <summary>
        /// Maps the upper-case status text from filter data to a filter type. Null data or any
        /// other text, such as "ALL", gives All.
        /// </summary>
        public OrderFilterType GetOrderFilterType(FilterDataModel fdata)
        {            
            OrderFilterType updatedFtype = OrderFilterType.All;
            if(fdata != null)
            {
                switch (fdata.Status)
                {
                    case "OPEN":
                        updatedFtype = OrderFilterType.open;
                        break;
                    case "COMPLETE":
                        updatedFtype = OrderFilterType.complete;
                        break;
                    case "CANCELLED":
                        updatedFtype = OrderFilterType.cancelled;
                        break;
                }
            }
            return updatedFtype;
        }
        /// <summary>
        /// Asks the server whether cover-order pricing is enabled. The request body is empty apart
        /// from the encrypted token.
        /// </summary>
        public void GetCOPriceFlag(Action<bool, int, string> responseCallback)
        {
            JObject sendJson = new JObject();
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.GetCOPriceFlag, packet, o => { ProcessGetCOPriceFlag(o, responseCallback); });
        }
        /// <summary>
        /// The flag is true only when data.Result equals "ENABLED", ignoring case. On failure it
        /// stays false, with code -1 or the transport status.
        /// </summary>
        private void ProcessGetCOPriceFlag(object jObj, Action<bool,int, string> responseCallback)
        {
            JObject res = (JObject)jObj;
            string message = res["error_message"].ToString();
            string status = null;
            int code = Convert.ToInt32(res["status"].ToString());
            bool isEnable = false;
            if (code == 1)
            {
                 status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    status= res["data"]["Result"].ToString();
                    if(status.Equals("ENABLED", StringComparison.CurrentCultureIgnoreCase))
                    {
                        isEnable = true;
                    }
                    // This handler reports success as "Ok", not the "OK" used by the order
                    // handlers. Callers comparing the message text must match this exact value.
                    message = "Ok";
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(isEnable,code, message);
        }
        /// <summary>
        /// Requests the cover percentage for one symbol, exchange and side.
        /// TriggerRangeForCoverOrder then combines that percentage with the last traded price.
        /// </summary>
        public void LTPCoverPercentage(string Exchange, string Symbol, string Transectiotype,Action<JObject, int, string> responseCallback)
        {
            JObject sendJson = new JObject();
            sendJson.Add("Exchange",Exchange);
            sendJson.Add("Symbol",Symbol);
            sendJson.Add("Transtype", Transectiotype);
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.LTPCoverPercentage, packet, o => { ProcessLTPCoverPercentage(o, responseCallback); });
        }
        private void ProcessLTPCoverPercentage(object jObj, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)jObj;
            string message = res["error_message"].ToString();
            JObject jsonData = null;
            int code = Convert.ToInt32(res["status"].ToString());
            if (code == 1)
            {
                string status = res["data"]["stat"].ToString();
                if (status == "Ok")
                {
                    jsonData = (JObject)res["data"];
                    message = "Ok";
                }
                else
                {
                    message = res["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback(jsonData, code, message);
        }
        /// <summary>
        /// Returns the allowed trigger range as minimum and maximum. Prices are scaled to integer
        /// units of Multiplier times 10^DecimalPrecision, then aligned to TickSize. A type other
        /// than "B" or "S" returns 0 and 0.
        /// </summary>
        public double[] TriggerRangeForCoverOrder(double LTP,double CoverPercentage,int Multiplier,int DecimalPrecision, int TickSize,double Price, string TransectionType)
        {
            double[] triggerRange = new double[2];
            double calPart;
            // The scale factor turns a price into integer units. For example, Multiplier 1 and
            // precision 2 give 100, so 97.67 becomes 9767.
            double temp = Multiplier * Math.Pow(10, DecimalPrecision);
            double modulusResult;
            // For a buy, the range runs from LTP minus the cover percentage up to LTP. The lower
            // bound is rounded up to the next tick so it stays inside the range.
            if(TransectionType == "B")
            {
                calPart = LTP - LTP * CoverPercentage / 100;
                // Remainder of the rounded scaled price against the tick. For example, LTP 100,
                // cover 2.33 and tick 5 give 97.67, which is 9767 units with a remainder of 2.
                int modulusTitt = (int)(Math.Round(calPart * temp) % TickSize);
                if(modulusTitt != 0)
                {                   
                    // Removes the remainder and adds one tick. In the example, (9767 - 2 + 5) /
                    // 100 gives 97.70, so the range is about 97.70 to 100.
                    modulusResult = (Math.Round(calPart * temp) - modulusTitt + TickSize)/temp;
                }
                else
                {
                    modulusResult = Math.Round(calPart * temp) / temp;
                }
                triggerRange[0] = modulusResult;
                triggerRange[1] = LTP;
            }
            else if(TransectionType == "S")
            {
                // For a sell, the range runs from LTP up to LTP plus the cover percentage. The
                // upper bound is rounded down to a tick.
                calPart = LTP * CoverPercentage / 100 + LTP;
                int modulusTitt = (int)(Math.Round(calPart * temp) % TickSize);
                if (modulusTitt != 0)
                {
                    // Removes the remainder only. For example, 102.33 is 10233 units, remainder 3,
                    // giving 102.30 and a range of 100 to about 102.30.
                    modulusResult = (Math.Round(calPart * temp) - modulusTitt) / temp;
                }
                else
                {
                    modulusResult = Math.Round(calPart * temp) / temp;
                }
                triggerRange[0] = LTP;
                triggerRange[1] = modulusResult;
            }
            return triggerRange;
        }
        /// <summary>
        /// Asks the server for a confirmation text before an order on the given exchange and
        /// trading symbol is placed.
        /// </summary>
        public void GetOrderConfirmation(string Exchange, string TradingSymbol, Action<JObject, int, string> responseCallback)
        { 
            JObject sendJson = new JObject();
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add("Exchange", Exchange);
            sendJson.Add("TradSym", TradingSymbol);
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.OrderConfirmation, packet, o => { GetOrderConfirmationResponse(o, responseCallback); });
        }
        /// <summary>
        /// On success the message is the server's confirmMsg, or empty if that is missing, followed
        /// by the localized question about placing the order.
        /// </summary>
        private void GetOrderConfirmationResponse(object jObj, Action<JObject, int, string> responseCallback)
        {
            JObject res = (JObject)jObj;
            string message = res["error_message"].ToString();
            JObject jsonData = null;
            int code = Convert.ToInt32(res["status"].ToString());
            if (code == 1)
            {
                jsonData = (JObject)res["data"];
                string status = res["data"]["stat"].ToString();
                if (status.Equals("Ok"))
                {
                    message = res["data"]["confirmMsg"]?.ToString() + L10n.Localize("ARE_YOU_SURE_TO_PLACE_ORDER", "");
                }
                else
                {
                    // The failure text here comes from the lower-case "emsg" key, and the data
                    // object is still passed along with code -1.
                    message = res["data"]["emsg"].ToString();
                    code = -1;
                }
            }else
            {
                // When the transport status is not 1, the whole response is passed as data so the
                // caller can read its fields.
                jsonData = res;
            }
            responseCallback(jsonData, code, message);
        }

        /// <summary>
        /// Collects cancel requests for every open order in the cached book and sends them
        /// together. If none qualify, it answers -1 at once.
        /// </summary>
        public void CancelAllOrders(Action<int> CancelAllOrderResponse)
        {
            JArray sendArray = new JArray();
            foreach (OrderModel orderModel in OrderModelListOrignal)
            {
                if (Utility.IsOrderOpen(orderModel))
                {
                    // Bracket orders are included only when their SyomOrderId is null or empty.
                    // They are sent with the field names the bracket exit endpoint uses.
                    if (orderModel.ProductCode.Equals("BO"))
                    {
                        if (orderModel.SyomOrderId == null || orderModel.SyomOrderId.Equals(""))
                        {
                            JObject sendJson = new JObject();
                            sendJson.Add("nestordernumber", orderModel.Id);
                            sendJson.Add("SyomOrderId", orderModel.SyomOrderId);
                            sendJson.Add("status", orderModel.Status);
                            sendJson.Add("ProductCode", orderModel.ProductCode);
                            sendArray.Add(sendJson);
                        }

                    }
                    else if (!orderModel.ProductCode.Equals("CO"))
                    {
                        // Orders that are neither BO nor CO use the regular cancel field names. CO
                        // orders are never included in cancel-all.
                        JObject sendJson = new JObject();
                        sendJson.Add("NestOrd", orderModel.Id);
                        sendJson.Add("sTradeSymbol", orderModel.TradeSymbol);
                        sendJson.Add("sExch", orderModel.Exchange);
                        sendJson.Add("ProductCode",orderModel.ProductCode);
                        sendArray.Add(sendJson);
                    }
                }
            }
            // ProcessCancelAllOrders answers 1 once every reply has come back.
            if(sendArray.Count > 0)
            {
                ProcessCancelAllOrders(sendArray, CancelAllOrderResponse);
            }
            else
            {
                CancelAllOrderResponse(-1);
            }
        }

        /// <summary>
        /// Cancels a bracket order leg through the regular cancel endpoint and ProcessCancelOrder.
        /// It adds user id and product alias to the caller's JObject, so those keys must not
        /// already be there.
        /// </summary>
        public void CancelBOOrder(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            string packet = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.CancelOrder, packet, obj => { ProcessCancelOrder(obj, responseCallback); });
        }
    }
}
