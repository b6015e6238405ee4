/*
 * Supplies MarketOverviewModel rows for IMarketOverviewService. Only the index-constituent path
 * does any work. GetIndexConstituentData chooses the NSE or BSE constituent URL and fetches it
 * through PreLoginNetworkManager.GetRequestData. The result then goes to ICResponse, which refills
 * the shared icList and reports back through the callback with a status code.
 * GetMarketOverviewData and Response have empty bodies, so marketList stays empty.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public class ACCORDMOImplementation : IMarketOverviewService
    {
        ObservableCollection<MarketOverviewModel> marketList;
        ObservableCollection<MarketOverviewModel> icList;
        public ACCORDMOImplementation()
        {
            marketList = new ObservableCollection<MarketOverviewModel>();
            icList = new ObservableCollection<MarketOverviewModel>();
        }

        public void GetIndexConstituentData(string parameter,string exchange, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback)
        {
            // An exchange that matches NSE in any letter case takes the NSE URL, and every other
            // value takes the BSE URL. A null exchange throws before any request is made.
            if (exchange.Equals("NSE", StringComparison.OrdinalIgnoreCase))
            {
                PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordNSEConstituents, (Object result) =>
            {
                ICResponse(result, responseCallback);
            });
            }
            else
            {
                PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordBSEConstituents, (Object result) =>
            {
                ICResponse(result, responseCallback);
            });
            }
        }

        void ICResponse(Object obj, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback)
        {
            JObject indexObj = (JObject)obj;
            // data.Table is read before status is checked, so a response that has no data object
            // throws even when its status is a failure.
            JArray arr =  (JArray)indexObj["data"]["Table"];
            if (indexObj["status"].ToString().Equals("1"))
            {
                // icList is cleared and refilled in place, so every callback receives the same
                // collection instance.
                icList.Clear();
                if (arr.Count > 0)
                {
                    MarketOverviewModel marketModel;

                    for (var i = 0; i < arr.Count; i++)
                    {
                        marketModel = new MarketOverviewModel();

                        marketModel.displayName = arr[i]["SYMBOL"].ToString().Trim();
                        marketModel.percentChange = (double)arr[i]["PERCHG"];
                        marketModel.last = (double)arr[i]["CLOSE_PRICE"];
                        marketModel.volume = (double)arr[i]["VOLUME"];
                        marketModel.scripToken = (string)(arr[i]["SCRIPCODE"]);
                        // Net change is close minus previous close. For example, 105.5 and 100
                        // give 5.5 and the positive colour; a change of exactly zero also gets the
                        // positive colour.
                        marketModel.netChange =  (double)arr[i]["CLOSE_PRICE"] - (double) arr[i]["PREVCLOSE"];
                        if (marketModel.netChange >= 0)
                            marketModel.changeColor = UIConstants.PositiveTrand;
                        else
                            marketModel.changeColor = UIConstants.NegativeTrand;

                        icList.Add(marketModel);
                    }
                    // Status codes: 1 with rows; -2 when status is "1" but the table is empty; -1
                    // for any other status, in which case icList is passed without being cleared.
                    responseCallback(icList, 1, "SUCCESS");
                }
                else
                {
                    responseCallback(icList, -2, "No data");
                }
            }
            else
            {
                responseCallback(icList, -1, "Server Error");
            }
        }

        public void GetMarketOverviewData(string parameter, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback)
        {
        }

        void Response(Object moverobj, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback)
        {
        }

       /// <summary>
       /// Returns data as a percentage of totalSum to two decimals, for example 25 of 200 gives
       /// "12.50%". The division is done in float, so a zero totalSum does not throw.
       /// </summary>
       public string GetPercent(int totalSum, float data)
        {
            var percent = (data * 100) / totalSum;
            return string.Format("{0:0.00}", percent ) + "%";
        }

    }
}
