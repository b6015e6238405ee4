/*
 * Loads a paged list of reports from a server URL into a table and extends it as the user scrolls.
 * fetchData clears the list, resets both time bounds to "-1" and calls getData, which builds a
 * request from the two bounds and sends the reply to response. response parses the models, moves
 * the bounds, inserts the models and, on the main thread, switches between the list, the loading
 * view and a no-data or error view. reachedTop and reachedBottom call getData again with the
 * newest or oldest arrival time that earlier responses stored.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Syncfusion.SfDataGrid.XForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace ProTrade
{
    public class ReportsMasterView : TwoLabelListView
    {

        /// <summary>
        /// "-1" stands for no bound in the request path. latestUpdateTime holds the newest arrival
        /// date seen and feeds reachedTop; lastUpdateTime holds the oldest and feeds reachedBottom.
        /// </summary>
        private string latestUpdateTime = "-1";
        private string lastUpdateTime = "-1";
        public NodataDelegate nodataDelegate { get; set; }
        /// <summary>
        /// "0" means the request path leaves out the id segment; see getData.
        /// </summary>
        public string ins_id = "0";
        /// <summary>
        /// Set by fetchData and cleared after the first row is auto-selected, so later pages never
        /// change the selection.
        /// </summary>
        bool selectedDef;
        public bool isStockDetailReport = false;

        public ReportsMasterView() : base()
        {
            this.threeLabelCellView();

        }

        /// <summary>
        /// Handles every page of results, whether from the first fetch, a scroll to the top, or a
        /// scroll to the bottom. Parsed models are added to dataList, newer ones at the top; the
        /// list is cleared only in fetchData.
        /// </summary>
        void response(object data, string requestT1, string requestT2)
        {

            JObject resultData = (JObject)data;
            // Any status other than SUCCESS is logged, the loaders are hidden and, if nothing is
            // listed yet, an error view is shown.
            if (((String)(resultData["status"])).Equals("SUCCESS"))
            {
                JToken dataArray = resultData["data"];
                JToken leastUpdateTimeResponse = resultData["least_update_time"];
                // Parsing runs on the calling thread; only the UI and dataList changes below are
                // queued to the main thread.
                List<ReportsModel> models = JsonConvert.DeserializeObject<List<ReportsModel>>(dataArray.ToString());

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {

                    if (models != null && models.Count > 0 )
                    {
                        // The first model is taken as the newest and the last as the oldest. For
                        // example, a first fetch ("-1", "-1") returning dates A..Z sets
                        // latestUpdateTime to A and lastUpdateTime to Z. An empty or null date
                        // leaves the old bound in place.
                        string latestArrivalTIme = (string)models[0].arrivalDate;
                        if (requestT2 == "-1" && latestArrivalTIme != null && latestArrivalTIme.Length != 0)
                        {
                            latestUpdateTime = models[0].arrivalDate;
                        }

                        string oldestArrivalTIme = (string)models[models.Count - 1].arrivalDate;
                        if (requestT1 == "-1" && oldestArrivalTIme != null && oldestArrivalTIme.Length != 0)
                        {
                            lastUpdateTime = models[models.Count - 1].arrivalDate;
                        }

                        // A top refresh (requestT1 not "-1") inserts at 0, 1, 2…, so new rows sit
                        // above the old ones in response order. Bottom and first fetches append at
                        // dataList.Count.
                        int i = 0;
                        foreach (var model in models)
                        {

                            // A stock detail report shows only the first report of each response.
                            // Every other response is added in full.
                            if (isStockDetailReport)
                            {
                                if (i == 0)
                                    dataList.Insert(requestT1 != "-1" ? i : dataList.Count, model);
                            }
                            else
                            {
                                dataList.Insert(requestT1 != "-1" ? i : dataList.Count, model);
                            }
                            i++;
                        }

                        // The whole list is passed, not only the new models.
                        loadDataHSTable(dataList);


                    }

                    // Called on every successful response, including an empty one.
                    if (nodataDelegate != null)
                        nodataDelegate.changeView();
                        
                    

                    activityIndicator.IsVisible = false;

                    activityIndicator.IsRunning = false;


                    // Auto-selection is skipped on phones. On larger screens the first row is
                    // selected once per fetchData.
                    if (selectedDef && dataList.Count > 0 && (DeviceInfo.Idiom != DeviceIdiom.Phone))
                    {
                        hsTableView.listener.OnItemSelected(0, dataList[0]);
                        selectedDef = false;
                    }

                    this.stacklayoutBottom.IsVisible = false;

                    stopLoader();


                    stackNodataView.IsVisible = false;


                    if (dataList.Count != 0)
                        listView.IsVisible = true;
                    else
                    {
                        stackNodataView.IsVisible = false;

                        stackNoServerdataView.IsVisible = true;
                        DataUnavailableView dataUnavailView = new DataUnavailableView("No data available", "Significant Development", false);
                        dataUnavailView.HorizontalOptions = LayoutOptions.FillAndExpand;
                        dataUnavailView.VerticalOptions = LayoutOptions.FillAndExpand;
                        // Clearing before adding keeps repeated empty responses from stacking
                        // views.
                        stackNoServerdataView.Children.Clear();
                        stackNoServerdataView.Children.Add(dataUnavailView);
                        listView.IsVisible = false;
                    }


                });



            }
            else
            {

                Log.print("Oops! unable to fetch data, please try again later");
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    activityIndicator.IsVisible = false;
                    activityIndicator.IsRunning = false;
                    this.stacklayoutBottom.IsVisible = false;
                    stopLoader();
                    // On a failed page the rows already listed stay, and the error view replaces
                    // the list only when nothing is listed.
                    if (dataList.Count == 0)
                    {
                        stackNodataView.IsVisible = false;
                        stackNoServerdataView.IsVisible = true;
                        DataUnavailableView errorView = new DataUnavailableView("Oops! unable to fetch data, please try again later", "Significant Development", false);
                        errorView.HorizontalOptions = LayoutOptions.FillAndExpand;
                        errorView.VerticalOptions = LayoutOptions.FillAndExpand;
                        stackNoServerdataView.Children.Clear();
                        stackNoServerdataView.Children.Add(errorView);
                        listView.IsVisible = false;
                    }
                });
            }
        }

        public void selectedItemNull()
        {
        }

        public override void reachedBottom()
        {
            // With an empty list lastUpdateTime can still be "-1", so this call would just repeat
            // a first-page request.
            if (dataList.Count > 0)
                getData("-1", lastUpdateTime);
        }

        public override void reachedTop()
        {
            // Before any response has set latestUpdateTime, this sends "-1/-1", the same request
            // as fetchData.
            getData(latestUpdateTime, "-1");
        }

        public override void fetchData(bool selected = true)
        {
            // url is not set in this class. With no URL nothing is reset or requested.
            if (url == null)
                return;

            this.selectedDef = selected;
            listView.IsVisible = false;
            stackNoServerdataView.IsVisible = false;
            stackNodataView.IsVisible = true;

            latestUpdateTime = "-1";
            lastUpdateTime = "-1";

            NoDataView noDataView = new NoDataView("Report Loading...", FontIcon.RESEARCH_REPORT);
            noDataView.HorizontalOptions = LayoutOptions.FillAndExpand;
            noDataView.VerticalOptions = LayoutOptions.FillAndExpand;
            stackNodataView.Children.Clear();
            stackNodataView.Children.Add(noDataView);

            this.dataList.Clear();

            // Both bounds are "-1" here, so this asks for the first page, and response sets both
            // bounds from it.
            getData(latestUpdateTime, lastUpdateTime);

            // This hides the indicator that getData may have just shown, so on a first load only
            // the "Report Loading..." view shows progress.
            this.activityIndicator.IsVisible = false;
            this.activityIndicator.IsRunning = false;
        }

         protected void getData(String t1, String t2)
        {
            String totalData;

            // For example, with ins_id "42" and a bottom scroll from Z, the path is
            // url/42/-1/Z/all; with ins_id "0" it is url/-1/Z/all.
            if (ins_id != "0")
            {
                totalData = url + "/" + ins_id + "/" + t1 + "/" + t2 + "/all";
            }
            else
            {
                totalData = url + "/" + t1 + "/" + t2 + "/all";
            }

            // The lambda keeps t1 and t2, so response can tell a top refresh, a bottom page and a
            // first fetch apart.
            RequestStatus hasRequestSent= NetworkManager.GetDataThirdParty(totalData, "", data => response(data, t1, t2));

            // Only requests with t1 "-1" (first fetch and bottom scroll) change the indicator; a
            // top refresh leaves it as it is.
            if (t1 == "-1")
            {
                if (hasRequestSent == RequestStatus.Requested)
                {
                    this.activityIndicator.IsVisible = true;
                    this.activityIndicator.IsRunning = true;
                    // stackNodataView is visible during a first fetch, so the bottom bar appears
                    // only for bottom-scroll pages.
                    if(!stackNodataView.IsVisible)
                        this.stacklayoutBottom.IsVisible = true;
                }

                else
                {
                    this.activityIndicator.IsVisible = false;
                    this.activityIndicator.IsRunning = false;

                    this.stacklayoutBottom.IsVisible = false;
                }
            }
        }
    }
}
