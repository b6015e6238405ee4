/*
 * Loads the client's holdings from the server into one shared Holdings object and picks a primary
 * exchange for each holding. It then fetches live quotes for those exchanges to work out each
 * holding's value and day profit or loss. Each holding model's total event is wired to GetTotal,
 * which adds price-driven changes to the running totals, while a timer started by
 * StartHoldingsUpdate reformats the display strings. StopHoldingsUpdate runs at the start of every
 * fetch, so handlers and the timer from an earlier load are detached before the list is rebuilt.
 * The same data also feeds the pie-chart slices, sell and collateral square-off requests, and the
 * per-segment collateral lists.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public class HoldingsRest : IHoldingsService
    {
        /// <summary>
        /// Shared across every call: each load clears and refills this same instance, and callbacks
        /// receive it rather than a copy, so earlier receivers see later reloads.
        /// </summary>
        Holdings holdings;
        Crypto Crypto;
        /// <summary>
        /// Created by StartHoldingsUpdate and discarded by StopHoldingsUpdate; null whenever no
        /// refresh cycle is running.
        /// </summary>
        System.Timers.Timer Timer;
        OmneFeeder ZenberixFeeder;
        IStockDataService StockDataRest;
        /// <summary>
        /// Reused by GetSCSIHoldings, which clears it on each call and hands the same collection to
        /// its callback.
        /// </summary>
        ObservableCollection<SCSIHoldingModel> SCSIList;

        /// <summary>
        /// Pie-chart slice colors, indexed modulo their count so any number of slices can be
        /// colored by cycling through the seven entries.
        /// </summary>
        List<Color> colorList = new List<Color>();

        public HoldingsRest()
        {
            Crypto = new Crypto();
            holdings = new Holdings();
            holdings.HoldingsModel = new ObservableCollection<HoldingModel>();
            SCSIList = new ObservableCollection<SCSIHoldingModel>();
            this.ZenberixFeeder = RestClient.Instance.ZenberixFeeder;
            this.StockDataRest = RestClient.Instance.GetStockDataService();

            colorList.Add(Color.FromHex("#9C27B0"));
            colorList.Add(Color.FromHex("#26A69A"));
            colorList.Add(Color.FromHex("#FFC107"));
            colorList.Add(Color.FromHex("#FF9800"));
            colorList.Add(Color.FromHex("#FF5722"));
            colorList.Add(Color.FromHex("#8D6E63"));
            colorList.Add(Color.FromHex("#00B8D4"));
        }

        /// <summary>
        /// Requests every holding for the account; an empty Pcode is sent, whereas
        /// GetAllHoldingsForProduct sends a product filter in the same request shape.
        /// </summary>
        public void GetAllHoldings(Action<Holdings, int, string> responseCallback)
        {
            // Detaches live-price handlers and the refresh timer first, so models from the
            // previous load stop changing totals while the list is rebuilt.
            StopHoldingsUpdate();

            JObject param = new JObject();
            param.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            param.Add("acctid", RestClient.Instance.UserParameter.getAccountId());
            param.Add("brkname", RestClient.Instance.UserParameter.GetUserParameter("brkname").ToString());
            param.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            param.Add("Pcode", "");
            // The JSON request is prepared together with the session token before it is posted;
            // both holdings requests share this step and the same response handler.
            var parameters = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.Holding, parameters, (object o) =>
            {
                NetworkManagerHoldingCallback(o, responseCallback);
            });

        }

        public void GetAllHoldingsForProduct(string Pcode, Action<Holdings, int, string> responseCallback)
        {
            StopHoldingsUpdate();

            JObject param = new JObject();
            param.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            param.Add("acctid", RestClient.Instance.UserParameter.getAccountId());
            param.Add("brkname", RestClient.Instance.UserParameter.GetUserParameter("brkname").ToString());
            param.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            param.Add("Pcode", Pcode);
            var parameters = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.Holding, parameters, (object o) =>
            {
                NetworkManagerHoldingCallback(o, responseCallback);
            });

        }

        /// <summary>
        /// Parses the holdings response into the shared holdings object and reports (holdings,
        /// status code, message). With any holding that has a usable exchange, a second request for
        /// live quotes runs first, and the callback fires only after day profit or loss is filled
        /// in.
        /// </summary>
        void NetworkManagerHoldingCallback(object jObj, Action<Holdings, int, string> responseCallback)
        {
            JObject resObj = (JObject)jObj;
            string message = resObj["error_message"].ToString();
            int code = Convert.ToInt32(resObj["status"].ToString());
            Holdings TempHoldings = null;
            var scripTempList = new List<string>();
            // Unhooks GetTotal from the old models before Clear, so price events on discarded
            // models cannot keep adjusting the totals being rebuilt.
            foreach (var model in holdings.HoldingsModel)
                model.TotalHoldingsValueEventHandler -= new TotalDayPNLAndValuationDelegate(GetTotal);

            holdings.HoldingsModel.Clear();
            // Totals are reset before parsing because the loop below adds each holding's valuation
            // to TotalValue.
            holdings.TotalDayPNL = 0;
            holdings.TotalValue = 0;
            if (code == (int)StatusCode.Success)
            {

                JObject jsonValues = (JObject)resObj["data"];
                string stat = jsonValues["stat"].ToString();
                if (stat == "Ok")
                {
                    JArray Holdingval = (JArray)jsonValues["HoldingVal"];
                    JObject totalHoldings = (JObject)jsonValues["Totalval"];
                    holdings.TotalMCXHoldingValue = Utility.ParseDouble(totalHoldings["TotalMCXHoldingValue"].ToString());
                    holdings.TotalBSEHoldingValue = Utility.ParseDouble(totalHoldings["TotalBSEHoldingValue"].ToString());
                    holdings.TotalNSEHoldingValue = Utility.ParseDouble(totalHoldings["TotalNSEHoldingValue"].ToString());
                    holdings.TotalYSXHoldingValue = Utility.ParseDouble(totalHoldings["TotalYSXHoldingValue"].ToString());

                    foreach (JObject jObject in Holdingval.Children<JObject>())
                    {
                        HoldingModel model = new HoldingModel();

                        model.WHqty = Utility.ParseInt(jObject["WHqty"].ToString());
                        model.SellableQty = Utility.ParseInt(jObject["SellableQty"].ToString());
                        model.CUqty = Utility.ParseInt(jObject["CUqty"].ToString());
                        model.hsflag = jObject["CUqty"].ToString();
                        model.Token5 = jObject["Token5"].ToString();
                        model.Btst = Utility.ParseInt(jObject["Btst"].ToString());
                        model.Token3 = jObject["Token3"].ToString();
                        model.Token2 = jObject["Token2"].ToString();
                        model.Token1 = jObject["Token1"].ToString();
                        model.WCqty = Utility.ParseInt(jObject["WCqty"].ToString());
                        model.LTnse = Utility.ParseDouble(jObject["LTnse"].ToString());
                        model.Ttrind = jObject["Ttrind"].ToString();
                        model.Ltp = Utility.ParseDouble(jObject["Ltp"].ToString());
                        model.Mcxsxcmsym = jObject["Mcxsxcmsym"].ToString();
                        // Decimal places are counted from the digits after the point in the Ltp
                        // text, for example "1234.05" gives 2, and that precision is used for all
                        // of this holding's formatted prices.
                        var ltpParts = jObject["Ltp"].ToString().Split('.');
                        model.DecimalPrecision = ltpParts.Length > 1 ? ltpParts[1].Length : 0;
                        model.Price = Utility.ParseDouble(jObject["Price"].ToString());
                        model.PriceDisplay = string.IsNullOrEmpty(jObject["Price"].ToString()) ? "---" : CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, jObject["Price"].ToString());
                        model.Haircut = Utility.ParseDouble(jObject["Haircut"].ToString());
                        model.HaircutDisplay = string.IsNullOrEmpty(jObject["Haircut"].ToString()) ? "---" : jObject["Haircut"].ToString();
                        model.Bsetsym = jObject["Bsetsym"].ToString();
                        model.Series = jObject["Series"].ToString();
                        model.Usedqty = Utility.ParseInt(jObject["Usedqty"].ToString());
                        model.HUqty = Utility.ParseInt(jObject["HUqty"].ToString());
                        model.Tprod = jObject["Tprod"].ToString();
                        model.Scripcode = jObject["Scripcode"].ToString();
                        model.NSEHOldingValue = Utility.ParseDouble(jObject["NSEHOldingValue"].ToString());
                        model.Nsetsym = jObject["Nsetsym"].ToString();
                        model.Colqty = Utility.ParseInt(jObject["Colqty"].ToString());
                        model.Exch1 = jObject["ExchSeg1"].ToString();
                        model.Exch2 = jObject["ExchSeg2"].ToString();
                        model.Exch3 = jObject["ExchSeg3"].ToString();
                        model.Exch5 = jObject["ExchSeg5"].ToString();
                        model.csflag = jObject["csflag"].ToString();
                        model.BSEHOldingValue = Utility.ParseDouble(jObject["BSEHOldingValue"].ToString());
                        model.Ysxtsym = jObject["Ysxtsym"].ToString();
                        model.LTmcxsxcm = Utility.ParseDouble(jObject["LTmcxsxcm"].ToString());
                        model.Coltype = jObject["Coltype"].ToString();
                        model.LTPValuation = Utility.ParseInt(jObject["LTPValuation"].ToString());
                        model.ExchSeg3 = jObject["Exch3"].ToString();
                        model.ExchSeg2 = jObject["Exch2"].ToString();
                        model.ExchSeg1 = jObject["Exch1"].ToString();
                        model.ExchSeg5 = jObject["Exch5"].ToString();
                        model.YSXHOldingValue = Utility.ParseDouble(jObject["YSXHOldingValue"].ToString());
                        model.LTbse = Utility.ParseDouble(jObject["LTbse"].ToString());
                        model.Holdqty = Utility.ParseInt(jObject["Holdqty"].ToString());
                        model.LTysx = Utility.ParseDouble(jObject["LTysx"].ToString());
                        model.Isin = jObject["isin"].ToString();
                        model.MCXHOldingValue = Utility.ParseDouble(jObject["MCXHOldingValue"].ToString());
                        model.Pcode = jObject["Pcode"].ToString();

                        // Total quantity sums the four held buckets, and available quantity
                        // removes what is used; for example Holdqty 10, HUqty 0, WHqty 0, Btst 5
                        // and Usedqty 3 give 15 total and 12 available.
                        model.TotalHoldingQty = model.Holdqty.Value + model.HUqty.Value + model.WHqty.Value + model.Btst.Value;
                        model.AvailableQty = model.TotalHoldingQty - model.Usedqty.Value;

                        // The primary exchange is the first of segments 1, 2, 3 and 5 whose
                        // segment and token are both not "0". A holding matching none is still
                        // listed, but it gets no primary price, adds nothing to TotalValue and
                        // asks for no quote.
                        if (!model.ExchSeg1.Equals("0") && !model.Token1.Equals("0"))
                        {
                            // Each quote request entry is written as "segment|token", and the
                            // entries are joined with commas below for the multi-scrip request.
                            scripTempList.Add(model.ExchSeg1 + "|" + model.Token1);

                            model.PrimaryLTP = model.LTnse;
                            model.PrimaryLTPStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.PrimaryLTP);

                            model.PrimaryValuation = model.NSEHOldingValue;
                            model.PrimaryValuationStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.PrimaryValuation);

                            // TotalValue starts as the sum of the server-supplied valuations on
                            // each holding's chosen exchange; GetTotal later moves it by
                            // live-price deltas.
                            holdings.TotalValue += model.NSEHOldingValue;
                        }
                        else if (!model.ExchSeg2.Equals("0") && !model.Token2.Equals("0"))
                        {
                            scripTempList.Add(model.ExchSeg2 + "|" + model.Token2);

                            model.PrimaryLTP = model.LTbse;
                            model.PrimaryLTPStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.PrimaryLTP);

                            model.PrimaryValuation = model.BSEHOldingValue;
                            model.PrimaryValuationStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.PrimaryValuation);
                            holdings.TotalValue += model.BSEHOldingValue;
                        }
                        else if (!model.ExchSeg3.Equals("0") && !model.Token3.Equals("0"))
                        {
                            scripTempList.Add(model.ExchSeg3 + "|" + model.Token3);

                            model.PrimaryLTP = model.LTmcxsxcm;
                            model.PrimaryLTPStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.PrimaryLTP);

                            model.PrimaryValuation = model.MCXHOldingValue;
                            model.PrimaryValuationStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.PrimaryValuation);
                            holdings.TotalValue += model.MCXHOldingValue;
                        }
                        else if (!model.ExchSeg5.Equals("0") && !model.Token5.Equals("0"))
                        {
                            scripTempList.Add(model.ExchSeg5 + "|" + model.Token5);

                            model.PrimaryLTP = model.LTysx;
                            model.PrimaryLTPStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.PrimaryLTP);

                            model.PrimaryValuation = model.YSXHOldingValue;
                            model.PrimaryValuationStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.PrimaryValuation);

                            holdings.TotalValue += model.YSXHOldingValue;
                        }
                        holdings.HoldingsModel.Add(model);
                    }

                    // Only a successful parse exposes the shared object; on other paths
                    // TempHoldings stays null unless the "No Data" case sets it.
                    TempHoldings = holdings;
                    message = "OK";
                }
                else
                {
                    message = jsonValues["Emsg"].ToString();
                    code = (int)StatusCode.Failed;
                    // "No Data" is treated as success with an empty list, so the caller shows an
                    // empty portfolio instead of an error.
                    if (message == "No Data")
                    {
                        code = (int)StatusCode.Success;
                        holdings.HoldingsModel.Clear();
                        TempHoldings = holdings;
                    }
                }

                // Live quotes are requested only when at least one holding chose an exchange;
                // otherwise the callback fires straight away with the server valuations and zero
                // day profit or loss.
                if (scripTempList.Count > 0)
                {
                    StockDataRest.GetMultipleDataScrips(string.Join(",",scripTempList), (ObservableCollection<ScripModel> scripModels, int status, string mess) =>
                    {
                        if (status == (int)StatusCode.Success)
                        {
                            Dictionary<string, ScripModel> ScripDictionary = new Dictionary<string, ScripModel>();
                            foreach (ScripModel scripModel in scripModels)
                            {
                                // Quotes are keyed as token followed by segment, the reverse of
                                // the request string, and a repeated key keeps the first quote
                                // returned.
                                string key = scripModel.Token + scripModel.ExchangeSegment;
                                if (!ScripDictionary.ContainsKey(key))
                                    ScripDictionary.Add(key, scripModel);
                            }

                            var count = scripTempList.Count;
                            foreach (var hModel in holdings.HoldingsModel)
                            {
                                // Each holding is walked in turn, and each key is rebuilt with
                                // the same segment priority used when the request list was made,
                                // so it finds the quote for that holding's primary exchange.
                                string key = "";
                                if (!hModel.ExchSeg1.Equals("0") && !hModel.Token1.Equals("0"))
                                    key = hModel.Token1 + hModel.ExchSeg1;
                                else if (!hModel.ExchSeg2.Equals("0") && !hModel.Token2.Equals("0"))
                                    key = hModel.Token2 + hModel.ExchSeg2;
                                else if (!hModel.ExchSeg3.Equals("0") && !hModel.Token3.Equals("0"))
                                    key = hModel.Token3 + hModel.ExchSeg3;
                                else if (!hModel.ExchSeg5.Equals("0") && !hModel.Token5.Equals("0"))
                                    key = hModel.Token5 + hModel.ExchSeg5;


                                if (key == "" || !ScripDictionary.TryGetValue(key, out var scripModel))
                                    continue;
                                // Day profit or loss is the quote's change times the available
                                // quantity, or 0 when either is null; a change of 2.5 on 12 shares
                                // gives 30.
                                hModel.DayPNL = (scripModel.Change * hModel.AvailableQty) ?? 0;
                                holdings.TotalDayPNL += hModel.DayPNL;
                                hModel.DayPNLStr = CurrencyConverter.FormatCurrencyValue(hModel.DecimalPrecision, hModel.DayPNL);
                                hModel.TotalHoldingsValueEventHandler -= new TotalDayPNLAndValuationDelegate(GetTotal);
                                // Removing before adding keeps exactly one GetTotal subscription
                                // per model, even if this code runs again for the same model.
                                hModel.TotalHoldingsValueEventHandler += new TotalDayPNLAndValuationDelegate(GetTotal);
                                // GetTotal reads ScripModel.Change, and StopHoldingsUpdate
                                // detaches handlers only from models that have a ScripModel, so
                                // this link is what lets later price updates reach the totals.
                                hModel.ScripModel = scripModel;
                            }

                            // The total strings are formatted after this callback returns, on both
                            // the success and failure paths of the quote request.
                            responseCallback?.Invoke(TempHoldings, code, message);
                        }
                        else
                        {
                            code = (int)StatusCode.Failed;
                            // When the quote request fails, the callback gets null holdings and a
                            // failed code, even though the shared models were already filled from
                            // the first response.
                            responseCallback?.Invoke(null, code, message);
                        }
                        holdings.TotalDayPNLStr = CurrencyConverter.FormatCurrencyValue(2, holdings.TotalDayPNL);
                        holdings.TotalValueStr = CurrencyConverter.FormatCurrencyValue(2, holdings.TotalValue);
                    });
                }
                else
                {
                    holdings.TotalDayPNLStr = CurrencyConverter.FormatCurrencyValue(2, holdings.TotalDayPNL);
                    holdings.TotalValueStr = CurrencyConverter.FormatCurrencyValue(2, holdings.TotalValue);
                    responseCallback?.Invoke(TempHoldings, code, message);
                }
            }
            else
            {
                // On a failed status both totals are still 0 from the reset above, so the strings
                // show zero and the list is left empty.
                holdings.TotalDayPNLStr = CurrencyConverter.FormatCurrencyValue(2, holdings.TotalDayPNL);
                holdings.TotalValueStr = CurrencyConverter.FormatCurrencyValue(2, holdings.TotalValue);
                holdings.HoldingsModel.Clear();
                responseCallback?.Invoke(TempHoldings, code, message);
            }

        }

        /// <summary>
        /// Starts periodic display refresh only when holdings are loaded. Any existing timer is
        /// unhooked and replaced, so repeated calls leave a single running timer whose interval
        /// depends on the current holding count.
        /// </summary>
        public void StartHoldingsUpdate()
        {
            if (holdings.HoldingsModel.Count > 0)
            {
                if (Timer != null)
                    Timer.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEvent);

                Timer?.Stop();
                Timer = null;
                Timer = new System.Timers.Timer(GetTimerInterval());
                Timer.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEvent);
                Timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
                Timer?.Start();
            }
        }
        /// <summary>
        /// Detaches each model from its live-price handler and from GetTotal, then stops and drops
        /// the timer. After this, price changes no longer move the totals until a new load rewires
        /// them.
        /// </summary>
        public void StopHoldingsUpdate()
        {
            foreach (var model in holdings.HoldingsModel)
            {
                if (model.ScripModel != null)
                {
                    model.ScripModel.LTPAutoUpdateForHoldingsHandler -= new LTPAutoUpdateForHoldingsDelegate(model.ScripValueChanged);
                    model.TotalHoldingsValueEventHandler -= new TotalDayPNLAndValuationDelegate(GetTotal);
                }
            }
            if (Timer != null)
                Timer.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEvent);

            Timer?.Stop();
            Timer = null;
        }

        /// <summary>
        /// Applies one holding's price change to the totals by difference rather than by
        /// re-summing. For example, with 10 available shares moving from a 1000 valuation to an LTP
        /// of 105, the value becomes 1050 and TotalValue grows by 50. It locks the service because
        /// the refresh timer reads the same totals on another thread.
        /// </summary>
        public void GetTotal(HoldingModel holdingModel)
        {
            lock (this)
            {
                double? valuationTemp = 0;
                double? dayPnlTemp = 0;

                // The old values are kept so only the change between old and new is added to the
                // running totals.
                valuationTemp = holdingModel.PrimaryValuation;
                dayPnlTemp = holdingModel.DayPNL;

                holdingModel.PrimaryValuation = holdingModel.AvailableQty * holdingModel.PrimaryLTP;
                holdingModel.DayPNL = (holdingModel.ScripModel.Change * holdingModel.AvailableQty);

                holdings.TotalDayPNL = holdings.TotalDayPNL + (holdingModel.DayPNL - dayPnlTemp);
                holdings.TotalValue = holdings.TotalValue + (holdingModel.PrimaryValuation - valuationTemp);
            }
        }

        /// <summary>
        /// Raised by the System.Timers timer on a thread-pool thread. It only turns the current
        /// numbers into display strings, under the same lock as GetTotal so it never formats a
        /// half-applied update.
        /// </summary>
        internal void OnTimedEvent(Object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (this)
            {
                foreach (var obj in holdings.HoldingsModel)
                {
                    obj.PrimaryLTPStr = CurrencyConverter.FormatCurrencyValue(obj.DecimalPrecision, obj.PrimaryLTP);
                    obj.PrimaryValuationStr = CurrencyConverter.FormatCurrencyValue(obj.DecimalPrecision, obj.PrimaryValuation);
                    obj.DayPNLStr = CurrencyConverter.FormatCurrencyValue(obj.DecimalPrecision, obj.DayPNL);
                }
                // Portfolio totals always use two decimals, while per-holding strings use each
                // holding's own precision.
                holdings.TotalDayPNLStr = CurrencyConverter.FormatCurrencyValue(2, holdings.TotalDayPNL);
                holdings.TotalValueStr = CurrencyConverter.FormatCurrencyValue(2, holdings.TotalValue);
            }
        }

        /// <summary>
        /// Integer division by 10 buckets the holding count: 30 or more holdings give 5000 ms, 20
        /// to 29 give 4000 ms, and fewer give 2000 ms, so larger portfolios are reformatted less
        /// often.
        /// </summary>
        private double GetTimerInterval()
        {
            double interval = 2000;
            if ((holdings.HoldingsModel.Count / 10) >= 3)
                interval = 5000;
            else if ((holdings.HoldingsModel.Count / 10) >= 2)
                interval = 4000;
            return interval;
        }

        /// <summary>
        /// Builds a sell order for the given quantity to close a holding. It takes the segment and
        /// symbol from the first or second exchange when ExchangeSegment matches Exch1 or Exch2,
        /// and otherwise from the third. The order is then passed to the order service, whose
        /// response goes straight to the caller's callback.
        /// </summary>
        public void SqureOfHoldings(HoldingModel model, string ExchangeSegment, int qty, Action<JObject, int, string> responseCallback)
        {
            JObject param = new JObject();
            param.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString());
            if (ExchangeSegment == model.Exch1)
            {
                param.Add("exch", model.ExchSeg1);
                param.Add("Tsym", model.Nsetsym);
            }
            else if (ExchangeSegment == model.Exch2)
            {
                param.Add("exch", model.ExchSeg2);
                param.Add("Tsym", model.Bsetsym);
            }
            else
            {
                param.Add("exch", model.ExchSeg3);
                param.Add("Tsym", model.Mcxsxcmsym);
            }
            // Fixed order terms: a sell at market type "M", valid for the day, with no disclosed
            // quantity, no trigger price and no after-market flag.
            param.Add("Ttranstype", "S");
            param.Add("Pcode", model.Pcode);
            param.Add("prctyp", "M");
            param.Add("Ret", "DAY");
            param.Add("discqty", "0");
            param.Add("MktPro", "NA");
            param.Add("Price", model.Price.ToString());
            param.Add("TrigPrice", "0");
            param.Add("DateDays", "NA");
            param.Add("AMO", "NO");
            param.Add("PosSquareFlg", "N");
            param.Add("qty", qty.ToString());

            RestClient.Instance.GetOrderService().PlaceOreder(param, responseCallback);
        }

        /// <summary>
        /// Sends the account's collateral square-off request; the reply is read by
        /// ProcessSqureOfCollateral.
        /// </summary>
        public void SqureOfCollateral(Action<JObject, int, string> responseCallback)
        {
            JObject param = new JObject();
            param.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            param.Add(Keys.AccountID, RestClient.Instance.UserParameter.getAccountId());
            var parameters = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SqureOfCollateral, parameters, (object o) =>
            {
                ProcessSqureOfCollateral(o, responseCallback);
            });
        }

        /// <summary>
        /// Reduces the reply to a status code and message; the JObject passed to the callback is
        /// always null, so callers can only use the code and message.
        /// </summary>
        public void ProcessSqureOfCollateral(object obj, Action<JObject, int, string> responseCallback)
        {
            JObject resObj = (JObject)obj;
            string message = resObj["error_message"].ToString();
            int code = Convert.ToInt32(resObj["status"].ToString());
            if (code == (int)StatusCode.Success)
            {
                JObject jsonValues = (JObject)resObj["data"];
                string stat = jsonValues["stat"].ToString();
                // Even with a success status, a data stat other than "Ok" is reported as failed
                // using the server's Emsg text.
                if (stat == "Ok")
                {
                    message = "OK";
                }
                else
                {
                    message = jsonValues["Emsg"].ToString();
                    code = (int)StatusCode.Failed;
                }
            }
            responseCallback?.Invoke(null, code, message);
        }

        /// <summary>
        /// Reloads all holdings through GetAllHoldings and then builds pie-chart slices from that
        /// fresh result, so each call costs a full holdings fetch and stops any live updates.
        /// </summary>
        public void GetHoldingVisualisationData(Action<ObservableCollection<PieChartData>, Holdings, int, string> responseCallback)
        {
            Action<Holdings, int, string> holdingsCallBack = (Holdings h, int c, string m) =>
            {
                HoldingVisualisationDataResponse(h, c, m, responseCallback);
            };


            GetAllHoldings(holdingsCallBack);
        }

        /// <summary>
        /// The holdings parameter hides the field of the same name, so this method works only on
        /// the object passed by the holdings callback. The five largest holdings each get a slice.
        /// With exactly six, the sixth also gets its own slice; with more than six, the rest are
        /// folded into one OTHERS slice. For example, eight holdings give five slices plus OTHERS
        /// summing the last three.
        /// </summary>
        void HoldingVisualisationDataResponse(Holdings holdings, int code, string message, Action<ObservableCollection<PieChartData>, Holdings, int, string> responseCallback)
        {
            ObservableCollection<PieChartData> tempList = new ObservableCollection<PieChartData>();
            IList<HoldingModel> SelectedList = new List<HoldingModel>();
            if (holdings != null && holdings.HoldingsModel != null && holdings.HoldingsModel.Count > 0)
            {
                double othersVal = 0;
                int currHolding = 0;
                int colorIndex = 0;
                foreach (HoldingModel model in holdings.HoldingsModel)
                {
                    SelectedList.Add(model);
                }
                List<HoldingModel> sortedList = null;
                // Holdings are ranked by the NSE value when both values exist and NSE is larger,
                // and by the BSE value otherwise; the slice amount below uses the same choice.
                sortedList = SelectedList.OrderByDescending(holding => (holding.NSEHOldingValue > holding.BSEHOldingValue) && (holding.NSEHOldingValue != null && holding.BSEHOldingValue != null) ? holding.NSEHOldingValue : holding.BSEHOldingValue).ToList();

                int sortedListCount = 0 ;
                if (sortedList != null)
                {
                    sortedListCount = sortedList.ToList<HoldingModel>().Count();
                }
                foreach (HoldingModel model in sortedList.ToList<HoldingModel>())
                {
                    double amt = (double)((model.NSEHOldingValue > model.BSEHOldingValue) && (model.NSEHOldingValue != null && model.BSEHOldingValue != null) ? model.NSEHOldingValue : model.BSEHOldingValue);
                    // Slice labels use the NSE symbol unless Exch1 is blank, in which case the BSE
                    // symbol is used.
                    string amtDis = (string.IsNullOrWhiteSpace(model.Exch1) ? model.Bsetsym : model.Nsetsym) + " " + CurrencyConverter.FormatCurrencyValue(2, amt);
                    if (currHolding < 5)
                    {
                        tempList.Add(new PieChartData(amtDis, amt, colorList[colorIndex % colorList.Count], (string.IsNullOrWhiteSpace(model.Exch1) ? model.Bsetsym : model.Nsetsym), CurrencyConverter.FormatCurrencyValue(2, amt)));
                        colorIndex++;
                    }
                    else
                    {
                        // Reached only for the sixth and later holdings; exactly six holdings
                        // means the sixth gets its own slice instead of an OTHERS slice of one.
                        if (sortedListCount == 6)
                        {
                            tempList.Add(new PieChartData(amtDis, amt, colorList[colorIndex % colorList.Count], (string.IsNullOrWhiteSpace(model.Exch1) ? model.Bsetsym : model.Nsetsym), CurrencyConverter.FormatCurrencyValue(2, amt)));
                            colorIndex++;
                        }
                        else
                        {
                            othersVal = othersVal + amt;
                        }
                    }
                    currHolding++;
                }
                if (sortedListCount > 6)
                {
                    // The index moves one further before OTHERS is colored; after five slices it
                    // goes from 5 to 6 and OTHERS takes colorList[6].
                    colorIndex++;
                    var amt = CurrencyConverter.FormatCurrencyValue(2, othersVal);
                    var label = "OTHERS";
                    tempList.Add(new PieChartData(label + " " + amt, othersVal, colorList[colorIndex % colorList.Count], label+ " ", CurrencyConverter.FormatCurrencyValue(2, othersVal)));
                }
            }
            // Always called, with an empty slice list when there are no holdings, together with
            // the code and message from the holdings load.
            responseCallback(tempList, holdings, code, message);
        }
        /// <summary>
        /// Builds the collateral list for one segment through a chain of requests: the user profile
        /// gives the DP account and enabled exchanges, DP holdings give allocated quantities, and
        /// holdings for the matching product give the rows. Each holding is matched to a DP record
        /// by ISIN. The shared SCSIList is cleared first and returned in every callback.
        /// </summary>
        public void GetSCSIHoldings(string segmentType, Action<int, ObservableCollection<SCSIHoldingModel>> responseCallback)
        {
            int? alloqty = 0;
            IUserDetailService UserDetailRest = RestClient.Instance.GetUserDetailService();
            IDPHoldingsService DPHoldings = RestClient.Instance.GetDPHoldingService();

            SCSIList.Clear();
            UserDetailRest.GetUserProfile((object data) =>
            {
                JObject obj = (JObject)data;

                int code = Convert.ToInt32(obj["status"].ToString());
                string message = obj["error_message"].ToString();
                if (code == (int)StatusCode.Success)
                {
                    JObject jsonValues = (JObject)obj["data"];
                    if (jsonValues["stat"].ToString().Equals("Ok"))
                    {
                        string DPId = jsonValues["dpAccountNumber"].ToString();
                        // A bundled config maps exchange data keys to display names; the profile's
                        // pipe-separated exchEnabled list is translated through it, and keys
                        // without a mapping are dropped.
                        var jsonString = Utility.ReadFile("Config.ExchangeEnableDataKey.json");
                        Dictionary<string, string> ExchangeDataKeyMapping = new Dictionary<string, string>();
                        JObject exchangeJson = JObject.Parse(jsonString);
                        JArray exchangeArray = (JArray)exchangeJson["Exchange"];
                        int exchangeArrayCount = exchangeArray.Count;

                        for (int i = 0; i < exchangeArrayCount; i++)
                        {
                            ExchangeDataKeyMapping.Add(exchangeArray[i]["DataKey"].ToString(), exchangeArray[i]["Display"].ToString());
                        }

                        string[] enableExchange = jsonValues["exchEnabled"].ToString().Split('|');
                        var enableExchangeLength = enableExchange.Length;
                        List<string> exchangeArrayList = new List<string>();

                        for (var i = 0; i < enableExchangeLength; i++)
                        {
                            if (ExchangeDataKeyMapping.ContainsKey(enableExchange[i]))
                            {
                                exchangeArrayList.Add(ExchangeDataKeyMapping[enableExchange[i]]);
                            }
                        }

                        DPHoldings.GetDPHoldings(DPId, false, exchangeArrayList, (int statCode, string msg, string dataMsg, ObservableCollection<DPHoldingModel> list) =>
                        {
                            // The MTF segment queries MTF holdings, and every other segment,
                            // including CUR and FO, queries the CNC product.
                            String productCode = segmentType;
                            if (!productCode.Equals("MTF"))
                            {
                                productCode = "CNC";
                            }
                            GetAllHoldingsForProduct(productCode, (Holdings holdings, int statusCode, string statusmessage) =>
                            {
                                if (holdings != null)
                                {
                                    foreach (var item in holdings.HoldingsModel)
                                    {
                                        SCSIHoldingModel sCSIHoldingModel = new SCSIHoldingModel();
                                        // The symbol falls back from NSE to BSE to "--" when a
                                        // symbol is "0".
                                        sCSIHoldingModel.Symbol = item.Nsetsym.Equals("0") ? item.Bsetsym.Equals("0") ? "--" : item.Bsetsym : item.Nsetsym;
                                        sCSIHoldingModel.HoldingModel = item;
                                        sCSIHoldingModel.CMP = item.Ltp.ToString();
                                        sCSIHoldingModel.ObligationQTY = item.Btst.ToString();
                                        sCSIHoldingModel.UsedQTY = item.Usedqty.ToString();
                                        sCSIHoldingModel.Haircut = NumberFormatConverter.FormatNumberValue(2, item.Haircut.ToString());
                                        alloqty = 0;
                                        bool foundMatch = false;
                                        foreach (var DPitem in list)
                                        {
                                            // The DP record is matched by ISIN, and the segment
                                            // decides which DP quantity counts as allocated.
                                            if (item.Isin.Equals(DPitem.Isin))
                                            {
                                                foundMatch = true;
                                                // CASH and MTF both take the cash DP quantity, CUR
                                                // the currency quantity and FO the F&O quantity; any
                                                // other segment leaves the allocated quantity as it
                                                // was.
                                                if (segmentType.Equals("CASH") || segmentType.Equals("MTF"))
                                                {
                                                    alloqty = DPitem.CashDPQty;
                                                }
                                                else if (segmentType.Equals("CUR"))
                                                {
                                                    alloqty = DPitem.CurrDPQty;
                                                }
                                                else if (segmentType.Equals("FO"))
                                                {
                                                    alloqty = DPitem.FoDPQty;
                                                }
                                                FillModelForSCSIHoldings(sCSIHoldingModel, item, segmentType, alloqty);
                                                break;
                                            }
                                        }
                                        if (!foundMatch)
                                        {
                                            FillModelForSCSIHoldings(sCSIHoldingModel, item, segmentType, alloqty);
                                        }
                                        SCSIList.Add(sCSIHoldingModel);
                                    }
                                    responseCallback((int)StatusCode.Success, SCSIList);
                                }
                                else
                                {
                                    // Null holdings are reported with code -3, together with
                                    // whatever SCSIList holds at that point.
                                    responseCallback(-3, SCSIList);
                                }
                            });
                        });
                    }
                    else
                    {
                        // When the profile stat is not "Ok", only the activity indicator is
                        // hidden, on the UI thread, and responseCallback is never called on this
                        // path.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CustomActivityIndicatorManager.Hide(false);
                        });
                    }
                }
                else
                {
                    // A failed profile status returns the just-cleared, empty list.
                    responseCallback((int)StatusCode.Failed, SCSIList);
                }

            });
        }

        /// <summary>
        /// Fills one collateral row's quantities for a segment and formats them for display. For
        /// CASH, holdings of Holdqty 10 and Btst 5 with Usedqty 3 and 4 allocated give total 15,
        /// available 12 and beneficiary 15 − 4 − 5 = 6. MTF skips the allocated deduction, so its
        /// beneficiary equals Holdqty. CUR uses WHqty and FO uses HUqty as both total and
        /// available. Any other segment leaves all three quantities at 0 and sets no SegmentType.
        /// </summary>
        private void FillModelForSCSIHoldings(SCSIHoldingModel sCSIHoldingModel, HoldingModel holdingModel, string segmentType, int? alloqty = 0)
        {
            int? avlqty = 0;
            int? holdqty = 0;
            int? benqty = 0;
            if (segmentType.Equals("CASH")) {
                holdqty = holdingModel.Holdqty + holdingModel.Btst;
                avlqty = holdqty - holdingModel.Usedqty;
                benqty = holdqty - alloqty;
                benqty = benqty - holdingModel.Btst;
                sCSIHoldingModel.SegmentType = "CASHANDMTF";
            }
            else if (segmentType.Equals("MTF"))
            {
                holdqty = holdingModel.Holdqty + holdingModel.Btst;
                avlqty = holdqty - holdingModel.Usedqty;
                benqty = holdqty - holdingModel.Btst;
                sCSIHoldingModel.SegmentType = "CASHANDMTF";
            }
            else if (segmentType.Equals("CUR"))
            {
                holdqty = holdingModel.WHqty;
                avlqty = holdqty;
                benqty = holdqty - alloqty;
                sCSIHoldingModel.SegmentType = "CURORFO";
            }
            else if (segmentType.Equals("FO"))
            {
                holdqty = holdingModel.HUqty;
                avlqty = holdqty;
                benqty = holdqty - alloqty;
                sCSIHoldingModel.SegmentType = "CURORFO";
            }

            sCSIHoldingModel.AVLQTYDisplay = NumberFormatConverter.FormatNumberValue(2, avlqty.ToString(), "NoDecimal");
            sCSIHoldingModel.AVLQTY = avlqty.ToString();
            // Valuation is Ltp times the available quantity, formatted to two decimals; for
            // example an LTP of 100 with 12 available gives 1200.
            sCSIHoldingModel.Valuation = NumberFormatConverter.FormatNumberValue(2, ((holdingModel.Ltp) * (double?)(avlqty)).ToString());
            // Quantity fields use the "NoDecimal" format option, while valuation and haircut are
            // formatted to two decimals.
            sCSIHoldingModel.AllocatedQTY = NumberFormatConverter.FormatNumberValue(2, alloqty.ToString(), "NoDecimal");
            sCSIHoldingModel.BenificiaryQTY = NumberFormatConverter.FormatNumberValue(2, benqty.ToString(), "NoDecimal");
            sCSIHoldingModel.TotalQTY = NumberFormatConverter.FormatNumberValue(2, holdqty.ToString(), "NoDecimal");
        }
    }
}
