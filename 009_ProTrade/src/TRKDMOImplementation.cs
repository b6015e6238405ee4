/*
 * Builds market-overview lists for an exchange segment through two chains of two requests each.
 * Each chain ends in responseCallback with status 1 on success, -1 on a server or network failure,
 * and -2 when nothing came back. GetMarketOverviewData posts for index summaries and keeps each
 * raw record by key. It then asks the index service for live index values and merges them in
 * IndexDataResponse, which also turns advance, decline and unchanged counts into a JSON bar
 * description. GetIndexConstituentData posts for an index's members, fetches live quotes for all
 * of them, and merges these in MultipleDataScripsResponse. Both chains refill the same marketList
 * or icList instance, so callers always receive one shared collection per kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public class TRKDMOImplementation : IMarketOverviewService
    {
        /// <summary>
        /// Cleared and refilled on each response rather than replaced, so a collection handed to an
        /// earlier callback shows the new contents.
        /// </summary>
        private ObservableCollection<MarketOverviewModel> marketList;
        private ObservableCollection<MarketOverviewModel> icList;
        public TRKDMOImplementation()
        {
            marketList = new ObservableCollection<MarketOverviewModel>();
            icList = new ObservableCollection<MarketOverviewModel>();
        }

        /// <summary>
        /// Returns at once; the result arrives later through responseCallback, after both the post
        /// and the index-detail lookup have answered.
        /// </summary>
        public void GetMarketOverviewData(string exchangeSegment, Action<ObservableCollection<MarketOverviewModel>,
                                                        int, string> responseCallback)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("exchange_segment", exchangeSegment);
            NetworkManager.ProNorriVanPostRequest(ServerUrl.IndicesData, parameters, (object obj) =>
            {
                this.Response(obj, exchangeSegment, responseCallback);
            });
        }

        #region Response
        private void Response(object moverobj, string exchangeSegment, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback)
        {
            JObject obj = (JObject)moverobj;
            // Any status other than SUCCESS reports -1 and leaves the previous marketList contents
            // in place.
            if (obj["status"].ToString().Equals("SUCCESS"))
            {
                JObject jsonObj = (JObject)obj["data"];
                marketList.Clear();
                #region TrkdData
                if (jsonObj.Count > 0)
                {
                    // Maps each data key to its raw record, while scripList collects each record's
                    // omtkn in the same loop order, so a position in scripList points at the
                    // matching dictionary entry.
                    Dictionary<string, JToken> TrkdDataDict = new Dictionary<string, JToken>();
                    IList<string> scripList = new List<string>();
                    foreach (KeyValuePair<string, JToken> data in jsonObj)
                    {
                        JObject dataObj = (JObject)data.Value;
                        scripList.Add(dataObj["omtkn"].ToString());

                        if (!TrkdDataDict.ContainsKey(data.Key.ToString()))
                        {
                            TrkdDataDict.Add(data.Key.ToString(), data.Value);
                        }
                    }
                    // The exchange derived from the segment selects which indices are fetched, and
                    // merging waits for this second reply.
                    RestClient.Instance.GetIndexService().GetIndexDetail(Utility.SegmentToExchange(exchangeSegment),
                        (ObservableCollection<IndexModel> indexModel, int Status, string msge) =>
                        {
                            IndexDataResponse(indexModel, Status, msge, scripList, TrkdDataDict, responseCallback);
                        });

                }
                #endregion
                else
                {
                    responseCallback.Invoke(marketList, -2, "No data");
                }

            }
            else
            {
                responseCallback.Invoke(marketList, -1, "Server error");
            }

        }
        #endregion

        public void IndexDataResponse(ObservableCollection<IndexModel> indexModel, int Code, string message, IList<string> scripList, Dictionary<string, JToken> TrkdDataDict, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback)
        {
            if (Code == 1)
            {
                if (indexModel != null)
                {
                    MarketOverviewModel model;
                    JToken data = null;
                    marketList.Clear();
                    foreach (IndexModel d in indexModel)
                    {
                        // Only indices whose Name equals some record's omtkn are kept; other
                        // indices returned by the service are dropped.
                        if (scripList.Contains(d.Name))
                        {
                            // Takes the dictionary entry at the same position as this omtkn in
                            // scripList, so both the raw record and its key come from the record
                            // that carried this token.
                            data = TrkdDataDict.ElementAt(scripList.IndexOf(d.Name)).Value;
                            model = new MarketOverviewModel();
                            model.displayName = d.DisplayName;
                            model.percentChange = (double)d.PerCng;
                            model.KeySymbol = TrkdDataDict.ElementAt(scripList.IndexOf(d.Name)).Key;
                            model.exchangeSegment = data["exseg"].ToString();
                            // An empty tsym is shown as a dash.
                            model.tSymbol = string.IsNullOrEmpty(data["tsym"].ToString()) ? "-" : data["tsym"].ToString();
                            model.netChange = (double)d.Change;
                            model.last = d.IndexValue;

                            // Counts must be integer text, or parsing throws.
                            int advance = int.Parse(data["advance"].ToString());
                            int decline = int.Parse(data["decline"].ToString());
                            int neutral = int.Parse(data["neutral"].ToString());

                            // For advance 30, decline 15 and neutral 5 the total is 50, giving
                            // 60.00%, 30.00% and 10.00%; if all three are zero, GetPercent yields
                            // 0.00% for each.
                            int totalsum = advance + decline + neutral;
                            model.advancePercent = GetPercent(totalsum, advance);
                            model.declinePercent = GetPercent(totalsum, decline);
                            model.neutralPercent = GetPercent(totalsum, neutral);

                            //Progress bar data
                            string AdvDecVal = model.advancePercent.Trim().Substring(0, model.advancePercent.Length - 2);
                            // As on the line above, dropping the last two characters removes the
                            // percent sign and the second decimal, so 60.00% becomes 60.0 and
                            // 0.50% becomes 0.5.
                            string DecDecVal = model.declinePercent.Trim().Substring(0, model.declinePercent.Length - 2);
                            string NeuDecVal = model.neutralPercent.Trim().Substring(0, model.neutralPercent.Length - 2);

                            // Each non-zero share becomes one segment with a color and a value, in
                            // advance, decline, unchanged order; a zero share adds no segment.
                            JArray jarray = new JArray();

                            // A share between 0 and 1, such as 1 advance out of 200 giving 0.5, is
                            // sent as 1.0 instead, the smallest value a shown segment gets.
                            if ((float.Parse(AdvDecVal)) < 1 && (float.Parse(AdvDecVal)) > 0)
                            {
                                JObject objAdv = new JObject();
                                objAdv.Add("color", Utility.ColorToHexCodeWithoutAlpha(UIConstants.PositiveTrand));
                                objAdv.Add("value", "1.0");
                                jarray.Add(objAdv);
                            }
                            else if ((float.Parse(AdvDecVal)) != 0)
                            {
                                JObject objAdv = new JObject();
                                objAdv.Add("color", Utility.ColorToHexCodeWithoutAlpha(UIConstants.PositiveTrand));
                                objAdv.Add("value", AdvDecVal);
                                jarray.Add(objAdv);
                            }

                            if ((float.Parse(DecDecVal)) < 1 && (float.Parse(DecDecVal)) > 0)
                            {
                                JObject objDec = new JObject();
                                objDec.Add("color", Utility.ColorToHexCodeWithoutAlpha(UIConstants.NegativeTrand));
                                objDec.Add("value", "1.0");
                                jarray.Add(objDec);
                            }
                            else if ((float.Parse(DecDecVal)) != 0)
                            {
                                JObject objDec = new JObject();
                                objDec.Add("color", Utility.ColorToHexCodeWithoutAlpha(UIConstants.NegativeTrand));
                                objDec.Add("value", DecDecVal);
                                jarray.Add(objDec);
                            }

                            if ((float.Parse(NeuDecVal)) < 1 && (float.Parse(NeuDecVal)) > 0)
                            {
                                JObject objNeu = new JObject();
                                objNeu.Add("color", Utility.ColorToHexCodeWithoutAlpha(UIConstants.NeutralTrand));
                                objNeu.Add("value", "1.0");
                                jarray.Add(objNeu);
                            }
                            else if ((float.Parse(NeuDecVal)) != 0)
                            {
                                JObject objNeu = new JObject();
                                objNeu.Add("color", Utility.ColorToHexCodeWithoutAlpha(UIConstants.NeutralTrand));
                                objNeu.Add("value", NeuDecVal);
                                jarray.Add(objNeu);
                            }

                            // The bar description is serialized with bardata and a fixed height of
                            // 3, and stored on the model as a JSON string for the view.
                            string height = "3";
                            JObject jsonObject = new JObject();
                            jsonObject.Add("bardata", jarray);
                            jsonObject.Add("height", height);


                            model.progressData = jsonObject.ToString();

                            marketList.Add(model);
                        }
                    }
                    responseCallback.Invoke(marketList, 1, "SUCCESS");
                }
                else
                {
                    responseCallback.Invoke(marketList, -2, "No data");
                }
            }
            else
            {
                responseCallback.Invoke(marketList, -1, "Server error");
            }
        }
        /// <summary>
        /// parameter is sent as the index name, and the type is always equity.
        /// </summary>
        public void GetIndexConstituentData(string parameter, string exchangeSegment, Action<ObservableCollection<MarketOverviewModel>,
                                                        int, string> responseCallback)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("exchange_seg", exchangeSegment);
            parameters.Add("index_name", parameter);
            parameters.Add("type", "equity");

            RequestStatus status = NetworkManager.ProNorriVanPostRequest(ServerUrl.INDEX_CONSTITUENT, parameters, (object obj) =>
            {
                this.ICResponse(obj, responseCallback);
            });

            // Only a missing network is reported here; every other outcome is reported through the
            // response callback.
            if (status == RequestStatus.NoNetwork)
            {
                responseCallback.Invoke(icList, -1, "Network error, please try again");
            }
        }

        private void ICResponse(object obj, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback)
        {

            JObject stockobj = (JObject)obj;
            IList<string> scrip = new List<string>();
            // A status other than SUCCESS reports -1 and leaves the previous icList contents in
            // place.
            if (stockobj["status"].ToString().Equals("SUCCESS"))
            {
                JArray data = (JArray)stockobj["data"];

                icList.Clear();
                if (data.Count > 0)
                {
                    #region stock data
                    String SCRIP = "";
                    Dictionary<string, JObject> TrkdDataDict = new Dictionary<string, JObject>();


                    foreach (JObject json in data)
                    {
                        // Each member becomes exseg|omtkn. SCRIP is rejoined after every addition,
                        // so after the loop it lists all members in reply order, comma-separated
                        // and with duplicates included.
                        scrip.Add(json["exseg"]?.ToString() + "|" + json["omtkn"]?.ToString());
                        SCRIP = String.Join(",", scrip);
                        // The key is omtkn followed by exseg, the same order
                        // MultipleDataScripsResponse builds from Token plus ExchangeSegment, so
                        // the two match; a repeated key keeps the first record.
                        string key = json["omtkn"].ToString() + json["exseg"]?.ToString();
                        if (!TrkdDataDict.ContainsKey(key))
                        {
                            TrkdDataDict.Add(key, json);
                        }
                    }
                    // A single quote request covers all members, and the merge waits for its
                    // reply.
                    RestClient.Instance.GetStockDataService().GetMultipleDataScrips(SCRIP,
                        (ObservableCollection<ScripModel> scripModels, int Status, string msge) =>
                        {
                            MultipleDataScripsResponse(scripModels, Status, msge, TrkdDataDict, responseCallback);
                        });
                }
                else
                {
                    responseCallback.Invoke(icList, -2, "No data");
                }
                #endregion
            }
            else
            {
                responseCallback.Invoke(icList, -1, "Server Error");
            }
        }

        private void MultipleDataScripsResponse(ObservableCollection<ScripModel> scripModels, int status, string msge, Dictionary<string, JObject> trkdDataDict, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback)
        {
            // A null quote list reports -2; otherwise any status other than 1 reports -1.
            if (scripModels != null)
            {
                if (status == 1)
                {
                    // icList is not cleared here, because ICResponse already cleared it before
                    // requesting quotes.
                    for (int i = 0; i < scripModels.Count; i++)
                    {
                        JObject obj = null;
                        MarketOverviewModel model;

                        string key = scripModels[i].Token + scripModels[i].ExchangeSegment;
                        // Quotes whose token and segment match no member record are skipped, so
                        // icList can hold fewer items than the quotes returned.
                        if (trkdDataDict.ContainsKey(key))
                        {
                            obj = trkdDataDict[key];
                            model = new MarketOverviewModel();
                            model.displayName = scripModels[i].DisplaySymbol;
                            model.percentChange = (double)scripModels[i].PercentageChange;
                            model.netChange = (double)scripModels[i].Change;
                            model.last = scripModels[i].LastTradePrice;
                            model.exchange = Utility.SegmentToExchange(scripModels[i].ExchangeSegment);
                            model.scripToken = scripModels[i].Token;
                            model.exchangeSegment = scripModels[i].ExchangeSegment;
                            // Volume text that fails to parse leaves volume at 0.
                            Double.TryParse(scripModels[i].TradeVolume, out var volume);
                            model.volume = volume;
                            // A zero change is coloured as positive.
                            if (model.netChange >= 0)
                            {
                                model.changeColor = UIConstants.PositiveTrand;
                            }
                            else
                            {
                                model.changeColor = UIConstants.NegativeTrand;
                            }
                            icList.Add(model);
                        }
                    }
                    responseCallback.Invoke(icList, 1, "SUCCESS");
                }
                else
                {
                    responseCallback.Invoke(icList, -1, "Server Error");
                }
            }
            else
            {
                responseCallback.Invoke(icList, -2, "No data");
            }
        }


        /// <summary>
        /// Returns data as a share of totalSum, formatted with two decimals and a percent sign, so
        /// 1 of 3 gives 33.33%; a zero total yields 0.00% instead of dividing by zero.
        /// </summary>
        public string GetPercent(int totalSum, float data)
        {
            float getPercentage = totalSum == 0 ? 0f : ((data * 100) / totalSum);
            string returnStr = string.Format("{0:0.00}", getPercentage) + "%";
            return returnStr;
        }

    }
}
