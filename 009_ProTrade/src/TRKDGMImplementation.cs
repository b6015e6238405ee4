/*
 * Fetches world index, currency and commodity quotes in one request and turns them into models for
 * the global market screen. GetGlobalMarketData sends the request, and when the network layer
 * reports no connection it answers at once with the current lists and -1. Response checks the
 * status and groups index rows by region through indexCachedData, then IndexModelData turns each
 * group into an IndexMarketModel. Currency and commodity rows become flat GlobalMarketModel lists.
 * The three collections are reused across calls, so each reply clears and refills only the ones it
 * carries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace ProTrade
{
    public class TRKDGMImplementation : IGlobalMarketService
    {
        /// <summary>
        /// Holds one grouped entry per region, each containing that region's index rows.
        /// </summary>
        ObservableCollection<IndexMarketModel> IndexlistData;
        /// <summary>
        /// Rebuilt on every non-empty index reply as a JObject keyed by region, where each value is
        /// a JArray of the raw rows; IndexModelData reads it right after it is filled.
        /// </summary>
        JObject indexCachedData;
        ObservableCollection<GlobalMarketModel> ComoditylistData;
        ObservableCollection<GlobalMarketModel> CurrencylistData;

        public TRKDGMImplementation()
        {
            IndexlistData = new ObservableCollection<IndexMarketModel>();
            ComoditylistData = new ObservableCollection<GlobalMarketModel>();
            CurrencylistData = new ObservableCollection<GlobalMarketModel>();
        }

        
        public void GetGlobalMarketData(Action<ObservableCollection<IndexMarketModel>, ObservableCollection<GlobalMarketModel>, ObservableCollection<GlobalMarketModel>,int, string> responseCallBack)
         {
            Dictionary<string, object> param = new Dictionary<string, object>();
            var response = NetworkManager.GetDataThirdParty(ServerUrl.GET_GLOBAL_MARKET_DATA, param, (object o) =>
            {
                Response(o, responseCallBack);
            },false);
            // The returned status is checked straight after the call, and only NoNetwork is
            // answered here; other outcomes arrive through Response.
            if (response == RequestStatus.NoNetwork)
            {
                responseCallBack(IndexlistData, CurrencylistData, ComoditylistData, -1, "Network not available");
            }
        }

        void Response(object obj, Action<ObservableCollection<IndexMarketModel>, ObservableCollection<GlobalMarketModel>, ObservableCollection<GlobalMarketModel>, int, string> responseCallBack)
        {

            JObject response = (JObject)obj;
            string strMessage = response["status"].ToString();
            if (strMessage.Equals("SUCCESS"))
            {
                // Read before the data check so the else branch can return it as the result code,
                // where int.Parse needs a numeric code.
                string strCode = response["code"].ToString();
                if (response["data"] != null)
                {

                    JArray IndexData = (JArray)response["data"]["index"];
                    JArray CurrencyData = (JArray)response["data"]["currency"];
                    JArray CommodityData = (JArray)response["data"]["commodity"];
                    // A missing or empty index array leaves IndexlistData as it was, so its
                    // previous groups are returned again.
                    if (IndexData != null)
                    {
                        if (IndexData.Count > 0)
                        {
                            IndexlistData.Clear();
                            indexCachedData = new JObject();
                            // Groups rows by region in first-seen order. For example, regions
                            // Asia, Europe, Asia give {"Asia":[row0,row2],"Europe":[row1]}, which
                            // becomes two groups, Asia then Europe, because JObject keeps property
                            // insertion order.
                            for (int i = 0; i < IndexData.Count; i++)
                            {
                                JArray compareArray;
                                string strType = IndexData[i]["region"].ToString();
                                if (indexCachedData[strType] != null)
                                    compareArray = (JArray)indexCachedData[strType];
                                else
                                    compareArray = new JArray();

                                compareArray.Add(IndexData[i]);
                                indexCachedData[strType] = compareArray;
                            }
                            IndexModelData();
                        }
                       
                    }
                    if (CurrencyData != null)
                    {
                        CurrencylistData.Clear();
                        for (int i = 0; i < CurrencyData.Count; i++)
                        {
                            GlobalMarketModel globalMarketModel = new GlobalMarketModel();
                            globalMarketModel.Name = (string)CurrencyData[i]["name"];
                            globalMarketModel.date = (string)CurrencyData[i]["date"] + " " + (string)CurrencyData[i]["time"];
                            globalMarketModel.last_price = (double?)CurrencyData[i]["last_price"];
                            // An empty or missing net change becomes null rather than zero; any
                            // other value is converted to double?.
                            globalMarketModel.netchange = string.IsNullOrEmpty((string)CurrencyData[i]["net_change"]) ? null : (double?)CurrencyData[i]["net_change"];
                            globalMarketModel.currencyFlag = true;
                            globalMarketModel.commodityFlag = false;

                            CurrencylistData.Add(globalMarketModel);
                        }
                    }
                    if (CommodityData != null)
                    {
                        ComoditylistData.Clear();
                        for (int i = 0; i < CommodityData.Count; i++)
                        {
                            GlobalMarketModel globalMarketModel = new GlobalMarketModel();
                            globalMarketModel.Name = (string)CommodityData[i]["name"];
                            // Commodity rows with no date show "-", and commodity rows never get a
                            // net change.
                            globalMarketModel.date = (string)CommodityData[i]["date"] != null ? (string)CommodityData[i]["date"] + " " + (string)CommodityData[i]["time"] : "-";
                            globalMarketModel.last_price = (double?)CommodityData[i]["last_price"];
                            globalMarketModel.commodityFlag = true;
                            globalMarketModel.currencyFlag = false;
                            ComoditylistData.Add(globalMarketModel);
                        }
                    }

                    responseCallBack(IndexlistData, CurrencylistData, ComoditylistData, 1, "SUCCESS");
                }
                else
                    responseCallBack(IndexlistData, CurrencylistData, ComoditylistData, int.Parse(strCode), response["message"].ToString());
            }
            else
                responseCallBack(IndexlistData, CurrencylistData, ComoditylistData, -1, (string)response["message"] ?? strMessage);
        }

        /// <summary>
        /// Appends one IndexMarketModel per region key in indexCachedData. The caller clears
        /// IndexlistData first, so groups are not doubled. Unlike the other lists, net_change here
        /// is cast to a non-nullable double, so every index row must carry a numeric net change.
        /// </summary>
        void IndexModelData()
        {
            if (indexCachedData != null)
            {
                foreach (KeyValuePair<string, JToken> item1 in indexCachedData)
                {
                    string groupKey = item1.Key;
                    JArray groupValue = item1.Value as JArray;
                    int count1 = groupValue.Count;

                    IndexMarketModel indexmarketgroup = new IndexMarketModel();
                    indexmarketgroup.GroupKey = groupKey;

                    for (int i = 0; i < count1; i++)
                    {
                        IndexMarketSubModel indexMarketModel = new IndexMarketSubModel();
                        indexMarketModel.Name = (string)groupValue[i]["name"];
                        indexMarketModel.date = (string)groupValue[i]["date"] + " " + (string)groupValue[i]["time"];
                        indexMarketModel.last_price = (double?)groupValue[i]["last_price"];
                        indexMarketModel.netchange = (double)groupValue[i]["net_change"];
                        indexmarketgroup.Add(indexMarketModel);
                    }
                    IndexlistData.Add(indexmarketgroup);
                }
            }
        
        }
    }
}
