/*
 * A trade book widget that fetches trades from the trade service and shows them in an expandable
 * table, with a filter popup and a context menu per row. The constructor sets up the table, the
 * filter listener and the layout, and data is then loaded on appearing, on retry, on refresh and
 * after a filter is applied. Each load calls GetAllTrades with the current filter and passes
 * TradeBookDataResponse as the callback, which fills the table. Menu picks go through an internet
 * check and then ActionSelected, which opens a detail or position conversion widget.
 * FilterTradeOrders holds the last applied filter, so every later reload reuses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
namespace ProTrade
{
    public partial class TradeBookView : WidgetView, ExpandableHSTableViewListener<TradeModel>, ICustomTabView, ITradeFilterDelegate
    {
        /// <summary>
        /// Built in the constructor. Row actions, retry and refresh reach this class through its
        /// ExpListener.
        /// </summary>
        ExpandableHSTableView<TradeModel, NewTradeBookViewCell> HSTableView;
        ITradeService TradeDataService;
        /// <summary>
        /// A single filter popup instance is kept so that Btn1_method can check whether this same
        /// page is already on the popup stack.
        /// </summary>
        TradeFilterView TradeFilter = new TradeFilterView();
        /// <summary>
        /// Stays null until OnFilterApplied runs, so loads before any filter pass null to
        /// GetAllTrades.
        /// </summary>
        FilterDataModel FilterTradeOrders = null;

        List<ActionData> action = new List<ActionData>();

        FontIcon icon = FontIcon.getInstance();

        public TradeBookView()
        {
            InitializeComponent();

            TradeDataService = RestClient.Instance.GetTradeService();

            // Makes the popup call OnFilterApplied on this view when the user confirms a filter.
            TradeFilter.TradeFilterListener = this;

            icon.setIcon(btn_1, FontIcon.FILTER);

            newTradeBook.IsVisible = true;
            newTradeBook.SetupHeader();
            // RecycleElement makes the list reuse cell instances while scrolling instead of
            // creating one per trade.
            HSTableView = new ExpandableHSTableView<TradeModel, NewTradeBookViewCell>(ListViewCachingStrategy.RecycleElement);
           
            // Routes the table's callbacks (menu items, retry, refresh) to the listener methods
            // below.
            HSTableView.ExpListener = this;
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
			HSTableView.SetBackGroundColor(Color.Transparent);
			HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

            HSTableView.SetRetryButtonText("Try Again");
			HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            // Places the table in grid row 2, column 0, and lets it span both columns.
            MainGrid.Children.Add(HSTableView, 0, 2);
            Grid.SetColumnSpan(HSTableView, 2);


            // On phones the tab buttons are still built here, even though tabView is hidden
            // unconditionally after this block.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                tabView.IsVisible = true;
                prepareNavigationBtn();
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                tabView.IsVisible = false;
            }

            // we have to show filter as popup for all device and remove in case of tablet.

            tabView.IsVisible = false;

            TradeFilterLayout.IsVisible = true;

        }

        /// <summary>
        /// Shows the activity indicator before the request. TradeBookDataResponse hides it when the
        /// service calls back.
        /// </summary>
        void LoadTradeData()
        {
            CustomActivityIndicatorManager.Show();
            this.TradeDataService.GetAllTrades(FilterTradeOrders, TradeBookDataResponse);
        }

        /// <summary>
        /// onTabClicked maps tags 0 to 3 to the position, order, holdings and limits views, which
        /// is the same order the buttons are added here.
        /// </summary>
        private void prepareNavigationBtn()
        {
            tabView.customTabView = this;

            List<TabButtonData> list = new List<TabButtonData>();

            TabButtonData TradeBookData = new TabButtonData();
            TradeBookData.title = L10n.Localize("TAB_POSITIONS", "");
            TradeBookData.icon = FontIcon.POSITION;
            TradeBookData.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            list.Add(TradeBookData);


            TabButtonData OrderBookData = new TabButtonData();
            OrderBookData.title = L10n.Localize("POSITION_ORDER_BOOK", "");
            OrderBookData.icon = FontIcon.ORDER_BOOK;
            OrderBookData.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            list.Add(OrderBookData);


            TabButtonData HoldingsData = new TabButtonData();
            HoldingsData.title = L10n.Localize("TAB_HOLDINGS", "");
            HoldingsData.icon = FontIcon.HOLDINGS;
            HoldingsData.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            list.Add(HoldingsData);

            TabButtonData LimitsData = new TabButtonData();
            LimitsData.title = L10n.Localize("TAB_LIMITS", "");
            LimitsData.icon = FontIcon.LIMITS;
            LimitsData.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            list.Add(LimitsData);


            tabView.prepareTabs(list);
        }

        /// <summary>
        /// A tag outside 0 to 3 falls through every branch and does nothing.
        /// </summary>
        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            MainPage mainpage = ((MainPage)Application.Current.MainPage);

            if (navigationButtonView.tag == 0)
            {
                mainpage.expandableListView.SelectItem("Trade", "PositionView");
            }
            else if (navigationButtonView.tag == 1)
            {
                mainpage.expandableListView.SelectItem("Trade", "OrderView");
            }
            else if (navigationButtonView.tag == 2)
            {
                mainpage.expandableListView.SelectItem("Trade", "HoldingsView");
            }
            else if (navigationButtonView.tag == 3)
            {
                mainpage.expandableListView.SelectItem("Trade", "LimitsView");
            }
        }
        /// <summary>
        /// The status code and message are not read. Whatever collection arrives is handed straight
        /// to the table.
        /// </summary>
        void TradeBookDataResponse(ObservableCollection<TradeModel> trades, int code, string message)
        {
            CustomActivityIndicatorManager.Hide(false);
            this.HSTableView.LoadData(trades);
        }

        #region Widgetinterface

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

        /// <summary>
        /// The context menu is loaded before the data request, so rows that arrive already have
        /// their menu options. The trades are fetched again on every appearance.
        /// </summary>
        public override void onAppearing()
        {
            MainPage.MenuItems.HomeMainPageIcon();

			List<MenuOption> options = ExpandableMenuOptionsManager.GetTradeContextMenuOptions();
			this.HSTableView.LoadMenu(options, -1);
            LoadTradeData();

        }

        public override void onDisappearing()
        {
           
        }

        public void OnItemSelected(int selectedItemIndex, TradeModel item)
        {

        }

        /// <summary>
        /// Index 0 opens the trade detail, index 1 tries a position conversion, and any other index
        /// does nothing. For conversion, a Pcode of BO or CO is rejected first with a message
        /// naming it, for example "Product conversion is not allowed on CO Product.". Otherwise
        /// OrderRest must allow the conversion and PosFlag must be true before the widget opens.
        /// </summary>
        public void ActionSelected(int index, TradeModel selectedTradeModel)
        {
             if (index == 0)
            {
                this.OpenWidget(new TradeDetailView(selectedTradeModel), L10n.Localize("TRADE_DETAIL","" ));
			}
			
            else if (index == 1)
            {
                // Position Conversion
                if (selectedTradeModel.Pcode.Equals("BO") || selectedTradeModel.Pcode.Equals("CO"))
                {
                    Utility.MakeToast("Product conversion is not allowed on " + selectedTradeModel.Pcode + " Product.");

                }
                else if (OrderRest.IsPositionConversionPossiable(selectedTradeModel.Pcode, selectedTradeModel.Exchange, selectedTradeModel.Symbol, selectedTradeModel.Exchseg))
                {
                    if (selectedTradeModel.PosFlag == true)
                    {
                        PositionConversionWidget widget = new PositionConversionWidget();
                        widget.setTrade(selectedTradeModel);
                        // Opens the conversion widget with bottom padding, the same argument
                        // values that the OpenWidget helper uses by default.
                        MainPage.ProTradeNavigation.OpenWidget(widget,L10n.Localize("POSITION_CONVERSION","") , true, null, false, true);
                    }
                    else
                    {
                        Utility.MakeToast(L10n.Localize("PARTIAL_POSITION_DISABLED", ""));
                    }
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("TRADE_CONVERSION_DENIAL", ""));
                }
            }

        }

		public void OnRetryButtonClicked()
		{
			LoadTradeData();
		}

		public void OnTableRefreshSelected()
		{
			LoadTradeData();
		}

        public void ScrollToIndex(double x, double y)
        {
        }

        /// <summary>
        /// Wraps the navigation call with fixed middle arguments, so callers pass only the widget,
        /// the title and the padding flag.
        /// </summary>
        void OpenWidget(WidgetView widgetView,string title,bool addBottomPadding = true)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true, null, false, addBottomPadding);
        }

        /// <summary>
        /// Nothing runs without a connection. The menu's SelectedIndex is passed on unchanged as
        /// the action index that ActionSelected branches on.
        /// </summary>
        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, TradeModel item, ExpandableContextMenu ExpandableContextMenu)
        {
            if (!Utility.IsInternetAvailable())
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
                return;
            }

			ActionSelected(SelectedIndex, item);
        }

        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, TradeModel item)
        {

        }

		#endregion

		#region FilterEvents
		/// <summary>
		/// The popup is pushed only when this instance is not already on the stack, so tapping the
		/// button twice does not push it twice.
		/// </summary>
		async void Btn1_method(System.Object sender, System.EventArgs e)
        {
            if (!PopupNavigation.Instance.PopupStack.Contains(TradeFilter))
            {
                // Load Filter screen as a popup
                await PopupNavigation.Instance.PushAsync(TradeFilter, true);
            }
        }

        /// <summary>
        /// The filter is saved first so that later refreshes and retries reuse it. The button stays
        /// in the secondary colour when the filter is null or all three fields are "ALL". If any
        /// one field differs, for example an Exchange other than "ALL", the button turns Primary to
        /// show a filter is active.
        /// </summary>
        public void OnFilterApplied(FilterDataModel filter)
        {
            
            FilterTradeOrders = filter;

            if (filter == null || (filter.Exchange.Equals("ALL") && filter.ProductType.Equals("ALL") && filter.Action.Equals("ALL")))
            {
                btn_1.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            }
            else
                btn_1.TextColor = (Color)Application.Current.Resources["Primary"];

            // Calls the service directly instead of LoadTradeData, so no indicator is shown for
            // this request, although the callback still calls Hide.
            TradeDataService.GetAllTrades(filter, TradeBookDataResponse);
        }
        #endregion
    }
}
