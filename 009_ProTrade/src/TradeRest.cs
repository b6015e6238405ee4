/*
 * Fetches the user's executed trades from the server, turns them into TradeModel entries for
 * display, and filters them by exchange, product code and transaction type. GetAllTrades stores
 * the filter, encrypts a request with the user's token and sends it. NetworkManagerCallback parses
 * the reply into TradeModelList, applies the stored filter and reports back on the main thread.
 * PositionConvertion sends one trade's fields with a target product code, and on success refetches
 * the trades using the last stored filter. TradeModelList holds every parsed trade, while
 * TradeModelListForUser is the single filtered collection handed back to callers.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    public class TradeRest : ITradeService
    {
        private Crypto Crypto;
        /// <summary>
        /// Cleared and refilled in place by every FilterTradeBook call, so any holder of this
        /// reference sees the latest filtered result.
        /// </summary>
        ObservableCollection<TradeModel> TradeModelListForUser = new ObservableCollection<TradeModel>();
        /// <summary>
        /// Master list of all parsed trades; its contents are replaced on each successful fetch or
        /// "No Data" reply and are the input to FilterTradeBook.
        /// </summary>
        private ObservableCollection<TradeModel> TradeModelList;
        private RestClient RestClient;
        /// <summary>
        /// Last filter passed to GetAllTrades, reused by NetworkManagerCallback and by the silent
        /// refetch after a position conversion.
        /// </summary>
        private FilterDataModel TradeFilters;

        public TradeRest()
        {
            Crypto = new Crypto();
            TradeModelList = new ObservableCollection<TradeModel>();
            RestClient = RestClient.Instance;
        }

        public void GetAllTrades(FilterDataModel TradeFilters, Action<ObservableCollection<TradeModel>, int, string> responseCallback)
        {
            // Stored before the request is sent, because the response handler reads the field, not
            // this parameter.
            this.TradeFilters = TradeFilters;
            JObject Json = new JObject();
            Json.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            Json.Add(Keys.s_prdt_ali, RestClient.Instance.UserParameter.GetUserParameter(Keys.s_prdt_ali).ToString());
            Log.print(Json.ToString());
            // The sUserToken login parameter is the key used to encrypt the JSON payload.
            var sKey = RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString();
            string req = Crypto.prepareParameters(Json.ToString(), sKey);
            NetworkManager.GetData(ServerUrl.TradeBook, req, (o) => NetworkManagerCallback(o, responseCallback));
        }

        /// <summary>
        /// Outcomes for the callback: status 1 with stat "Ok" gives the filtered list, code 1 and
        /// "OK"; Emsg "No Data" gives an empty list and code 1; any other Emsg gives a null list
        /// and code -1; status other than 1 gives a null list, code -1 and the server's
        /// error_message.
        /// </summary>
        private void NetworkManagerCallback(object obj, Action<ObservableCollection<TradeModel>, int, string> responseCallback)
        {
            JObject Json = (JObject)obj;
            string message = Json["error_message"].ToString();
            int code = Convert.ToInt32(Json["status"].ToString());
            ObservableCollection<TradeModel> TradeModelListTemp = null;
            if (code == 1)
            {
                JArray data = (JArray)Json["data"];
                // Only the first element's stat decides whether the whole array is treated as
                // success.
                JObject item0 = (JObject)data[0];
                string resultStat = item0["stat"].ToString();
                if (resultStat == "Ok")
                {
                    // Cleared first so trades from an earlier fetch do not remain alongside the
                    // new ones.
                    TradeModelList.Clear();
                    foreach (JObject item in data.Children<JObject>())
                    {
                        TradeModel tradeModel = new TradeModel();
                        tradeModel.AvgPrice = (double)item[Keys.AvgPrice];
                        tradeModel.AccountId = item[Keys.accountId].ToString();
                        tradeModel.CustOFrm = item[Keys.Custofrm].ToString();
                        tradeModel.OrdDuration = item[Keys.Ordduration].ToString();
                        tradeModel.FillTime = item[Keys.Filltime].ToString();
                        tradeModel.BrokerClient = item[Keys.BrokerClient].ToString();
                        tradeModel.Qty = (int)item[Keys.Qty];
                        tradeModel.Exchange = item[Keys.Exchange].ToString();
                        tradeModel.Time = item[Keys.Time].ToString();
                        tradeModel.PrcType = item[Keys.Prctype].ToString();
                        // The "DETAIL_" prefix is removed from whatever Localize returns, so if
                        // the lookup yields its own key, such as "DETAIL_X", the display text
                        // becomes "X".
                        tradeModel.PrcTypeDisplay = L10n.Localize("DETAIL_" + tradeModel.PrcType, "").Replace("DETAIL_", "");
                        tradeModel.FillDate = item[Keys.Filldate].ToString();
                        tradeModel.NOReqID = item[Keys.NOReqID].ToString();
                        tradeModel.ExchTime = item[Keys.Exchtime].ToString();
                        tradeModel.FillLeg = (int)item[Keys.FillLeg];
                        tradeModel.NstOrdno = item[Keys.Nstordno].ToString();
                        tradeModel.TSym = item[Keys.Tsym].ToString();
                        tradeModel.FillId = item[Keys.FillId].ToString();
                        tradeModel.Stat = item[Keys.stat].ToString();
                        tradeModel.FilledQty = (int)item[Keys.Filledqty];
                        tradeModel.Symbol = item[Keys.Symbol].ToString();
                        tradeModel.TranType = item[Keys.Trantype].ToString();
                        tradeModel.PosFlag = (bool)item[Keys.posflag];
                        tradeModel.Price = (double)item[Keys.Price];
                        tradeModel.Exchseg = item[Keys.Exchseg].ToString();
                        tradeModel.ExchordID = item[Keys.ExchordID].ToString();
                        tradeModel.Pcode = item[Keys.Pcode].ToString();
                        tradeModel.PcodeDisplay = L10n.Localize("DETAIL_" + tradeModel.Pcode, "").Replace("DETAIL_", "");
                        tradeModel.MinQty = (int)item[Keys.Minqty];
                        tradeModel.User = item[Keys.user].ToString();
                        tradeModel.FillQty = (int)item[Keys.Fillqty];
                        tradeModel.TranTypeDisplay = L10n.Localize("DETAIL_" + tradeModel.TranType, "").Replace("DETAIL_", "");
                        tradeModel.CurrencyIcon = FontIcon.RUPEE;
                        // Counts the characters after the first '.' in the price text; for
                        // example, "123.45" gives a precision of 2.
                        string[] priceParts = item[Keys.Price].ToString().Split('.');
                        tradeModel.DecimalPrecision = priceParts.Length > 1 ? priceParts[1].Length : 0;
                        tradeModel.FillDateTime = tradeModel.FillDate + " " + tradeModel.FillTime;

                        tradeModel.ExpiryDate = item[Keys.Expiry].ToString();
                        tradeModel.CompanyName = item[Keys.companyname].ToString();
                        tradeModel.StrikePrice = item[Keys.strikeprice].ToString();
                        tradeModel.OptionType = item[Keys.optiontype].ToString();
                        tradeModel.Series = item[Keys.series].ToString();
                        tradeModel.SymbolName = item[Keys.symbolname].ToString();
                        // The returned object supplies the DisplaySymbol and CompanyName values
                        // shown for the trade.
                        JObject nameObj = Utility.ExtractCompanyNameFromSymbol(tradeModel.TSym, tradeModel.CompanyName, tradeModel.SymbolName, tradeModel.ExpiryDate, tradeModel.StrikePrice, tradeModel.OptionType, tradeModel.Series);
                        tradeModel.DisplaySymbol = nameObj["DisplaySymbol"].ToString();
                        tradeModel.SymbolDetail = nameObj["CompanyName"].ToString();
                        TradeModelList.Add(tradeModel);
                    }

                    // A non-null TradeModelListTemp marks a result that should be filtered and
                    // returned.
                    TradeModelListTemp = TradeModelList;
                    message = "OK";
                }
                else
                {
                    message = item0["Emsg"].ToString();
                    // Failure is the default here; the "No Data" case below turns it back into
                    // success with an empty list.
                    code = -1;
                    if (message == "No Data")
                    {
                        code = 1;
                        TradeModelList.Clear();
                        TradeModelListTemp = TradeModelList;
                    }
                }
                if (TradeModelListTemp != null)
                {
                    // The callback receives TradeModelListForUser, the filtered collection, rather
                    // than the master list.
                    TradeModelListTemp = FilterTradeBook(TradeFilters);
                }
            }
            else
                code = -1;
            // The result is marshalled to the UI thread. The null-conditional call allows a null
            // callback, which the refetch after a conversion relies on.
            Device.BeginInvokeOnMainThread(() => responseCallback?.Invoke(TradeModelListTemp, code, message));
        }
       
        /// <summary>
        /// Builds the conversion request from the trade's own fields, with numbers sent as strings,
        /// and adds Pchange as the requested product code. It is encrypted with the same user token
        /// as the trade book request.
        /// </summary>
        public void PositionConvertion(TradeModel Trade, string Pchange, Action<JObject, int, string> responseCallback)
        {
            JObject Json = new JObject();
            Json.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            Json.Add(Keys.s_prdt_ali, RestClient.Instance.UserParameter.GetUserParameter(Keys.s_prdt_ali).ToString());
            Json.Add(Keys.Nstordno, Trade.NstOrdno);
            Json.Add(Keys.Transtype, Trade.TranType);
            Json.Add(Keys.FillID, Trade.FillId);
            Json.Add(Keys.Symbol, Trade.Symbol);
            Json.Add(Keys.Exchange, Trade.Exchange);
            Json.Add(Keys.Pcode, Trade.Pcode);
            Json.Add(Keys.Fillqty, Trade.FillQty.ToString());
            Json.Add(Keys.Price, Trade.Price.ToString());
            Json.Add(Keys.Custofrm, Trade.CustOFrm);
            Json.Add(Keys.Prctype, Trade.PrcType);
            Json.Add(Keys.Ordduration, Trade.OrdDuration);
            Json.Add(Keys.NOReqID, Trade.NOReqID);
            Json.Add(Keys.Fillleg, Trade.FillLeg.ToString());
            Json.Add(Keys.Filledqty, Trade.FilledQty.ToString());
            Json.Add(Keys.Filldate, Trade.FillDate);
            Json.Add(Keys.Filltime, Trade.FillTime);
            Json.Add(Keys.Qty, Trade.Qty.ToString());
            Json.Add(Keys.Tsym, Trade.TSym);
            Json.Add(Keys.Pchange,Pchange);
            var sKey = RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString();
            string req = Crypto.prepareParameters(Json.ToString(), sKey);
            NetworkManager.GetData(ServerUrl.PositionConvertion, req, (o) => PositionConvertionResponse(o, responseCallback));
        }

        /// <summary>
        /// Unlike the trade book reply, "data" is a single object here. On "Ok", the trades are
        /// refetched with the stored filter and a null callback, so both lists refresh without
        /// notifying anyone. If status is not 1, the server's code and error_message are passed
        /// through unchanged. The caller always receives a null JObject.
        /// </summary>
        public void PositionConvertionResponse(object obj, Action<JObject, int, string> responseCallback)
        {
            JObject Json = (JObject)obj;
            string message = Json["error_message"].ToString();
            int code = Convert.ToInt32(Json["status"].ToString());
            if (code == 1)
            {
                JObject data = (JObject)Json["data"];
                string resultStat = data["stat"].ToString();
                if (resultStat == "Ok")
                {
                    message = "OK";
                    GetAllTrades(TradeFilters,null);
                }
                else
                {
                    message = data["Emsg"].ToString();
                    code = -1;
                }
            }
            Device.BeginInvokeOnMainThread(() => responseCallback?.Invoke(null, code, message));
        }
        /// <summary>
        /// With a null filter, or all three criteria equal to "ALL", every trade is kept. Otherwise
        /// a trade must match each criterion that is not "ALL", ignoring case. For example,
        /// Exchange "NSE", ProductType "ALL" and Action "B" keeps NSE trades whose TranType is "b"
        /// or "B". The "ALL" checks themselves are case-sensitive.
        /// </summary>
        public ObservableCollection<TradeModel> FilterTradeBook(FilterDataModel filterData = null)
        {
            // The same collection instance is returned on every call, so its old contents must be
            // cleared first.
            TradeModelListForUser.Clear();
            foreach (TradeModel tradeModel in TradeModelList)
            {
                if (filterData != null)
                {
                    if (!filterData.Exchange.Equals("ALL") || !filterData.ProductType.Equals("ALL") || !filterData.Action.Equals("ALL"))
                    {
                        if ((filterData.Exchange.Equals("ALL") || tradeModel.Exchange.Equals(filterData.Exchange, StringComparison.OrdinalIgnoreCase)) &&
                        (filterData.ProductType.Equals("ALL") || tradeModel.Pcode.Equals(filterData.ProductType, StringComparison.OrdinalIgnoreCase)) &&
                        (filterData.Action.Equals("ALL") || tradeModel.TranType.Equals(filterData.Action, StringComparison.OrdinalIgnoreCase)))
                        {
                            TradeModelListForUser.Add(tradeModel);
                        }
                    }
                    else
                    {
                        TradeModelListForUser.Add(tradeModel);
                    }
                }
                else
                {
                    TradeModelListForUser.Add(tradeModel);
                }
            }
            return TradeModelListForUser;
        }

    }
}
