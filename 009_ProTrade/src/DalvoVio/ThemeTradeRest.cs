/*
 * Wraps the theme-basket backend endpoints behind one shared instance. Each public method builds a
 * URL or request body and hands it to NetworkManager with a lambda, and a private ...Response
 * method turns the returned JObject into models. Almost every handler reads an integer code, where
 * 200 means success, plus an optional message. It then reports back through the caller's Action,
 * mostly posted with Device.BeginInvokeOnMainThread. Basket details take a second hop, in which
 * backend stock rows are matched to live scrip quotes fetched through RestClient. Three
 * collections live on the instance and are reused across calls, so screens holding them see later
 * refills rather than new objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace DalvoVio
{
    /// <summary>
    /// Implements IThemeTradeService; callers normally reach it through GetInstance, so the shared
    /// benchmark and compare lists stay the same objects between calls.
    /// </summary>
    public class ThemeTradeRest : IThemeTradeService
    {
        /// <summary>
        /// Lazily created single instance handed out by GetInstance.
        /// </summary>
        static ThemeTradeRest instence;
        /// <summary>
        /// Filled only by GetDataForCompareResponse; it stays null until a successful compare-list
        /// reply has arrived, so GetCompareBasketArray can return null before then.
        /// </summary>
        List<CompareBasketModel> CompareBasketModelList;
        /// <summary>
        /// Created once in the constructor and refilled in place by GetCompareValuesResponse, so
        /// references handed out earlier keep showing the latest rows.
        /// </summary>
        ObservableCollection<BenchmarkModel> BenchmarkModelList;
        /// <summary>
        /// Created once and handed back by GetPortfolioBenchmarkModelList and
        /// GetPortfoiloCompareValuesResponse; no method in this class adds rows to it.
        /// </summary>
        ObservableCollection<PortfolioBenchmarkModel> PortfoliokModelList;

        /// <summary>
        /// Creates the instance on the first call and returns that same one afterwards; the public
        /// constructor still allows separate instances, each with its own lists.
        /// </summary>
        public static ThemeTradeRest GetInstance()
        {
            if (instence == null)
            {
                instence = new ThemeTradeRest();
            }
            return instence;
        }

        /// <summary>
        /// Builds one comparison row for a time window by reading the same key from both objects.
        /// For example, key basket90 with values "4.2" and "3.1" gives OwnBasketChange 4.2 and
        /// OtherBasketChange 3.1. A value Utility.ParseDouble cannot turn into a number becomes 0.
        /// A missing key makes the indexer return null, and ToString then throws.
        /// </summary>
        public static BenchmarkModel GetBenchmarkTableData(string timeInterval, string key, JObject basketObject, JObject niftyObject)
        {
            var ownBasketValue = basketObject[key].ToString();
            var otherBasketValue = niftyObject[key].ToString();

            double? ownBasketP = Utility.ParseDouble(ownBasketValue);
            double? otherBasketP = Utility.ParseDouble(otherBasketValue);

            BenchmarkModel BenchmarkModel = new BenchmarkModel
            {
                TimeInterval = timeInterval,
                OwnBasketChange = ownBasketP ?? 0,
                OtherBasketChange = otherBasketP ?? 0
            };
            return BenchmarkModel;
        }

        /// <summary>
        /// Allocates the two observable lists once; the compare list is left null until a compare
        /// reply fills it.
        /// </summary>
        public ThemeTradeRest()
        {
            BenchmarkModelList = new ObservableCollection<BenchmarkModel>();
            PortfoliokModelList = new ObservableCollection<PortfolioBenchmarkModel>();
        }

        /// <summary>
        /// Returns the shared list as last filled by GetDataForCompare, or null if that call has
        /// not succeeded yet.
        /// </summary>
        public List<CompareBasketModel> GetCompareBasketArray()
        {
            return CompareBasketModelList;
        }

        /// <summary>
        /// Empties the shared benchmark list before returning it, so a screen can hold it first and
        /// receive rows in the same object when GetCompareValues completes.
        /// </summary>
        public ObservableCollection<BenchmarkModel> GetBenchmarkModelList()
        {
            BenchmarkModelList.Clear();
            return BenchmarkModelList;
        }

        /// <summary>
        /// Empties the shared portfolio benchmark list before returning it;
        /// GetPortfoiloCompareValuesResponse later passes this same object back to its caller.
        /// </summary>
        public ObservableCollection<PortfolioBenchmarkModel> GetPortfolioBenchmarkModelList()
        {
            PortfoliokModelList.Clear();
            return PortfoliokModelList;
        }

        //Save Basket API.
        public void SaveBasketSell(string instrumentId, string transectionId, Action<int, string> responseCallback)
        {
            // The instrument and transaction ids go into the path, e.g. base/INS1/T1, and the
            // request body is an empty dictionary.
            var url = string.Format("{0}/{1}/{2}", ServerUrl.SellBasket, instrumentId, transectionId);

            NetworkManager.GetDataThirdParty(url, new Dictionary<string, object>(), (response) =>
            {
                SaveBasketSellResponse(response, responseCallback);
            },false);
        }

        /// <summary>
        /// Reports the server code and message unchanged for every code, success or not; a missing
        /// message is reported as "Error".
        /// </summary>
        private void SaveBasketSellResponse(object response, Action<int, string> responseCallback)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(code, message != null ? message.ToString() : "Error");
            });
        }

        //save basket purchase.
        public void SaveBasketPurchase(Dictionary<string, object> Dict, Action<string, int, string> responseCallback)
        {
            // The whole dictionary is serialized to a JSON string and sent as the body, so its
            // keys become the JSON field names the buy endpoint reads.
            string jsonObj = JObject.FromObject(Dict).ToString();

            NetworkManager.GetDataThirdParty(ServerUrl.BuyBasket, jsonObj, (response) =>
            {
                SaveBasketPurchaseResponse(response, responseCallback);
            });
        }

        /// <summary>
        /// Success needs three things: code 200, a data object, and a transaction_id inside it.
        /// Only then is the id passed back. Every other path sends null as the id, together with
        /// the code and message.
        /// </summary>
        private void SaveBasketPurchaseResponse(object response, Action<string, int, string> responseCallback)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            if (code == 200)
            {
                var dataObject = (JObject)responseObject["data"];

                if (dataObject != null)
                {
                    var transection_id = (string)dataObject["transaction_id"];

                    if (transection_id != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            responseCallback(transection_id, code, message != null ? message.ToString() : "Error");
                        });

                        return;
                    }
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(null, code, message != null ? message.ToString() : "Error");
            });
        }

        //get basket datails.
        public void GetBasketDetails(BasketModel basketModel, Action<int, string, BasketModel, ObservableCollection<BasketStockModel>> responseCallback)
        {
            // The backend only needs the basket id here; prices for the basket's stocks are
            // fetched separately once this reply arrives.
            Dictionary<string, object> dataDict = new Dictionary<string, object>();
            dataDict.Add("basket_id", basketModel.Id);

            NetworkManager.DalvoVioPlusPostRequest(ServerUrl.GetBasketDeatil, dataDict, (response) =>
            {
                GetBasketDeatilResponse(response, basketModel, responseCallback);
            });
        }

        /// <summary>
        /// First stage of basket details. It checks the code and the data array, then collects
        /// scrip identifiers for one combined quote request. Both early exits still call back with
        /// the original basketModel and a null stock list.
        /// </summary>
        private void GetBasketDeatilResponse(object response, BasketModel basketModel, Action<int, string, BasketModel, ObservableCollection<BasketStockModel>> responseCallback)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];

            if (code != 200)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(code, "Error", basketModel, null);
                });

                return;
            }

            var dataArray = (JArray)responseObject["data"];

            if (dataArray == null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(code, "", basketModel, null);
                });

                return;
            }

            // Each entry is segment|token, and the joined string becomes the request for all
            // quotes at once; e.g. rows with segment A token 1 and segment B token 2 give
            // "A|1,B|2".
            IList<string> segmentTokenList = new List<string>();
            string segmentToken = "";
            //here dictionay is stored for checking key when comparing if omni scrip math with basket stoke.
            Dictionary<string, JObject> TrkdDataDict = new Dictionary<string, JObject>();
                        
            // The join is redone on every pass, so only the value after the last row is used. The
            // dictionary key is token then segment with no separator, e.g. token 1 and segment A
            // give "1A". When two rows share a key, the first row is kept.
            foreach (JObject stockObject in dataArray)
            {
                segmentTokenList.Add(stockObject["exchange_segment"]?.ToString() + "|" + stockObject["scrip_token"]?.ToString());
                segmentToken = string.Join(",", segmentTokenList);
                var keyNameWeightdata = stockObject["scrip_token"].ToString() + stockObject["exchange_segment"]?.ToString();
                if (!TrkdDataDict.ContainsKey(keyNameWeightdata))
                {
                    TrkdDataDict.Add(keyNameWeightdata, stockObject);
                }
            }

            // Second hop: MultipleDataScripsResponse receives the quotes and the dictionary built
            // above, which is how backend weights get matched back to quote rows.
            RestClient.Instance.GetStockDataService().GetMultipleDataScrips(segmentToken, (scripModels, Status, msge) =>
            {
                MultipleDataScripsResponse(scripModels, Status, msge, TrkdDataDict, basketModel, responseCallback);
            });
        }

        /// <summary>
        /// Merges live quotes with the backend rows; a status of 1 means success. Each returned
        /// scrip is looked up by Token plus ExchangeSegment, the same order used to build the key.
        /// Scrips with no matching row are skipped, so the output follows the quote order and can
        /// be shorter than the basket. Any other status reports -1, and a null scrip list reports
        /// -2, both with a null stock list.
        /// </summary>
        private void MultipleDataScripsResponse(ObservableCollection<ScripModel> scripModels, int status, string msge,
            Dictionary<string, JObject> trkdDataDict, BasketModel basketModel, Action<int, string, BasketModel, ObservableCollection<BasketStockModel>> responseCallback)
        {
            if (scripModels != null)
            {
                ObservableCollection<BasketStockModel> basketStockList;

                if (status == 1)
                {

                    basketStockList = new ObservableCollection<BasketStockModel>();

                    for (int i = 0; i < scripModels.Count; i++)
                    {
                        JObject stockObject = null;
                        //get perchange and weight% from already fatch basket stock list using dictionary here.
                        var keyNameWeight = scripModels[i].Token + scripModels[i].ExchangeSegment;
                        if (trkdDataDict.ContainsKey(keyNameWeight))
                        {
                            stockObject = trkdDataDict[keyNameWeight];
                            BasketStockModel basketStockModel = new BasketStockModel();
                            basketStockModel.CompanyName = scripModels[i].CompanyName;
                            basketStockModel.LastPrice = scripModels[i].LastTradePrice ?? 0;
                            // Only the weight comes from the backend row; price and change fields
                            // come from the quote, with missing values set to 0.
                            basketStockModel.PercentWeight = Utility.ParseDouble(stockObject["percent_weight"].ToString()) ?? 0;
                            basketStockModel.Change = scripModels[i].Change ?? 0;
                            basketStockModel.PerChange = scripModels[i].PercentageChange ?? 0;
                            basketStockModel.Exchange = Utility.SegmentToExchange(scripModels[i].ExchangeSegment);
                            basketStockModel.ExchangeSegment = scripModels[i].ExchangeSegment;
                            // Each row holds the model the feeder returns for this token and
                            // segment, and ShowQuotes is called on that model before the row is
                            // added.
                            basketStockModel.ScripModel = RestClient.Instance.OmneFeeder.GetScripModels(scripModels[i].Token, scripModels[i].ExchangeSegment, false);
                            RestClient.Instance.GetStockDataService().ShowQuotes(basketStockModel.ScripModel, false);
                            basketStockList.Add(basketStockModel);
                        }
                    }

                    // The list is complete before it is posted, so the callback never sees a
                    // partly filled collection.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        responseCallback(status, "", basketModel, basketStockList);
                    });
                }
                else
                {
                    responseCallback(-1, "Server Error", basketModel, null);
                }
            }
            else
            {
                responseCallback(-2, "No data", basketModel, null);
            }
        }

        //get all basket data.
        public void GetAllBasket(Action<int, string, ObservableCollection<BasketModel>> responseCallback)
        {
            // Sends an empty body; the reply carries every basket.
            Dictionary<string, object> dataDict = new Dictionary<string, object>();

            NetworkManager.DalvoVioPlusPostRequest(ServerUrl.GetAllBasket, dataDict, (response) =>
            {
                GetAllBasketResponse(response, responseCallback);
            });
        }

        /// <summary>
        /// On code 200 each data element becomes a BasketModel. An absent or empty array still
        /// calls back with code 200 and an empty list, while a non-200 code sends null.
        /// </summary>
        private void GetAllBasketResponse(object response, Action<int, string, ObservableCollection<BasketModel>> responseCallback)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];

            ObservableCollection<BasketModel> BasketList = new ObservableCollection<BasketModel>();

            if (code != 200)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(code, "Error", null);
                });

                return;
            }

            var dataArray = (JArray)responseObject["data"];

            if (dataArray != null && dataArray.Count > 0)
            {
                foreach (JObject data in dataArray)
                {
                    BasketModel basketModel = new BasketModel();
                    // Every field is read with ToString on the indexer, so a basket missing any of
                    // these keys throws, and the callback below is not reached.
                    basketModel.Id = data["id"].ToString();
                    basketModel.Name = data["name"].ToString();
                    basketModel.Description = data["description"].ToString();
                    basketModel.CreationTime = Utility.FormatDateTime(data["creation_time"].ToString(), Utility.DateType.PORTFOLIODATE);
                    basketModel.UpdateTime = Utility.FormatDateTime(data["update_time"].ToString(), Utility.DateType.PORTFOLIODATE);
                    // The image field is a path relative to the plus server, joined by plain
                    // concatenation.
                    basketModel.Image = ServerUrl.PronorriVanServerURL + data["image"].ToString();
                    basketModel.Category = data["category"].ToString();
                    basketModel.MinimumInvestment = data["min_investment"].ToString();
                    // Unparseable percentages fall back to 0; percentChange365 feeds the yearly
                    // figure.
                    double? perChangeD = Utility.ParseDouble(data["percent_change"].ToString());
                    basketModel.PerChange = perChangeD != null ? perChangeD.Value : 0;
                    double? perChange365 = Utility.ParseDouble(data["percentChange365"].ToString());
                    basketModel.YearPercentChange = perChange365 != null ? perChange365.Value : 0;
                    basketModel.Rational = data["rationale"].ToString();

                    BasketList.Add(basketModel);
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(code, "", BasketList);
            });
        }

        //get basket benchmark list.
        public void GetBenchmarkData(string basketId, string type, string indexname, string creationtime, bool flag, Action<int, string, ObservableCollection<SplineAreaSeriesModel>> responseCallBack)
        {
            // Keys are the field names the benchmark endpoint reads; the flag argument is sent as
            // yearlydataflag.
            Dictionary<string, object> dataDict = new Dictionary<string, object>
            {
                {"basket_id", basketId },
                {"type", type},
                { "name", indexname},
                {"date",creationtime },
                {"yearlydataflag", flag }
            };

            NetworkManager.DalvoVioPlusPostRequest(ServerUrl.GetBasketBenchmarkData, dataDict, (response) =>
            {
                GetBenchmarkDataResponse(response, responseCallBack);
            });
        }

        /// <summary>
        /// Turns the benchmark series into chart points, but only when code is 200 and status is
        /// exactly "SUCCESS". Any other reply produces no callback at all.
        /// </summary>
        private void GetBenchmarkDataResponse(object response, Action<int, string, ObservableCollection<SplineAreaSeriesModel>> responseCallBack)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];
            var status = responseObject["status"];

            if (code == 200 && status.ToString().Equals("SUCCESS"))
            {
                var dataArray = (JArray)responseObject["data"];
                var graphDataModel = new ObservableCollection<BasketGraphModel>();
                var splineData = new ObservableCollection<SplineAreaSeriesModel>();

                for (int i = 0; i < dataArray.Count; i++)
                {
                    BasketGraphModel basketGraphModel = new BasketGraphModel();
                    string date = dataArray[i]["date"].ToString();
                    basketGraphModel.date = DateTime.ParseExact(date, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture).ToString();
                    basketGraphModel.value = Convert.ToDouble(dataArray[i]["value"].ToString());
                    graphDataModel.Add(basketGraphModel);
                    // The en-US culture is used to parse the sortable Date value, while the
                    // lowercase date holds the display string from Utility.FormatDateTime. Both
                    // come from the same date text.
                    CultureInfo provider = new CultureInfo("en-US");
                    splineData.Add(new SplineAreaSeriesModel
                    {
                        Date = Convert.ToDateTime(dataArray[i]["date"].ToString(), provider),
                        date = Utility.FormatDateTime(date, Utility.DateType.PORTFOLIODATE),
                        YValue = Convert.ToDouble(dataArray[i]["value"] != null ? dataArray[i]["value"].ToString() : "0"),
                        XValue = Convert.ToDouble(dataArray[i]["value"].ToString())
                    });
                }

                // The callback runs on the thread that delivered the response, not through
                // Device.BeginInvokeOnMainThread.
                responseCallBack(code, " ", splineData);
            }
        }

        public void GetCompareValues(Dictionary<string, object> dataDict, Action<ObservableCollection<BenchmarkModel>, int, string> responseCallback)
        {
            // Sends the caller's dictionary unchanged, so the caller decides which baskets or
            // indices are compared.
            NetworkManager.GetDataThirdParty(ServerUrl.GetCompareValues, dataDict, (response) =>
            {
                GetCompareValuesResponse(response, responseCallback);
            },false);
        }

        /// <summary>
        /// Requires data.compair to hold both a data1 and a data2 object. data1 fills the
        /// own-basket column and data2 the other column of each row.
        /// </summary>
        private void GetCompareValuesResponse(object response, Action<ObservableCollection<BenchmarkModel>, int, string> responseCallback)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            if (code == 200)
            {
                var dataObject = (JObject)responseObject["data"];

                if (dataObject != null)
                {
                    JObject comparArray = (JObject)dataObject["compair"];

                    if (comparArray != null)
                    {
                        JObject Data1Object = (JObject)comparArray["data1"];
                        JObject Data2Object = (JObject)comparArray["data2"];
                        if (Data1Object != null && Data2Object != null)
                        {
                            // The shared ObservableCollection is cleared and filled on the UI
                            // thread, because its change events reach bound views. The rows are
                            // always 1 Month, 3 Months, 6 Months and 1 Year, keyed basket30,
                            // basket90, basket180 and basket360.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                BenchmarkModelList.Clear();
                                BenchmarkModelList.Add(GetBenchmarkTableData("1 Month", "basket30", Data1Object, Data2Object));
                                BenchmarkModelList.Add(GetBenchmarkTableData("3 Months", "basket90", Data1Object, Data2Object));
                                BenchmarkModelList.Add(GetBenchmarkTableData("6 Months", "basket180", Data1Object, Data2Object));
                                BenchmarkModelList.Add(GetBenchmarkTableData("1 Year", "basket360", Data1Object, Data2Object));

                                responseCallback(BenchmarkModelList, code, message != null ? message.ToString() : "Error");
                            });

                            return;
                        }
                    }
                }
            }

            // A non-200 code or any missing level sends a null list with the code and message.
            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(null, code, message != null ? message.ToString() : "Error");
            });
        }

        public void GetDataForCompare(Action<List<CompareBasketModel>, int, string> responseCallback)
        {
            NetworkManager.GetDataThirdParty(ServerUrl.GetDataForCompare, new Dictionary<string, object>(), (response) =>
            {
                GetDataForCompareResponse(response, responseCallback);
            },false);
        }

        /// <summary>
        /// Needs code 200 and at least one element in data. Each element supplies id, name and
        /// type, and names are upper-cased.
        /// </summary>
        private void GetDataForCompareResponse(object response, Action<List<CompareBasketModel>, int, string> responseCallback)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            var DataArray = (JArray)responseObject["data"];

            if (code == 200 && DataArray != null && DataArray.Count >= 1)
            {
                // The shared list is created on first use and cleared afterwards, then refilled on
                // the UI thread. After the first success, the reference returned by
                // GetCompareBasketArray stays the same object.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (CompareBasketModelList == null)
                    {
                        CompareBasketModelList = new List<CompareBasketModel>();
                    }
                    else
                    {
                        CompareBasketModelList.Clear();
                    }

                    foreach (var basketObj in DataArray)
                    {
                        CompareBasketModel compareBasketModel = new CompareBasketModel();
                        compareBasketModel.Id = basketObj["id"].ToString();
                        compareBasketModel.Name = basketObj["name"].ToString().ToUpper();
                        compareBasketModel.Type = basketObj["type"].ToString();

                        CompareBasketModelList.Add(compareBasketModel);
                    }

                    responseCallback(CompareBasketModelList, code, message != null ? message.ToString() : "Error");
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, code, message != null ? message.ToString() : "Error");
                });
            }
        }

        //get portfolio service
        public void GetPortfolio(Action<ObservableCollection<PortfolioModel>, JObject, int, string> responseCallback)
        {
            // Sends an empty body; the reply holds every basket the user owns under
            // data.basket_data.
            NetworkManager.GetDataThirdParty(ServerUrl.GetPortfolio, new Dictionary<string, object>(), (response) =>
            {
                PortfolioResponse(response, responseCallback);
            },false);
        }

        /// <summary>
        /// Builds one PortfolioModel per basket_data element and sums the current and purchased
        /// values across them. The totals object stays empty when there are no rows. A non-200 code
        /// sends null for both the list and the totals.
        /// </summary>
        private void PortfolioResponse(object response, Action<ObservableCollection<PortfolioModel>, JObject, int, string> responseCallback)
        {
            JObject totalJobject = new JObject();
            double TotalCurrentCost = 0;
            double TotalPurchaseCost = 0;
            double TotalPercentChange = 0;

            var responseObject = (JObject)response;
            ObservableCollection<PortfolioModel> PortfolioList = new ObservableCollection<PortfolioModel>();
            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            if (code != 200)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, null, code, message != null ? message.ToString() : "Error");
                });

                return;
            }

            // If data is absent, dataObject is null and the basket_data lookup throws a
            // NullReferenceException.
            var dataObject = (JObject)responseObject["data"];
            var dataArray = (JArray)dataObject["basket_data"];

            if (dataArray != null && dataArray.Count > 0)
            {
                foreach (JObject data in dataArray)
                {
                    PortfolioModel portfolioModel = new PortfolioModel();
                    portfolioModel.UpTime = data["up_time"] != null ? data["up_time"].ToString() : "";
                    portfolioModel.Operation = data["operation"] != null ? data["operation"].ToString() : "";
                    portfolioModel.UpdateTime = data["update_time"].ToString();
                    double? perChange = Utility.ParseDouble(data["perChange"].ToString());
                    double? current = Utility.ParseDouble(data["current"].ToString());
                    double? purchased = Utility.ParseDouble(data["purchased"].ToString());
                    // Per-basket return: current 110 and purchased 100 give (110 - 100) / 100 *
                    // 100 = 10. The nullable arithmetic is cast to double, which throws when
                    // either value failed to parse.
                    double Percent = (double)(((current - purchased) / purchased) * 100);
                    TotalCurrentCost = (double)(current + TotalCurrentCost);
                    TotalPurchaseCost = (double)(purchased + TotalPurchaseCost);
                    portfolioModel.PerChange = perChange != null ? perChange.Value : 0;
                    portfolioModel.Percent = (double)Percent;
                    // Both timestamps are read as universal time; when update1 is later than
                    // update_time, IsAlertVisible is set on the row.
                    DateTime update1 = DateTime.Parse(data["update1"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                    DateTime update2 = DateTime.Parse(data["update_time"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                    portfolioModel.CreationTime = Utility.FormatDateTime(data["creation_time"].ToString(), Utility.DateType.PORTFOLIODATE);
                    portfolioModel.Update1 = data["update1"].ToString();
                    portfolioModel.UserId = data["user_id"].ToString();
                    portfolioModel.CurrentCost = current != null ? current.Value : 0;
                    portfolioModel.PurchaseCost = purchased != null ? purchased.Value : 0;
                    portfolioModel.PortfolioName = data["name"].ToString();
                    portfolioModel.BasketId = data["basket_id"].ToString();
                    // The transaction id is stored wrapped in parentheses, e.g. T1 becomes (T1);
                    // GetPortfolioDetails strips them again before building its URL.
                    portfolioModel.TransactionID = '(' + data["transaction_id"]?.ToString() + ')';
                    if (update1 > update2)
                        portfolioModel.IsAlertVisible = true;
                    else
                        portfolioModel.IsAlertVisible = false;
                    // iserror must be an integer string, since Convert.ToInt32 throws otherwise.
                    portfolioModel.isError = Convert.ToInt32(data["iserror"].ToString());
                    PortfolioList.Add(portfolioModel);
                }
                // calculate total %

                TotalPercentChange = (double)(((TotalCurrentCost - TotalPurchaseCost) / TotalPurchaseCost) * 100);
                // The overall percent comes from the summed values, not from an average of the row
                // percents. Rows 110/100 and 45/50 give (155 - 150) / 150 * 100, about 3.33. A
                // zero total purchase cost makes the double division yield infinity or NaN instead
                // of throwing.
                totalJobject.Add("TotalPercent", TotalPercentChange);
                totalJobject.Add("TotalCurrentCost", TotalCurrentCost);
                totalJobject.Add("TotalPurchaseCost", TotalPurchaseCost);
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(PortfolioList, totalJobject, code, message != null ? message.ToString() : "Error");
            });
        }

        //get portfolio details
        public void GetPortfolioDetails(PortfolioModel portfolioModel, Action<PortfolioModel, ObservableCollection<PortfolioDetailModel>, JObject, JObject, int, string> responseCallback)
        {
            // The stored id carries the parentheses added in PortfolioResponse. They are removed
            // so the path becomes base/T1/basketId.
            string transactionID = portfolioModel.TransactionID;
            var url = string.Format("{0}/{1}/{2}", ServerUrl.GetPortfolioDetail, transactionID.Replace("(", "").Replace(")", ""), portfolioModel.BasketId);

            NetworkManager.GetDataThirdParty(url, new Dictionary<string, object>(), (response) =>
            {
                GetPortfolioDeatilResponse(response, portfolioModel, responseCallback);
            },false);
        }

        /// <summary>
        /// Reads data.data1.basket_quote for holdings, data.compair for the benchmark comparison,
        /// and data.basket for the logo and description. Rows and totals are built only when both
        /// basket_quote and compair exist. Otherwise the callback gets an empty list and empty
        /// totals with the code.
        /// </summary>
        private void GetPortfolioDeatilResponse(object response, PortfolioModel portfolioModel, Action<PortfolioModel, ObservableCollection<PortfolioDetailModel>, JObject, JObject, int, string> responseCallback)
        {
            JObject totalJobject = new JObject();
            double TotalCurrentCost = 0;
            double TotalPurchaseCost = 0;
            double TotalPercentChange = 0;

            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            if (code != 200)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(portfolioModel, null, null, null, code, message != null ? message.ToString() : "Error");
                });

                return;
            }

            var dataObject = (JObject)responseObject["data"];

            if (dataObject == null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(portfolioModel, null, null, null, code, "Error");
                });

                return;
            }

            ObservableCollection<PortfolioDetailModel> portfolioDetailList = new ObservableCollection<PortfolioDetailModel>();

            var dataObject1 = (JObject)dataObject["data1"];

            //comapre data
            JObject compiarDataObj = (JObject)dataObject["compair"];

            //Logo Image
            JObject LogoImageobject = (JObject)dataObject["basket"];

            // dataObject1 is dereferenced directly, so a reply without data1 throws here.
            var dataArray = (JArray)dataObject1["basket_quote"];

            if (dataArray != null && compiarDataObj != null)
            {
                foreach (JObject data in dataArray)
                {
                    PortfolioDetailModel portfolioDetailModel = new PortfolioDetailModel();
                    portfolioDetailModel.InstrumentId = data["instrument_id"].ToString();
                    portfolioDetailModel.TransactionID = data["transaction_id"].ToString();
                    portfolioDetailModel.CompanyName = data["company_name"].ToString();
                    double? lastPrice = Utility.ParseDouble(data["last_price"].ToString());
                    portfolioDetailModel.LastPrice = lastPrice != null ? lastPrice.Value : 0;
                    double? openPrice = Utility.ParseDouble(data["open_price"].ToString());
                    portfolioDetailModel.OpenPrice = openPrice != null ? openPrice.Value : 0;
                    double? closePrice = Utility.ParseDouble(data["close_price"].ToString());
                    portfolioDetailModel.ClosePrice = closePrice != null ? closePrice.Value : 0;
                    double? percentWeight = Utility.ParseDouble(data["percent_weight"].ToString());
                    portfolioDetailModel.PercentWeight = percentWeight != null ? percentWeight.Value : 0;
                    double? perChange = Utility.ParseDouble(data["perChange"].ToString());
                    portfolioDetailModel.PerChange = perChange != null ? perChange.Value : 0;
                    // total_amount is the purchase value of this holding, while current is
                    // computed here as last_price times quantity, e.g. 250 × 4 = 1000. If either
                    // parse fails, the product is null and Current becomes 0.
                    double? purchased = Utility.ParseDouble(data["total_amount"].ToString());
                    portfolioDetailModel.Purchase = purchased != null ? purchased.Value : 0; ;
                    double? quantity = Utility.ParseDouble(data["quantity"].ToString());
                    portfolioDetailModel.Quantity = quantity != null ? quantity.Value : 0;
                    double? current = lastPrice * quantity;
                    portfolioDetailModel.Current = current != null ? current.Value : 0; ;
                    portfolioDetailModel.Exchange = Utility.SegmentToExchange(data["exchange_segment"].ToString());
                    portfolioDetailModel.ExchangeSegment = data["exchange_segment"].ToString();
                    portfolioDetailModel.OmnisysCode = data["omnisys_code"].ToString();
                    // The totals add the nullable values directly, so a row whose price, quantity
                    // or amount failed to parse makes the cast throw.
                    TotalCurrentCost = (double)(current + TotalCurrentCost);
                    TotalPurchaseCost = (double)(purchased + TotalPurchaseCost);
                    portfolioDetailList.Add(portfolioDetailModel);
                }

                // calculate total %

                TotalPercentChange = (double)(((TotalCurrentCost - TotalPurchaseCost) / TotalPurchaseCost) * 100);
                totalJobject.Add("TotalPercent", TotalPercentChange);
                totalJobject.Add("TotalCurrentCost", TotalCurrentCost);
                totalJobject.Add("TotalPurchaseCost", TotalPurchaseCost);
                // The image URL is built as folder/basket id/image name from data.basket, which
                // must be present whenever rows are built.
                totalJobject.Add("ImageURL", ServerUrl.ThemeTradeImageFolder +"/"+ LogoImageobject["id"].ToString()+ "/" + LogoImageobject["image"].ToString());
                totalJobject.Add("Description", LogoImageobject["description"].ToString());
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(portfolioModel, portfolioDetailList, compiarDataObj, totalJobject, code, message != null ? message.ToString() : "Error");
            });
        }

        //Portfolio Details Screen APIs
        public static PortfolioBenchmarkModel GetBenchmarkTableData(string timeInterval, string key, JObject currentbasketObject, JObject actualbasketObject, JObject niftyObject)
        {
            var currentbasketValue = currentbasketObject[key].ToString();
            var actualbasketValue = actualbasketObject[key].ToString();
            var otherBasketValue = niftyObject[key].ToString();

            double? actualBasketP = Utility.ParseDouble(actualbasketValue);
            double? currentBasketP = Utility.ParseDouble(currentbasketValue);
            double? otherBasketP = Utility.ParseDouble(otherBasketValue);

            PortfolioBenchmarkModel PortfolioBenchmarkModel = new PortfolioBenchmarkModel
            {
                TimeInterval = timeInterval,
                CurrentBasketChange = currentBasketP ?? 0,
                ActualBasketChange = actualBasketP ?? 0,
                NiftyChange = otherBasketP ?? 0
            };
            return PortfolioBenchmarkModel;
        }

        /// <summary>
        /// The caller supplies the full URL, so any path parameters are built before this call.
        /// </summary>
        public void GetPortfolioCompareValues(String url, Action<ObservableCollection<PortfolioBenchmarkModel>, JObject, int, string> responseCallback)
        {
            NetworkManager.GetDataThirdParty(url, new Dictionary<string, object>(), (response) =>
            {
                GetPortfoiloCompareValuesResponse(response, responseCallback);
            },false);
        }

        /// <summary>
        /// On success, hands back the shared, just-cleared PortfoliokModelList together with the
        /// raw compair object; no rows are built here.
        /// </summary>
        private void GetPortfoiloCompareValuesResponse(object response, Action<ObservableCollection<PortfolioBenchmarkModel>, JObject, int, string> responseCallback)
        {
            var responseObject = (JObject)response;
            JObject compareDataObject = new JObject();
            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            if (code == 200)
            {
                var dataObject = (JObject)responseObject["data"];

                if (dataObject != null)
                {
                    compareDataObject = (JObject)dataObject["compair"];

                    if (compareDataObject != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            responseCallback(PortfoliokModelList, compareDataObject, code, message != null ? message.ToString() : "Error");
                        });

                        return;
                    }
                }
            }
            
                // On failure the list argument is null. compareDataObject is either the empty
                // object created above or null, when data held no compair.
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, compareDataObject, code, message != null ? message.ToString() : "Error");
                });
            
        }

        //get ajust basket API.
        public void AdjustBasket(string transactionId, string basketId, string ammount, Action<ObservableCollection<BasketStockModel>, double, int, string> responseCallback)
        {
            // Transaction, basket and amount all become path segments, e.g. base/T1/B1/5000.
            var url = string.Format("{0}/{1}/{2}/{3}", ServerUrl.AdjustBasket, transactionId, basketId, ammount);

            NetworkManager.GetDataThirdParty(url, new Dictionary<string, object>(), (response) =>
            {
                AdjustBasketResponse(response, responseCallback);
            },false);
        }

        /// <summary>
        /// Each data element describes one stock of the adjusted basket: its transaction type, new
        /// quantity, price and weight. totalAmmount sums last_price times new_qty, so 50 × 4 plus
        /// 20 × 10 gives 400.
        /// </summary>
        private void AdjustBasketResponse(object response, Action<ObservableCollection<BasketStockModel>, double, int, string> responseCallback)
        {
            var responseObject = (JObject)response;

            double totalAmmount = 0.0;
            ObservableCollection<BasketStockModel> adjustBasketList = new ObservableCollection<BasketStockModel>();
            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            if (code != 200)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(null, totalAmmount, code, message != null ? message.ToString() : "Error");
                });

                return;
            }

            var dataObject = (JArray)responseObject["data"];
            // A malformed element, or a missing data array, stops the loop. The exception is
            // logged, and the rows parsed before it, with their running total, are still reported.
            try
            {
                foreach (JObject data in dataObject)
                {
                    BasketStockModel basketStockModel = new BasketStockModel();
                    basketStockModel.TransactionType = data["transection_type"].ToString();
                    double? price = Utility.ParseDouble(data["last_price"].ToString());
                    basketStockModel.InstrumentId = data["ins_id"].ToString();
                    int? qty = Utility.ParseInt(data["new_qty"].ToString());
                    // The nullable quantity is cast directly, so an unparseable new_qty throws and
                    // ends the loop through the catch below.
                    basketStockModel.Quantity = (int)qty;
                    basketStockModel.OmnisysCode = data["token"].ToString();
                    basketStockModel.Exchange = Utility.SegmentToExchange(data["exchange_segment"].ToString());
                    basketStockModel.PercentWeight = (double)Utility.ParseDouble(data["percent_weight"].ToString());
                    double ammount = Utility.ParseDouble(data["last_price"].ToString()).Value * Utility.ParseDouble(data["new_qty"].ToString()).Value;
                    totalAmmount = ammount + totalAmmount;
                    adjustBasketList.Add(basketStockModel);
                }
            }
            catch (Exception e)
            {
                Log.print("Exception: " + e.Message);
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(adjustBasketList, totalAmmount, code, message != null ? message.ToString() : "Error");
            });
        }

        //DO not not_adjust bakset API
        public void DoNotAdjustBasket(string transectionId, Action<int, string> responseCallback)
        {
            // The id is appended to the base URL with no separator, so any separator must already
            // be part of ServerUrl.DoNotAdjustBasket.
            var url = ServerUrl.DoNotAdjustBasket + transectionId;

            NetworkManager.GetDataThirdParty(url, new Dictionary<string, object>(), (response) =>
            {
                DoNotAdjustBasketResponse(response, responseCallback);
            },false);
        }

        /// <summary>
        /// Passes the code and message straight back for success and failure alike, with "Error"
        /// standing in for a missing message.
        /// </summary>
        private void DoNotAdjustBasketResponse(object response, Action<int, string> responseCallback)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(code, message != null ? message.ToString() : "Error");
            });
        }


        public void RebalanceBasketBuyAndSell(Dictionary<string, object> Dict, Action<int, string> responseCallback)
        {
            // Serializes the caller's buy and sell dictionary to JSON as the request body, the
            // same way SaveBasketPurchase does.
            string jsonObj = JObject.FromObject(Dict).ToString();

            NetworkManager.GetDataThirdParty(ServerUrl.BasketRelabance, jsonObj, (response) =>
            {
                RebalanceBasketBuyAndSellResponse(response, responseCallback);
            });
        }

        /// <summary>
        /// Reports the code and message on the UI thread whatever the outcome; a missing message on
        /// a non-200 reply becomes "Error".
        /// </summary>
        private void RebalanceBasketBuyAndSellResponse(object response, Action<int, string> responseCallback)
        {
            var responseObject = (JObject)response;

            int code = (int)responseObject["code"];
            JToken message = responseObject["message"];

            if (code == 200)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    responseCallback(code, message != null ? message.ToString() : "Error");
                });

                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(code, message != null ? message.ToString() : "Error");
            });
        }
    }
}
