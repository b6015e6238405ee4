/*
 * Fetches the top-mover category keys and the top gaining or losing security lists for a trading
 * screen. Each Get method builds a JSON body, wraps it with Crypto.prepareParameters and the
 * session's sUserToken, and passes it to NetworkManager.GetData with a callback into the matching
 * Process method. A reply counts as a success only when status is 1 and data.stat is "Ok". Any
 * other status is passed on with error_message, and status 1 with a different stat becomes code -1
 * with Emsg. ProcessTopN refills one of two collections that live for the whole instance, then
 * reports on the main thread.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ModernHttpClient;
using Refractored.XamForms.PullToRefresh;
using Xamarin.Auth;
using Xamarin.Forms;

namespace ProTrade
{
    public class TopNRest : ITopNService
    {
        /// <summary>
        /// Gainer list. The same collection object is cleared and refilled on each successful
        /// Gainers reply and handed to every Gainers callback.
        /// </summary>
        private ObservableCollection<ScripModel> GModelList;
        /// <summary>
        /// Loser list, used for every Toptype other than exactly "Gainers".
        /// </summary>
        private ObservableCollection<ScripModel> LModelList;
        private Crypto Crypto;

        public TopNRest()
        {
            Crypto = new Crypto();
            GModelList = new ObservableCollection<ScripModel>();
            LModelList = new ObservableCollection<ScripModel>();
        }

        public void GetTopKeys(Action<JArray, int, string> responseCallback)
        {
            // The body is an empty object, so the request carries only what prepareParameters adds
            // from the token.
            JObject jObject = new JObject();
            string finalOutput = Crypto.prepareParameters(jObject.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.TopKeys, finalOutput, (data) => ProcessTopKeys(data, responseCallback));
        }

        public void ProcessTopKeys(object data, Action<JArray, int, string> responseCallback)
        {
            var responseObj = (JObject)data;
            JArray jArray = new JArray();
            string message = responseObj["error_message"].ToString();
            int code = Convert.ToInt32(responseObj["status"].ToString());
            // With status 1 and stat "Ok", the TopKeys array is returned with message "OK". With
            // status 1 and another stat, the code becomes -1 with Emsg. With any other status,
            // that status and error_message pass through with an empty array.
            if (code == 1)
            {
                string reportStat = responseObj["data"]["stat"].ToString();
                if (reportStat == "Ok")
                {
                    jArray = (JArray)responseObj["data"]["TopKeys"];
                    message = "OK";
                }
                else
                {
                    message = responseObj["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            responseCallback.Invoke(jArray, code, message);
        }

        public void GetTopN(string Category, string Basket, string Toptype, Action<ObservableCollection<ScripModel>, int, string> responseCallback)
        {
            JObject jObject = new JObject();
            jObject.Add(Keys.Category, Category);
            jObject.Add(Keys.Basket, Basket);
            jObject.Add(Keys.Toptype, Toptype);
            string finalOutput = Crypto.prepareParameters(jObject.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            // Toptype is captured in the closure so the reply is routed to the matching list.
            NetworkManager.GetData(ServerUrl.TopN, finalOutput, (data) => ProcessTopN(Toptype, data, responseCallback));
        }

        public void ProcessTopN(string type, object data, Action<ObservableCollection<ScripModel>, int, string> responseCallback)
        {
            var responseObj = (JObject)data;
            List<ScripModel> items = null;
            string message = responseObj["error_message"].ToString();
            int code = Convert.ToInt32(responseObj["status"].ToString());
            if (code == 1)
            {
                string reportStat = responseObj["data"]["stat"].ToString();
                if (reportStat == "Ok")
                {
                    JArray jArray;
                    // This comparison is case-sensitive: "gainers" would read BotScrip and fill
                    // the loser list.
                    if (type.Equals("Gainers")){
                        jArray = (JArray)responseObj["data"]["TopScrip"];
                        // Clearing on the main thread replaces the list rather than appending to it.
                        // This happens only on a successful reply.
                    }
                    else {
                        jArray = (JArray)responseObj["data"]["BotScrip"];
                    }
                    items = new List<ScripModel>();
                    foreach (JObject jObj in jArray)
                    {
                        // The model is obtained from the feeder by token and exchange segment
                        // rather than created here, and the fields below are written onto that
                        // instance.
                        ScripModel ScripModel = RestClient.Instance.ZenberixFeeder.GetScripModels(jObj["Token"].ToString(), jObj["ExchSeg"].ToString(), false);
                        // Each value is read through ToString and then parsed. A missing key makes
                        // ToString throw on null, and text that is not an integer (for example
                        // "0.05" passed to Convert.ToInt32) throws a FormatException. Either way,
                        // the rest of the list is abandoned.
                        ScripModel.DecimalPrecision = Convert.ToInt32(jObj["Dec_Precision"].ToString());
                        ScripModel.TradingSymbol = jObj["TradSym"].ToString();
                        ScripModel.Change = Convert.ToDouble(jObj["Change"].ToString());
                        ScripModel.PercentageChange = Convert.ToDouble(jObj["PerChange"].ToString());
                        ScripModel.ExchangeName = jObj["Exch"].ToString();
                        ScripModel.ExchangeSegment = jObj["ExchSeg"].ToString();
                        ScripModel.Token = jObj["Token"].ToString();
                        ScripModel.BodLotQuantity = Convert.ToInt32(jObj["BodLot"].ToString());
                        ScripModel.MarketProtection = Convert.ToInt32(jObj["MKTpro"].ToString());
                        ScripModel.TickSize = Convert.ToInt32(jObj["TickSize"].ToString());
                        ScripModel.Multiplier = Convert.ToInt32(jObj["Multiplier"].ToString());
                        ScripModel.ExpiryDate = jObj["expdate"].ToString();
                        ScripModel.BestBuyPrice = Convert.ToDouble(jObj["BestBuyPrice"].ToString());
                        ScripModel.BestBuySize = Convert.ToInt32(jObj["BestBuySize"].ToString());
                        ScripModel.BestSellPrice = Convert.ToDouble(jObj["BestSellPrice"].ToString());
                        ScripModel.BestSellSize = Convert.ToInt32(jObj["BestSellSize"].ToString());
                        ScripModel.InstrumentName = jObj["Instrument"].ToString();
                        ScripModel.DefaultMarketProtectionValue = Convert.ToInt32(jObj["defmktproval"].ToString());
                        ScripModel.NoMarketProtectionFlag = Convert.ToInt32(jObj["noMktPro"].ToString());
                        ScripModel.LastTradePrice = Convert.ToDouble(jObj["TradPrice"].ToString());
                        ScripModel.StrikePrice = jObj["strikeprice"].ToString();
                        ScripModel.OptionType = jObj["optiontype"].ToString();
                        ScripModel.Series = jObj["Series"].ToString();
                        ScripModel.TradeVolume = jObj["volume"].ToString();
                        ScripModel.SymbolName = jObj["symbolname"].ToString();
                        ScripModel.ExpiryDateDisplayValue = jObj["Expiry"].ToString();
                        ScripModel.CompanyName = jObj["companyname"].ToString();

                        // This reads the symbol, company, expiry, strike, option and series values
                        // set above, so it must stay after those assignments.
                        var symbolNameObj = Utility.ExtractCompanyNameFromSymbol(ScripModel.TradingSymbol, ScripModel.CompanyName, ScripModel.SymbolName, ScripModel.ExpiryDateDisplayValue, ScripModel.StrikePrice, ScripModel.OptionType, ScripModel.Series);
                        ScripModel.SymbolDescriptionTopN = symbolNameObj["CompanyName"].ToString();
                        ScripModel.DisplaySymbol = symbolNameObj["DisplaySymbol"].ToString();
                        ScripModel.PrvClose = Convert.ToDouble(jObj["ClosePrice"].ToString());
                        // Rows are gathered here and copied into the matching list on the main
                        // thread.
                        items.Add(ScripModel);
                    }
                    message = "OK";
                    // This is called once, after every model in the reply has been filled, and
                    // only on success.
                    RestClient.Instance.ZenberixFeeder.SubscribeNow();
                    
                }
                else
                {
                    message = responseObj["data"]["Emsg"].ToString();
                    code = -1;
                }
            }
            // The callback runs on the UI thread even on failure. In that case the list was not
            // cleared, so the caller receives the last successfully loaded list together with the
            // error code and message.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (items != null)
                {
                    var list = type.Equals("Gainers") ? GModelList : LModelList;
                    list.Clear();
                    foreach (var item in items)
                        list.Add(item);
                }
                responseCallback.Invoke(type.Equals("Gainers")?GModelList:LModelList, code, message);
            });
        }
    }
}
