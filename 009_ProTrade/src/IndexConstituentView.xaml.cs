/*
 * Shows the constituents of one index in an expandable table inside a widget. The constructor
 * builds the table, stores the model and then requests data. The service callback switches to the
 * main thread, hides the activity indicator, and then loads the returned list, reloads the current
 * list, or shows an error alert whose retry repeats the request. Retry and refresh run the same
 * request. A context-menu choice opens quotes for the chosen row and passes its scrip model to the
 * delegate.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class IndexConstituentView : WidgetView, ExpandableHSTableViewListener<MarketOverviewModel>
    {
        protected ExpandableHSTableView<MarketOverviewModel, IndexConstituentCellView> hsTableView = null;
        private CustomAlert customAlert = null;
        /// <summary>
        /// Starts empty, so a status of -2 before any successful load hands the table an empty
        /// collection.
        /// </summary>
        private ObservableCollection<MarketOverviewModel> marketList = new ObservableCollection<MarketOverviewModel>();
        public IndexConstituentDelegate indexDelegate { get; set; } = null;
        MarketOverviewModel Model;

        public IndexConstituentView(MarketOverviewModel model)
        {
            InitializeComponent();
            customAlert = new CustomAlert();
            // The table must exist and the model must be set before the request, because the
            // callback loads into the table and the request reads the model's symbol and segment.
            PrepareTableView();
            Model = model;
            GetResponse();
        }
        public void PrepareTableView()
        {
            hsTableView = new ExpandableHSTableView<MarketOverviewModel, IndexConstituentCellView>(ListViewCachingStrategy.RecycleElement);
            hsTableView.ExpListener = this;
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetSeparatorColor(UIConstants.FinTabDividerColor);
            hsTableView.SetBackGroundColor(Color.Transparent);
            hsTableView.SetHasUnevenRows(true);
            hsTableView.SetRetryButtonText("Try Again");
            hsTableView.SetNoDataLabelText("No Data");
            if (Device.OS == TargetPlatform.Android)
            {
                // The resource must exist and hold a boxed int, or this cast throws on Android.
                int rowDefaultHeight = (int)Application.Current.Resources["App_ThreeLabelCellSize"];
                hsTableView.SetRowHeight(rowDefaultHeight);
            }
            hsTableView.HeightRequest = 1;
            hsTableView.SetNoDataLabelStyle(UIConstants.HST_NoDataLabelStyle);
            var element = (View)hsTableView;
            // Places the table in column 0, row 2 of the grid.
            gridName.Children.Add(element, 0, 2);
        }

        public override void onAppearing()
        {
            // The menu is reloaded on every appearance.
            List<MenuOption> menuOptions = ExpandableMenuOptionsManager.GetMoversContextOptions();
            hsTableView.LoadMenu(menuOptions);

        }
        public void GetResponse()
        {
            CustomActivityIndicatorManager.Show();
            IMarketOverviewService service = ServiceManager.GetInstance().GetMarketOverviewService();
            service.GetIndexConstituentData(Model.KeySymbol, Model.exchangeSegment, Response);
        }
        private void Response(ObservableCollection<MarketOverviewModel> datalist, int status, string message)
        {
            // All of the table and alert work inside this block runs on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                // Status 1 replaces the list, -2 keeps the previous list, and any other status
                // shows the message with a retry.
                if (status == 1)
                {
                    marketList = datalist;
                    hsTableView.LoadData(marketList);
                }
                else if (status == -2)
                {
                    hsTableView.LoadData(marketList);
                }
                else
                {
                    customAlert.ShowAlert(message, (x) =>
                    {
                        GetResponse();
                    }, "Error", "Try again");
                }
            });
        }
        /// <summary>
        /// Left empty, so tapping a row does nothing beyond what the table does itself.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, MarketOverviewModel item)
        {
        }

        public void OnRetryButtonClicked()
        {
            GetResponse();
        }

        public void OnTableRefreshSelected()
        {
            GetResponse();
        }
        public void ScrollToIndex(double x, double y)
        {
        }

        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, MarketOverviewModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            // The token must be a string here. A value of "-" means no tradable token, so a toast
            // is shown instead.
            string scripToken = (string)DataModel.scripToken;
            if (!scripToken.Equals("-"))
            {
                // Without a delegate, nothing happens at all, not even the quote display.
                if (indexDelegate != null)
                {
                    // The looked-up model gets the row's exchange and display name before quotes
                    // are shown and the delegate is notified.
                    ScripModel ScripModel = RestClient.Instance.OmneFeeder.GetScripModels(DataModel.scripToken, DataModel.exchangeSegment, false);
                    ScripModel.ExchangeName = DataModel.exchange;
                    ScripModel.TradingSymbol = DataModel.displayName;
                    RestClient.Instance.GetStockDataService().ShowQuotes(ScripModel);
                    indexDelegate.IndexConstituentViewListener(ScripModel, SelectedIndex);
                }
            }
            else Utility.MakeToast("No Data Available.");
        }
        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, MarketOverviewModel item)
        {
        }
    }
}
