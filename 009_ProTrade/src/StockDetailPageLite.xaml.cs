/*
 * Shows the detail screen for one instrument (the ScripModel passed in), built from a widget
 * layout read from the Config.StockDetailPageMobile.json file. The constructor trims that layout,
 * loads it into dbView, finds the chart, info and BaikaiOldView widgets by type name and hands
 * each the same scrip model. Segment taps and carousel swipes both go through one lazy loader and
 * then tell the platform orientation handler whether rotation is allowed. Appear and disappear
 * events start and stop quotes and are forwarded to the three widgets. Size changes switch between
 * a portrait layout with tabs and buy/sell buttons and a landscape layout where the chart fills
 * the screen.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Localization;
using System;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class StockDetailPageLite : CustomOrientationPage
    {

        /// <summary>
        /// Set by the caller when the page is opened from a watchlist; addToWatchlist then shows a
        /// toast instead of opening the watchlist picker.
        /// </summary>
        public bool isFromWatchlist;
        public ScripModel scripModel;

        CustomAlert customAlert = new CustomAlert();
        FontIcon icon = new FontIcon();
        private IStockDataService sdr;
        /// <summary>
        /// Guards against a second tap on BUY or SELL starting another order navigation; it is
        /// cleared on the first tap and set again in OnAppearing.
        /// </summary>
        private bool showPlaceOrder;
        private BaikaiOldView BaikaiOldView;
        private StockInfoView StockInfoView;
        private StockChartInfoView StockChartInfoView;
        private SegmentControl TabSegment;
        private List<WidgetView> wigdetList;
        /// <summary>
        /// Full type names of widgets already handled by loadDataForPositionSelected, so each
        /// widget type is set up at most once per page instance.
        /// </summary>
        private List<String> cacheWigdetList;
        /// <summary>
        /// Tab or carousel index where rotation is allowed; nothing in this class assigns it, so it
        /// keeps its default of 0.
        /// </summary>
        private int orientationPosition;
        /// <summary>
        /// Orientation last applied by handleOrientation; OnSizeAllocated compares new sizes
        /// against it to detect a real rotation.
        /// </summary>
        private bool isPreviousOrientationPotrait = true;
        private const double reduceHeight = 40;    //To handle buy / Sell button height 
        private const double reduceSFHeight = 25;  // Stock details height is 25px
        ToolbarItem AddToWatchlistIcon;
        ToolbarItem AlertIcon;

        public int segCurrentIndex { get; private set; }
        public ObservableCollection<ContentView> ContentViews { get; set; }

        public StockDetailPageLite(ScripModel item, int index = 0)
        {
            Log.print("Contructure StockDetailPageLite");

            InitializeComponent();

            cacheWigdetList = new List<string>();

            icon.setIcon(customBackBtn, FontIcon.BACK);
            customNavigationBar.IsVisible = false;
            scripModel = item;
            customHeaderLbl.Text = scripModel.TradingSymbol;
            sdr = (IStockDataService)RestClient.Instance.GetStockDataService();

            // The JSON must have widget_config.child as an array of at least 11 entries, because
            // filterJson removes entries 3 to 10 by position.
            JObject widgetParentTemplate = readFile("Config.StockDetailPageMobile.json");

            widgetParentTemplate = filterJson(widgetParentTemplate);
            dbView.loadConfig(widgetParentTemplate, this.GetType().Namespace, this, 0);
            wigdetList = dbView.GetAllDashboardWidgets();

            // Widgets are matched on their full type name; if the layout lacks any of the three
            // views, its field stays null and the setScriptModel calls below throw.
            for (int i = 0; i < wigdetList.Count; i++)
            {
                if (wigdetList[i].GetType().ToString().Equals("ProTrade.BaikaiOldView"))
                {
                    BaikaiOldView = (BaikaiOldView)wigdetList[i];

                }
                else if (wigdetList[i].GetType().ToString().Equals("ProTrade.StockInfoView"))
                {
                    StockInfoView = (StockInfoView)wigdetList[i];
                }
                else if (wigdetList[i].GetType().ToString().Equals("ProTrade.StockChartInfoView"))
                {
                    StockChartInfoView = (StockChartInfoView)wigdetList[i];
                }

            }

            this.TabSegment = dbView.GetSegmentControl();
            StockChartInfoView.setScriptModel(item);
            StockInfoView.setScriptModel(item);
            BaikaiOldView.setScriptModel(item);

            TabSegment.SelectedSegmentChanged += OnSegmentSelect;

            // Swipes run the same steps as OnSegmentSelect, so the carousel position and the
            // segment index must refer to the same widget order.
            dbView.getCarouselViewControl().PositionSelected += (sender, e) =>
            {
                loadDataForPositionSelected(e);

                if (e == orientationPosition)
                {
                    DependencyService.Get<IOrientationHandler>().shouldRotate(true);
                }
                else
                {
                    stopOrientationTimer();
                    DependencyService.Get<IOrientationHandler>().shouldRotate(false);
                }
            };
            // Runs before the page has been laid out, so IsPortrait sees the initial Width and
            // Height rather than the final screen size.
            handleOrientation();
            checkModules(item);
            dbView.setSelectedSegmentIndex(index);
        }

        public void btnTapped(object sender, EventArgs e)
        {
            // The action is chosen by the button's visible Text, so the labels must be exactly
            // "SELL" and "BUY". The page is forced back to portrait whether or not an order was
            // opened.
            if (((Button)sender).Text.Equals("SELL") && showPlaceOrder)
            {
                showPlaceOrder = false;
                prepareNavForPlaceOrder("S");
            }
            else if (((Button)sender).Text.Equals("BUY") && showPlaceOrder)
            {
                showPlaceOrder = false;
                prepareNavForPlaceOrder("B");
            }
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }

        private void checkModules(ScripModel item)
        {
            bool isOptionChain = false;
            isOptionChain = true;
            if (isOptionChain)
            {
                loadData();
            }
        }

        private JObject readFile(String fileName)
        {
            String ptextApp = Utility.ReadFile(fileName);
            return JObject.Parse(ptextApp);
        }

        private void loadData()
        {
            for (int i = 0; i < wigdetList.Count; i++)
            {
                String wigdet = wigdetList[i].GetType().ToString();
                Log.print("INVALID : " + wigdet);


            }

        }

        private void loadDataForPositionSelected(int position)
        {
            // position indexes wigdetList directly, so it has to be a valid index in the loaded
            // widget list.
            String wigdet = wigdetList[position].GetType().ToString();

            // Only StockNewsView gets its scrip model here, on first display rather than in the
            // constructor. If two widgets share a type, only the first one selected is handled.
            if (cacheWigdetList.Contains(wigdet))
            {
                return;
            }
            cacheWigdetList.Add(wigdet);

            if (wigdet.Equals("ProTrade.StockNewsView"))
            {

                StockNewsView stockNewsView = (StockNewsView)wigdetList[position];
                stockNewsView.SetScripModel(scripModel);
            }
        }

        private JObject filterJson(JObject jObj)
        {

            var child = jObj.GetValue("widget_config") as JObject;

            var widgets = child.GetValue("child") as JArray;

            // Entries are removed from the highest index down so each earlier removal leaves the
            // lower positions unchanged. From an 11-entry array this keeps entries 0, 1 and 2.
            widgets.RemoveAt(10);
            widgets.RemoveAt(9);
            widgets.RemoveAt(8);
            widgets.RemoveAt(7);
            widgets.RemoveAt(6);
            widgets.RemoveAt(5);
            widgets.RemoveAt(4);
            widgets.RemoveAt(3);



            return jObj;

        }

        void BackToPotraitPressed(object sender, EventArgs e)
        {
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }
        protected override void OnAppearing()
        {
            // Re-arms the BUY/SELL guard each time the page comes back, for example after
            // returning from the order screen.
            showPlaceOrder = true;
            BindingContext = scripModel;
            sdr.ShowQuotes(scripModel, true);
            StockChartInfoView.onAppearing();
            BaikaiOldView.onAppearing();
            StockInfoView.onAppearing();
            MainPage.MenuItems.StockDetailPageIcons();
            MainPage.MenuItems.scriptModel = scripModel;

            // Restores rotation permission if the page reappears with the rotatable tab selected,
            // since OnDisappearing forces portrait.
            if (TabSegment.SelectedSegment == orientationPosition)
            {
                DependencyService.Get<IOrientationHandler>().shouldRotate(true);
            }
        }

        protected override void OnDisappearing()
        {
            // Undoes the OnAppearing setup: clears the shared menu model and binding, stops the
            // widgets, and forces portrait.
            MainPage.MenuItems.scriptModel = null;
            BindingContext = null;
            stockDetailTopView.removeBinding();
            StockChartInfoView.onDisappearing();
            StockInfoView.onDisappearing();
            BaikaiOldView.onDisappearing();
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }

        private void stopOrientationTimer()
        {

        }

        public void AddAddToWatchlistIcon()
        {
            // The toolbar item is created once and reused on later calls.
            if (AddToWatchlistIcon == null)
            {
                AddToWatchlistIcon = new ToolbarItem("", "addToWatchlist.png", addToWatchlist, ToolbarItemOrder.Primary, priority: 0);
            }
            ToolbarItems.Add(AddToWatchlistIcon);
        }
        private void RemoveAddToWatchlistIcon()
        {
            ToolbarItems.Remove(AddToWatchlistIcon);
        }
        public void AddAlertMenuIcon()
        {
            if (AlertIcon == null)
            {
                AlertIcon = new ToolbarItem("", "alert_icon.png", OpenAlertPage, ToolbarItemOrder.Primary, priority: 1);
            }
            ToolbarItems.Add(AlertIcon);
        }

        private void OpenAlertPage()
        {
            AlertView alertView = new AlertView(scripModel);
            MainPage.ProTradeNavigation.OpenWidget(alertView, L10n.Localize("ALERT_CAPS_OFF"));
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }

        private void addToWatchlist()
        {
            if (isFromWatchlist)
            {
                isFromWatchlist = true;
                Utility.MakeToast(L10n.Localize("ALREADY_IN_WATCHLIST"));
            }
            else
            {
                Utility.OpenWatchListSelection(scripModel, AddToWatchListCallback);
            }
        }

        private void AddToWatchListCallback(int code, string message)
        {
            // A code of 1 counts as success and marks the scrip as in a watchlist, so later taps
            // show the toast. Any other code shows the returned message.
            if (code == 1)
            {
                isFromWatchlist = true;
            }
            else
            {
                Utility.MakeToast(message);
            }
        }

        private void prepareNavForPlaceOrder(string transactionType)
        {
            MainPage.ProTradeNavigation.NormalPageIcon();
            Utility.OpenPlaceOrder(L10n.Localize("PLACE_ORDER_CAPS_OFF"), scripModel, transactionType);
        }

        private bool IsPortrait()
        {
            // Equal width and height count as landscape.
            return Width < Height;
        }

        double getPageHeight()
        {
            // Takes the screen width minus 25 (the stock details strip) as the chart height used
            // in landscape.
            return Utility.screenWidth - reduceSFHeight;
        }


        private void handleOrientation()
        {
            // OnSizeAllocated can run before or after the constructor has found the chart widget;
            // without the chart there is nothing to resize.
            if (StockChartInfoView == null)
            {
                return;
            }

            if (IsPortrait())
            {
                isPreviousOrientationPotrait = true;
                Log.print("Application Is in portrait");
                TabSegment.IsVisible = true;
                btn_buy.IsVisible = true;
                btn_sell.IsVisible = true;
                stockDetailTopView.IsVisible = true;
                NavigationPage.SetHasNavigationBar(this, true);
                // Swipe, custom bar and chart changes are queued on the main thread because size
                // callbacks can arrive during layout.
                Device.BeginInvokeOnMainThread(() =>
                {
                    dbView.getCarouselViewControl().IsSwipingEnabled = true;
                    customNavigationBar.IsVisible = false;
                    StockChartInfoView.onLandscapeChange();

                });
            }
            else
            {
                isPreviousOrientationPotrait = false;
                Log.print("Application Is in Landscape");

                btn_buy.IsVisible = false;
                btn_sell.IsVisible = false;


                TabSegment.IsVisible = false;
                stockDetailTopView.IsVisible = false;
                NavigationPage.SetHasNavigationBar(this, false);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Swiping is disabled in landscape so the full-screen chart cannot be swiped
                    // away to another widget.
                    dbView.getCarouselViewControl().IsSwipingEnabled = false;
                    customNavigationBar.IsVisible = false;
                    StockChartInfoView.height = getPageHeight();
                    StockChartInfoView.onPotraitChange();
                });

            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // handleOrientation runs only when the width/height relation flips against the stored
            // orientation. For example, with portrait stored, a 800 x 400 allocation triggers it,
            // while a second 800 x 400 allocation does not.
            if (((isPreviousOrientationPotrait && width > height) || (!isPreviousOrientationPotrait && width < height)))
            {
                handleOrientation();
            }
            else
            {
                // Stays in landscape but with more height than the chart was given, such as after
                // system bars hide; the chart is then grown to the full height.
                if (!isPreviousOrientationPotrait && StockChartInfoView.height < height)
                {
                    StockChartInfoView.FullLandscapeheight(height);
                }
            }
        }

        private void OnSegmentSelect(object senderObj, int segmentIndex)
        {
            // Lazy setup runs before the rotation decision, and any index other than
            // orientationPosition turns rotation off.
            loadDataForPositionSelected(segmentIndex);
            if (segmentIndex == orientationPosition)
            {
                DependencyService.Get<IOrientationHandler>().shouldRotate(true);
            }
            else
            {
                stopOrientationTimer();
                DependencyService.Get<IOrientationHandler>().shouldRotate(false);
            }
        }

        public void OpenInLandscapeMode()
        {
        }

    }
}
