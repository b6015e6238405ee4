/*
 * Shows market data in three segments: equity indices in the XAML list view, and commodities or
 * currencies in a table view built in code. The constructor configures that table and requests
 * data from the global market service. It then attaches the segment handler, which binds the
 * chosen collection and shows the matching column labels. Response runs on the main thread. On
 * success it swaps in the new collections and reapplies the remembered segment so the views bind
 * them. On other statuses it shows a toast. Retry and refresh from the table request the data
 * again.
 */
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade {
    public partial class MarketMainPage : WidgetView, HSTableViewListener<GlobalMarketModel> {

        HSTableView<GlobalMarketModel, GlobalMarketCell> HSTableView;
        /// <summary>
        /// Commodity and currency lists start empty so the handler has a collection to load before
        /// the first response arrives.
        /// </summary>
        ObservableCollection<GlobalMarketModel> ComoditylistData = new ObservableCollection<GlobalMarketModel>();
        ObservableCollection<GlobalMarketModel> CurrencylistData = new ObservableCollection<GlobalMarketModel>();
        ObservableCollection<IndexMarketModel> IndexlistData;
        /// <summary>
        /// Holds 0 for indices, 1 for commodities and 2 for currencies, kept so Response can
        /// reapply the same segment after new data replaces the collections.
        /// </summary>
        int SelectedSegment;
        
        public MarketMainPage() {
            InitializeComponent();

            IndexlistData = new ObservableCollection<IndexMarketModel>();

            // Cells are recycled, so each GlobalMarketCell must fully rebind from its model when
            // reused.
            this.HSTableView = new HSTableView<GlobalMarketModel, GlobalMarketCell>(ListViewCachingStrategy.RecycleElement);
            this.HSTableView.SetBackGroundColor(Color.Transparent);
            this.HSTableView.listener = this;
            this.HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HSTableView.SetHasUnevenRows(true);
            this.HSTableView.SetSelectionHighLight(false);
            this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            this.HSTableView.SetSeparatorColor((Color)Xamarin.Forms.Application.Current.Resources["Divider"]);
            this.HSTableView.SetNoDataLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetInfoLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetRetryButtonText("Try Again");
            this.HSTableView.SetRetryButtonStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_RetryButtonStyle"]);
            // The cast throws if the resource is missing or is not stored as an int.
            int rowHeight = (int)Xamarin.Forms.Application.Current.Resources["App_TwoLabelCellSize"];
            this.HSTableView.SetRowHeight(rowHeight);

            // Results come back only through Response, which reapplies the segment handler
            // attached below.
            GetGlobalMarketData();

            segementControls.AddSegment("Equity Indices");
            segementControls.AddSegment("Commodities");
            segementControls.AddSegment("Currencies");

            nameLbl.Text = L10n.Localize("NAME_IN_CAPS", "");
            lastLbl.Text = L10n.Localize("LAST", "");
            changeLbl.Text = L10n.Localize("CHANGE_TEXT", "");
            commodityLastLbl.Text = L10n.Localize("LAST", "");

            segementControls.SelectedSegmentChanged += (object senderObj, int segmentIndex) => {
                SelectedSegment = segmentIndex;
                if (segmentIndex == 0) {
                    listView.IsVisible = true;
                    HSTableView.IsVisible = false;
                    lastLbl.IsVisible = true;
                    changeLbl.IsVisible = true;
                    commodityLastLbl.IsVisible = false;
                    commodityLastLbl.IsEnabled = false;
                    // Index data uses the list view; the table stays in the layout but is hidden
                    // rather than removed.
                    listView.ItemsSource = IndexlistData;
                }
                else if (segmentIndex == 1) {
                    listView.IsVisible = false;
                    HSTableView.IsVisible = true;
                    lastLbl.IsVisible = false;
                    changeLbl.IsVisible = false;
                    HSTableView.LoadData(ComoditylistData);
                    // The Contains check keeps the table from being added twice when switching
                    // between segments 1 and 2; it is placed at column 0, row 3.
                    if (!topLayout.Children.Contains(HSTableView))
                        topLayout.Children.Add(HSTableView,0,3);
                    commodityLastLbl.IsVisible = true;
                    Log.print("List data is: "+ComoditylistData.Count.ToString());
                }
                else {
                    lastLbl.IsVisible = true;
                    commodityLastLbl.IsVisible = false;
                    changeLbl.IsVisible = true;
                    commodityLastLbl.IsEnabled = false;
                    listView.IsVisible = false;
                    HSTableView.IsVisible = true;
                    HSTableView.LoadData(CurrencylistData);
                    if (!topLayout.Children.Contains(HSTableView))
                        topLayout.Children.Add(HSTableView, 0, 3);
                    Log.print("List data is: "+CurrencylistData.Count.ToString());
                }
            };
            segementControls.SelectedSegment = 0;
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// Clearing the selection stops a row from staying highlighted. Setting it to null raises
        /// this event again with a null item, which the early return absorbs.
        /// </summary>
        void OnSubItemSelected(object sender, SelectedItemChangedEventArgs e) {
            if (e.SelectedItem == null)
                return;
            ListView list = (ListView)sender;
            list.SelectedItem = null;
        }

        public void OnItemSelected(int selectedItemIndex, GlobalMarketModel item) {
            Log.print("OnItemSelected");
        }

        public void OnRetryButtonClicked() {
            GetGlobalMarketData();
        }

        /// <summary>
        /// Refresh and retry both re-request everything; the table is updated only when Response
        /// reapplies the segment.
        /// </summary>
        public void OnTableRefreshSelected() {
            GetGlobalMarketData();
        }

        public void ScrollToIndex(double x, double y) {
            Log.print("ScrollToIndex");
        }

        void GetGlobalMarketData() {
            IGlobalMarketService globalMarket = ServiceManager.GetInstance().GetGlobalMarketService();
            globalMarket.GetGlobalMarketData(Response);
        }

        /// <summary>
        /// Status 1 is treated as success. Statuses -1, 509 and 507 show the service's message. Any
        /// other status shows a fixed text.
        /// </summary>
        void Response(ObservableCollection<IndexMarketModel> indexList, ObservableCollection<GlobalMarketModel> currencyList, ObservableCollection<GlobalMarketModel> commodityList, int status, string message) {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                // The activity indicator is hidden before the status is checked, so it is
                // dismissed on failure as well as success.
                CustomActivityIndicatorManager.Hide(false);
                if (status == 1) {
                    IndexlistData = indexList;
                    CurrencylistData = currencyList;
                    ComoditylistData = commodityList;
                    // The fields now point to new collection instances while the list and table
                    // still hold the old ones. Reapplying the current segment is what binds the
                    // fresh data.
                    segementControls.SetSelectedSegment(SelectedSegment);

                }
                else if (status == -1) {
                    Utility.MakeToast(message);
                }
                else if (status == 509) {
                    Utility.MakeToast(message);
                } else if (status == 507) {
                    Utility.MakeToast(message);
                }
                else {
                    Utility.MakeToast("Data Unavailable");
                }
            });
        }

    }
}
