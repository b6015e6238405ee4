/*
 * Sends a keyword search to a search endpoint and turns the hits into StockSearchModel entries for
 * a caller. GetGlobalSearchData builds the allowed exchange list from the "exchDeatil" user
 * parameter and picks the search type from the screen context. It then posts the request through
 * NetworkManager. A counter shared with IncreamentReqCount under lock(this) lets the callback drop
 * responses once the count has moved on. Hits reuse entries from the caller's selection dictionary
 * when present, and all results go into one shared collection that is cleared on each successful
 * response.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DalvoVio
{
    public class GlobalSearchRest : IGlobalSearchService
    {
        /// <summary>
        /// One instance serves every response, so callers that kept the reference from an earlier
        /// callback see it cleared and refilled.
        /// </summary>
        private ObservableCollection<StockSearchModel> GlobalSearchList;
        private RestClient RestClient;
        private bool AddbtnFlag;
        /// <summary>
        /// Generation counter: each request remembers the value at send time, and a response only
        /// proceeds while the value is unchanged.
        /// </summary>
        private int ReqCount = 0;

        public GlobalSearchRest()
        {
        }

        public GlobalSearchRest(bool btnFlag)
        {
            GlobalSearchList = new ObservableCollection<StockSearchModel>();
            this.RestClient = RestClient.Instance;
            AddbtnFlag = btnFlag;
        }

        /// <summary>
        /// We release all the request if user is exiting from screen.
        /// In multithreaded environment some request could be running that too will be discarded
        /// </summary>
        public void IncreamentReqCount()
        {
            lock (this)
            {
                ReqCount++;
            }
        }

        /// <summary>
        /// The AddbtnFlag parameter hides the field of the same name, so inside this method and its
        /// callback the add icon follows the argument, which defaults to false, not the constructor
        /// value.
        /// </summary>
        public void GetGlobalSearchData(int defaultSearchResultCount, string Keyword, string searchType, string isOpenFor, string spreadOrderType, string ExchangeToFetch, Action<ObservableCollection<StockSearchModel>, string> responseCallback, Dictionary<string, StockSearchModel> SelectedScripDict, IAllStockSearchCellListner searchCellListner = null, bool AddbtnFlag = false)
        {
            // Every value under every key is read as an array of objects whose "exchseg" strings
            // are all added, whatever the key.
            JObject exchDeatil = (JObject)RestClient.Instance.UserParameter.GetUserParameter("exchDeatil");
            JArray allowedExchangesList = new JArray();

            foreach (KeyValuePair<string, JToken> item in exchDeatil)
            {
                JArray arr = item.Value as JArray;

                foreach (var obj in arr)
                {
                    JObject exchangeObj = (JObject)obj;
                    string exchange = (string)exchangeObj["exchseg"];
                    allowedExchangesList.Add(exchange);
                }
            }

            // Null isOpenFor is tested here first, so the else branch can call Equals on it; for
            // example "EQ" with null isOpenFor becomes "EQ+SPREAD".
            if (searchType.Equals("ALL") || isOpenFor == null)
            {
                searchType = searchType + "+SPREAD";
            }
            else if (isOpenFor.Equals("SPREAD_ORDER"))
            {
                // A spread order searches only the one exchange passed in, replacing the user's
                // full list.
                allowedExchangesList.RemoveAll();
                allowedExchangesList.Add(ExchangeToFetch);
                if (spreadOrderType.Equals("SP"))
                {
                    searchType = "SPREAD";
                }
                else
                {
                    searchType = "DERIVATIVE";
                }
            }
            // Checked after the branches above, so an exercise order ends as "EXERCISE" even if
            // "+SPREAD" was appended.
            if (isOpenFor != null && isOpenFor.Equals("EXERCISE_ORDER"))
            {
                searchType = "EXERCISE";
            }
            int CurReqCount = 0;

            JObject reqObj = new JObject();
            reqObj.Add("keyword", Keyword);
            reqObj.Add("searchType", searchType);
            reqObj.Add("allowedExchange", allowedExchangesList);

            // The snapshot is taken after the request body is built but before sending, so an
            // increment in between discards this response.
            lock (this)
            {
                CurReqCount = ReqCount;
            }

            NetworkManager.GetGlobalSearchData(ServerUrl.ElasticSearchUrl, reqObj.ToString(), (data) =>
            {
                lock (this)
                {
                    if (CurReqCount != ReqCount) // We release all other resp if user is exiting from screen.
                        return;
                }
                JObject dataObject = (JObject)data;
                // A response counts as successful only when at least one shard reported success;
                // otherwise the caller gets null and a failure status.
                if (dataObject["_shards"] != null && dataObject["_shards"]["successful"] != null && Utility.ParseInt(dataObject["_shards"]["successful"].ToString()) > 0)
                {
                    JArray jsonArray = (JArray)dataObject["hits"]["hits"];
                    // The callback receives the emptied collection before it is filled, so the
                    // caller sees the hits arrive as collection changes.
                    GlobalSearchList.Clear();
                    responseCallback?.Invoke(GlobalSearchList, "Success");
                    for (int i = 0; i < jsonArray.Count; i++)
                    {
                        JToken _sourceToken = jsonArray[i]["_source"];
                        // Key is token then segment with no separator, e.g. "1234" and "nse_fo"
                        // give "1234nse_fo", and must match how SelectedScripDict is keyed.
                        string key = _sourceToken["scrip_token"].ToString() + _sourceToken["exchange_segment"].ToString();
                        StockSearchModel stockSearchModelNew;
                        SelectedScripDict.TryGetValue(key, out stockSearchModelNew);
                        // A model found in the dictionary is added as it is, so none of the
                        // mapping below runs for already selected scrips.
                        if (stockSearchModelNew == null)
                        {
                            stockSearchModelNew = new StockSearchModel();
                            // These fields are read without null checks, so each hit must carry
                            // them or ToString on a missing token throws inside the callback.
                            stockSearchModelNew.company_name = _sourceToken["company_name"].ToString();
                            stockSearchModelNew.tradeSymbol = _sourceToken["symbol"].ToString();
                            stockSearchModelNew.symbol_description = _sourceToken["symbol_description"].ToString();
                            stockSearchModelNew.token = _sourceToken["scrip_token"].ToString();
                            stockSearchModelNew.exchange = _sourceToken["exchange_segment"].ToString();
                            if (AddbtnFlag)
                            {
                                stockSearchModelNew.btnFont = FontIcon.ADD;
                            }
                            if (searchCellListner != null)
                            {
                                stockSearchModelNew.AddToWatchlistCallback = new Action<StockSearchModel>(searchCellListner.OnAllAddBtnClicked);
                            }
                            if (_sourceToken["option_type"] != null)
                            {
                                stockSearchModelNew.option_type = _sourceToken["option_type"].ToString();
                            }
                            if (_sourceToken["expiry_date"] != null && !_sourceToken["expiry_date"].ToString().Equals("-"))
                            {
                                // The value is seconds added to the fixed base date built two
                                // lines down, so 86400 gives one day after that base.
                                var expiryEpoch = double.Parse(_sourceToken["expiry_date"].ToString());
                                TimeSpan t = TimeSpan.FromSeconds(expiryEpoch);
                                DateTime expiryDate = new DateTime(1980, 1, 1) + t;
                                string expiry_date = Utility.FormatDateTime(expiryDate.ToString(), Utility.DateType.DATETIMEWITHAMPM);

                                stockSearchModelNew.expiry_date = (expiry_date);
                            }

                            if (_sourceToken["exchange_segment"].ToString().Equals("ncx_fo") || _sourceToken["exchange_segment"].ToString().Equals("mcx_fo") || _sourceToken["exchange_segment"].ToString().Equals("nse_fo"))
                            {
                                // Strike prices for these segments are sent scaled by 100, so
                                // 1234550 becomes "12345.5".
                                stockSearchModelNew.strike_price = (Utility.ParseDouble(_sourceToken["strike_price"].ToString()) / 100).ToString();
                            }
                            else if (_sourceToken["exchange_segment"].ToString().Equals("cde_fo") || _sourceToken["exchange_segment"].ToString().Equals("bcs_fo"))
                            {
                                // These segments scale strikes by 10000; 725000 becomes "72.5".
                                stockSearchModelNew.strike_price = (Utility.ParseDouble(_sourceToken["strike_price"].ToString()) / 10000).ToString();
                            }
                            // Segments not matched above leave strike_price unset.
                            stockSearchModelNew.series = _sourceToken["series"].ToString();
                        }
                        // Reused and newly built models are added alike, keeping the server's hit
                        // order.
                        GlobalSearchList.Add(stockSearchModelNew);
                    }
                }
                else
                {
                    // Failure passes null rather than the shared collection, which keeps its
                    // previous contents.
                    responseCallback?.Invoke(null, "Faliure");
                }
            });
        }
    }
}
