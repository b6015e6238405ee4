/*
 * Loads a list of news items for this view over the network and fills dataList on the main thread.
 * The dictionary holds one flag per request type. resetUpdateTimes registers a type and makes it
 * current. fetchData sends a request through getData only when the current type has no request
 * pending. getData picks one of three requests and marks a registered type as pending; response
 * clears that mark, parses the JSON and refreshes the table and loaders. SetScripModel must be
 * called before a fetch for an unregistered type, because that path reads ScripModel.Token.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ProTrade
{
    public class NewsMasterView : NewsListView
    {
        public String requestString;
        public NoNewsdataDelegate nodataDelegate { get; set; }
        public NoContentDelegate nocontentDelegate { get; set; }
        
        private String requestType = "";
        private bool selectedDef;
        private bool watchListDataLoad = false;
        /// <summary>
        /// Maps each registered request type to a pending flag: false at registration and after any
        /// response, true once getData has sent a request for it.
        /// </summary>
        private Dictionary<string, bool> dictionary = new Dictionary<string,bool>();
        private ScripModel ScripModel;

        /// <summary>
        /// Returns before showing the indicator when url is null. selected is kept so response can
        /// pick the first item once the data arrives.
        /// </summary>
        public override void fetchData(bool selected = true)
        {
            if(url == null)
            {
                return;
            }
            CustomActivityIndicatorManager.Show();
            selectedDef = selected;
            // A registered type is requested only while its flag is false. A type that was never
            // registered, including the initial empty requestType, is requested on every call.
            if (dictionary.ContainsKey (requestType)) {
				watchListDataLoad = dictionary [requestType];
                if(watchListDataLoad  == false)
                {
                    getData();
                }
            } else {
                getData();

            }
        }

        public override void SetScripModel(ScripModel scripModel) {
            this.ScripModel = scripModel;
        }

        /// <summary>
        /// Adds the type with a false flag only when it is absent, so registering it again keeps a
        /// flag that is already set.
        /// </summary>
        public void resetUpdateTimes(String requestType)
        {
            if (!dictionary.ContainsKey(requestType))
            {
                dictionary.Add(requestType, false);

            }
            this.requestType = requestType;
        }

        /// <summary>
        /// A null data is handled as a failed request; otherwise the JSON status field decides
        /// between parsing and the error path.
        /// </summary>
        void response(object data)
        {
            // Queued first, so the main-thread blocks queued below see dataList as null until the
            // success block replaces it.
            Device.BeginInvokeOnMainThread(() => { dataList = null; });

            if (data != null)
            {
                System.Collections.Generic.List<NewsModel> models = null;
                if (dictionary.ContainsKey(requestType))
                {
                    dictionary[requestType] = false;
                    // The entry is kept with its flag cleared, so a later fetch for this type
                    // requests it again through the registered path in getData.
                }
                // Any status other than "SUCCESS" loads the table with the dataList left by the
                // earlier queued block and logs the failure.
                if (((JObject)data)["status"].ToString().Equals("SUCCESS"))
                {
					NewsModel item = null;
                    var dataResult = ((JObject)data)["data"];
                    models = new List<NewsModel>();

                    // RSS business news arrives as an array of flat objects: title becomes
                    // headline, datetime becomes updateTime and url is stored in storyId.
                    if (SearchFilterView.RSS_FEED && url == ServerUrl.GET_BUSINESS_NEWS)
                    {
                        foreach (JObject k in dataResult.Children<JObject>())
                        {
                            item = new NewsModel();
                            item.headline = k["title"].ToString();
                            item.updateTime = k["datetime"].ToString();
                            item.storyId = k["url"].ToString();
                            item.source = k["source"].ToString();
                            models.Add(item);

                        }

                    }
                    else
                    {
                        // Other feeds carry data.headlines. When that is not an array or is empty,
                        // models stays an empty list and the table loads with no rows.
                        if (((JObject)data)["data"]["headlines"] is JArray array && array.Count > 0)
                        {
                            models = JsonConvert.DeserializeObject<List<NewsModel>>(array.ToString());
                        }

                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        dataList = new ObservableCollection<WebModel>();

                        foreach (NewsModel k in models)
                        {
                            // With the RSS flag on but another url, each item's source is blanked
                            // before it is shown.
                            if(SearchFilterView.RSS_FEED && url != ServerUrl.GET_BUSINESS_NEWS)
                            {
                                k.source = "";
                            }

                            if (k.headline != null)
                            {
                                // For example, " A &amp; B " becomes " A & B " and then "A & B".
                                k.headline = WebUtility.HtmlDecode(k.headline);
                                // Decoding comes before trimming, so whitespace written as
                                // entities (for example "&nbsp;") is trimmed as well.
                                k.headline = k.headline.Trim();
                            }
                            dataList.Add(k);
                        }

                        loadDataHSTable(dataList);

                        activityIndicator.IsVisible = false;
                        activityIndicator.IsRunning = false;

                        // An empty list hides the indicator and returns, so stacklayoutBottom and
                        // stopLoader are left as they were.
                        if (dataList.Count < 1)
                        {
                            CustomActivityIndicatorManager.Hide(false);
                            return;
                        }
                        // Only on non-phone idioms is the first item selected. selectedDef is then
                        // cleared, so later responses don't select it again unless fetchData
                        // passes true once more.
                        if (selectedDef == true && dataList.Count > 0)
                        {
                            if (DeviceInfo.Idiom != DeviceIdiom.Phone) {
                                hsTableView.listener.OnItemSelected(0, dataList[0]);
                                selectedDef = false;
                            }
                        }
                        stacklayoutBottom.IsVisible = false;
                        stopLoader();
                        CustomActivityIndicatorManager.Hide(false);

                        if (dataList.Count == 0)
                        {
                            CustomActivityIndicatorManager.Hide(false);
                        }
                    });

                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CustomActivityIndicatorManager.Hide(false);

                        loadDataHSTable(dataList);
                    });

                    Log.print("Oops! unable to fetch data, please try again later");
                }

                // Queued after the success or error block, so it sees the final dataList. The
                // no-data view shows when the list is null or empty.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (nodataDelegate != null)
                    {
                        if (dataList == null || dataList.Count < 1)
                        {
                            nodataDelegate.ShowNoDataNewsDeatilView();
                        }
                    }
                });
            }
            else
            {
                // On a failed request the in-flight flag is cleared so it doesn't block the
                // next fetch.
                if (dictionary.ContainsKey(requestType))
                {
                    dictionary[requestType] = false;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide(false);

                    loadDataHSTable(dataList);
                });

                Log.print("Oops! unable to fetch data, please try again later");
            }
        }

        void getData()
        {
            String countryCode = "";
            if (Application.Current.Properties.ContainsKey(Constants.COUNTRY_NAME))
            {
                countryCode = Application.Current.Properties[Constants.COUNTRY_CODE] as String;
            }


            // The RSS business feed is posted with an empty body, whether or not the type is
            // registered.
            if (SearchFilterView.RSS_FEED && url == ServerUrl.GET_BUSINESS_NEWS)
            {
                NetworkManager.ProNorriVanPostRequest(url, "", response);
            }
            else if (dictionary.ContainsKey(requestType))
            {
                // Registered types are fetched as third-party data with both update times set to
                // "-1", using requestString as the query.
                String[] updatedtimeArray = new String[] { "-1", "-1" };
                NetworkManager.GetDataThirdParty(url, updatedtimeArray, requestString, response);
            }
            else
            {
                // Unregistered types post the scrip's token and exchange segment with type
                // "omnisys"; a null ScripModel fails here.
                Dictionary<String, Object> pairs = new Dictionary<string, object>();
                pairs[Keys.ScripToken] = ScripModel.Token;
                pairs["exchange"] = ScripModel.ExchangeSegment;
                pairs["type"] = "omnisys";
                NetworkManager.ProNorriVanPostRequest(url, pairs, response);
            }

            // Runs after the request is dispatched on every path, marking a registered type as
            // pending so fetchData skips it until response clears the flag.
            if (dictionary.ContainsKey(requestType))
            {
                if (dictionary[requestType] == false)
                {
                    dictionary[requestType] = true;
                }
            }
        }
    }
}
