/*
 * Wraps the watchlist REST calls. Each public request method builds a JSON object with the user id
 * and its own fields, passes it with the user token to Crypto.prepareParameters, sends the result
 * through NetworkManager.GetData and hands the reply to a matching Process method. Every Process
 * method reads the same envelope (top-level status and error_message, then data.stat and
 * data.Emsg) and reports a code and message to the caller's callback on the main thread.
 * WatchlistMainDataList keeps instruments in server order, and watchListDataList is the view that
 * sorting rebuilds from it. Holdings and predefined index lists go through the stock data service
 * into both collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace DalvoVio
{
    public class WatchListRest : IWatchListService
    {
        /// <summary>
        /// Prepares every outgoing request body; one instance is shared by all calls of this
        /// service.
        /// </summary>
        Crypto Crypto;

        /// <summary>
        /// The collection handed to the UI. It is cleared and refilled in place, never replaced, so
        /// a caller that got it from getWatchListArray or a stock callback sees later loads and
        /// sorts without asking again.
        /// </summary>
        ObservableCollection<ScripModel> watchListDataList;

        /// <summary>
        /// The unsorted master copy, in the order the server or the stock data service returned.
        /// The first ProcessSorting overload always rebuilds watchListDataList from this
        /// collection, so sorts never compound.
        /// </summary>
        ObservableCollection<ScripModel> WatchlistMainDataList;

        /// <summary>
        /// Watchlist names from the last successful name fetch. This field is replaced by a new
        /// collection on each refresh, not updated in place.
        /// </summary>
        ObservableCollection<string> watchListCachedNameList;

        /// <summary>
        /// Builds the empty shared collections, then loads the predefined index lists from the
        /// bundled config file. That load runs once, so later changes to the file are not seen
        /// until a new instance is created.
        /// </summary>
        public WatchListRest()
        {
            Crypto = new Crypto();
            watchListDataList = new ObservableCollection<ScripModel>();
            WatchlistMainDataList = new ObservableCollection<ScripModel>();
            watchListCachedNameList = new ObservableCollection<string>();
            IndexWatchListName();

        }

        /// <summary>
        /// When the cache holds names, the callback runs synchronously on the calling thread with
        /// status 1. Otherwise the names are fetched and the callback later runs on the main
        /// thread. An empty cache counts as missing, so a user with no lists goes to the network on
        /// every call.
        /// </summary>
        public void GetCachedWatchListNames(Action<WatchListName, int, string> responseCallback)
        {
            if (watchListCachedNameList.Count > 0)
            {
                int status = 1;
                String message = "OK";
                var results = new WatchListName();
                results.WatchListNameArray = JArray.FromObject(watchListCachedNameList);
                responseCallback(results, status, message);
                return;
            }
            else
            {
                GetWatchListNames(responseCallback);
            }
        }
        /// <summary>
        /// Requests every list name for the logged-in user. On success ProcessWatchListNames also
        /// refills the cache that GetCachedWatchListNames reads.
        /// </summary>
        public void GetWatchListNames(Action<WatchListName, int, string> responseCallback)
        {
            JObject loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.MWList, data, (Object o) =>
            {
                ProcessWatchListNames(o, responseCallback);
            });
        }


        /// <summary>
        /// Status rules shared by every Process method here. If top-level status is not Success,
        /// the code and error_message pass through unchanged. If status is Success but data.stat is
        /// not "Ok", the code becomes -1 and the message comes from data.Emsg. Only when both
        /// checks pass is the message "OK". The names array and the cache are set only in that last
        /// case, so on failure the bean's WatchListNameArray stays unset.
        /// </summary>
        private void ProcessWatchListNames(Object data,
            Action<WatchListName, int, string> responseCallback)
        {
            var jsonObject = (JObject)data;
            WatchListName bean = new WatchListName();
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    Log.print("ok");
                    JObject data1 = (JObject)jsonObject["data"];
                    bean.WatchListNameArray = (JArray)data1["values"];

                    // Replaces the cache with a new collection built from the names array, so a
                    // list removed on the server disappears from the cache too.
                    watchListCachedNameList = bean.WatchListNameArray.ToObject<ObservableCollection<string>>();
                    message = "OK";
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            // The network reply may arrive off the UI thread, so the callback is marshalled to the
            // main thread before it can touch bound data.
            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(bean, code, message);
            });


        }


        /// <summary>
        /// Rebuilds the shown list from WatchlistMainDataList in the requested order. OrderBy and
        /// OrderByDescending are stable, so equal keys keep server order. For example, a master
        /// list of B (+2%) and A (-1%) with PercentAscending gives A then B. Any enum value not
        /// handled below copies the master order back unchanged. The callback runs synchronously
        /// and always gets status 1 and "OK".
        /// </summary>
        public void ProcessSorting(SortWatchlistEnum sortWatchlistEnum, Action<int, string> responseCallback)
        {
            // Cleared before filling, because watchListDataList is the same instance the UI holds;
            // refilling it in place keeps bindings alive.
            watchListDataList.Clear();
            ObservableCollection<ScripModel> sortObservable;
            if (sortWatchlistEnum == SortWatchlistEnum.SymbolNameAscendingOrder)
            {
                var sortedList = WatchlistMainDataList.OrderBy(o => o.DisplaySymbol).ToList();
                sortObservable = new ObservableCollection<ScripModel>(sortedList);
            }
            else if (sortWatchlistEnum == SortWatchlistEnum.SymbolNameDecendingOrder)
            {
                var sortedList = WatchlistMainDataList.OrderByDescending(o => o.DisplaySymbol).ToList();
                sortObservable = new ObservableCollection<ScripModel>(sortedList);
            }
            else if (sortWatchlistEnum == SortWatchlistEnum.PercentAscending)
            {
                var sortedList = WatchlistMainDataList.OrderBy(o => o.PercentageChange).ToList();
                sortObservable = new ObservableCollection<ScripModel>(sortedList);
            }
            else if (sortWatchlistEnum == SortWatchlistEnum.PercentDecending)
            {
                var sortedList = WatchlistMainDataList.OrderByDescending(o => o.PercentageChange).ToList();
                sortObservable = new ObservableCollection<ScripModel>(sortedList);
            }
            else if (sortWatchlistEnum == SortWatchlistEnum.NetChangeAscending)
            {
                var sortedList = WatchlistMainDataList.OrderBy(o => o.Change).ToList();
                sortObservable = new ObservableCollection<ScripModel>(sortedList);
            }
            else if (sortWatchlistEnum == SortWatchlistEnum.NetChangeDecending)
            {
                var sortedList = WatchlistMainDataList.OrderByDescending(o => o.Change).ToList();
                sortObservable = new ObservableCollection<ScripModel>(sortedList);
            }
            else
            {
                // No copy is made here; the loop below only reads from the master collection while
                // it adds to the other one.
                sortObservable = WatchlistMainDataList;
            }

            foreach (var sortedScrip in sortObservable)
            {
                watchListDataList.Add(sortedScrip);
            }
            var message = "OK";
            var status = 1;
            responseCallback(status, message);
        }
        /// <summary>
        /// Loads one named list's instruments and index quotes. ProcessGetWatchListStock replaces
        /// the contents of both shared collections.
        /// </summary>
        public void  GetWatchListStocks(string WatchListName,Action<ObservableCollection<ScripModel>, WatchListBean, int, string> responseCallback)
        {
            JObject loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            loginParam.Add(Keys.WatchListName, WatchListName);
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.MarketWatch, data, (Object o) =>
            {
                ProcessGetWatchListStock(o, responseCallback);
            });
        }

        /// <summary>
        /// Both shared collections are cleared on the main thread whatever the status. After a
        /// failed response, the callback therefore receives an empty watchListDataList and a
        /// WatchListBean with no stock or index list.
        /// </summary>
        public void ProcessGetWatchListStock(Object WatchListStockResult,
            Action<ObservableCollection<ScripModel>,WatchListBean, int, string> responseCallback)
        {
            var jsonObject = (JObject)WatchListStockResult;
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            WatchListBean wlbean = new WatchListBean();
            if (code == (int)ServiceStatusEnum.Success)
            {
                var data = (JObject)jsonObject["data"];
                var stat = data["stat"].ToString();
                if (stat == "Ok")
                {
                    var jsonList = (JArray)data["values"];
                    List<ScripModel> list = new List<ScripModel>();
                    // Every row is added in server order to the bean's StockList, the shown list
                    // and the master list. All three hold the same ScripModel instances.
                    foreach (var scripModel in jsonList.Children<JObject>())
                    {
                        // A row whose Exchange is "X" and whose token is "100" is skipped and
                        // never reaches any of the three lists.
                        if (scripModel["Exchange"].ToString().Equals("X") &&
                            scripModel["token"].ToString().Equals("100"))
                        {
                            continue;
                        }
                        else
                        {
                            // The model comes from OmneFeeder.GetScripModels by token and segment,
                            // and the fields below are copied onto it. Apart from Expiry and
                            // CombinedSymbol, every key read here must be present: indexing a
                            // missing key yields null, and ToString on it throws.
                            ScripModel model = RestClient.Instance.OmneFeeder.GetScripModels(scripModel["token"].ToString(), scripModel["ExchSeg"].ToString(), false);
                            model.DecimalPrecision = Utility.ParseInt(scripModel["decimalPrecision"].ToString());
                            model.BodLotQuantity = Utility.ParseInt(scripModel["bodlot"].ToString());
                            model.OptionType = scripModel["optiontype"].ToString();
                            model.StrikePrice = scripModel["strikeprice"].ToString();
                            model.TradingSymbol = scripModel["TradSym"].ToString();
                            model.MaxQty = scripModel["maxQty"].ToString();
                            model.ExpiryDate = scripModel["expdate"].ToString();
                            // Expiry is optional. When it is absent, ExpiryDateDisplayValue keeps
                            // whatever the model from GetScripModels already held, and that value
                            // flows into the symbol extraction below.
                            if (scripModel["Expiry"] != null)
                            {
                                model.ExpiryDateDisplayValue = scripModel["Expiry"].ToString();
                            }
                            model.BestSellSize = Utility.ParseInt(scripModel["BestSellSize"].ToString());
                            model.MarketProtection = Utility.ParseInt(scripModel["mktpro"].ToString());
                            model.BestBuyPrice = Utility.ParseDouble(scripModel["BestBuyPrice"].ToString());
                            model.ExchangeName = scripModel["Exchange"].ToString();
                            model.BestBuySize = Utility.ParseInt(scripModel["BestBuySize"].ToString());
                            model.TickSize = Utility.ParseInt(scripModel["tcksize"].ToString());
                            model.TradeVolume = scripModel["TradeVolume"].ToString();
                            model.DiscQty = scripModel["discQty"].ToString();
                            model.Change = Utility.ParseDouble(scripModel["Change"].ToString());
                            model.ExchangeSegment = scripModel["ExchSeg"].ToString();
                            model.MinQty = Utility.ParseInt(scripModel["minQty"].ToString());
                            model.PercentageChange = Utility.ParseDouble(scripModel["PerChange"].ToString());
                            model.Multiplier = Utility.ParseInt(scripModel["multiplier"].ToString());
                            model.NoMarketProtectionFlag = Utility.ParseInt(scripModel["noMktPro"].ToString());
                            model.DefaultMarketProtectionValue = Utility.ParseInt(scripModel["defmktproval"].ToString());
                            model.UniqueKey = scripModel["UniqueKey"].ToString();
                            model.High = scripModel["high"].ToString();
                            model.Low = scripModel["low"].ToString();
                            model.OpenPrice = scripModel["open"].ToString();
                            model.PrvClose = Utility.ParseDouble(scripModel["close"].ToString());
                            model.InstrumentName = scripModel["Instrument"].ToString();
                            model.BestSellPrice = Utility.ParseDouble(scripModel["BestSellPrice"].ToString());
                            model.LastTradePrice = Utility.ParseDouble(scripModel["ltp"].ToString());
                            model.CompanyName = scripModel["companyname"].ToString();
                            model.SymbolName = scripModel["symbolname"].ToString();
                            model.Series = scripModel["Series"].ToString();
                            // The description and display symbol come from the returned object's
                            // CompanyName and DisplaySymbol keys. DisplaySymbol is the key the
                            // symbol-name sorts use, so it must be set before sorting.
                            JObject companyJObject = Utility.ExtractCompanyNameFromSymbol(model.TradingSymbol, model.CompanyName, model.SymbolName, model.ExpiryDateDisplayValue, model.StrikePrice, model.OptionType, model.Series);
                            model.SymbolDescription = companyJObject["CompanyName"].ToString();
                            model.DisplaySymbol = companyJObject["DisplaySymbol"].ToString();
                            JToken combinedSymbol = scripModel["CombinedSymbol"];
                            // A missing CombinedSymbol and the literal "NA" both become null, so
                            // callers only need to test for null.
                            if (combinedSymbol != null && !combinedSymbol.ToString().Equals("NA"))
                            {
                                model.CombinedSymbol = combinedSymbol.ToString();
                            }
                            else
                            {
                                model.CombinedSymbol = null;
                            }
                            list.Add(model);
                        }
                    }

                    var jsonListIndex = (JArray)data["indexvalues"];
                    List<IndexModel> indexList = new List<IndexModel>();
                    foreach (var scripModel in jsonListIndex.Children<JObject>())
                    {
                        // The index model is obtained from the feeder by name and segment. The
                        // explicit double casts below throw if those values are missing or not
                        // numeric.
                        var indexModel = RestClient.Instance.OmneFeeder.GetIndex(scripModel["indexName"].ToString(), scripModel["indexExch"].ToString());

                        indexModel.PerCng = (double)scripModel["indexPerChange"];
                        indexModel.Name = scripModel["indexName"].ToString();
                        indexModel.ExchangeSegment = scripModel["indexExch"].ToString();
                        indexModel.Exchange = Utility.SegmentToExchange(indexModel.ExchangeSegment);
                        // The index name also serves as the token for index models.
                        indexModel.Token = scripModel["indexName"].ToString();

                        indexModel.Change = (double)scripModel["indexChange"];
                        indexModel.IndexValue = (double)scripModel["indexVal"];
                        indexList.Add(indexModel);
                    }
                  
                    // The first two index quotes seed the primary and secondary exchange
                    // preferences, in server order. This happens only when both preferences are
                    // still unset, so a user's later choice is never overwritten by a reload. With
                    // fewer than two indexes, neither preference is written.
                    if (indexList.Count >= 2)
                    {
                        var platformPreferences = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
                        if (platformPreferences.GetInstance().GetExchange("primaryExchange") == null && platformPreferences.GetInstance().GetExchange("secondryExchange") == null)
                        {
                            platformPreferences.GetInstance().SaveExchanges(indexList[0].Name, indexList[0].Exchange, "primaryExchange", null);
                            platformPreferences.GetInstance().SaveExchanges(indexList[1].Name, indexList[1].Exchange, "secondryExchange", null);
                        }
                    }

                    wlbean.IndexList = indexList;
                    wlbean.StockList = list;
                    message = "OK";
                    // SubscribeNow runs only on a fully successful reply, after every row's model
                    // was obtained from the feeder.
                    RestClient.Instance.OmneFeeder.SubscribeNow();
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            // The callback gets the shared watchListDataList, not the local list, so later sorts
            // reorder what the caller holds.
            Device.BeginInvokeOnMainThread(() =>
            {
                watchListDataList.Clear();
                WatchlistMainDataList.Clear();
                if (wlbean.StockList != null)
                {
                    foreach (var model in wlbean.StockList)
                    {
                        watchListDataList.Add(model);
                        WatchlistMainDataList.Add(model);
                    }
                }
                responseCallback(watchListDataList, wlbean, code, message);
            });
        }

        /// <summary>
        /// Saves the new order of a list in one call. The list string starts with the watchlist
        /// name, then alternates exchange and token, all separated by "|" with no trailing
        /// separator. For example, list Main with (E1, 11) and (E2, 22) gives "Main|E1|11|E2|22".
        /// An empty collection sends "Main|".
        /// </summary>
        public void SaveWatchlistRearrangedOrder(string WatchListName, ObservableCollection<ScripModel> scripModelList,Action<int, string> responseCallback)
        {
            var loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            loginParam.Add("MWname", WatchListName);
            var mList = WatchListName + "|";
            for (int i = 0; i < scripModelList.Count; i++)
            {
                ScripModel model = scripModelList[i];
                mList += model.ExchangeName + "|" + model.Token + (i == scripModelList.Count - 1 ? "" : "|");
            }
            loginParam.Add("list", mList);
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SortMarketwatchScrips, data, (Object o) =>
            {
                ProcessSortMarketWatch(o, responseCallback);
            });
        }


        /// <summary>
        /// Reports the reorder result with the shared status rules. The local collections are not
        /// touched, so the caller must already show the new order itself.
        /// </summary>
        public void ProcessSortMarketWatch(Object data,
            Action<int, string> responseCallback)
        {
            var jsonObject = (JObject)data;
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string  status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    Log.print("ok");
                    message = "OK";
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(code, message);
            });
        }


        /// <summary>
        /// Adds a single instrument, identified by its token and exchange name, to the named list.
        /// The same ScripModel is handed back in the callback so the caller can update its view.
        /// </summary>
        public void AddScripToMarketWatch(string WatchListName, ScripModel scripModel, Action<ScripModel, int, string> responseCallback)
        {
            var loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            loginParam.Add(Keys.Symbol, scripModel.Token);
            loginParam.Add(Keys.Exchange, scripModel.ExchangeName);
            loginParam.Add(Keys.WatchListName, WatchListName);
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.AddScripToMarketWatch, data, (Object o) =>
            {
                ProcessAddWatchlist(o, scripModel, responseCallback);
            });
        }

        /// <summary>
        /// Applies the shared status rules. Neither shared collection is changed here, so adding to
        /// the list on screen is left to the callback.
        /// </summary>
        public void ProcessAddWatchlist(Object data, ScripModel scripModel,
            Action<ScripModel, int, string> responseCallback)
        {
            var jsonObject = (JObject)data;
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string  status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    Log.print("ok");
                    message = "OK";
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(scripModel, code, message);
            });
        }


        /// <summary>
        /// Adds several instruments in one request. Pairs are "exchange|token" joined by "#" with
        /// no name prefix. For example, (E1, 11) and (E2, 22) give "E1|11#E2|22". An empty list
        /// sends an empty string.
        /// </summary>
        public void AddMultiScripToMarketWatch(string WatchListName, List<ScripModel> scripModelList, Action<List<ScripModel>, int, string> responseCallback)
        {
            var loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            loginParam.Add(Keys.MultiCWatchListName, WatchListName);
            var mList = "";
            for (int i = 0; i < scripModelList.Count; i++)
            {
                ScripModel model = scripModelList[i];
                mList += model.ExchangeName + "|" + model.Token + (i == scripModelList.Count - 1 ? "" : "#");
            }
            loginParam.Add(Keys.MultiWatchList, mList);
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.AddMultiScripToMarketWatch, data, (Object o) =>
            {
                ProcessMultiAddWatchlist(o, scripModelList, responseCallback, WatchListName);
            });
        }

        /// <summary>
        /// Refreshes the name cache with no callback, reusing the same endpoint as
        /// GetWatchListNames.
        /// </summary>
        private void UpdatecatchedWatchListname()
        {
            JObject loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.MWList, data, UpdateCatchedWatchListName);
        }


        /// <summary>
        /// Same parsing as ProcessWatchListNames, but nothing is reported: on any failure the old
        /// cache simply stays. The response handler is passed to GetData directly, so it runs on
        /// whatever thread delivers the reply.
        /// </summary>
        public void UpdateCatchedWatchListName(Object data)
        {
            var jsonObject = (JObject)data;
            WatchListName bean = new WatchListName();
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string  status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    Log.print("ok");
                    JObject data1 = (JObject)jsonObject["data"];
                    bean.WatchListNameArray = (JArray)data1["values"];

                    watchListCachedNameList = bean.WatchListNameArray.ToObject<ObservableCollection<string>>();
                    
                }
            }
        }

        /// <summary>
        /// Applies the shared status rules, calls back on the main thread, then checks the name
        /// cache.
        /// </summary>
        public void ProcessMultiAddWatchlist(Object data, List<ScripModel> scripModelList,
           Action<List<ScripModel>, int, string> responseCallback, string Watchlistname)
        {
            var jsonObject = (JObject)data;
            Log.print(jsonObject.ToString());
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    Log.print("ok");
                    message = "OK";
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(scripModelList, code, message);
                // Adding to a name that is not cached means the server may have created a new
                // list, so the cache is refreshed. This check runs after the callback and whatever
                // the status was.
                if (!watchListCachedNameList.Contains(Watchlistname))
                {
                    UpdatecatchedWatchListname();
                }
            });
        }
        /// <summary>
        /// Removes one instrument from the named list, using the same token and exchange pair that
        /// the add uses.
        /// </summary>
        public void DeleteScripFromMarketWatch(string WatchListName, ScripModel scripModel, Action<ScripModel, int, string> responseCallback)
        {
            var loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            loginParam.Add(Keys.Symbol, scripModel.Token);
            loginParam.Add(Keys.Exchange, scripModel.ExchangeName);
            loginParam.Add(Keys.CWatchListName, WatchListName);
            Log.print("trade symbol: "+ scripModel.Token+"  exchange: "+ scripModel.ExchangeName+" watchlistname :"+ WatchListName);
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.DeleteScripFromMarketWatch, data, (Object o) =>
            {
                ProcessDeleteWatchlist(o, scripModel, responseCallback);
            });
        }

        /// <summary>
        /// Applies the shared status rules. The shared collections are left as they are, so the
        /// caller removes the row from its own view.
        /// </summary>
        public void ProcessDeleteWatchlist(Object data, ScripModel scripModel,
            Action<ScripModel, int, string> responseCallback)
        {
            var jsonObject = (JObject)data;
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string  status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    Log.print("ok");
                    message = "OK";
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(scripModel, code, message);
            });
        }


        /// <summary>
        /// Removes several instruments, with the same "exchange|token" pairs joined by "#" that
        /// AddMultiScripToMarketWatch builds. For example, (E1, 11) and (E2, 22) give
        /// "E1|11#E2|22".
        /// </summary>
        public void DeleteMultiScripFromMarketWatch(string WatchListName, List<ScripModel> scripModelList, Action<List<ScripModel>, int, string> responseCallback)
        {
            var loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            loginParam.Add(Keys.MultiCWatchListName, WatchListName);
            var mList = "";
            for (int i = 0; i < scripModelList.Count; i++)
            {
                ScripModel model = scripModelList[i];
                mList += model.ExchangeName + "|" + model.Token + (i == scripModelList.Count - 1 ? "" : "#");
            }
            loginParam.Add(Keys.MultiWatchList, mList);
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.DeleteMultiScripFromMarketWatch, data, (Object o) =>
            {
                ProcessMultiDeleteWatchlist(o, scripModelList, responseCallback);
            });
        }

        /// <summary>
        /// Applies the shared status rules and returns the same list the caller passed in.
        /// </summary>
        public void ProcessMultiDeleteWatchlist(Object data, List<ScripModel> scripModelList,
            Action<List<ScripModel>, int, string> responseCallback)
        {
            var jsonObject = (JObject)data;
            Log.print(jsonObject.ToString());
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    Log.print("ok");
                    message = "OK";
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(scripModelList, code, message);
            });
        }

        /// <summary>
        /// Deletes a whole watchlist by name. The reply handler reloads the name cache afterwards.
        /// </summary>
        public void DeleteMarketWatch(string WatchListName, Action<WatchListName, int, string> responseCallback)
        {
            var loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            loginParam.Add(Keys.CWatchListName, WatchListName);
            Log.print("market name: " + WatchListName);
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.DeleteMarketWatch, data, (Object o) =>
            {
                ProcessDeleteWatchlistName(o, responseCallback);
            });
        }
        /// <summary>
        /// The WatchListName passed to the callback is always empty; only the code and message
        /// carry the result.
        /// </summary>
        public void ProcessDeleteWatchlistName(Object data, Action<WatchListName, int, string> responseCallback)
        {
            var jsonObject = (JObject)data;
            WatchListName watchListNameResult = new WatchListName();
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string  status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    Log.print("ok");
                    message = "OK";
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(watchListNameResult, code, message);
                // The cache is refreshed after the callback and whatever the status was. A caller
                // that reads the cache straight away can still see the deleted name until that
                // refresh finishes.
                UpdatecatchedWatchListname();
            });
        }

        /// <summary>
        /// Marks the named list as the default. Nothing local records which list is the default.
        /// </summary>
        public void SetDefaultMarketWatch(string mWatchName, Action<int, string> responseCallback)
        {
            var loginParam = new JObject();
            loginParam.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            loginParam.Add("MWName", mWatchName);
            var data = Crypto.prepareParameters(loginParam.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SetDefaultMarketWatch, data, (Object o) =>
            {
                ProcessDefaultMarketWatch(o, responseCallback);
            });
        }
        public void ProcessDefaultMarketWatch(Object data, Action<int, string> responseCallback)
        {
            var jsonObject = (JObject)data;
            String message = jsonObject["error_message"].ToString();
            Int32 code = Convert.ToInt32(jsonObject["status"].ToString());
            if (code == (int)ServiceStatusEnum.Success)
            {
                string status1 = jsonObject["data"]["stat"].ToString();
                if (status1 == "Ok")
                {
                    message = "OK";
                }
                else
                {
                    message = jsonObject["data"]["Emsg"].ToString();
                    code = -1;
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(code, message);
            });
        }
        /// <summary>
        /// Returns the live shared instance, not a copy, so it reflects every later clear, load and
        /// sort.
        /// </summary>
        public ObservableCollection<ScripModel> getWatchListArray()
        {
            return watchListDataList;
        }

        /// <summary>
        /// Returns the live master collection in load order, not a copy.
        /// </summary>
        public ObservableCollection<ScripModel> getMainWatchListArray()
        {
            return WatchlistMainDataList;
        }


        /// <summary>
        /// Builds a watchlist from the user's holdings. When holdings is null, both shared
        /// collections are cleared and the callback runs on the main thread with status -1 and
        /// "NODATA".
        /// </summary>
        private void ProcessHoldingData(Holdings holdings, Int32 status, string message,
            Action<ObservableCollection<ScripModel>, WatchListBean, int, string> responseCallback)
        {

            if (holdings == null)
            {
                WatchListBean wlbean = new WatchListBean();
                status = -1;
                message = "NODATA";
                Device.BeginInvokeOnMainThread(() =>
                {
                    watchListDataList.Clear();
                    WatchlistMainDataList.Clear();
                    responseCallback(watchListDataList, wlbean, Convert.ToInt32(status), message);
                });
                return;
            }

            var holdingModelList = holdings.HoldingsModel;
            var combinedResult = "";
            var scriptList = new List<string>();

            foreach (var holdingModel in holdingModelList)
            {
                ScripModel model = RestClient.Instance.OmneFeeder.GetScripModels(holdingModel.Token1, holdingModel.ExchSeg1, false);
                // Each holding contributes one "segment|token" entry: the first of the four pairs,
                // checked from 1 to 4, in which neither value is "0". A holding with all four
                // pairs zero is left out. For example, pair 1 as ("0", "0") and pair 2 as ("S2",
                // "22") gives "S2|22".
                if (!holdingModel.ExchSeg1.Equals("0") && !holdingModel.Token1.Equals("0"))
                {
                    scriptList.Add(holdingModel.ExchSeg1 + "|" + holdingModel.Token1);
                }
                else if (!holdingModel.ExchSeg2.Equals("0") && !holdingModel.Token2.Equals("0"))
                {
                    scriptList.Add(holdingModel.ExchSeg2 + "|" + holdingModel.Token2);
                }
                else if (!holdingModel.ExchSeg3.Equals("0") && !holdingModel.Token3.Equals("0"))
                {
                    scriptList.Add(holdingModel.ExchSeg3 + "|" + holdingModel.Token3);
                }
                else if (!holdingModel.ExchSeg4.Equals("0") && !holdingModel.Token4.Equals("0"))
                {
                    scriptList.Add(holdingModel.ExchSeg4 + "|" + holdingModel.Token4);
                }

                // The comma-joined string is rebuilt on each pass, and only its final value is
                // used. An empty holdings list sends an empty string.
                combinedResult = String.Join(",", scriptList);
            }

            RestClient.Instance.GetStockDataService().GetMultipleDataScrips(combinedResult, (scripModels, Status, msge) => MultipleDataScripsResponse(scripModels, Status, msge, responseCallback));
        }

        /// <summary>
        /// Fills both shared collections with the scrips returned by the stock data service, on the
        /// main thread. The callback always reports 1 and "OK", whatever status and message were
        /// received. It gets an empty WatchListBean and the service's own collection rather than
        /// watchListDataList.
        /// </summary>
        private void MultipleDataScripsResponse(ObservableCollection<ScripModel> scripModels, int status, string message, Action<ObservableCollection<ScripModel>, WatchListBean, int, string> responseCallback)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                WatchListBean wlbean = new WatchListBean();
                watchListDataList.Clear();
                WatchlistMainDataList.Clear();
                foreach (ScripModel scripModel in scripModels)
                {
                    watchListDataList.Add(scripModel);
                    WatchlistMainDataList.Add(scripModel);
                }
                
                responseCallback(scripModels, wlbean, 1, "OK");
            });
        }

        /// <summary>
        /// The predefined index list names, in file order. Its positions are the index argument of
        /// GetIndexWatchlistData.
        /// </summary>
        String[] indexArr;

        /// <summary>
        /// Maps each predefined list name to its scripList array from the config file.
        /// </summary>
        Dictionary<string, JArray> indexData;
        /// <summary>
        /// Reads the bundled JSON array, where each element has a name and a scripList. Both fields
        /// are assigned only after the whole loop succeeds, so any failure leaves them as they
        /// were. A duplicate name makes Dictionary.Add throw, which takes that same path. The
        /// exception is caught and nothing is reported.
        /// </summary>
        void IndexWatchListName()
        {
            try
            {
                String js = Utility.ReadFile("Config.IndexWatch.json");
                JArray jArr = JArray.Parse(js);
                int length = jArr.Count;
                String[] arry = new String[length];

                Dictionary<string, JArray> map = new Dictionary<string, JArray>();
                for (int i = 0; i < length; i++)
                {
                    var data = jArr[i];
                    var name = data["name"].ToString();
                    arry[i] = name;
                    JArray scriptList = (JArray)data["scripList"];
                    map.Add(name, scriptList);
                }
                indexArr = arry;
                indexData = map;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the array itself, not a copy, so changes made by a caller show up in later index
        /// lookups.
        /// </summary>
        public string[] GetIndexWatchlistNames()
        {
            return indexArr;
        }

        /// <summary>
        /// Holdings are fetched first, and the chain ends in MultipleDataScripsResponse through
        /// ProcessHoldingData.
        /// </summary>
        public void GetHoldingWatchData(Action<ObservableCollection<ScripModel>, WatchListBean, int, string> responseCallback)
        {
            RestClient.Instance.GetHoldingService().GetAllHoldings((holdings, status, message) => ProcessHoldingData(holdings, status, message, responseCallback));
        }

        /// <summary>
        /// Turns the chosen predefined list into comma-joined "exchange|token" pairs. For example,
        /// entries (E1, 11) and (E2, 22) give "E1|11,E2|22". A negative or too-large index, or a
        /// missing scripList, yields an empty string, which is still sent to the stock data
        /// service.
        /// </summary>
        public void GetIndexWatchlistData(int index, Action<ObservableCollection<ScripModel>, WatchListBean, int, string> responseCallback)
        {
            
            IList<string> datalist = new List<string>();
            if (index >= 0 && indexArr.Length > index)
            {
                var dataJArray = indexData[indexArr[index]];
                if (dataJArray!= null)
                {
                    for (int i = 0; i < dataJArray.Count; i++)
                    {
                        datalist.Add(dataJArray[i]["exchange"].ToString() + "|" + dataJArray[i]["token"].ToString());
                    }
                }
            }
           
            var combinedString = String.Join(",", datalist);
            RestClient.Instance.GetStockDataService().GetMultipleDataScrips(combinedString, (scripModels, Status, msge) => MultipleDataScripsResponse(scripModels, Status, msge, responseCallback));
        }

        /// <summary>
        /// Sorts a caller-supplied collection into a new one and touches no shared state. Only the
        /// symbol-name and percent orders are handled here. Any other value returns the same
        /// instance unsorted, and the callback runs synchronously.
        /// </summary>
        public void ProcessSorting(ObservableCollection<ScripModel> watchList,SortWatchlistEnum sortWatchlistEnum, Action<ObservableCollection<ScripModel>> responseCallback)
        {
            
            if (sortWatchlistEnum == SortWatchlistEnum.SymbolNameAscendingOrder)
            {
                var sortedList = watchList.OrderBy(o => o.DisplaySymbol).ToList();
                var sortObservable = new ObservableCollection<ScripModel>(sortedList);
                responseCallback(sortObservable);
                
            }
            else if (sortWatchlistEnum == SortWatchlistEnum.SymbolNameDecendingOrder)
            {
                var sortedList = watchList.OrderByDescending(o => o.DisplaySymbol).ToList();
                var sortObservable = new ObservableCollection<ScripModel>(sortedList);
                responseCallback(sortObservable);
            }
            else if (sortWatchlistEnum == SortWatchlistEnum.PercentAscending)
            {
                var sortedList = watchList.OrderBy(o => o.PercentageChange).ToList();
                var sortObservable = new ObservableCollection<ScripModel>(sortedList);
                responseCallback(sortObservable);
            }
            else if (sortWatchlistEnum == SortWatchlistEnum.PercentDecending)
            {
                var sortedList = watchList.OrderByDescending(o => o.PercentageChange).ToList();
                var sortObservable = new ObservableCollection<ScripModel>(sortedList);
                responseCallback(sortObservable);
            }
            else
                responseCallback(watchList);
        }
    }
}
