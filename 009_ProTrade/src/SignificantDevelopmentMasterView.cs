/*
 * Loads significant-development items for the selected scrip, filters them by three significance
 * flags and shows them as a list or as an empty-state notice. fetchData only clears the list and
 * shows a "Loading..." placeholder; the request itself is sent by getData, and its callback,
 * response, decodes and caches the items. UpdateSigDevData later re-filters that cache when the
 * flags change, without a new request. Both paths end in ProcessSigDevData, which picks between
 * the list and the "No data available" view and re-enables the checkboxes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public class SignificantDevelopmentMasterView : TwoLabelListView
    {
        /// <summary>
        /// Flags for significances "1", "2" and "3" in turn; only the value 1 counts as on.
        /// </summary>
        public int isHigh;
        public int isMedium;
        public int isLow;
        public SigDevMobileCheckboxDelegate SigDevMobileCheckboxDelegate { get; set; }
        public ScripModel ScripModel;
        /// <summary>
        /// Set by fetchData and cleared once the first row has been auto-selected, so the
        /// auto-selection happens at most once per fetch.
        /// </summary>
        bool selectedDef = false;
        /// <summary>
        /// Unfiltered items from the last successful response; UpdateSigDevData filters from this
        /// cache.
        /// </summary>
        ObservableCollection<SignificantDevelopmentModel> SigDevDataList;
        /// <summary>
        /// With no url it returns before changing any view.
        /// </summary>
        public override void fetchData(bool selected = true)
        {
            if (url == null) { return; }
            selectedDef = selected;
            listView.IsVisible = false;
            stackNodataView.IsVisible = false;
            stackNoServerdataView.IsVisible = false;
            stackNodataView.IsVisible = true;
            NoDataView noDataView = new NoDataView("Loading...", FontIcon.RESEARCH_REPORT);
            noDataView.HorizontalOptions = LayoutOptions.FillAndExpand;
            noDataView.VerticalOptions = LayoutOptions.FillAndExpand;
            stackNodataView.Children.Clear();
            stackNodataView.Children.Add(noDataView);
            dataList.Clear();
        }

        /// <summary>
        /// Posts the scrip's token and exchange segment with a fixed type to url, with response as
        /// the callback. Without a ScripModel it shows the empty view and hides the checkboxes
        /// instead.
        /// </summary>
        public void getData()
        {
            if (ScripModel != null)
            {
                Dictionary<string, object> jsonData = new Dictionary<string, object>();

                jsonData[Keys.ScripToken] = ScripModel.Token;
                jsonData["exchange_seg"] = ScripModel.ExchangeSegment;
                jsonData["type"] = "omnisys";
                NetworkManager.ProNorriVanPostRequest(url, jsonData, response);
            }
            else
            {
                NoSignificanceSelected();
                SigDevMobileCheckboxDelegate.HideCheckBoxes();
            }
        }
        private void response(Object data)
        {
            // The list is created before the main-thread hop, so items from earlier responses are
            // dropped even if the status is not SUCCESS.
            Newtonsoft.Json.Linq.JObject keyValuePairs = (Newtonsoft.Json.Linq.JObject)data;
            SigDevDataList = new ObservableCollection<SignificantDevelopmentModel>();
            Device.BeginInvokeOnMainThread(() =>
            {
                if (keyValuePairs["status"].ToString().Equals("SUCCESS"))
                {
                    // The "data" value is JSON text for an array of items.
                    string message = keyValuePairs["data"].ToString();

                    List<SignificantDevelopmentModel> items = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SignificantDevelopmentModel>>(message);
                    if (items != null && items.Count > 0)
                    {
                        foreach (var item in items)
                        {
                            // Items with no headline are skipped and never reach the cache.
                            if (item.headline != null)
                            {
                                item.headline = item.headline.Trim();
                                // Entities are decoded after trimming, so for example "A &amp; B"
                                // becomes "A & B".
                                item.headline = WebUtility.HtmlDecode(item.headline);

                                SigDevDataList.Add(item);
                            }
                        }
                       
                        // Only the significances whose flags are set are shown, as UpdateSigDevData
                        // filters them.
                        foreach (var item in SigDevDataList)
                        {
                            if((isHigh == 1 && item.significance.Equals("1")) || (isMedium == 1 && item.significance.Equals("2")) || (isLow == 1 && item.significance.Equals("3")))
                            {
                                dataList.Add(item);
                            }
                        }
                        loadDataHSTable(dataList);
                    }
                }
                // Runs whatever the status, so a non-SUCCESS reply still stops the loader and
                // shows the list or the empty view for whatever dataList holds.
                ProcessSigDevData();
            });
        }

        /// <summary>
        /// Needs response to have run first, since SigDevDataList is assigned only there.
        /// </summary>
        public void UpdateSigDevData()
        {
            dataList.Clear();

            foreach (var item in SigDevDataList)
            {
                // One branch for each of the seven combinations with at least one flag set. With
                // all flags 0, or any value other than 0 or 1, no branch matches and the list
                // stays empty. For example, isLow=1, isMedium=0, isHigh=1 keeps items with "3" or
                // "1".
                if (isLow == 1 && isMedium == 0 && isHigh == 0)
                {
                    if(item.significance.Equals("3")){
                        dataList.Add(item);
                    }
                }
                else if(isLow == 0 && isMedium == 1 && isHigh == 0)
                {
                    if (item.significance.Equals("2"))
                    {
                        dataList.Add(item);
                    }
                }
                else if (isLow == 0 && isMedium == 0 && isHigh == 1)
                {
                    if (item.significance.Equals("1"))
                    {
                        dataList.Add(item);
                    }
                }
                else if (isLow == 1 && isMedium == 1 && isHigh == 0)
                {
                    if (item.significance.Equals("3") || item.significance.Equals("2"))
                    {
                        dataList.Add(item);
                    }
                }
                else if (isLow == 1 && isMedium == 0 && isHigh == 1)
                {
                    if (item.significance.Equals("3") || item.significance.Equals("1"))
                    {
                        dataList.Add(item);
                    }
                }
                else if (isLow == 0 && isMedium == 1 && isHigh == 1)
                {
                    if (item.significance.Equals("2") || item.significance.Equals("1"))
                    {
                        dataList.Add(item);
                    }
                }
                else if (isLow == 1 && isMedium == 1 && isHigh == 1)
                {
                    dataList.Add(item);
                }
            }
            loadDataHSTable(dataList);
            ProcessSigDevData();
        }

        private void ProcessSigDevData()
        {
            // On tablets and desktops the first row is selected so that the detail pane has
            // content. Phones are skipped.
            if(selectedDef && dataList.Count > 0 && DeviceInfo.Idiom != DeviceIdiom.Phone)
            {
                hsTableView.listener.OnItemSelected(0, dataList[0]);
                selectedDef = false;
            }
            stacklayoutBottom.IsVisible = false;
            stopLoader();
            stackNodataView.IsVisible = false;
            stackNoServerdataView.IsVisible = false;
            // The list is shown only when at least one item passed the filter. Otherwise the "No
            // data available" view takes its place.
            if (dataList.Count != 0)
            {
                listView.IsVisible = true;
            }
            else
            {
                stackNodataView.IsVisible = false;
                stackNoServerdataView.IsVisible = true;
                DataUnavailableView dataUnavailableView = new DataUnavailableView("No data available", "Significant Development", true);
                dataUnavailableView.HorizontalOptions = LayoutOptions.FillAndExpand;
                dataUnavailableView.VerticalOptions = LayoutOptions.FillAndExpand;
                // Earlier notice views are removed before the new one is added.
                stackNoServerdataView.Children.Clear();
                stackNoServerdataView.Children.Add(dataUnavailableView);
                listView.IsVisible = false;
            }
            // Runs in both branches, so the checkboxes are usable again after every load or
            // re-filter.
            SigDevMobileCheckboxDelegate.EnableCheckBoxes();
        }

        /// <summary>
        /// Shows the empty view directly. Unlike ProcessSigDevData, it does not reload the table,
        /// stop the loader or re-enable the checkboxes.
        /// </summary>
        public void NoSignificanceSelected()
        {
            dataList.Clear();
            stackNodataView.IsVisible = false;
            stackNoServerdataView.IsVisible = true;
            DataUnavailableView dataUnavailableView = new DataUnavailableView("No data available", "Significant Development", true);
            dataUnavailableView.HorizontalOptions = LayoutOptions.FillAndExpand;
            dataUnavailableView.VerticalOptions = LayoutOptions.FillAndExpand;
            stackNoServerdataView.Children.Clear();
            stackNoServerdataView.Children.Add(dataUnavailableView);
            listView.IsVisible = false;
        }
    }
}
