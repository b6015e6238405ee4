/*
 * Sends multi-leg spread order requests to the server and turns the JSON replies into models or
 * callback results. Every network call builds a JObject, passes it with the session token through
 * Crypto.prepareParameters, and hands the reply to a matching Process method. Each Process method
 * maps the reply to a (result, status, message) triple before calling the caller's callback.
 * Fetched orders are cached in one collection and exposed through a second, filtered collection
 * that is reused on every call. The exchange, product, order type and validity lookups are pure
 * computations over fixed constants and the user parameters already held by RestClient.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using ProTrade;
using System.Linq;

namespace ProTrade
{
    public class SpreadOrderRest : ISpreadOrderService
    {
        /// <summary>
        /// Prepares every outgoing request body, using the session token read from the login
        /// parameters.
        /// </summary>
        Crypto Crypto;
        public const string Spread = "Spread";
        public const string TwoLegs = "2L";
        public const string ThreeLegs = "3L";
        public const string FourLegs = "4L";
        public const string NRML = "NRML";
        public const string MIS = "MIS";
        public const string CNC = "CNC";
        public const string NFO = "NFO";
        public const string BFO = "BFO";
        public const string CDS = "CDS";
        public const string BCD = "BCD";
        public const string MCX = "MCX";
        public const string NCDEX = "NCDEX";
        public const string DAY = "DAY";
        public const string IOC = "IOC";
        public const string GTD = "GTD";
        public const string GTC = "GTC";
        public const string EOS = "EOS";
        public const string COL = "COL";
        /// <summary>
        /// Shared client that holds the login and user parameters (user id, account id, product
        /// alias and token) read by every request builder.
        /// </summary>
        private RestClient RestClient;
        /// <summary>
        /// Every order parsed from the last order-book reply, unfiltered; cleared at the start of
        /// each parse, so a failed fetch leaves it empty.
        /// </summary>
        private ObservableCollection<SpreadOrderModel> SpreadOrderModelList;
        /// <summary>
        /// Filtered view handed to callers. The same instance is cleared and refilled on each
        /// filter, so anything bound to it sees the new contents without a new reference.
        /// </summary>
        private ObservableCollection<SpreadOrderModel> SpreadOrderModelListForUser;
        /// <summary>
        /// Filter remembered from the latest GetSpreadOrders call and applied when its reply
        /// arrives; a later call replaces it before an earlier reply is processed.
        /// </summary>
        private OrderFilterType filtertype;
        /// <summary>
        /// Exchanges for which spread orders are offered. IsExchangeSupportSpreadOrder checks
        /// against this list, and it drives which exchanges GetSpreadExchangeDataDict keeps.
        /// </summary>
        private List<string> FixedExchangeList;
        public SpreadOrderRest()
        {
            Crypto = new Crypto();
            RestClient = RestClient.Instance;
            SpreadOrderModelList = new ObservableCollection<SpreadOrderModel>();
            SpreadOrderModelListForUser = new ObservableCollection<SpreadOrderModel>();
            filtertype = OrderFilterType.All;
            FixedExchangeList = new List<string> { NFO, BFO, CDS, BCD, MCX, NCDEX };
        }
        /// <summary>
        /// Adds the user, account and product-alias fields plus MOB source and tag to the caller's
        /// JObject in place. JObject.Add throws if a key is already present, so the caller must not
        /// set these keys itself.
        /// </summary>
        public void PlaceSpreadOrder(JObject sendJson, Action<JObject, int, string> responseCallback)
        {
            sendJson.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            sendJson.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            sendJson.Add(Keys.S_Prdt_Ali, RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());

            sendJson.Add("orderSource", "MOB");
            sendJson.Add("userTag", "MOB");

            string reqText = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.PlaceSpreadOrder, reqText, data =>
            {
                ProcessPlaceOrder(data, responseCallback);
            });
        }
        /// <summary>
        /// Status 1 means the call reached the server; the inner data.stat then decides success.
        /// "Ok" passes data on with message "OK". Any other stat becomes status -1 with data.emsg
        /// as the message. If status is not 1, json stays null and the server's own status and
        /// error_message are passed through.
        /// </summary>
        public void ProcessPlaceOrder(object data, Action<JObject, int, string> responseCallback)
        {
            JObject responseData = (JObject)data;
            Log.print(responseData.ToString());

            string error_message = responseData["error_message"].ToString();
            int status = Convert.ToInt32(responseData["status"].ToString());

            JObject json = null;
            if (status == 1)
            {
                string statString = responseData["data"]["stat"].ToString();
                if (statString == "Ok")
                {
                    json = (JObject)responseData["data"];
                    error_message = "OK";
                }
                else
                {
                    error_message = responseData["data"]["emsg"].ToString();
                    status = -1;
                }
            }
            responseCallback(json, status, error_message);
        }
        /// <summary>
        /// The filter is stored, not sent: the server returns the full order book and filtering
        /// happens locally once the reply is parsed.
        /// </summary>
        public void GetSpreadOrders(OrderFilterType filterType, Action<ObservableCollection<SpreadOrderModel>, int, string> responseCallback)
        {
            filtertype = filterType;
            JObject _params = new JObject();
            _params.Add("uid", RestClient.LoginParameter.getUserId());
            _params.Add("s_prdt_ali", RestClient.UserParameter.GetUserParameter("s_prdt_ali").ToString());

            string reqText = Crypto.prepareParameters(_params.ToString(), RestClient.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.GetSpreadOrders, reqText, data =>
             {
                 ProcessGetSpreadOrders(data, responseCallback);
             });
        }
        /// <summary>
        /// Rebuilds the cached order book from the reply, then returns the view produced by
        /// FilterOrderBook with the stored filter. When status is 1, data must be an array with at
        /// least one element, because element 0 is read for stat. A missing stat counts as "Ok".
        /// </summary>
        private void ProcessGetSpreadOrders(object data, Action<ObservableCollection<SpreadOrderModel>, int, string> responseCallback)
        {
            JObject responseData = (JObject)data;
            Log.print(responseData.ToString());
            // Cleared before the status check, so a failed reply yields an empty filtered list
            // rather than stale orders.
            SpreadOrderModelList.Clear();

            string error_message = responseData["error_message"].ToString();
            int status = Convert.ToInt32(responseData["status"].ToString());

            JArray json = null;
            if (status == 1)
            {
                string statString = "Ok";
                if (responseData["data"][0]["stat"] != null)
                {
                    statString = responseData["data"][0]["stat"].ToString();
                }
                if (statString == "Ok")
                {
                    json = (JArray)responseData["data"];
                    // Leg 1 uses the unsuffixed keys, such as filledShares and exchOrdId. Later
                    // legs use the Leg2/Leg3/Leg4 suffixes, such as exchOrderIdLeg2. Company and
                    // symbol names use the digit suffixes 1 to 4.
                    foreach (JObject jOrderBook in json.Children<JObject>())
                    {
                        SpreadOrderModel som = new SpreadOrderModel();
                        som.accountId = jOrderBook["accountId"].ToString();
                        som.user = jOrderBook["user"].ToString();
                        som.exchSeg = jOrderBook["exchSeg"].ToString();
                        // The exchange name is derived from the segment. ModifySpreadOrder later
                        // sends this derived value as exch.
                        som.exchange = Utility.SegmentToExchange(som.exchSeg);
                        som.priceType = jOrderBook["priceType"].ToString();
                        som.orderDuration = jOrderBook["orderDuration"].ToString();
                        som.product = jOrderBook["product"].ToString();
                        som.secondsSinceBoe = jOrderBook["secondsSinceBoe"].ToString();
                        som.nestOrderReqid = jOrderBook["nestOrderReqid"].ToString();
                        som.orderGenerationType = jOrderBook["orderGenerationType"].ToString();
                        som.status = jOrderBook["status"].ToString();
                        // Status is upper-cased before the lookups, so the clipped text and colour
                        // do not depend on the server's casing.
                        som.clippedStatus = Utility.GetClippedInstrumentStatus(som.status.ToUpper());
                        som.statusColor = Utility.GetStatusColor(som.status.ToUpper());
                        som.nestOrderNumber = jOrderBook["nestOrderNumber"].ToString();
                        som.customerFirm = jOrderBook["customerFirm"].ToString();
                        som.symbol = jOrderBook["symbol"].ToString();
                        // A missing text field becomes "-". Below, only a non-empty value other
                        // than "-" is appended, so "rejected" with text "margin" shows "REJECTED -
                        // margin", and a missing text shows just "REJECTED".
                        som.text = jOrderBook["text"] != null ? jOrderBook["text"].ToString() : "-";
                        if (som.text != null && som.text.Length != 0 && !som.text.Equals("-"))
                        {
                            som.orderStatusWithReason = som.status.ToUpper() + " - " + som.text;
                        }
                        else
                        {
                            som.orderStatusWithReason = som.status.ToUpper();
                        }
                        som.exchOrderUpdateTime = jOrderBook["exchOrderUpdateTime"] != null ? jOrderBook["exchOrderUpdateTime"].ToString() : "-";
                        som.confirmedDate = jOrderBook["confirmedDate"] != null ? jOrderBook["confirmedDate"].ToString() : "-";
                        som.orderInitialStatus = jOrderBook["orderInitialStatus"] != null ? jOrderBook["orderInitialStatus"].ToString() : "-";
                        som.exchangeSymbol = jOrderBook["exchangeSymbol"] != null ? jOrderBook["exchangeSymbol"].ToString() : "-";
                        som.locationId = jOrderBook["locationId"] != null ? jOrderBook["locationId"].ToString() : "-";
                        som.orderSource = jOrderBook["orderSource"] != null ? jOrderBook["orderSource"].ToString() : "-";
                        som.leg1 = new OrderLeg();
                        som.leg1.filledShares = jOrderBook["filledShares"].ToString();
                        som.leg1.unfilledSize = jOrderBook["unfilledSize"].ToString();
                        som.leg1.tradingSymbol = jOrderBook["tradingSymbol"].ToString();
                        som.leg1.exchOrdId = jOrderBook["exchOrdId"].ToString();
                        som.leg1.avgPrice = jOrderBook["avgPrice"].ToString();
                        som.leg1.priceToFill = jOrderBook["priceToFill"].ToString();
                        som.leg1.transactionType = jOrderBook["transactionType"].ToString();
                        som.leg1.expiryDate = jOrderBook["expiryDateLeg1"].ToString();
                        som.leg1.quantityToFill = jOrderBook["quanToFill"].ToString();
                        som.leg1.CompanyName = jOrderBook["companyName1"].ToString();
                        som.leg1.SymbolName = jOrderBook["symbolName1"].ToString();
                        // Fixed strike, option type and series values are passed to
                        // ExtractCompanyNameFromSymbol for every leg. Only the returned
                        // DisplaySymbol and CompanyName are kept.
                        som.leg1.StrikePrice = "0.00";
                        som.leg1.OptionType = "XX";
                        som.leg1.Series = "XX";
                        JObject j1 = Utility.ExtractCompanyNameFromSymbol(som.leg1.tradingSymbol, som.leg1.CompanyName, som.leg1.SymbolName, som.leg1.expiryDate, som.leg1.StrikePrice, som.leg1.OptionType, som.leg1.Series);
                        som.leg1.DisplaySymbol = j1["DisplaySymbol"].ToString();
                        som.leg1.SymbolDetail = j1["CompanyName"].ToString();

                        som.leg2 = new OrderLeg();
                        som.leg2.filledShares = jOrderBook["filledSharesLeg2"].ToString();
                        som.leg2.unfilledSize = jOrderBook["unfilledSizeLeg2"].ToString();
                        som.leg2.tradingSymbol = jOrderBook["tradingSymbolLeg2"].ToString();
                        som.leg2.exchOrdId = jOrderBook["exchOrderIdLeg2"].ToString();
                        som.leg2.avgPrice = jOrderBook["avgPriceLeg2"].ToString();
                        som.leg2.priceToFill = jOrderBook["priceToFillLeg2"].ToString();
                        som.leg2.transactionType = jOrderBook["transactionTypeLeg2"].ToString();
                        som.leg2.expiryDate = jOrderBook["expiryDateLeg2"].ToString();
                        som.leg2.quantityToFill = jOrderBook["quanToFillLeg2"].ToString();
                        som.leg2.CompanyName = jOrderBook["companyName2"].ToString();
                        som.leg2.SymbolName = jOrderBook["symbolName2"].ToString();
                        som.leg2.StrikePrice = "0.00";
                        som.leg2.OptionType = "XX";
                        som.leg2.Series = "XX";
                        JObject j2 = Utility.ExtractCompanyNameFromSymbol(som.leg2.tradingSymbol, som.leg2.CompanyName, som.leg2.SymbolName, som.leg2.expiryDate, som.leg2.StrikePrice, som.leg2.OptionType, som.leg2.Series);
                        som.leg2.DisplaySymbol = j2["DisplaySymbol"].ToString();
                        som.leg2.SymbolDetail = j2["CompanyName"].ToString();

                        // l3 and l4 tell consumers whether leg3 and leg4 exist. For a 2L or Spread
                        // order those legs are never created and stay null.
                        som.l3 = false;
                        som.l4 = false;

                        // priceType holds the leg-count code, so 3L fills leg 3 only and 4L fills
                        // legs 3 and 4. Missing exchange order ids on these legs fall back to "-",
                        // while the other leg keys must be present.
                        if (som.priceType == ThreeLegs || som.priceType == FourLegs)
                        {
                            som.leg3 = new OrderLeg();
                            som.l3 = true;
                            som.leg3.filledShares = jOrderBook["filledSharesLeg3"].ToString();
                            som.leg3.unfilledSize = jOrderBook["unfilledSizeLeg3"].ToString();
                            som.leg3.tradingSymbol = jOrderBook["tradingSymbolLeg3"].ToString();
                            som.leg3.exchOrdId = jOrderBook["exchOrderIdLeg3"] != null ? jOrderBook["exchOrderIdLeg3"].ToString() : "-";
                            som.leg3.avgPrice = jOrderBook["avgPriceLeg3"].ToString();
                            som.leg3.priceToFill = jOrderBook["priceToFillLeg3"].ToString();
                            som.leg3.transactionType = jOrderBook["transactionTypeLeg3"].ToString();
                            som.leg3.expiryDate = jOrderBook["expiryDateLeg3"].ToString();
                            som.leg3.quantityToFill = jOrderBook["quanToFillLeg3"].ToString();
                            som.leg3.CompanyName = jOrderBook["companyName3"].ToString();
                            som.leg3.SymbolName = jOrderBook["symbolName3"].ToString();
                            som.leg3.StrikePrice = "0.00";
                            som.leg3.OptionType = "XX";
                            som.leg3.Series = "XX";
                            JObject j3 = Utility.ExtractCompanyNameFromSymbol(som.leg3.tradingSymbol, som.leg3.CompanyName, som.leg3.SymbolName, som.leg3.expiryDate, som.leg3.StrikePrice, som.leg3.OptionType, som.leg3.Series);
                            som.leg3.DisplaySymbol = j3["DisplaySymbol"].ToString();
                            som.leg3.SymbolDetail = j3["CompanyName"].ToString();
                        }

                        if (som.priceType == FourLegs)
                        {
                            som.leg4 = new OrderLeg();
                            som.l4 = true;
                            som.leg4.filledShares = jOrderBook["filledSharesLeg4"].ToString();
                            som.leg4.unfilledSize = jOrderBook["unfilledSizeLeg4"].ToString();
                            som.leg4.tradingSymbol = jOrderBook["tradingSymbolLeg4"].ToString();
                            som.leg4.exchOrdId = jOrderBook["exchOrderIdLeg4"] != null ? jOrderBook["exchOrderIdLeg4"].ToString() : "-";
                            som.leg4.avgPrice = jOrderBook["avgPriceLeg4"].ToString();
                            som.leg4.priceToFill = jOrderBook["priceToFillLeg4"].ToString();
                            som.leg4.transactionType = jOrderBook["transactionTypeLeg4"].ToString();
                            som.leg4.expiryDate = jOrderBook["expiryDateLeg4"].ToString();
                            som.leg4.quantityToFill = jOrderBook["quanToFillLeg4"].ToString();
                            som.leg4.CompanyName = jOrderBook["companyName4"].ToString();
                            som.leg4.SymbolName = jOrderBook["symbolName4"].ToString();
                            som.leg4.StrikePrice = "0.00";
                            som.leg4.OptionType = "XX";
                            som.leg4.Series = "XX";
                            JObject j4 = Utility.ExtractCompanyNameFromSymbol(som.leg4.tradingSymbol, som.leg4.CompanyName, som.leg4.SymbolName, som.leg4.expiryDate, som.leg4.StrikePrice, som.leg4.OptionType, som.leg4.Series);
                            som.leg4.DisplaySymbol = j4["DisplaySymbol"].ToString();
                            som.leg4.SymbolDetail = j4["CompanyName"].ToString();
                        }
                        
                        SpreadOrderModelList.Add(som);
                    }
                    error_message = "OK";
                }
                else
                {
                    error_message = responseData["data"][0]["emsg"].ToString();
                    status = -1;
                }
            }
            // The stored filter is applied here, so the caller receives the filtered view even on
            // failure, when it is empty.
            responseCallback(FilterOrderBook(filtertype), status, error_message);
        }
        /// <summary>
        /// Rebuilds SpreadOrderModelListForUser from the cached list and returns that same
        /// instance. Status comparison is case-insensitive through ToLower. For example, "Trigger
        /// Pending" counts as open, and "Rejected" falls under cancelled. Filter values outside the
        /// four cases leave the view empty.
        /// </summary>
        public ObservableCollection<SpreadOrderModel> FilterOrderBook(OrderFilterType filterType)
        {
            bool IsAllFilter = filterType == OrderFilterType.All;
            string status;
            SpreadOrderModelListForUser.Clear();
            for (int i = 0; i < SpreadOrderModelList.Count; i++)
            {
                switch (filterType)
                {
                    case OrderFilterType.All:
                        SpreadOrderModelListForUser.Add(SpreadOrderModelList[i]);
                        break;
                    case OrderFilterType.open:
                        status = SpreadOrderModelList[i].status.ToLower();
                        if (status == "open" || status == "validation pending" ||
                                status == "trigger pending" ||
                                status == "modify after market order req received" ||
                                status == "after market order req received")
                        {
                            SpreadOrderModelListForUser.Add(SpreadOrderModelList[i]);
                        }
                        break;
                    case OrderFilterType.complete:
                        status = SpreadOrderModelList[i].status.ToLower();
                        if (status == "complete")
                        {
                            SpreadOrderModelListForUser.Add(SpreadOrderModelList[i]);
                        }
                        break;
                    case OrderFilterType.cancelled:
                        status = SpreadOrderModelList[i].status.ToLower();
                        if (status == "cancelled" || status == "rejected")
                        {
                            SpreadOrderModelListForUser.Add(SpreadOrderModelList[i]);
                        }
                        break;
                    default:
                        break;
                }
            }
            return SpreadOrderModelListForUser;
        }

        /// <summary>
        /// Only the order number, user id and product alias are sent. The model is passed through
        /// to the reply handler, which takes each leg's price and target quantity from it.
        /// </summary>
        public void GetSpreadOrderHistory(SpreadOrderModel som, Action<ObservableCollection<SpreadOrderHistoryModel>, int, string> responseCallback)
        {
            JObject js = new JObject();
            js.Add("nestOrderNumber", som.nestOrderNumber);
            js.Add("uid", RestClient.LoginParameter.getUserId());
            js.Add("s_prdt_ali", RestClient.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            string reqText = Crypto.prepareParameters(js.ToString(), RestClient.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.GetSpreadOrderHistory, reqText, data =>
            {
                ProcessSpreadOrderHistory(som, data, responseCallback);
            });
        }
        /// <summary>
        /// Each history row becomes one entry. Status prefers orderStatus, falls back to status,
        /// and shows "-" if both are missing. Average prices and filled quantities come from the
        /// row, while price and target quantity come from the passed order. For example, a row with
        /// filledShares 25 on an order whose leg1 quantityToFill is 50 gives "Fill/Qty 25/50".
        /// </summary>
        private void ProcessSpreadOrderHistory(SpreadOrderModel som, object data, Action<ObservableCollection<SpreadOrderHistoryModel>, int, string> responseCallback)
        {
            JObject responseData = (JObject)data;
            string error_message = responseData["error_message"].ToString();
            int status = Convert.ToInt32(responseData["status"].ToString());
            JArray json = null;
            ObservableCollection<SpreadOrderHistoryModel> somHistory = new ObservableCollection<SpreadOrderHistoryModel>();
            // On any failure the callback still receives a new, empty collection, never null.
            if (status == 1)
            {
                string statString = "Ok";
                // When status is 1, data must be a non-empty array, because element 0 is read. A
                // missing stat counts as "Ok".
                if (responseData["data"][0]["stat"] != null)
                {
                    statString = responseData["data"][0]["stat"].ToString();
                }

                if (statString == "Ok")
                {
                    json = (JArray)responseData["data"];
                    for (int i = 0; i < json.Count; i++)
                    {
                        JObject jOrderBook = (JObject)json[i];
                        SpreadOrderHistoryModel sohm = new SpreadOrderHistoryModel();
                        sohm.Status = jOrderBook["orderStatus"] != null ? jOrderBook["orderStatus"].ToString() : null;
                        sohm.Status = (sohm.Status == null) ? (jOrderBook["status"] != null ? jOrderBook["status"].ToString() : "-") : sohm.Status;
                        sohm.ExchOrderUpdateTime = jOrderBook["exchOrderUpdateTime"] != null ? jOrderBook["exchOrderUpdateTime"].ToString() : "-";

                        sohm.AvgPrice1 = "L1 Avg Price " + (jOrderBook["avgPrice"] != null ? jOrderBook["avgPrice"].ToString() : "-");
                        sohm.Price1 = som.leg1.priceToFill;
                        sohm.FillQtypStr1 = "Fill/Qty " + (jOrderBook["filledShares"] != null ? jOrderBook["filledShares"].ToString() : "-") + "/" + som.leg1.quantityToFill;

                        sohm.AvgPrice2 = "L2 Avg Price " + (jOrderBook["avgPriceLeg2"] != null ? jOrderBook["avgPriceLeg2"].ToString() : "-");
                        sohm.Price2 = som.leg2.priceToFill;
                        sohm.FillQtypStr2 = "Fill/Qty " + (jOrderBook["filledSharesLeg2"] != null ? jOrderBook["filledSharesLeg2"].ToString() : "-") + "/" + som.leg2.quantityToFill;

                        // Legs 3 and 4 are read from the passed order, so it must have come from
                        // the order-book parse, where those legs are created to match its
                        // priceType.
                        if (som.priceType == ThreeLegs || som.priceType == FourLegs)
                        {
                            sohm.AvgPrice3 = "L3 Avg Price " + (jOrderBook["avgPriceLeg3"] != null ? jOrderBook["avgPriceLeg3"].ToString() : "-");
                            sohm.Price3 = som.leg3.priceToFill;
                            sohm.FillQtypStr3 = "Fill/Qty " + (jOrderBook["filledSharesLeg3"] != null ? jOrderBook["filledSharesLeg3"].ToString() : "-") + "/" + som.leg3.quantityToFill;
                        }

                        if (som.priceType == FourLegs)
                        {
                            sohm.AvgPrice4 = "L4 Avg Price " + (jOrderBook["avgPriceLeg4"] != null ? jOrderBook["avgPriceLeg4"].ToString() : "-");
                            sohm.Price4 = som.leg4.priceToFill;
                            sohm.FillQtypStr4 = "Fill/Qty " + (jOrderBook["filledSharesLeg4"] != null ? jOrderBook["filledSharesLeg4"].ToString() : "-") + "/" + som.leg4.quantityToFill;
                        }
                        somHistory.Add(sohm);
                    }
                    error_message = "OK";
                }
                else
                {
                    error_message = responseData["data"][0]["Emsg"].ToString();
                    status = -1;
                }
            }
            responseCallback(somHistory, status, error_message);
        }
        /// <summary>
        /// Only quantity and price come from the caller. Filled quantity is taken from leg 1, the
        /// second-leg price is resent from the cached leg2.priceToFill, and TokenNo carries the
        /// order's symbol. The order must therefore be a parsed model with leg1 and leg2 set.
        /// </summary>
        public void ModifySpreadOrder(SpreadOrderModel som, string Qty, string Price, Action<JObject, int, string> responseCallback)
        {
            JObject js = new JObject();
            js.Add("nestOrderNumber", som.nestOrderNumber);
            js.Add("uid", RestClient.LoginParameter.getUserId());
            js.Add("RequestID", som.nestOrderReqid);
            js.Add("priceType", som.priceType);
            js.Add("Qty", Qty);
            js.Add("Filledqty", som.leg1.filledShares);
            js.Add("TokenNo", som.symbol);
            js.Add("Price", Price);
            js.Add("PriceLeg2", som.leg2.priceToFill);
            js.Add("orderDuration", som.orderDuration);
            js.Add("exch", som.exchange);
            string reqText = Crypto.prepareParameters(js.ToString(), RestClient.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ModifySpreadOrder, reqText, data =>
            {
                ProcessModifySpreadOrder(data, responseCallback);
            });
        }
        /// <summary>
        /// Uses the same status and stat mapping as ProcessPlaceOrder. The failure message is read
        /// from data.Emsg.
        /// </summary>
        private void ProcessModifySpreadOrder(object data, Action<JObject, int, string> responseCallback)
        {
            JObject responseData = (JObject)data;
            string error_message = responseData["error_message"].ToString();
            int status = Convert.ToInt32(responseData["status"].ToString());
            JObject json = null;
            if (status == 1)
            {
                string statString = responseData["data"]["stat"].ToString();
                if (statString == "Ok")
                {
                    json = (JObject)responseData["data"];
                    error_message = "OK";
                }
                else
                {
                    error_message = responseData["data"]["Emsg"].ToString();
                    status = -1;
                }
            }

            responseCallback(json, status, error_message);
        }

        /// <summary>
        /// Both the order number and the request id come from the caller, usually nestOrderNumber
        /// and nestOrderReqid of a parsed order.
        /// </summary>
        public void CancelSpreadOrder(string NestOrderNo, string RequestId, Action<JObject, int, string> responseCallback)
        {
            JObject js = new JObject();
            js.Add("nestOrderNumber", NestOrderNo);
            js.Add("uid", RestClient.LoginParameter.getUserId());
            js.Add("RequestID", RequestId);
            string reqText = Crypto.prepareParameters(js.ToString(), RestClient.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.CancelSpreadOrder, reqText, data =>
            {
                ProcessCancelSpreadOrder(data, responseCallback);
            });
        }
        /// <summary>
        /// A null json with status -1 means the server rejected the cancel. Any other non-1 status
        /// means the call itself failed.
        /// </summary>
        private void ProcessCancelSpreadOrder(object data, Action<JObject, int, string> responseCallback)
        {
            JObject responseData = (JObject)data;
            string error_message = responseData["error_message"].ToString();
            int status = Convert.ToInt32(responseData["status"].ToString());

            JObject json = null;
            if (status == 1)
            {
                string statString = responseData["data"]["stat"].ToString();
                if (statString == "Ok")
                {
                    json = (JObject)responseData["data"];
                    error_message = "OK";
                }
                else
                {
                    error_message = responseData["data"]["Emsg"].ToString();
                    status = -1;
                }
            }
            responseCallback(json, status, error_message);
        }

        /// <summary>
        /// Multi-leg types (2L, 3L, 4L) always allow IOC alone, whatever the exchange. Otherwise
        /// DAY comes first, then exchange-specific extras. For example, BFO with Spread gives DAY,
        /// IOC, EOS; NFO gives DAY, COL; MCX gives DAY alone. Comparisons are exact and
        /// case-sensitive.
        /// </summary>
        public List<string> GetSpreadRetentionTypes(string exchange, string orderType)
        {
            List<string> rt = new List<string>();
            if(orderType.Equals(TwoLegs) || orderType.Equals(ThreeLegs) || orderType.Equals(FourLegs))
            {
                rt.Add(IOC);
                return rt;
            }
            rt.Add(DAY);
            if (exchange == NFO)
            {
                rt.Add(COL);
            }
            else if (exchange == BFO)
            {
                rt.Add(IOC);
                rt.Add(EOS);
            }
            else if (exchange == BCD)
            {
                rt.Add(IOC);
            }
            else if (exchange == CDS)
            {
                rt.Add(COL);
            }
            return rt;
        }

        /// <summary>
        /// Builds exchange to (property name to product list) from the user parameter stored under
        /// "exchDeatil". Each property holds an array of objects with exch and product fields. Only
        /// exchanges in FixedExchangeList with a non-empty product array are kept.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<string>>> GetSpreadExchangeDataDict()
        {
            Dictionary<string, Dictionary<string, List<string>>> prodSupportDict = new Dictionary<string, Dictionary<string, List<string>>>();
            JObject exchDetailJArary = (JObject)RestClient.Instance.UserParameter.GetUserParameter("exchDeatil");
            foreach (var property in exchDetailJArary.Properties())
            {
                // Each kept exchange gets a fresh inner dictionary with a single entry.
                // Dictionary.Add throws if the same exch appears twice across properties or
                // entries.
                foreach (JObject token in property.Value)
                {
                    Dictionary<string, List<string>> segExchDict = new Dictionary<string, List<string>>();
                    JToken exchangeJtoken = token["exch"];
                    JArray productListJArray = (JArray)token["product"];
                    if (exchangeJtoken != null && IsExchangeSupportSpreadOrder(exchangeJtoken.ToString())
                        && productListJArray != null && productListJArray.Count > 0)
                    {
                        List<string> prodList = productListJArray.ToObject<List<string>>();
                        // List.Remove drops only the first match of each value. NRML is then moved
                        // to the front, so ["MIS","NRML","BO","CNC"] becomes ["NRML","MIS","CNC"].
                        prodList.Remove("BO");
                        prodList.Remove("CO");
                        if (prodList.Contains(NRML))
                        {
                            prodList.Remove(NRML);
                            prodList.Insert(0, NRML);
                        }
                        segExchDict.Add(property.Name, prodList);
                        prodSupportDict.Add(exchangeJtoken.ToString(), segExchDict);
                    }
                }
            }
            return prodSupportDict;
        }
        /// <summary>
        /// Spread is always offered. 2L, 3L and 4L are added for every exchange except BFO, MCX and
        /// BCD. For example, NFO gives Spread, 2L, 3L, 4L, and MCX gives Spread only. A null
        /// exchange throws on Equals.
        /// </summary>
        public List<string> GetSpreadOrderType(string Exchange)
        {
            List<string> rt = new List<string>();
            rt.Add(Spread);
            //Exchange not supporting 2,3,4 Leg.
            if (!Exchange.Equals(BFO) && !Exchange.Equals(MCX) && !Exchange.Equals(BCD))
            {
                rt.Add(TwoLegs);
                rt.Add(ThreeLegs);
                rt.Add(FourLegs);
            }

            return rt;
        }

        /// <summary>
        /// Exact, case-sensitive membership test against the fixed list of six exchanges, so "nfo"
        /// returns false.
        /// </summary>
        public bool IsExchangeSupportSpreadOrder(string Exchange)
        {
            return FixedExchangeList.Contains(Exchange);
        }
    }
}
