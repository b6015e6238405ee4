using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Quotes, depth, security details, option chains and charts of scrips from the trading
    /// server. Quotes are written into the feed's shared ScripModel, so every screen showing the
    /// scrip sees them.
    /// </summary>
    public class StockDataRest : IStockDataService
    {
        private static JObject ScripRequest(string exchange, string token)
        {
            JObject request = RestReply.UserRequest();
            request.Add(Keys.Exchange, exchange);
            request.Add(Keys.ScripToken, token);
            request.Add("Token", token);
            return request;
        }

        /// <summary>
        /// Intraday bars, oldest last, as {date "HH:mm:ss", open, high, low, close, volume}.
        /// </summary>
        public void ChartData(string Exchange, string Symbol, string Interval, Utility.GraphType type, Action<JArray, int, string> responseCallback)
        {
            JObject request = ScripRequest(Exchange, Symbol);
            request.Add("Interval", Interval);
            request.Add("type", type.ToString());
            NetworkManager.GetData(ServerUrl.ChartData, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                JArray points = null;
                if (code == 1 && data?["values"] is JArray values)
                {
                    points = new JArray();
                    for (int i = values.Count - 1; i >= 0; i--)
                    {
                        JObject bar = (JObject)values[i];
                        DateTime time = DateTime.ParseExact(bar["time"].ToString(), "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                        points.Add(new JObject
                        {
                            ["date"] = time.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                            ["open"] = bar["open"], ["high"] = bar["high"], ["low"] = bar["low"], ["close"] = bar["close"], ["volume"] = bar["volume"]
                        });
                    }
                }
                else if (code == 1)
                {
                    code = -1;
                }
                responseCallback?.Invoke(points, code, message);
            });
        }

        /// <summary>
        /// Daily history of the last days from the content server ({timestamparray,
        /// openpricearray, ...}).
        /// </summary>
        public void GetFullChartData(ScripModel scripModel, string days, Action<JObject, int, string> responseCallback)
        {
            JObject request = new JObject
            {
                [Keys.ScripToken] = scripModel.Token,
                ["exchange"] = scripModel.ExchangeSegment,
                ["days"] = days,
                ["type"] = "omnisys"
            };
            RequestStatus status = NetworkManager.ProNorriVanPostRequest(ServerUrl.GET_FULLCHART_DATA, request.ToString(), (o) =>
            {
                JObject reply = o as JObject;
                bool ok = reply != null && reply["highpricearray"] is JArray;
                responseCallback?.Invoke(ok ? reply : null, ok ? 1 : -1, reply?["message"]?.ToString() ?? "");
            });
            if (status == RequestStatus.NoNetwork)
            {
                responseCallback?.Invoke(null, HttpClientRest.NoInternet, HttpClientRest.NoInternetMsg);
            }
        }

        /// <summary>
        /// Fills the scrip from a quote. The static details are asked for only once per scrip
        /// unless forceGetQuote is set, since the feed keeps the prices current afterwards.
        /// </summary>
        public void ShowQuotes(ScripModel sm, bool forceGetQuote = false, Action<ScripModel, int, string> responseCallback = null)
        {
            if (!forceGetQuote && sm.TradingSymbol != null && sm.LastTradePrice != null)
            {
                responseCallback?.Invoke(sm, 1, "OK");
                return;
            }
            JObject request = ScripRequest(sm.ExchangeName ?? Utility.SegmentToExchange(sm.ExchangeSegment), sm.Token);
            NetworkManager.GetData(ServerUrl.ShowQuote, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                if (code == 1 && data is JObject quote)
                {
                    Fill(sm, quote);
                }
                responseCallback?.Invoke(sm, code, message);
            });
        }

        public void ShowMarketPicture(string Exchange, string Symbol, Action<ScripMarketPictureModel, int, string> responseCallback)
        {
            NetworkManager.GetData(ServerUrl.ShowMarketPicture, RestReply.Prepare(ScripRequest(Exchange, Symbol)), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                ScripMarketPictureModel model = null;
                if (code == 1 && data is JObject depth)
                {
                    model = RestClient.Instance.OmneFeeder.GetScripMarketPictureModel(Symbol);
                    for (int i = 0; i < model.BestBuyPrice.Length; i++)
                    {
                        string n = i == 0 ? "" : i.ToString(CultureInfo.InvariantCulture);
                        model.BestBuyPrice[i] = depth["bp" + n]?.ToString();
                        model.BestBuyQuantity[i] = depth["bq" + n]?.ToString();
                        model.BestBuyOrders[i] = depth["bno" + n]?.ToString();
                        model.BestSellPrice[i] = depth["sp" + n]?.ToString();
                        model.BestSellQuantity[i] = depth["bs" + n]?.ToString();
                        model.BestSellOrder[i] = depth["sno" + n]?.ToString();
                    }
                }
                responseCallback?.Invoke(model, code, message);
            });
        }

        public void SecurityInformation(ScripModel scriptModel, Action<ScripInformationModel, int, string> responseCallback)
        {
            string exchange = scriptModel.ExchangeName ?? Utility.SegmentToExchange(scriptModel.ExchangeSegment);
            NetworkManager.GetData(ServerUrl.SecurityInformation, RestReply.Prepare(ScripRequest(exchange, scriptModel.Token)), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                ScripInformationModel model = null;
                if (code == 1 && data is JObject info)
                {
                    model = RestClient.Instance.OmneFeeder.GetScripInformationModel(scriptModel.Token, exchange);
                    model.Symbol = info["TradSym"]?.ToString();
                    model.ExchSeg = info["ExchSeg"]?.ToString();
                    model.Series = info["Series"]?.ToString();
                    model.Instrument = info["Instrument"]?.ToString();
                    model.ExpiryDte = info["expdate"]?.ToString();
                    model.TickSize = info["tcksize"]?.ToString();
                    model.MaxOrderSize = info["maxQty"]?.ToString();
                    model.HCircuitLimit = info["ucl"]?.ToString();
                    model.LCircuitLimit = info["lcl"]?.ToString();
                    model.Freeze = info["Freeze"]?.ToString();
                    model.ISSecurityInformationCalled = true;
                }
                responseCallback?.Invoke(model, code, message);
            });
        }

        /// <summary>
        /// Calls and puts of the scrip's symbol and expiry, strike by strike.
        /// </summary>
        public void GetOptionChain(ScripModel sm, Action<ObservableCollection<OptionModel>, ObservableCollection<OptionModel>, int, string> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add(Keys.Exchange, sm.ExchangeName);
            request.Add(Keys.SymbolName, sm.SymbolName);
            request.Add(Keys.Expirydate, sm.ExpiryDate);
            NetworkManager.GetData(ServerUrl.OptionChain, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                ObservableCollection<OptionModel> calls = new ObservableCollection<OptionModel>();
                ObservableCollection<OptionModel> puts = new ObservableCollection<OptionModel>();
                if (code == 1 && data?["OptionChain"] is JArray strikes)
                {
                    foreach (JToken strike in strikes)
                    {
                        calls.Add(Option(strike["CE"] as JObject, strike["strikePrice"]?.ToString(), "CE"));
                        puts.Add(Option(strike["PE"] as JObject, strike["strikePrice"]?.ToString(), "PE"));
                    }
                }
                responseCallback?.Invoke(calls, puts, code, message);
            });
        }

        private static OptionModel Option(JObject quote, string strikePrice, string type)
        {
            return new OptionModel
            {
                strikeprice = strikePrice,
                type = type,
                lasttradeprice = quote?["ltp"]?.ToString() ?? "-",
                netchange = quote?["Change"]?.ToString() ?? "-",
                openprice = quote?["open"]?.ToString() ?? "-",
                tradevolume = quote?["TradeVolume"]?.ToString() ?? "-",
                bestbuyprice = quote?["BestBuyPrice"]?.ToString() ?? "-",
                bestbuysize = quote?["BestBuySize"]?.ToString() ?? "-",
                bestsellprice = quote?["BestSellPrice"]?.ToString() ?? "-",
                bestsellsize = quote?["BestSellSize"]?.ToString() ?? "-"
            };
        }

        /// <summary>
        /// Quotes of several scrips at once; Segment_Symbol lists "segment|token" entries
        /// separated by commas. The scrips come back as the feed's shared models, subscribed.
        /// </summary>
        public void GetMultipleDataScrips(string Segment_Symbol, Action<ObservableCollection<ScripModel>, int, string> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add("scrips", Segment_Symbol);
            NetworkManager.GetData(ServerUrl.MultipleDataScrips, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                ObservableCollection<ScripModel> scrips = new ObservableCollection<ScripModel>();
                if (code == 1 && data?["values"] is JArray values)
                {
                    foreach (JObject quote in values)
                    {
                        ScripModel model = RestClient.Instance.OmneFeeder.GetScripModels(quote["token"].ToString(), quote["ExchSeg"].ToString());
                        Fill(model, quote);
                        scrips.Add(model);
                    }
                }
                responseCallback?.Invoke(scrips, code, message);
            });
        }

        private static void Fill(ScripModel model, JObject quote)
        {
            model.ExchangeName = quote["Exchange"]?.ToString();
            model.ExchangeSegment = quote["ExchSeg"]?.ToString() ?? model.ExchangeSegment;
            model.TradingSymbol = quote["TradSym"]?.ToString();
            model.DisplaySymbol = quote["TradSym"]?.ToString();
            model.SymbolName = quote["symbolname"]?.ToString();
            model.CompanyName = quote["companyname"]?.ToString();
            model.SymbolDescription = quote["companyname"]?.ToString();
            model.InstrumentName = quote["Instrument"]?.ToString();
            model.Series = quote["Series"]?.ToString();
            model.ExpiryDate = quote["expdate"]?.ToString();
            model.ExpiryDateDisplayValue = quote["Expiry"]?.ToString();
            model.OptionType = quote["optiontype"]?.ToString();
            model.StrikePrice = quote["strikeprice"]?.ToString();
            model.UniqueKey = quote["UniqueKey"]?.ToString();
            model.DecimalPrecision = Utility.ParseInt(quote["decimalPrecision"]?.ToString());
            model.BodLotQuantity = Utility.ParseInt(quote["bodlot"]?.ToString());
            model.TickSize = Utility.ParseInt(quote["tcksize"]?.ToString());
            model.Multiplier = Utility.ParseInt(quote["multiplier"]?.ToString());
            model.MinQty = Utility.ParseInt(quote["minQty"]?.ToString());
            model.MaxQty = quote["maxQty"]?.ToString();
            model.DiscQty = quote["discQty"]?.ToString();
            model.MarketProtection = Utility.ParseInt(quote["mktpro"]?.ToString());
            model.NoMarketProtectionFlag = Utility.ParseInt(quote["noMktPro"]?.ToString());
            model.DefaultMarketProtectionValue = Utility.ParseInt(quote["defmktproval"]?.ToString());
            model.PrvClose = Utility.ParseDouble(quote["close"]?.ToString());
            model.OpenPrice = quote["open"]?.ToString();
            model.High = quote["high"]?.ToString();
            model.Low = quote["low"]?.ToString();
            model.Change = Utility.ParseDouble(quote["Change"]?.ToString());
            model.PercentageChange = Utility.ParseDouble(quote["PerChange"]?.ToString());
            model.TradeVolume = quote["TradeVolume"]?.ToString();
            model.LastTradeQuantity = quote["ltq"]?.ToString();
            model.LastTradedTime = quote["ltt"]?.ToString();
            model.BestBuyPrice = Utility.ParseDouble(quote["BestBuyPrice"]?.ToString());
            model.BestBuySize = Utility.ParseInt(quote["BestBuySize"]?.ToString());
            model.BestSellPrice = Utility.ParseDouble(quote["BestSellPrice"]?.ToString());
            model.BestSellSize = Utility.ParseInt(quote["BestSellSize"]?.ToString());
            model.HCircuitLimit = quote["ucl"]?.ToString();
            model.LCircuitLimit = quote["lcl"]?.ToString();
            model.YearlyHighPrice = quote["yh"]?.ToString();
            model.YearlyLowPrice = quote["yl"]?.ToString();
            model.VwapAveragePrice = quote["ap"]?.ToString();
            model.TotalBuy = quote["tbq"]?.ToString();
            model.TotalSell = quote["tsq"]?.ToString();
            model.LastTradePrice = Utility.ParseDouble(quote["ltp"]?.ToString());
        }
    }
}
