/*
 * Shows the user's stock holdings in an expandable table and starts square-off orders for a chosen
 * holding. The constructor builds the header and the table, and it takes the holdings service.
 * onAppearing loads the data and the context menu. HoldingDataResponse binds the result and starts
 * live updates, which onDisappearing stops. Table callbacks come back through the listener
 * methods: retry and refresh reload the data, and menu or action choices either open a detail view
 * or look up a scrip and open an order widget. The collateral button asks for confirmation before
 * it calls the service.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class HoldingsView : WidgetView, ExpandableHSTableViewListener<HoldingModel>, ICustomTabView
    {
        /// <summary>
        /// ActionSelected reads entries from this list by action index, for indexes other than 0,
        /// and uses each entry's carried value to choose an exchange.
        /// </summary>
        private List<ActionData> action = new List<ActionData>();

        /// <summary>
        /// Generic over the row model and the cell type; this view is set as its listener, so table
        /// events arrive in the methods below.
        /// </summary>
        private ExpandableHSTableView<HoldingModel, NewHoldingViewCell> HSTableView;
        private NewHoldingLayout HoldingLayout;
        private IHoldingsService HoldingService;
        public HoldingsView()
        {
            InitializeComponent();

            int actionWidth = 0;

            HoldingLayout = new NewHoldingLayout();
            Header.Children.Add(HoldingLayout);
            HoldingLayout.SetupHeader();
            // RecycleElement reuses cell instances while scrolling, so cells must take all their
            // content from the bound HoldingModel.
            HSTableView = new ExpandableHSTableView<HoldingModel, NewHoldingViewCell>(ListViewCachingStrategy.RecycleElement);
            actionWidth = (int)Application.Current.Resources["App_TwoLabelCellSize"];
            Seperator.IsVisible = true;
            // Sends selection, action, menu, retry and refresh callbacks from the table to this
            // view.
            HSTableView.ExpListener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            // Fetched once per view instance; LoadHoldingData, the collateral square-off and the
            // update start/stop calls all use this same service.
            HoldingService = RestClient.Instance.GetHoldingService();
            // The tab bar starts hidden; prepareNavigationBtn fills it but does not make it
            // visible.
            tabView.IsVisible = false;
        }

        private void LoadHoldingData()
        {
            // The indicator shown here is hidden by HoldingDataResponse when the request
            // completes.
            CustomActivityIndicatorManager.Show();
            HoldingService.GetAllHoldings(HoldingDataResponse);
        }

        /// <summary>
        /// Adds four buttons: Positions, Trade Book, Order Book and Limits. onTabClicked maps tags
        /// 0 to 3 to the views in this same order.
        /// </summary>
        private void prepareNavigationBtn()
        {
            // Registers this view so that taps on the tab bar call onTabClicked.
            tabView.customTabView = this;
            List<TabButtonData> tabdata = new List<TabButtonData>();
            TabButtonData posbutton = new TabButtonData
            {
                title = L10n.Localize("TAB_POSITIONS"),
                icon = FontIcon.POSITION,
                iconColor = (Color)Application.Current.Resources["TBIconColor"]
            };
            tabdata.Add(posbutton);

            TabButtonData tradebookbutton = new TabButtonData
            {
                title = L10n.Localize("TAB_TRADE_BOOK"),
                icon = FontIcon.TRADE_BOOK,
                iconColor = (Color)Application.Current.Resources["TBIconColor"]
            };
            tabdata.Add(tradebookbutton);


            TabButtonData orderbookbutton = new TabButtonData
            {
                title = L10n.Localize("POSITION_ORDER_BOOK"),
                icon = FontIcon.ORDER_BOOK,
                iconColor = (Color)Application.Current.Resources["TBIconColor"]
            };
            tabdata.Add(orderbookbutton);

            TabButtonData limitsbutton = new TabButtonData
            {
                title = L10n.Localize("TAB_LIMITS"),
                icon = FontIcon.LIMITS,
                iconColor = (Color)Application.Current.Resources["TBIconColor"]
            };
            tabdata.Add(limitsbutton);
            tabView.prepareTabs(tabdata);
        }

        void CollateralClicked(object sender, System.EventArgs e)
        {

            CustomAlert alert = new CustomAlert();
            // The callback runs the square-off only when the chosen button's string is
            // "PositiveButton". Cancel does nothing, so the service is never called without
            // confirmation.
            alert.ShowAlert(L10n.Localize("SQUARE_OFF_COLLATERAL"), (arg) =>
            {
                if (arg.ToString().Equals("PositiveButton"))
                {
                    // The request is sent before the indicator is shown. SqureOfCollateralResponse
                    // hides the indicator when the reply arrives.
                    this.HoldingService.SqureOfCollateral(SqureOfCollateralResponse);
                    CustomActivityIndicatorManager.Show();
                }

            }, L10n.Localize("WARNING"), L10n.Localize("Ok"), L10n.Localize("Cancel"));
        }

        void SqureOfCollateralResponse(JObject data, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            // Code 1 shows the localized success toast. Any other code shows the message returned
            // with the response.
            if (code == 1)
            {
                Utility.MakeToast(L10n.Localize("SQUARE_OFF_COLLATERAL_DONE"));
            }
            else
            {
                Utility.MakeToast(message);
            }

        }


        //********************************CustomTabButton Clicked Response*************************************


        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            // The cast throws if the application's current MainPage is not a MainPage.
            MainPage mPage = (MainPage)Xamarin.Forms.Application.Current.MainPage;
            // Tags outside 0 to 3 fall through every branch and do nothing.
            if (navigationButtonView.tag == 0)
            {
                mPage.expandableListView.SelectItem("Trade", "PositionView");
            }
            else if (navigationButtonView.tag == 1)
            {
                mPage.expandableListView.SelectItem("Trade", "TradeBookView");
            }
            else if (navigationButtonView.tag == 2)
            {
                mPage.expandableListView.SelectItem("Trade", "OrderView");
            }
            else if (navigationButtonView.tag == 3)
            {
                mPage.expandableListView.SelectItem("Trade", "LimitsView");
            }
        }


        private void HoldingDataResponse(Holdings holdings, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            // The table is placed in column 0, row 1 of the grid on the first response only. Later
            // retries and refreshes reach this line again, and the Contains check keeps the table
            // from being added twice.
            if (!MainGrid.Children.Contains(HSTableView))
                MainGrid.Children.Add(HSTableView, 0, 1);
            if (holdings != null)
            {
                // Live updates start only after holdings arrive, and each reload calls this again.
                // onDisappearing is the matching stop.
                HoldingService.StartHoldingsUpdate();
                // Setting the holdings object as BindingContext feeds the XAML bindings, and
                // ValuationLayout is shown only once data exists.
                this.BindingContext = holdings;
                ValuationLayout.IsVisible = true;
                HSTableView.LoadData(holdings.HoldingsModel);
            }
            else
            {
                // A null result clears the table and leaves ValuationLayout as it was.
                HSTableView.LoadData(null);
            }

        }

        /// <summary>
        /// Row selection takes no action in this view.
        /// </summary>
        public async void OnItemSelected(int selectedItemIndex, HoldingModel item)
        {
        }

        public void ActionSelected(int index, HoldingModel selectedHoldingModel)
        {
            // Action 0 opens the detail view and never reads the action list.
            if (index == 0)
            {
                MainPage.ProTradeNavigation.OpenWidget(new HoldingDetailView(selectedHoldingModel), L10n.Localize("HOLDING_DETAIL"));
                return;
            }
            ActionData data = action[index];
            ScripModel scrip = null;
            Log.print("data " + selectedHoldingModel.Token1 + " " + selectedHoldingModel.Exch1 + " " + selectedHoldingModel.ExchSeg1);
            // The carried value is compared with five localized labels, and the match decides
            // which of the five token, segment and exchange sets is used. For example, a carried
            // value equal to the localized HOLDING_EXCH2 text uses Token2, ExchSeg2, Exch2 and
            // Bsetsym. If nothing matches, scrip stays null and the toast below is shown.
            if (data.carried.ToString().Equals(L10n.Localize("HOLDING_EXCH1")))
            {
                scrip = RestClient.Instance.OmneFeeder.GetScripModels(selectedHoldingModel.Token1, selectedHoldingModel.ExchSeg1);
                scrip.ExchangeName = selectedHoldingModel.Exch1;
                scrip.ExchangeSegment = selectedHoldingModel.ExchSeg1;
                // The order uses the holding's stored Price as its last trade price, not a fresh
                // quote.
                scrip.LastTradePrice = selectedHoldingModel.Price;
                scrip.TradingSymbol = selectedHoldingModel.Nsetsym;
            }
            else if (data.carried.ToString().Equals(L10n.Localize("HOLDING_EXCH2")))
            {
                scrip = RestClient.Instance.OmneFeeder.GetScripModels(selectedHoldingModel.Token2, selectedHoldingModel.ExchSeg2);
                scrip.ExchangeName = selectedHoldingModel.Exch2;
                scrip.ExchangeSegment = selectedHoldingModel.ExchSeg2;
                scrip.LastTradePrice = selectedHoldingModel.Price;
                scrip.TradingSymbol = selectedHoldingModel.Bsetsym;
            }
            else if (data.carried.ToString().Equals(L10n.Localize("HOLDING_EXCH3")))
            {
                scrip = RestClient.Instance.OmneFeeder.GetScripModels(selectedHoldingModel.Token3, selectedHoldingModel.ExchSeg3);
                scrip.ExchangeName = selectedHoldingModel.Exch3;
                scrip.ExchangeSegment = selectedHoldingModel.ExchSeg3;
                scrip.LastTradePrice = selectedHoldingModel.Price;
                // Branches 1, 3, 4 and 5 all take the symbol from Nsetsym. Only branch 2 uses
                // Bsetsym.
                scrip.TradingSymbol = selectedHoldingModel.Nsetsym;
            }
            else if (data.carried.ToString().Equals(L10n.Localize("HOLDING_EXCH4")))
            {
                scrip = RestClient.Instance.OmneFeeder.GetScripModels(selectedHoldingModel.Token4, selectedHoldingModel.ExchSeg4);
                scrip.ExchangeName = selectedHoldingModel.Exch4;
                scrip.ExchangeSegment = selectedHoldingModel.ExchSeg4;
                scrip.LastTradePrice = selectedHoldingModel.Price;
                scrip.TradingSymbol = selectedHoldingModel.Nsetsym;
            }
            else if (data.carried.ToString().Equals(L10n.Localize("HOLDING_EXCH5")))
            {
                scrip = RestClient.Instance.OmneFeeder.GetScripModels(selectedHoldingModel.Token5, selectedHoldingModel.ExchSeg5);
                scrip.ExchangeName = selectedHoldingModel.Exch5;
                scrip.ExchangeSegment = selectedHoldingModel.ExchSeg5;
                scrip.LastTradePrice = selectedHoldingModel.Price;
                scrip.TradingSymbol = selectedHoldingModel.Nsetsym;
            }

            if (scrip != null)
            {
                PlaceOrderWidget orderWidget = new PlaceOrderWidget();

                // Passes the holding's AvailableQty and Pcode with fixed arguments "S", "MKT",
                // true and "N". The same call appears in OnMenuItemSelected, so changes should be
                // made in both places.
                orderWidget.setSquareOffData(scrip, "S", selectedHoldingModel.AvailableQty, selectedHoldingModel.Pcode, "MKT", true, "N");
                // The widget title is the localized square-off prefix, then the exchange name
                // taken from the holding, then the localized holdings word.
                MainPage.ProTradeNavigation.OpenWidget(orderWidget, L10n.Localize("HOLDING_SQUARE_OFF") + " " + scrip.ExchangeName + " " + L10n.Localize("HOLDINGS"));
            }
            else
            {
                Utility.MakeToast(L10n.Localize("HOLDING_UNABLE"));
            }
        }

        public void OnRetryButtonClicked()
        {
            // Retry and pull-to-refresh both go through LoadHoldingData, so they show the
            // indicator and rebind the data in the same way.
            LoadHoldingData();
        }

        public void OnTableRefreshSelected()
        {
            LoadHoldingData();
        }

        public void ScrollToIndex(double x, double y)
        {
        }

        //*****************************Widget MandatoryMethods*****************************
        public override void onAdd()
        {

        }
        public override void onMaximize()
        {
        }
        public override void onMinimize()
        {
        }
        public override void onPause()
        {

        }
        public override void onRemove()
        {

        }
        public override void onResize()
        {

        }
        public override void onResume()
        {

        }
        public override void onLandscapeChange()
        {

        }
        public override void onPotraitChange()
        {

        }
        public override void onAppearing()
        {
            // This runs on every appearance, so the data and the context menu options are reloaded
            // each time the widget is shown.
            MainPage.MenuItems.HomeMainPageIcon();
            LoadHoldingData();
            List<MenuOption> options = ExpandableMenuOptionsManager.GetHoldingsContextMenuOptions();
            this.HSTableView.LoadMenu(options);
        }

        public override void onDisappearing()
        {
            // Stops the updates that HoldingDataResponse started, so they do not keep running
            // while the widget is hidden.
            HoldingService.StopHoldingsUpdate();
        }

        public void OnMenuItemSelected(MenuOption Item, int index, HoldingModel selectedHoldingModel, ExpandableContextMenu ExpandableContextMenu)
        {
            // Menu index 2 opens the detail view and index 0 uses the first exchange set. Any
            // other index, including 1, uses the second set.
            if (index == 2)
            {
                MainPage.ProTradeNavigation.OpenWidget(new HoldingDetailView(selectedHoldingModel), L10n.Localize("HOLDING_DETAIL"));
                return;
            }

            ScripModel scrip = null;
            if (index == 0)
            {
                // A null or empty Exch1 means the holding has no first-exchange entry, so the
                // method shows a toast and returns before the scrip lookup.
                if(selectedHoldingModel.Exch1 == null || selectedHoldingModel.Exch1.Equals(""))
                {
                    Utility.MakeToast("No quantity available for Square off NSE");
                    return;
                }
                scrip = RestClient.Instance.OmneFeeder.GetScripModels(selectedHoldingModel.Token1, selectedHoldingModel.ExchSeg1);
                scrip.ExchangeName = selectedHoldingModel.Exch1;
                scrip.ExchangeSegment = selectedHoldingModel.ExchSeg1;
                // Unlike ActionSelected, this path does not set TradingSymbol, so the symbol stays
                // as GetScripModels returned it.
                scrip.LastTradePrice = selectedHoldingModel.Price;
            }
            else
            {
                // Checks the second exchange the same way as the first; a null or empty Exch2
                // stops with a toast.
                if (selectedHoldingModel.Exch2 == null || selectedHoldingModel.Exch2.Equals(""))
                {
                    Utility.MakeToast("No quantity available for Square off BSE");
                    return;
                }
                scrip = RestClient.Instance.OmneFeeder.GetScripModels(selectedHoldingModel.Token2, selectedHoldingModel.ExchSeg2);
                scrip.ExchangeName = selectedHoldingModel.Exch2;
                scrip.ExchangeSegment = selectedHoldingModel.ExchSeg2;
                scrip.LastTradePrice = selectedHoldingModel.Price;
            }

            if(scrip != null)
            {
                PlaceOrderWidget orderWidget = new PlaceOrderWidget();
                
                orderWidget.setSquareOffData(scrip, "S", selectedHoldingModel.AvailableQty, selectedHoldingModel.Pcode, "MKT", true, "N");
                MainPage.ProTradeNavigation.OpenWidget(orderWidget, L10n.Localize("HOLDING_SQUARE_OFF") + " " + scrip.ExchangeName + " " + L10n.Localize("HOLDINGS"));
            }
            else
            {
                Utility.MakeToast(L10n.Localize("HOLDING_UNABLE"));
            }
        }

        /// <summary>
        /// No drawing is customised here, so the table's default context menu is used.
        /// </summary>
        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, HoldingModel item)
        {

        }
    }

}
