/*
 * Shows research reports as a master list with a detail pane. A two-segment control switches
 * between a global feed and a watchlist feed, and a search box loads reports by name. Each feed or
 * search sets the master view's URL and refetches. The page registers as the master's listener and
 * as the detail view's next/previous listener, so a selection flows from master to detail and
 * navigation flows back to master. A loading placeholder stays until changeView reveals the grid.
 */
using System;
using System.CodeDom.Compiler;

using Xamarin.Forms;

namespace ProTrade
{
    public partial class ReportsPage : WidgetView, TwoLabelListViewListener, NextPrvListener, NodataDelegate
    {
        /// <summary>
        /// Feed URL picked by the segment control. Only the segment handler writes it; searches
        /// leave it alone, so cancelling a search reloads the last chosen feed.
        /// </summary>
        string url;
        bool isWl, isGlobal;
        public static void Init()
        {
        }
        public ReportsPage()
        {
            InitializeComponent();
            // Loads the global feed before the segment control exists.
            reportDefault(ServerUrl.REPORTS_URL);
            addButtonSegment();
            FontIcon icon = FontIcon.getInstance();
            NoDataView nodataview = new NoDataView("Research report loading...", FontIcon.RESEARCH_REPORT);
            nodataview.HorizontalOptions = LayoutOptions.FillAndExpand;
            nodataview.VerticalOptions = LayoutOptions.FillAndExpand;
            nodataView.Children.Add(nodataview);
            masterView.nodataDelegate = this;
            icon.setIcon(cancelButton, FontIcon.CLOSE);
            // Search runs on Completed on non-Android platforms, and on SearchPressed on Android,
            // where the entry also loses focus.
            if (Device.OS != TargetPlatform.Android)
            {
                entry.Completed += (sender, e) =>
                {
                    string searchbyname = entry.Text;
                    reportSearchCompleted(searchbyname);
                };
            }
            else
            {
                entry.SearchPressed += () =>
                {
                    entry.Unfocus();
                    string searchbyname = entry.Text;
                    reportSearchCompleted(searchbyname);
                };
            }
        }
        public override void onAppearing()
        {
        }
        void addButtonSegment()
        {
            reportBtnSegment.AddSegment("GLOBAL");
            reportBtnSegment.AddSegment("WATCHLIST");
            reportBtnSegment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                // Segment 0 is the global feed and segment 1 the watchlist feed; any other index
                // is ignored.
                switch (segmentIndex)
                {
                    case 0:
                        url = ServerUrl.REPORTS_URL;
                        reportDefault(url);
                        break;
                    case 1:
                        url = ServerUrl.REPORTS_FOR_WATCHLIST;
                        reportDefault(url);
                        break;
                }
            };
            ReportSegContainer.Children.Add(reportBtnSegment);
            reportBtnSegment.SelectedSegment = 0;
        }
        /// <summary>
        /// The parameter shadows the field, so this method never updates the stored feed URL.
        /// </summary>
        public void reportDefault(string url)
        {
            masterView.url = url;
            masterView.fetchData(true);
            masterView.listener = this;
            detailView.nxtPrvListener = this;
        }
        public void itemSelected(WebModel model, int index)
        {
            detailView.setData(model);
            // The first item has no predecessor, so the previous button is hidden; the next
            // button's visibility is not changed here.
            if (index == 0)
            {
                detailView.previousBtn.IsVisible = false;
            }
            else
            {
                detailView.previousBtn.IsVisible = true;
            }
        }
        public string nextButtonPressed(WebModel model)
        {
            return masterView.selectNext(model);
        }
        public string prvButtonPressed(WebModel model)
        {
            return masterView.selectPrevious(model);
        }
        /// <summary>
        /// The master view reaches this as its nodataDelegate; it swaps the loading placeholder for
        /// the grid.
        /// </summary>
        public void changeView()
        {
            gridView.IsVisible = true;
            nodataView.IsVisible = false;
        }
        void reportSearchCompleted(string searchbyname)
        {
            // Null or empty text leaves the current list in place and the cancel button hidden.
            if (!string.IsNullOrEmpty(searchbyname))
            {
                string searchUrl = ServerUrl.REPORTS_SEARCH_URL;
                // The text is URL-escaped, so "ABC Ltd" is appended as "ABC%20Ltd".
                masterView.url = searchUrl + Uri.EscapeDataString(searchbyname);
                masterView.fetchData(true);
                masterView.selectedItemNull();
                cancelButton.IsVisible = true;
            }
        }
        void onClick_cancelButton(object sender, EventArgs e)
        {
            // Clears the search and reloads the feed stored in url, dropping any selection.
            entry.Text = "";
            cancelButton.IsVisible = false;
            reportDefault(url);
            masterView.selectedItemNull();
        }
    }
}
