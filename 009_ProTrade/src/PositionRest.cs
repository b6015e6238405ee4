/*
 * Fetches the user's day or net position book as an encrypted request, turns each returned row
 * into a PositionModel, and keeps running realised, unrealised and mark-to-market totals for the
 * filtered rows. After parsing, it asks the stock data service for scrip details of every filtered
 * position. It uses them to derive average buy and sell prices and subscribes CalculateTotal, so
 * each model can push live changes back into the totals. A timer started by StartPositionsUpdate
 * reformats the display strings periodically. StopPositionsUpdate, which GetAllPositions calls
 * first, tears down that timer and the subscriptions. Square-off and partial conversion send their
 * own encrypted requests, and a successful conversion reloads the book with the filters kept from
 * the last load.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Timers;

namespace ProTrade
{
    /// <summary>
    /// Implements IPositionService and uses BaseViewModel's OnPropertyChanged to expose the totals
    /// as bindable properties. One instance owns the position list, the filter result and the
    /// refresh timer, so every call on it shares that state.
    /// </summary>
    public class PositionRest : BaseViewModel, IPositionService
    {
        private Crypto Crypto;
        /// <summary>
        /// Every position from the latest load, unfiltered. FilterPositionBook reads from it, and
        /// the timer and StopPositionsUpdate walk it.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<PositionModel> PositionModelList;
        private RestClient RestClient;
        /// <summary>
        /// Filters from the most recent GetAllPositions call, kept so that a reload after a
        /// successful conversion applies the same filter.
        /// </summary>
        private FilterDataModel PositionFilters;
        /// <summary>
        /// A single collection reused for every filter result. FilterPositionBook clears and
        /// refills this same instance, so a caller holding an earlier result sees it change on the
        /// next filter.
        /// </summary>
        ObservableCollection<PositionModel> TempPositionModelList = new ObservableCollection<PositionModel>();
        /// <summary>
        /// Refresh timer from System.Timers. It raises Elapsed on a pool thread, which is why
        /// OnTimedEvent and CalculateTotal both lock on this instance.
        /// </summary>
        private Timer Timer;

        private Color totalMtoMColor;
        public Color TotalMtoMColor
        {
            get => totalMtoMColor;
            set
            {
                totalMtoMColor = value;
                OnPropertyChanged(nameof(TotalMtoMColor));
            }
        }

        /// <summary>
        /// Running mark-to-market total. It is nullable, so adding a null model value makes the
        /// total null until the next load resets it to zero.
        /// </summary>
        private double? totalMtoM = 0.00;
        public double? TotalMtoM
        {
            get => totalMtoM;
            set
            {
                totalMtoM = value;
                OnPropertyChanged(nameof(TotalMtoM));
            }
        }
        /// <summary>
        /// Setting the string also picks the color from the numeric TotalMtoM, so TotalMtoM must be
        /// updated before this setter runs or the color reflects the old total. Example: TotalMtoM
        /// -12.5 gives the NegativeTrand resource, and 0 gives NeutralTrand.
        /// </summary>
        public string TotalMtoMStr
        {
            get => totalMtoMStr;
            set
            {
                totalMtoMStr = value;
                OnPropertyChanged(nameof(TotalMtoMStr));
                TotalMtoMColor = TotalMtoM < 0 ? (Color)Application.Current.Resources["NegativeTrand"] : (TotalMtoM > 0 ? (Color)Application.Current.Resources["PositiveTrand"] : (Color)Application.Current.Resources["NeutralTrand"]);

            }
        }
        private double? totalRPL = 0.00;
        private double? totalURPL = 0.00;
        /// <summary>
        /// The string totals start as "-" and only become formatted numbers once a load or a timer
        /// tick writes them.
        /// </summary>
        private string totalMtoMStr = "-";
        private string totalURPLStr = "-";
        private string totalRPLStr = "-";
        public string TotalURPLStr
        {
            get => totalURPLStr;
            set
            {
                totalURPLStr = value;
                OnPropertyChanged(nameof(TotalURPLStr));
            }
        }
        public string TotalRPLStr
        {
            get => totalRPLStr;
            set
            {
                totalRPLStr = value;
                OnPropertyChanged(nameof(TotalRPLStr));
            }
        }
        public double? TotalRPL
        {
            get => totalRPL;
            set
            {
                totalRPL = value;
                OnPropertyChanged(nameof(TotalRPL));
            }
        }
        public double? TotalURPL
        {
            get => totalURPL;
            set
            {
                totalURPL = value;
                OnPropertyChanged(nameof(TotalURPL));
            }
        }
        /// <summary>
        /// Takes the shared RestClient instance and starts with an empty list. No timer exists
        /// until StartPositionsUpdate runs with positions loaded.
        /// </summary>
        public PositionRest()
        {
            Crypto = new Crypto();
            RestClient = RestClient.Instance;
            PositionModelList = new ObservableCollection<PositionModel>();
        }

        /// <summary>
        /// Detaches CalculateTotal from every model still in the list.
        /// </summary>
        ~PositionRest()
        {
            foreach (var model in PositionModelList)
            {
                model.CalculateTotalHandler -= CalculateTotal;
            }
        }

        /// <summary>
        /// Starts a position book request for the given type. StopPositionsUpdate runs first so the
        /// timer and live-price handlers stop before the list is rebuilt. The filters are stored
        /// for later reloads, the request body is encrypted with the session token before
        /// NetworkManager sends it, and NetworkManagerCallback handles the reply.
        /// </summary>
        public void GetAllPositions(Utility.PositionType type, FilterDataModel PositionFilters, Action<System.Collections.ObjectModel.ObservableCollection<PositionModel>, int, string> responseCallback)
        {
            StopPositionsUpdate();
            this.PositionFilters = PositionFilters;
            var jObject = new JObject
            {
                { "uid", RestClient.Instance.LoginParameter.getUserId() },
                { Keys.AccountID, RestClient.Instance.UserParameter.getAccountId() },
                { "type", type.ToString() },
                { "s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString() }
            };
            var encryptedData = Crypto.prepareParameters(jObject.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.PositionBook, encryptedData, (o) => NetworkManagerCallback(o, type.ToString(), responseCallback));
        }

        /// <summary>
        /// Parses a position book reply, rebuilds the list and totals, and reports to the callback
        /// with (positions, code, message), where code 1 means success. Handlers are detached and
        /// the totals zeroed before parsing, so nothing from the previous load carries into the new
        /// one, even when the request fails.
        /// </summary>
        private void NetworkManagerCallback(Object obj, string type, Action<System.Collections.ObjectModel.ObservableCollection<PositionModel>, int, string> responseCallback)
        {
            // The reply carries error_message and status at the top level; on success the message
            // is replaced by "OK".
            JObject response = (JObject)obj;
            var message = response["error_message"].ToString();
            var code = Convert.ToInt32(response["status"].ToString());
            ObservableCollection<PositionModel> PositionModelListTemp = null;

            var ExchangeAndTokenList = new List<string>();
            foreach (var model in PositionModelList)
            {
                model.CalculateTotalHandler -= CalculateTotal;
            }
            PositionModelList.Clear();
            TotalMtoM = 0.00;
            TotalRPL = 0.00;
            TotalURPL = 0.00;
            // Success needs both the outer status 1 and a first data row whose stat is "Ok". The
            // position rows are then read from that same array.
            if (code == 1)
            {
                JArray data = (JArray)response["data"];
                JObject dataObj = (JObject)data[0];
                string status = dataObj["stat"].ToString();
                if (status == "Ok")
                {
                    var positions = ((JToken)data).Children<JObject>();
                    foreach (JObject posInfo in positions)
                    {
                        var posModel = new PositionModel();
                        posModel.BLQty = Utility.ParseInt(posInfo["BLQty"].ToString());
                        posModel.FillSellQty = Utility.ParseInt(posInfo["Fillsellqty"].ToString());
                        posModel.FillBuyQty = Utility.ParseInt(posInfo["Fillbuyqty"].ToString());
                        // Carry-forward fields are optional in the reply. A missing one becomes 0,
                        // or "0" for the formatted price strings.
                        posModel.CFSellQty = posInfo.Property("CFsellqty") != null ? Utility.ParseInt(posInfo["CFsellqty"].ToString()) : 0;
                        posModel.CFBuyQty = posInfo.Property("CFbuyqty") != null ? Utility.ParseInt(posInfo["CFbuyqty"].ToString()) : 0;
                        posModel.BQty = Utility.ParseInt(posInfo["Bqty"].ToString());
                        posModel.NetQty = Utility.ParseInt(posInfo["Netqty"].ToString());
                        posModel.SQty = Utility.ParseInt(posInfo["Sqty"].ToString());
                        posModel.Type = posInfo["Type"].ToString();
                        // Precision is the count of digits after the point in the LTP text, e.g.
                        // "245.05" gives 2. Every price and P&L string for this row is formatted
                        // with it.
                        posModel.DecimalPrecision = posInfo["LTP"].ToString().Split('.')[1].Length;
                        posModel.CFNetSellAvgPrc = posInfo.Property("CFSellavgprc") != null ? NumberFormatConverter.FormatNumberValue(posModel.DecimalPrecision, posInfo["CFSellavgprc"].ToString()) : "0";
                        posModel.CFNetBuyAvgPrc = posInfo.Property("CFBuyavgprc") != null ? NumberFormatConverter.FormatNumberValue(posModel.DecimalPrecision, posInfo["CFBuyavgprc"].ToString()) : "0";
                        posModel.FillSellAmtCF = posInfo.Property("FillsellamtCF") != null ? NumberFormatConverter.FormatNumberValue(posModel.DecimalPrecision, posInfo["FillsellamtCF"].ToString()) : "0";
                        posModel.FillBuyAmtCF = posInfo.Property("FillbuyamtCF") != null ? NumberFormatConverter.FormatNumberValue(posModel.DecimalPrecision, posInfo["FillbuyamtCF"].ToString()) : "0";
                        posModel.SNetQtyPosConv = posInfo["s_NetQtyPosConv"].ToString();
                        posModel.ExchangeSeg = posInfo["Exchangeseg"].ToString();
                        posModel.OptType = posInfo["Opttype"].ToString();
                        posModel.Exchange = posInfo["Exchange"].ToString();
                        posModel.FillSellAmt = Utility.ParseDouble(posInfo["Fillsellamt"].ToString());
                        posModel.InstName = posInfo["Instname"].ToString();
                        posModel.SSqrFlg = posInfo["sSqrflg"].ToString();
                        posModel.ExpDate = posInfo["Expdate"].ToString();
                        posModel.TSym = posInfo["Tsym"].ToString();
                        posModel.NetAmt = Utility.ParseDouble(posInfo["Netamt"].ToString());
                        posModel.Token = posInfo["Token"].ToString();
                        posModel.Stat = posInfo["stat"].ToString();
                        posModel.Symbol = posInfo["Symbol"].ToString();
                        posModel.Posflag = (bool)posInfo["posflag"];
                        posModel.BEP = Utility.ParseDouble(posInfo["BEP"].ToString());
                        posModel.StikePrc = Utility.ParseDouble(posInfo["Stikeprc"].ToString());
                        posModel.PCode = posInfo["Pcode"].ToString();
                        // Replace strips the "DETAIL_" prefix from whatever Localize returns, so a
                        // result that still carries the key shows just the product code.
                        posModel.PCodeDisplay = L10n.Localize("DETAIL_" + posModel.PCode, "").Replace("DETAIL_", "");
                        posModel.FillBuyAmt = Utility.ParseDouble(posInfo["Fillbuyamt"].ToString());
                        posModel.CompanyName = posInfo["companyname"].ToString();
                        posModel.DayBuyAvgPrc = Utility.ParseDouble(posInfo["Buyavgprc"].ToString());
                        posModel.DaySellAvgPrc = Utility.ParseDouble(posInfo["Sellavgprc"].ToString());
                        // Day positions take quantities and averages from the day fields.
                        // Otherwise the net fields are used, and the string averages are only set
                        // when the net average field is present.
                        if (type.Equals(Utility.PositionType.DAY.ToString()))
                        {
                            posModel.BuyQTY = Utility.ParseDouble(posInfo["Bqty"].ToString());
                            posModel.SellQTY = Utility.ParseDouble(posInfo["Sqty"].ToString());
                            posModel.BuyAvgPrc = Utility.ParseDouble(posInfo["Buyavgprc"].ToString());
                            posModel.SellAvgPrc = Utility.ParseDouble(posInfo["Sellavgprc"].ToString());
                            posModel.BuyAvgPrcStr = posInfo["Buyavgprc"].ToString();
                            posModel.SellAvgPrcStr = posInfo["Sellavgprc"].ToString();
                            posModel.NetBuyAvgPrc = Utility.ParseDouble(posInfo["Buyavgprc"].ToString());
                            posModel.NetSellAvgPrc = Utility.ParseDouble(posInfo["Sellavgprc"].ToString());

                        }
                        else
                        {
                            posModel.BuyQTY = Utility.ParseDouble(posInfo["netbuyqty"].ToString());
                            posModel.SellQTY = Utility.ParseDouble(posInfo["netsellqty"].ToString());
                            if (posInfo["NetBuyavgprc"] != null)
                            {
                                posModel.BuyAvgPrc = Utility.ParseDouble(posInfo["NetBuyavgprc"].ToString());
                                posModel.BuyAvgPrcStr = posInfo["NetBuyavgprc"].ToString();
                                posModel.NetBuyAvgPrc = Utility.ParseDouble(posInfo["NetBuyavgprc"].ToString());
                            }
                            if (posInfo["NetSellavgprc"] != null)
                            {
                                posModel.SellAvgPrc = Utility.ParseDouble(posInfo["NetSellavgprc"].ToString());
                                posModel.SellAvgPrcStr = posInfo["NetSellavgprc"].ToString();
                                posModel.NetSellAvgPrc = Utility.ParseDouble(posInfo["NetSellavgprc"].ToString());
                            }

                        }
                        posModel.Series = posInfo["Series"].ToString();
                        // The display symbol and company name come from one helper built on the
                        // symbol, expiry, strike, option type and series.
                        var displaySymbol = Utility.ExtractCompanyNameFromSymbol(posModel.TSym, posModel.CompanyName, posModel.Symbol, posModel.ExpDate, posModel.StikePrc.ToString(), posModel.OptType, posModel.Series);
                        posModel.DisplaySymbol = displaySymbol["DisplaySymbol"].ToString();
                        posModel.SymbolDetail = displaySymbol["CompanyName"].ToString();
                        posModel.LTP = Utility.ParseDouble(posInfo["LTP"].ToString());
                        posModel.UnRealisedPL = Utility.ParseDouble(posInfo["unrealisedprofitloss"].ToString());
                        posModel.RealisedPL = Utility.ParseDouble(posInfo["realisedprofitloss"].ToString());
                        posModel.MtoM = Utility.ParseDouble(posInfo["MtoM"].ToString());
                        posModel.LTPStr = CurrencyConverter.FormatCurrencyValue(posModel.DecimalPrecision, posModel.LTP);
                        posModel.RealisedPLStr = CurrencyConverter.FormatCurrencyValue(posModel.DecimalPrecision, posModel.RealisedPL);
                        posModel.UnrealisedPLStr = CurrencyConverter.FormatCurrencyValue(posModel.DecimalPrecision, posModel.UnRealisedPL);
                        posModel.MtoMStr = CurrencyConverter.FormatCurrencyValue(posModel.DecimalPrecision, posModel.MtoM);
                        // GDGNPDPN is the product of two ratios from the reply, e.g. 1/1 times
                        // 100/1 gives 100. It scales every quantity in the value and P&L formulas
                        // below.
                        posModel.GDGNPDPN = (Utility.ParseDouble(posInfo["GeneralNumerator"].ToString()) / Utility.ParseDouble(posInfo["GeneralDenomenator"].ToString())) * (Utility.ParseDouble(posInfo["PriceNumerator"].ToString()) / Utility.ParseDouble(posInfo["PriceDenomenator"].ToString()));
                        PositionModelList.Add(posModel);

                    }
                    PositionModelListTemp = PositionModelList;
                    message = "OK";
                }
                else
                {
                    message = dataObj["Emsg"].ToString();
                    code = -1;
                    // An error message of "No Data" is treated as success with an empty list, so
                    // the caller gets code 1 instead of -1.
                    if (message == "No Data")
                    {
                        code = 1;
                        PositionModelList.Clear();
                        PositionModelListTemp = PositionModelList;
                    }
                }

                // Totals are summed over the filtered rows only, so they describe what the user
                // sees. Each row also adds an "ExchangeSeg|Token" entry for the scrip request.
                PositionModelListTemp = FilterPositionBook(PositionFilters);
                foreach (var model in PositionModelListTemp)
                {
                    ExchangeAndTokenList.Add(model.ExchangeSeg + "|" + model.Token);
                    TotalRPL = TotalRPL + model.RealisedPL;
                    TotalURPL = TotalURPL + model.UnRealisedPL;
                    TotalMtoM = TotalMtoM + model.MtoM;
                }

                // Scrip details are fetched only when rows survive the filter. With none, the
                // callback runs at once with the current result.
                if (ExchangeAndTokenList.Count > 0)
                {
                    RestClient.Instance.GetStockDataService().GetMultipleDataScrips(string.Join(",", ExchangeAndTokenList), (list, rcode, msg) =>
                    {
                        if (rcode == 1)
                        {
                            // Lookup keyed by token followed by exchange segment; a duplicate key
                            // keeps the first scrip.
                            var ScripDictionary = new Dictionary<string, ScripModel>();
                            foreach (var scripModel in list)
                            {
                                var scrip = scripModel.Token + scripModel.ExchangeSegment;
                                if (!ScripDictionary.ContainsKey(scrip))
                                {
                                    ScripDictionary.Add(scrip, scripModel);
                                }
                            }

                            var sizeOfList = PositionModelListTemp.Count;
                            int index;
                            // Walks the filtered rows by position and pairs each with its scrip
                            // through the dictionary. The loop bound is the number of filtered
                            // rows.
                            for ( index = 0; index < sizeOfList; index++)
                            {
                                var model = PositionModelListTemp[index];
                                ScripModel scrip = null;
                                scrip = ScripDictionary[model.Token + model.ExchangeSeg];
                                // Removing before adding leaves exactly one CalculateTotal
                                // subscription, even if the model was already subscribed.
                                model.CalculateTotalHandler -= CalculateTotal;
                                model.CalculateTotalHandler += CalculateTotal;
                                // Value of the filled quantity: for lot-based exchanges it is
                                // quantity times GDGNPDPN times Multiplier, otherwise also times
                                // BodLotQuantity. Example: quantity 5, GDGNPDPN 1, BodLotQuantity
                                // 10 and Multiplier 1 give 50, so a filled buy amount of 5000
                                // yields an average of 100.
                                var valueOfBuy = Utility.IsLot(scrip.ExchangeName) ? (model.NetBuyQty * model.GDGNPDPN) * scrip.Multiplier : (model.NetBuyQty * model.GDGNPDPN) * scrip.BodLotQuantity * scrip.Multiplier;
                                var valueOfSell = Utility.IsLot(scrip.ExchangeName) ? (model.NetSellQty * model.GDGNPDPN) * scrip.Multiplier : (model.NetSellQty * model.GDGNPDPN) * scrip.BodLotQuantity * scrip.Multiplier;
                                // Rows of type "DAY1" divide the fill amounts and other rows the
                                // net amounts. A zero value gives an average of 0 rather than a
                                // division by zero.
                                if (model.Type.Equals("DAY1"))
                                {
                                    model.BuyAvgPrcCalc = valueOfBuy == 0 ? 0 : model.FillBuyAmt / valueOfBuy;
                                    model.SellAvgPrcCalc = valueOfSell == 0 ? 0 : model.FillSellAmt / valueOfSell;
                                }
                                else
                                {
                                    model.BuyAvgPrcCalc = valueOfBuy == 0 ? 0 : model.NetBuyAmt / valueOfBuy;
                                    model.SellAvgPrcCalc = valueOfSell == 0 ? 0 : model.NetSellAmt / valueOfSell;
                                }
                                // The scrip is stored on the model; CalculateTotal reads its
                                // exchange name, multiplier, lot size and last trade price from
                                // here.
                                model.ScripModel = scrip;
                            }


                            // The callback gets the filtered collection, which is the shared
                            // TempPositionModelList instance.
                            if (responseCallback != null)
                                responseCallback.Invoke(PositionModelListTemp, code, message);
                        }
                        else
                        {
                            // A failed scrip request reports code -1 with no list, while the
                            // parsed rows and numeric totals stay in place.
                            code = -1;
                            if (responseCallback != null)
                                responseCallback.Invoke(null, code, message);
                        }
                        return;
                    });
                }
                else
                {
                    if (responseCallback != null)
                    {
                        responseCallback.Invoke(PositionModelListTemp, code, message);
                    }
                }

            }
            else
            {
                // A failed outer status reports -1. The list was already cleared above, and
                // PositionModelListTemp is still null at this point.
                code = -1;
                TempPositionModelList.Clear();
                if (responseCallback != null)
                    responseCallback.Invoke(PositionModelListTemp, code, message);

            }
            // The formatted totals always use two decimals regardless of row precision. They are
            // written after the numeric totals, so the color chosen in TotalMtoMStr matches.
            TotalURPLStr = CurrencyConverter.FormatCurrencyValue(2, TotalURPL);
            TotalRPLStr = CurrencyConverter.FormatCurrencyValue(2, TotalRPL);
            TotalMtoMStr = CurrencyConverter.FormatCurrencyValue(2, TotalMtoM);

        }

        /// <summary>
        /// Starts periodic refresh only when positions are loaded. Any earlier timer is unhooked
        /// and stopped first so a single timer fires OnTimedEvent, and the interval depends on the
        /// list size.
        /// </summary>
        public void StartPositionsUpdate()
        {

            if (PositionModelList.Count > 0)
            {
                if (Timer != null)
                {
                    Timer.Elapsed -= OnTimedEvent;
                    Timer.Stop();
                    Timer = null;

                }
                Timer = new Timer(GetTimerInterval());
                Timer.Elapsed -= OnTimedEvent;
                Timer.Elapsed += OnTimedEvent;
                Timer.Enabled = true;
            }

        }

        /// <summary>
        /// Detaches the live-price and total handlers from every model that has scrip data, then
        /// stops and drops the timer. Models without scrip data are skipped, and a missing timer is
        /// left alone.
        /// </summary>
        public void StopPositionsUpdate()
        {
            foreach (var positionModel in PositionModelList)
            {
                if (positionModel.ScripModel != null)
                {
                    positionModel.ScripModel.LTPAutoUpdateForPositionsHandler -= positionModel.ScripValueChanged;
                    positionModel.CalculateTotalHandler -= CalculateTotal;

                }
            }
            if (Timer != null)
            {
                Timer.Elapsed -= OnTimedEvent;
                Timer.Stop();
                Timer = null;
            }
        }


        /// <summary>
        /// Runs on a timer thread and reformats each row's LTP, realised and MtoM strings and the
        /// three total strings from values that CalculateTotal keeps current. The lock keeps it
        /// from interleaving with a total update.
        /// </summary>
        private void OnTimedEvent(Object sender, ElapsedEventArgs e)
        {
            lock (this)
            {


                foreach (var model in PositionModelList)
                {
                    model.LTPStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.LTP);
                    model.RealisedPLStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.RealisedPL);
                    model.MtoMStr = CurrencyConverter.FormatCurrencyValue(model.DecimalPrecision, model.MtoM);
                }
                TotalRPLStr = CurrencyConverter.FormatCurrencyValue(2, TotalRPL);
                TotalURPLStr = CurrencyConverter.FormatCurrencyValue(2, TotalURPL);
                TotalMtoMStr = CurrencyConverter.FormatCurrencyValue(2, TotalMtoM);
            }
        }

        /// <summary>
        /// The interval grows with the list size in steps of ten rows, using integer division. 15
        /// rows give 1 and 2000 ms, 25 rows give 2 and 4000 ms, and 30 or more give 5000 ms.
        /// </summary>
        private int GetTimerInterval()
        {
            if (((PositionModelList.Count / 10) < 3))
            {
                if (((PositionModelList.Count / 10) < 2))
                {
                    return 2000;
                }
                else
                {
                    return 4000;
                }
            }
            else
            {
                return 5000;
            }
        }

        /// <summary>
        /// Recomputes one model's P&amp;L from its live scrip data and adjusts the totals by the
        /// change only, so they need not be summed again. The model must already have ScripModel
        /// set. Realised P&amp;L uses the smaller of the buy and sell quantities, and unrealised
        /// uses the open quantity against the last trade price.
        /// </summary>
        public void CalculateTotal(PositionModel model)
        {
            lock (this)
            {
                double? priceDiff = 0.00;


                double? existingRPL = 0.00;

                // The previous values are kept so the totals below can be moved by the difference.
                existingRPL = model.RealisedPL;
                priceDiff = model.UnRealisedPL;
                // Example, lot-based, with GDGNPDPN 1 and Multiplier 1: buy 10 at 100, sell 4 at
                // 110, last price 105. This gives realised (110-100)*4 = 40, unrealised
                // (105-100)*6 = 30, and MtoM 70.
                if (model.NetBuyQty > model.NetSellQty)
                {
                    model.RealisedPL = Utility.IsLot(model.ScripModel.ExchangeName) ? ((model.SellAvgPrcCalc - model.BuyAvgPrcCalc) * model.NetSellQty * model.GDGNPDPN) * model.ScripModel.Multiplier : ((model.SellAvgPrcCalc - model.BuyAvgPrcCalc) * model.NetSellQty * model.GDGNPDPN) * model.ScripModel.BodLotQuantity * model.ScripModel.Multiplier;
                    model.UnRealisedPL = Utility.IsLot(model.ScripModel.ExchangeName) ? ((model.ScripModel.LastTradePrice - model.BuyAvgPrcCalc) * (model.NetBuyQty - model.NetSellQty) * model.GDGNPDPN) * model.ScripModel.Multiplier : ((model.ScripModel.LastTradePrice - model.BuyAvgPrcCalc) * (model.NetBuyQty - model.NetSellQty) * model.GDGNPDPN) * model.ScripModel.BodLotQuantity * model.ScripModel.Multiplier;
                }
                else if (model.NetBuyQty <= model.NetSellQty)
                {
                    // When sells cover the buys, the open quantity is zero or negative and
                    // unrealised is measured from the sell average. Example: buy 4 at 100, sell 10
                    // at 110, last 105 gives realised 40 and unrealised (105-110)*(-6) = 30.
                    model.RealisedPL = Utility.IsLot(model.ScripModel.ExchangeName) ? ((model.SellAvgPrcCalc - model.BuyAvgPrcCalc) * model.NetBuyQty * model.GDGNPDPN) * model.ScripModel.Multiplier : ((model.SellAvgPrcCalc - model.BuyAvgPrcCalc) * model.NetBuyQty * model.GDGNPDPN) * model.ScripModel.BodLotQuantity * model.ScripModel.Multiplier;
                    model.UnRealisedPL = Utility.IsLot(model.ScripModel.ExchangeName) ? ((model.ScripModel.LastTradePrice - model.SellAvgPrcCalc) * (model.NetBuyQty - model.NetSellQty) * model.GDGNPDPN) * model.ScripModel.Multiplier : ((model.ScripModel.LastTradePrice - model.SellAvgPrcCalc) * (model.NetBuyQty - model.NetSellQty) * model.GDGNPDPN) * model.ScripModel.BodLotQuantity * model.ScripModel.Multiplier;
                }
                else
                {
                    model.RealisedPL = 0.00;
                    model.UnRealisedPL = 0.00;
                }
                model.MtoM = model.RealisedPL + model.UnRealisedPL;

                // If the row's unrealised value moved from 20 to 30, the total rises by 10.
                // TotalMtoM is then rebuilt as the sum of the two totals rather than moved by a
                // difference.
                TotalURPL = TotalURPL + (model.UnRealisedPL - priceDiff);
                TotalRPL = TotalRPL + (model.RealisedPL - existingRPL);
                TotalMtoM = TotalURPL + TotalRPL;
            }
        }

        /// <summary>
        /// Sends a square-off request with the position's net quantity, segment, product code,
        /// token and symbol, encrypted like the other requests. ProcessSquareOffPosition handles
        /// the reply.
        /// </summary>
        public void SquareOffPosition(PositionModel model, Action<JObject, int, string> responseCallback)
        {
            var jObject = new JObject
            {
                { Keys.UserID, RestClient.Instance.LoginParameter.getUserId() },
                { Keys.AccountID, RestClient.Instance.UserParameter.getAccountId() },
                { "s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString() },
                { "Exchangeseg", model.ExchangeSeg },
                { "Pcode", model.PCode },
                { "Netqty", model.NetQty },
                { "Token", model.Token },
                { "Symbol", model.Symbol },
                { "orderSource", "MOB" }
            };
            var encryptedData = Crypto.prepareParameters(jObject.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SquareOffPosition, encryptedData, (o) => ProcessSquareOffPosition(o, responseCallback));
        }
        /// <summary>
        /// Reports code 1 with "OK" only when the status is 1 and the data object's stat is "Ok";
        /// otherwise it reports the server's message with code -1. The callback payload is always
        /// null, and the position list is not reloaded here.
        /// </summary>
        public void ProcessSquareOffPosition(Object obj, Action<JObject, int, string> responseCallback)
        {
            JObject response = (JObject)obj;
            var message = response["error_message"].ToString();
            var code = Convert.ToInt32(response["status"].ToString());
            if (code == 1)
            {
                JObject data = (JObject)response["data"];
                string status = data["stat"].ToString();
                if (status == "Ok")
                {
                    message = "OK";
                }
                else
                {
                    message = data["Emsg"].ToString();
                    code = -1;
                }
            }
            if (responseCallback != null)
                responseCallback.Invoke(null, code, message);
        }
        /// <summary>
        /// Requests a conversion of qty from the position's product code to pcode. Type "D" sends
        /// the day averages as numbers turned into text, and other types send the carry-forward
        /// average strings. Null numeric fields are sent as 0 through GetValueOrDefault.
        /// </summary>
        public void PartialPositionConvertion(PositionModel model, string pcode, string qty, string transactionType, string type, bool BdLtFlag, Action<JObject, int, string> responseCallback)
        {
            var jObject = new JObject
            {
                { Keys.UserID, RestClient.Instance.LoginParameter.getUserId() },
                { Keys.AccountID, RestClient.Instance.UserParameter.getAccountId() },
                { "s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter("s_prdt_ali").ToString() },
                { "branchid", RestClient.Instance.UserParameter.GetUserParameter("brnchid").ToString() },
                { "brokname", RestClient.Instance.UserParameter.GetUserParameter("brkname").ToString() },
                { "Pcode", model.PCode },
                { "Ptocode", pcode },
                { "Exchange", model.Exchange },
                { "Qty", qty },
                { "Tsym", model.TSym },
                { "Netamt", model.NetAmt.GetValueOrDefault().ToString() },
                { "Transtype", transactionType },
                { "Token", model.Token },
                { "Netqty", model.NetQty.GetValueOrDefault().ToString() }
            };
            if (type == "D")
            {
                jObject.Add("Buyavgprice", model.BuyAvgPrc.GetValueOrDefault().ToString());
                jObject.Add("Sellavgprice", model.SellAvgPrc.GetValueOrDefault().ToString());
            }
            else
            {
                jObject.Add("Buyavgprice", model.CFNetBuyAvgPrc);
                jObject.Add("Sellavgprice", model.CFNetSellAvgPrc);
            }
            jObject.Add("Type", type);
            jObject.Add("BdLtFlag", BdLtFlag.ToString());
            jObject.Add("BodLot", model.BLQty.GetValueOrDefault().ToString());
            var encryptedData = Crypto.prepareParameters(jObject.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.PartialPositionConvertion, encryptedData, (o) => ProcessPartialPositionConvertion(o, responseCallback, model));
        }
        /// <summary>
        /// On success, reloads the book with the stored filters to refresh the list and totals: the
        /// net book when SNetQtyPosConv is "Y", the day book otherwise. The reload passes no
        /// callback and is started before the caller's callback receives null with the code.
        /// </summary>
        public void ProcessPartialPositionConvertion(Object obj, Action<JObject, int, string> responseCallback, PositionModel model)
        {
            JObject response = (JObject)obj;
            var message = response["error_message"].ToString();
            var code = Convert.ToInt32(response["status"].ToString());
            if (code == 1)
            {
                JObject data = (JObject)response["data"];
                string status = data["stat"].ToString();
                if (status == "Ok")
                {
                    message = "OK";
                    if (model.SNetQtyPosConv == "Y")
                    {
                        GetAllPositions(Utility.PositionType.NET, PositionFilters, null);
                    }
                    else
                    {
                        GetAllPositions(Utility.PositionType.DAY, PositionFilters, null);
                    }
                }
                else
                {
                    message = data["Emsg"].ToString();
                    code = -1;
                }
            }
            if (responseCallback != null)
                responseCallback.Invoke(null, code, message);
        }

        /// <summary>
        /// Fills the shared TempPositionModelList from the full list and returns it. A null filter,
        /// or all three fields set to "ALL", keeps every row. Otherwise a row must match exchange,
        /// product code and outcome, compared ignoring case, and "ALL" in any field matches
        /// everything.
        /// </summary>
        public ObservableCollection<PositionModel> FilterPositionBook(FilterDataModel filterData = null)
        {

            TempPositionModelList.Clear();
            var result = "";
            foreach (var model in PositionModelList)
            {
                if (filterData != null)
                {
                    if (!filterData.Exchange.Equals("ALL") || !filterData.ProductType.Equals("ALL") || !filterData.Outcome.Equals("ALL"))
                    {
                        // The outcome comes from parsing the row's formatted MtoM string: above
                        // zero is GAIN, below zero is LOSS, and zero is EQUAL. For example, a
                        // parsed -12.5 gives LOSS.
                        var prdutCty = Utility.ParseDouble(model.MtoMStr);
                        if (prdutCty > 0)
                        {
                            result = "GAIN";
                        }
                        else if (prdutCty < 0)
                        {
                            result = "LOSS";
                        }
                        else if (prdutCty == 0)
                        {
                            result = "EQUAL";
                        }
                        if ((filterData.Exchange.Equals("ALL") || model.Exchange.Equals(filterData.Exchange, StringComparison.InvariantCultureIgnoreCase)) && (filterData.ProductType.Equals("ALL") || model.PCode.Equals(filterData.ProductType, StringComparison.InvariantCultureIgnoreCase)) && (filterData.Outcome.Equals("ALL") || result.Equals(filterData.Outcome, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            TempPositionModelList.Add(model);

                        }
                    }
                    else
                    {
                        TempPositionModelList.Add(model);

                    }
                }
                else
                {

                    TempPositionModelList.Add(model);
                }
            }

            return TempPositionModelList;
        }
    }


}
