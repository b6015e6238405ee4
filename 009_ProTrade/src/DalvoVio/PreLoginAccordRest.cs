/*
 * Holds a lazily created, process-wide service that caches quotes for two exchanges and answers
 * pre-login market queries. On first access it starts a background thread that sends two
 * search-list requests; each response is parsed into listModel (full quotes) and SearchListModel
 * (search entries), and after both have arrived a semaphore is released. Watchlist and detail
 * lookups then read listModel, waiting briefly if the cache is not ready yet. Index, top-index and
 * news requests go to the network on each call and are parsed into collections passed back through
 * a callback of collection, status and message.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using Xamarin.Forms;
using System.Threading;
using System.Collections.Generic;

namespace DalvoVio
{
    class PreLoginAccordRest: IPreLoginService
    {
        /// <summary>
        /// Single shared instance; it is created only by GetInstance.
        /// </summary>
        private static PreLoginAccordRest instance;
        private IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();

        /// <summary>
        /// Starts with no free count and holds at most one. It is released once, after both preload
        /// responses are handled. A watchlist request made before then blocks on it for up to 1.5
        /// seconds.
        /// </summary>
        Semaphore semaphore = new Semaphore(0, 1);
        /// <summary>
        /// Becomes true only when PreCount reaches 2, meaning both exchange preloads have answered,
        /// whether they succeeded or failed.
        /// </summary>
        bool ISDataLoaded = false;

        /// <summary>
        /// Quote cache filled by GetMarketDataResponse and read by the watchlist and stock-detail
        /// lookups. Access to it is locked on the collection itself.
        /// </summary>
        ObservableCollection<PLScripModel> listModel = new ObservableCollection<PLScripModel>();
        ObservableCollection<PreLoginNewsModel> NewsList;  
        ObservableCollection<PLScripModel> IndicesList;
        ObservableCollection<StockSearchModel> SearchListModel = new ObservableCollection<StockSearchModel>();
        ObservableCollection<IndexModel> topIndexModel = new ObservableCollection<IndexModel>();
        readonly object topIndexLock = new object();
        readonly object indicesLock = new object();
        
        /// <summary>
        /// Persistent watchlist. Each non-last-visited watchlist request adds to it, so earlier
        /// symbols stay in the returned list.
        /// </summary>
        ObservableCollection<PLScripModel> wl = new ObservableCollection<PLScripModel>();

        /// <summary>
        /// preSearchStatus and msg hold the status and message of whichever preload response was
        /// handled last; watchlist replies pass them on.
        /// </summary>
        int preSearchCount;
        int preSearchStatus;
        string msg;
        public bool EnableLastVisited = false;
        string IndicesExchnage;
        /// <summary>
        /// Counts top-index responses so that the callback fires only once both exchanges have
        /// answered.
        /// </summary>
        int preTopIndexCount;
        int PreCount=0;

        /// <summary>
        /// On the first call this builds the instance and starts the preload on a background
        /// thread, then returns at once. Callers can therefore get the instance before any quotes
        /// are cached.
        /// </summary>
        public static PreLoginAccordRest GetInstance()
        {
            if (instance == null)
            {
                instance = new PreLoginAccordRest();
                var t1 = new Thread(instance.GetMarketData);
                t1.IsBackground = true;
                t1.Start();
            }
            return instance;
        } 

        public void GetIndexData(Action<object> responseCallback)
        {

        }

        /// <summary>
        /// Stores the exchange in a field before the request, and again under a lock when the reply
        /// is handled, because GetIndicesResponse reads that
        /// field to label each row and to choose the name column. Any value other than "BSE" takes
        /// the NSE branch.
        /// </summary>
        public void GetIndicesData(string exchange, Action<ObservableCollection<PLScripModel>,int, string> responseCallback)
        {
            IndicesExchnage = exchange;
           
            if (exchange.Equals("BSE")){
                PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordBSEIndices, (o) => { lock (indicesLock) { IndicesExchnage = exchange; GetIndicesResponse(o, responseCallback); } });
            }else{
                PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordNSEIndices, (o) => { lock (indicesLock) { IndicesExchnage = exchange; GetIndicesResponse(o, responseCallback); } });
            }
        }

        /// <summary>
        /// A status of 1 produces a fresh list of rows from data.Table. Any other status is
        /// reported as -1 with the server's error_message, and the list is null. The shared
        /// IndicesList is reset first, so a failed call never passes back rows from an earlier
        /// call.
        /// </summary>
        private void GetIndicesResponse(object data,Action<ObservableCollection<PLScripModel>, int, string> responseCallback)
        {
            JObject response = (JObject)data;    
            int status =(int)response["status"];

            IndicesList=null;  
            string resultText;

            if (status == 1)
            {
                IndicesList = new ObservableCollection<PLScripModel>();

                var arry = (JArray)response["data"]["Table"];

                for (int i = 0; i < arry.Count; i++) {
                    PLScripModel predefinedWlSummaryModel = new PLScripModel();
                    predefinedWlSummaryModel.LastTradePrice = (double?)arry[i]["PRICE"];
                    predefinedWlSummaryModel.PerChange = (double?)arry[i]["PER_CHANGE"];
                    predefinedWlSummaryModel.NetChange = (double?)arry[i]["CHANGE"];
                    predefinedWlSummaryModel.Close = (double?)arry[i]["PREV_CLOSE"];
                    predefinedWlSummaryModel.TradeVolume = "";
                    predefinedWlSummaryModel.ExchangeName = IndicesExchnage;
                    // BSE index rows carry their name in INDEX_NAME, while NSE rows use SYMBOL.
                    if (predefinedWlSummaryModel.ExchangeName.Equals("BSE"))
                    {
                        predefinedWlSummaryModel.TradingSymbol = arry[i]["INDEX_NAME"].ToString();
                    }
                    else
                    {
                        predefinedWlSummaryModel.TradingSymbol = arry[i]["SYMBOL"].ToString();
                    }
                    IndicesList.Add(predefinedWlSummaryModel);
                }
                resultText = "OK";    
            }
            else
            {
                status = -1;
                resultText = response["error_message"].ToString();
            }
            responseCallback(IndicesList,status, resultText);    
        }

        /// <summary>
        /// Replies at once with an empty collection and status 200, without any network request.
        /// </summary>
        public void GetMostActiveValue(string exchange, Action<ObservableCollection<PLScripModel>, int, string> responseCallback)
        {
            var objectmodle = new ObservableCollection<PLScripModel>();
            responseCallback(objectmodle, 200, "OK");
        }

        public void GetMostActiveVolume(string exchange, Action<ObservableCollection<PLScripModel>, int, string> responseCallback)
        {
            var objectmodle = new ObservableCollection<PLScripModel>();
            responseCallback(objectmodle, 200, "OK");
        }

        public void GetPreNews(Action<ObservableCollection<PreLoginNewsModel>, int, string> responseCallback)
        {
            PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordNews, (o) => GetNewsResponse(o, responseCallback));
        }

        /// <summary>
        /// Parses news rows the same way as indices: status 1 fills a new list, any other status
        /// reports -1 with error_message and a null list.
        /// </summary>
        private void GetNewsResponse(object data, Action<ObservableCollection<PreLoginNewsModel>, int, string> responseCallback)
        {
            JObject response = (JObject)data;
            int status = (int)response["status"];

            NewsList = null;
            
            string resultText;
            if (status == 1)
            {
                var arry = (JArray)response["data"]["Table"];

                NewsList = new ObservableCollection<PreLoginNewsModel>();
               
                for (int i = 0; i < arry.Count; i++)
                {
                    PreLoginNewsModel preNewsdetail = new PreLoginNewsModel();
                    preNewsdetail.Title = arry[i]["Heading"].ToString();
                    try
                    {
                        // Both fields are parsed with the invariant-culture pattern M/d/yyyy
                        // h:mm:ss tt. The date part of Newsdate and the time part of NewsTime are
                        // then joined with a space. If either parse fails, the catch leaves
                        // Newsdate unset and the item is still added.
                        string date = DateTime.ParseExact(arry[i]["Newsdate"].ToString().ToLower(), "M/d/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy");
                        string time = DateTime.ParseExact(arry[i]["NewsTime"].ToString().ToLower(), "M/d/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture).ToString("HH: mm");

                        preNewsdetail.Newsdate = date + " " + time;
                    }catch(Exception)
                    {
                    }
                    preNewsdetail.Caption = arry[i]["Caption"].ToString();

                    // When Details is empty, an HTML placeholder paragraph is stored in Url
                    // instead, so the detail view always has something to show.
                    if (arry[i]["Details"].ToString() != "")
                    {
                        preNewsdetail.Url = arry[i]["Details"].ToString();
                    }
                    else
                    {
                        preNewsdetail.Url = "<p align='justify'>No News Detail</p>";
                    }

                    NewsList.Add(preNewsdetail);
                }
                resultText = "OK";
            }
            else
            {
                status = -1;
                resultText = response["error_message"].ToString();
            }
            responseCallback(NewsList, status, resultText);
        }

        /// <summary>
        /// Finds the first cached quote whose token contains scriptoken and whose exchange contains
        /// the converted segment. Because this is a substring match, token "12" also matches "123",
        /// and the first such entry wins. If nothing matches, null is passed back. Unlike the
        /// watchlist path, it does not wait for the preload, but it does take the lock.
        /// </summary>
        public void GetPreStockDetail(string scriptoken, string exchangeSegment, Action<object> responseCallback)
        {
            PLScripModel data;
            lock (listModel)
            {
                var dd = listModel.Where(x => x.ScripToken.Contains(scriptoken) && x.ExchangeName.Contains(Utility.SegmentToExchange(exchangeSegment)));
                data = dd.FirstOrDefault();
            }
            
            responseCallback(data);
        }

        /// <summary>
        /// Sends both exchange search requests with the caller's callback directly, so the callback
        /// runs twice, once with each raw response.
        /// </summary>
        public void GetPreWatchList(string symbols, Action<object> responseCallback)
        {
           
            PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordPreSearchNSE, responseCallback);
            PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordPreSearchBSE, responseCallback);
        }
        public void GetPreWatchListData(string text,Action<ObservableCollection<PLScripModel>, int, string> responseCallback)
        {
            GetPreWatchListResponse(text, responseCallback);
        }

        /// <summary>
        /// text holds two comma lists joined by "+", paired by position. For example, "A,B+X,Y"
        /// gives the pairs (A,X) and (B,Y). Input without a "+" makes str[1] throw. Pairs where
        /// either side is empty are skipped. Each pair is looked up by exact token match, and is
        /// skipped if nothing is found.
        /// </summary>
        private void GetPreWatchListResponse(string text,Action<ObservableCollection<PLScripModel>, int, string> responseCallback)
        {
            ObservableCollection<PLScripModel> lastVisitedList = new ObservableCollection<PLScripModel>();
            // Waits at most 1.5 seconds for the preload. On timeout it goes on and searches
            // whatever is cached so far.
            if (!ISDataLoaded) {
                semaphore.WaitOne(1500);
            }

            var str = text.Split('+');
            List<string> symbols = str[0].Split(',').ToList();
            List<string> exchanges = str[1].Split(',').ToList();
            for (int i = 0; i < symbols.Count; i++)
            {
                if (!symbols[i].Equals(string.Empty) && !exchanges[i].Equals(string.Empty))
                {
                    lock (listModel)
                    {
                        var dd = listModel.Where(x => x.ScripToken.Equals(symbols[i]) && x.ExchangeName.Contains(Utility.SegmentToExchange(exchanges[i])));
                        PLScripModel data = dd.FirstOrDefault();
                        if (data == null)
                        {
                            continue;
                        }

                        // In last-visited mode, matches go only into a fresh list for this reply.
                        // Otherwise they are added to the persistent wl, skipping items it already
                        // contains.
                        if (EnableLastVisited)
                        {
                            lastVisitedList.Add(data);
                            continue;
                        }
                        else {
                            if (!wl.Contains(data))
                            {
                                wl.Add(data);
                            }
                        }
                    }
                }
            }
            // The last-visited flag is one-shot: it is cleared after one reply, so the next
            // request goes back to updating wl unless EnableLastVistedView is called again.
            if (EnableLastVisited)
            {
                EnableLastVisited = false;
                responseCallback(lastVisitedList, preSearchStatus, msg);
            }
            else
            {
                responseCallback(wl, preSearchStatus, msg);
            }
                
        }


         

        public void GetTopGainer(string exchange, Action<ObservableCollection<PLScripModel>, int, string> responseCallback)
        {
            var objectmodle = new ObservableCollection<PLScripModel>();
            responseCallback(objectmodle, 200, "OK");
        }

        /// <summary>
        /// Sends the NSE and BSE requests together. Their replies are merged in
        /// GetTopIndexResponse, and responseCallback is called once, after the second reply.
        /// </summary>
        public void GetTopIndexData(Action<ObservableCollection<IndexModel>, int, string> responseCallback)
        {
            PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordTopIndexDataNSE, (o) => GetTopIndexResponse(o, responseCallback));
            PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordTopIndexDataBSE, (o) => GetTopIndexResponse(o, responseCallback));
            }

        /// <summary>
        /// Each reply appends its rows to the shared topIndexModel under a lock and increments
        /// preTopIndexCount. On the second reply the count is reset to 0 and the callback receives
        /// the merged collection. The status and text passed on come from that second reply only.
        /// For example, if the first reply fails, topIndexModel is emptied and the second
        /// reply's status is what the callback sees.
        /// </summary>
        private void GetTopIndexResponse(object data, Action<ObservableCollection<IndexModel>, int, string> responseCallback)
        {
            JObject response = (JObject)data;
            int status = Convert.ToInt32(response["status"].ToString());
            string resultText;
            lock (topIndexLock)
            {
                if (preTopIndexCount == 0)
                {
                    topIndexModel = new ObservableCollection<IndexModel>();
                }
                preTopIndexCount++;
                if (status == 1)
                {
                    JObject obj = (JObject)response["data"];
                    JArray data1 = obj["Table"] as JArray;
                    for (int i = 0; i < data1.Count; i++)
                    {
                        if (data1[i]["SYMBOL"].ToString().Equals("NIFTY"))
                        {
                            IndexModel topindexes = new IndexModel(); ;
                            topindexes.Name = (data1[i]["SYMBOL"].ToString());
                            // These fields go through double.Parse on their string form, so an
                            // empty or non-numeric value throws here. The preload instead maps
                            // empty fields to 0.
                            topindexes.IndexValue = (double.Parse(data1[i]["PRICE"].ToString()));
                            topindexes.Change = (double.Parse(data1[i]["ChangePer"].ToString()));
                            topindexes.PerCng = (double.Parse(data1[i]["PER_CHANGE"].ToString()));
                            topIndexModel.Add(topindexes);

                        }
                        else
                        {
                            IndexModel topindexes = new IndexModel(); ;
                            topindexes.Name = (data1[i]["SYMBOL"].ToString());
                            topindexes.IndexValue = (double.Parse(data1[i]["PRICE"].ToString()));
                            topindexes.Change = (double.Parse(data1[i]["ChangePer"].ToString()));
                            topindexes.PerCng = (double.Parse(data1[i]["PER_CHANGE"].ToString()));
                            topIndexModel.Add(topindexes);
                        }
                        
                    }
                    resultText = "OK";
                }
                else
                {
                    status = -1;
                    resultText = response["error_message"].ToString();
                    topIndexModel.Clear();
                }
                if (preTopIndexCount == 2)
                {
                    preTopIndexCount = 0;
                    responseCallback(topIndexModel, status, resultText);
                }
            }
                    

            
        }   
        public void GetTopLosers(string exchange, Action<ObservableCollection<PLScripModel>, int, string> responseCallback)
        {
            var objectmodle = new ObservableCollection<PLScripModel>();
            responseCallback(objectmodle, 200, "OK");
        }

        public void SaveGuestData(JObject data, Action<object> responseCallback)
        {
          
        }

        /// <summary>
        /// Filters the cache in memory; no network request is made. It does not wait for the
        /// preload, so results can be partial until both exchanges have loaded.
        /// </summary>
        public void ScripSearch(string symbols, Action<ObservableCollection<StockSearchModel>, int, string> responseCallback)
        {
            ScripSearchResponse(symbols, responseCallback);
        }

        /// <summary>
        /// Keeps entries whose ScripName contains the upper-cased search text. An empty search
        /// string matches every entry. The status is always 1 with "OK", even when nothing matches.
        /// </summary>
        private void ScripSearchResponse(object data, Action<ObservableCollection<StockSearchModel>, int, string> responseCallback)
        {
            string searchStr = (string)data;
            ObservableCollection<StockSearchModel> dataModle = new ObservableCollection<StockSearchModel>(
                SearchListModel.Where(x => x.ScripName.Contains(searchStr.ToUpper()))
            );
            string resultText ;
                resultText = "OK";
                responseCallback(dataModle, 1, resultText);
        }

        /// <summary>
        /// Called once on the background thread started by GetInstance. The two replies may arrive
        /// in either order, and GetMarketDataResponse counts them.
        /// </summary>
        private void GetMarketData()
        {
            PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordPreSearchNSE, (o) => GetMarketDataResponse(o));
            PreLoginNetworkManager.GetRequestData(ServerUrl.PreloginAccordPreSearchBSE, (o) => GetMarketDataResponse(o));
        }
        /// <summary>
        /// Handles one exchange's preload reply. data.Table is read only when the status is 1.
        /// All writes to listModel and SearchListModel, and the PreCount increment, happen under
        /// the listModel lock.
        /// </summary>
        private void GetMarketDataResponse(object data)
        {
            JObject response = (JObject)data;
          
            preSearchStatus = (int)response["status"];
            var arry = preSearchStatus == 1 ? (JArray)response["data"]["Table"] : null;

            lock (listModel)
            {
                if (preSearchStatus == 1)
                {
                   
                    for (int i = 0; i < arry.Count; i++)
                    {
                        PLScripModel generalWatchListModel = new PLScripModel();
                        // NSE rows use lower-case keys (stk_exchng, volume, netchg, symbol). Any
                        // other row reads the upper-case BSE keys, including STK_EXCHANGE for its
                        // exchange name.
                        if (arry[i]["stk_exchng"] != null && arry[i]["stk_exchng"].ToString().Equals("NSE"))
                        {
                            generalWatchListModel.TradeVolume = arry[i]["volume"].ToString();
                            // Each numeric field follows the same rule: an empty string becomes 0,
                            // and anything else is cast to double?. For example, a NETCHG of "" is
                            // stored as 0 rather than null.
                            generalWatchListModel.NetChange = arry[i]["netchg"].ToString().Equals(string.Empty) ? 0 : (double?)arry[i]["netchg"];
                            generalWatchListModel.ExchangeName = Utility.SegmentToExchange(arry[i]["stk_exchng"].ToString());
                            generalWatchListModel.TradingSymbol = arry[i]["symbol"].ToString();
                        }
                        else
                        {
                            generalWatchListModel.TradeVolume = arry[i]["Volume"].ToString();
                            generalWatchListModel.NetChange = arry[i]["NETCHG"].ToString().Equals(string.Empty) ? 0 : (double?)arry[i]["NETCHG"];
                            generalWatchListModel.ExchangeName = Utility.SegmentToExchange(arry[i]["STK_EXCHANGE"].ToString());
                            generalWatchListModel.TradingSymbol = arry[i]["SYMBOL"].ToString();
                        }
                        generalWatchListModel.LastTradePrice = arry[i]["CLOSE_PRICE"].ToString().Equals(string.Empty) ? 0 : (double?)arry[i]["CLOSE_PRICE"];
                        generalWatchListModel.PerChange = arry[i]["PERCHG"].ToString().Equals(string.Empty) ? 0 : (double?)arry[i]["PERCHG"];
                        // SCRIPCODE serves as both the expandable-cell id and the token that
                        // watchlist and detail lookups match against.
                        generalWatchListModel.ExpandableCellId = arry[i]["SCRIPCODE"].ToString();
                        generalWatchListModel.ScripToken = arry[i]["SCRIPCODE"].ToString();
                        generalWatchListModel.CompName = arry[i]["S_NAME"].ToString();
                        generalWatchListModel.Open = arry[i]["OPEN_PRICE"].ToString().Equals(string.Empty) ? 0 : (double?)arry[i]["OPEN_PRICE"];
                        generalWatchListModel.High = arry[i]["HIGH_PRICE"].ToString().Equals(string.Empty) ? 0 : (double?)arry[i]["HIGH_PRICE"];
                        generalWatchListModel.Low = arry[i]["LOW_PRICE"].ToString().Equals(string.Empty) ? 0 : (double?)arry[i]["LOW_PRICE"];
                        generalWatchListModel.Close = arry[i]["PREVCLOSE"].ToString().Equals(string.Empty) ? 0 : (double?)arry[i]["PREVCLOSE"];

                        listModel.Add(generalWatchListModel);

                        StockSearchModel search = new StockSearchModel();
                        search.tradeSymbol = generalWatchListModel.TradingSymbol;
                        search.token = generalWatchListModel.ScripToken;
                        search.company_name = generalWatchListModel.CompName;
                        search.exchange = generalWatchListModel.ExchangeName;
                        search.symbol_description = generalWatchListModel.CompName;

                        SearchListModel.Add(search);
                        // The search entry is already in SearchListModel, but it is the same
                        // object, so replacing an empty symbol with the company name still takes
                        // effect in the cached list.
                        if (generalWatchListModel.TradingSymbol == "") { 
                            search.tradeSymbol = generalWatchListModel.CompName;
                        } 
                    }
                    
                    msg = "OK";    
                }
                else
                {
                    preSearchStatus = -1;
                    msg = response["error_message"].ToString();
                }
                // Counted for both success and failure, so one failed exchange still lets
                // ISDataLoaded become true once the other has answered.
                PreCount++;
                // The semaphore is released only on the reply that brings the count to 2. Waiters
                // blocked in GetPreWatchListResponse can then go on at once instead of timing out.
                ISDataLoaded = (PreCount == 2);
                if(ISDataLoaded)
                    semaphore.Release();
            }
           
            }
        public void IncreamentReqCount()
        {
        }
   
        /// <summary>
        /// Switches the next watchlist request into last-visited mode. The flag is cleared again
        /// after that one request is answered.
        /// </summary>
        public void EnableLastVistedView(bool isEnable)
        {
            EnableLastVisited = isEnable;
        }
    }
}
