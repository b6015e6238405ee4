/*
 * Drives the detail page for one ScripModel: a header, a segment bar kept in step with a
 * horizontal carousel, and buy and sell buttons. The constructor fills the carousel with one
 * spinner placeholder per tab title from filterJson, and the first time a position is selected its
 * real view is built and swapped in. Each OnAppearing registers the orientation handlers if needed
 * and requests quotes, whose callback refreshes the header and any tab views already built, while
 * OnDisappearing unregisters and releases them. Rotation is allowed according to the selected tab,
 * and the landscape chart is pushed as a modal page that closes through CloseTradingViewLandscape.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class StockDetailLazyLoadPage : CustomOrientationPage, IScreenOrientation, ISensorOrientation, ChartOrientationHandler, ICloseTradingViewLandscape
    {
        public ObservableCollection<ContentView> ContentViews { get; set; }
        public int segCurrentIndex { get; private set; }

        private CustomAlert customAlert = new CustomAlert();
        public bool isFromWatchlist;
        public ScripModel scripModel;
        private FontIcon icon = new FontIcon();
        private bool showPlaceOrder;
        private BaikaiOldView BaikaiOldView;
        private StockInfoView StockInfoView;
        private StockChartInfoView StockChartInfoView;

        /// <summary>
        /// Tab titles in carousel order; carousel position i and segment i both show wigdetList[i].
        /// </summary>
        private List<string> wigdetList;
        /// <summary>
        /// Titles whose view has already been built, so each tab loads at most once per page
        /// instance.
        /// </summary>
        private List<string> cacheWigdetList;
        private int rowheight = 45;
        private bool isFinancialDataLoaded;
        private bool isSummaryDataLoaded;
        /// <summary>
        /// Last carousel position handled; OnAppearing and OnSensorPortrait allow rotation only
        /// when it is 0, the QUOTE tab.
        /// </summary>
        private int selectedPosition;
        public CarouselViewModel _vm; 

        private bool ChartOrientation = true; 
        /// <summary>
        /// Both start at -1 so that the first PositionSelected, even for position 0, counts as a
        /// change.
        /// </summary>
        private int CurrentSegmentIndex = -1;
        private int CurrentCarouselIndex = -1;

        IStockDataService sdr;
        private int orientationScreenPosition;
        private const double reduceHeight = 40;

        /// <summary>
        /// Set by CloseTradingViewLandscape when the landscape chart was closed with back;
        /// OnSensorLanscape reads and clears it.
        /// </summary>
        private bool IsLandscapeViewPopped = false;
        /// <summary>
        /// Holds 2 when the page was opened with index 2, so the first OnAppearing opens the
        /// landscape chart and then bumps it to 3, which stops it opening again.
        /// </summary>
        private int chartIndex;
        /// <summary>
        /// True while the orientation handlers are registered, so OnAppearing does not register
        /// them a second time.
        /// </summary>
        private bool isRotationEventRegisterd;
        /// <summary>
        /// Set when an order screen is opened, so OnAppearing can allow rotation again on return.
        /// </summary>
        private bool isPlaceOrderOpen;
        /// <summary>
        /// True between OnAppearing and OnDisappearing, so a late quote response does not refresh
        /// a page that is no longer shown.
        /// </summary>
        private bool isPageShown;

        private ToolbarItem AddToWatchlistIcon;
        private ToolbarItem AlertIcon;
        /// <summary>
        /// Set by OpenInLandscapeMode; OnAppearing forces landscape once and then clears it.
        /// </summary>
        public bool ISOpenInLandscape = false;
        public bool ISOpenInLandscapeAndroid = false;
        private bool ISScreenPort;
        private bool ISSensorPort;

        public StockDetailLazyLoadPage(ScripModel item, int index = 0)
        {
            InitializeComponent();

            if(Utility.HasNotch)
            {
                this.Padding = (Thickness)(OnPlatform<Thickness>)Application.Current.Resources["App_BottomPadding"];
            }
		 
            // Registering here lets rotation events reach the page before its first OnAppearing;
            // the flag makes OnAppearing skip a second registration.
            if (Device.RuntimePlatform == Device.Android)
            {
                DependencyService.Get<IHandleScreenOrientation>().SetScreenOrientatonHandler(this);
                DependencyService.Get<IHandleSensorOrientation>().SetSensorOrientationHandler(this);
                DependencyService.Get<IHandleScreenOrientation>().Register(this);
                DependencyService.Get<IHandleSensorOrientation>().Register();
                isRotationEventRegisterd = true;
            }

            // An index of 2 means open on the chart in landscape: the carousel starts at QUOTE (0)
            // and chartIndex keeps the request for OnAppearing.
            if (index == 2)
            {
                chartIndex = index;
                index = 0;
            }

            cacheWigdetList = new List<string>();

            isFinancialDataLoaded = false;
            isSummaryDataLoaded = false;
            scripModel = item;
            this.StockChartInfoView = new StockChartInfoView();
            SetChartOrientationHandler(this);
            wigdetList = new List<string>();
            _vm = new CarouselViewModel(0);
            sdr = RestClient.Instance.GetStockDataService();

            // filterJson must run first: it fills wigdetList and the segment bar, and its count
            // sets how many placeholders are made, so with three titles positions 0 to 2 each get
            // a spinner.
            int widgetPageCount = filterJson();

            for (var i=0; i < widgetPageCount; i++)
            {
                ActivityIndicator activityIndicator = new ActivityIndicator
                {
                    IsVisible = true,
                    IsRunning = true,
                    BackgroundColor = Color.Transparent,
                    Color = (Color)Application.Current.Resources["Primary"]
                };

                StackLayout contentView = new StackLayout{
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = {
                        (activityIndicator)
                    }
                };

                // Each placeholder is a ContentView whose Content is replaced when the tab is
                // first shown.
                _vm.ItemsSource.Add(new ContentView{Content = contentView});
            }

            CarouselView.ItemsSource = _vm.ItemsSource;
            CarouselView.Position = selectedPosition = index;

            // Segment taps move the carousel and carousel moves update the segment, so both stay
            // on the same index.
            segementControls.SelectedSegmentChanged += OnSegmentSelect;
            CarouselView.PositionSelected += OnPositionSelected;

            init();
        }

        private async void init()
        {
            // Runs checkModules on a worker thread; the constructor does not wait for it.
            await Task.Run(() => {
                checkModules(scripModel);
            });
        }

        void checkModules(ScripModel item)
        {
            bool isFinancialModule = true;

            if (isFinancialModule)
            {
                loadData();
            }
        }

        /// <summary>
        /// JObject.Parse throws if the text is not a JSON object.
        /// </summary>
        JObject readFile(string fileName) {
            string widget = Utility.ReadFile(fileName);
            return JObject.Parse(widget);
        }

        private void loadDataAndViewForPositionSelected(int position)
        {
            // Positions come from the carousel, which has exactly one item per title, so the index
            // stays inside wigdetList.
            string title = wigdetList[position];

            if (cacheWigdetList.Contains(title))
            {
                return;
            }
            cacheWigdetList.Add(title); 

            // The placeholder from the constructor is reused; only its Content changes, replacing
            // the spinner.
            var contentView = (ContentView) CarouselView.ItemsSource.GetItem(position);

            // QUOTE reuses the StockChartInfoView made in the constructor, which OnScreenLandscape
            // reads; DEPTH and INFO views are created here, so they stay null until first shown,
            // and the null checks in ShowQuotesResponse and OnDisappearing rely on that.
            if (title == "QUOTE") {
                this.StockChartInfoView.setScriptModel(scripModel);
                this.StockChartInfoView.onAppearing();
                contentView.Content = this.StockChartInfoView;     
            }
            else if (title == "DEPTH")  {
                this.BaikaiOldView = new BaikaiOldView();
                this.BaikaiOldView.setScriptModel(scripModel);
                this.BaikaiOldView.onAppearing();
                contentView.Content = this.BaikaiOldView; 
            }
            else if (title == "INFO")  {
                this.StockInfoView = new StockInfoView();
                this.StockInfoView.setScriptModel(scripModel);
                this.StockInfoView.onAppearing();
                contentView.Content = this.StockInfoView; 
            }
        }

        void loadData()
        {
            
        }

        int filterJson()
        {
            List<string> configArray = new List<string>() { "QUOTE", "DEPTH", "INFO", "NEWS", "SIG DEV", "REPORTS", "INCOME STATEMENT", "BALANCE SHEET", "CASH FLOW", "BIZ SUMMARY", "FIN NOTES" };

            // Removing from the highest index down keeps the lower indices stable: dropping 10
            // through 3 leaves QUOTE, DEPTH and INFO at 0, 1 and 2.
            configArray.RemoveAt(10);
            configArray.RemoveAt(9);
            configArray.RemoveAt(8);
            configArray.RemoveAt(7);
            configArray.RemoveAt(6);
            configArray.RemoveAt(5);
            configArray.RemoveAt(4);
            configArray.RemoveAt(3);

            // Each title goes to both wigdetList and the segment bar, so segment indices match
            // carousel positions.
            for(int i =0; i < configArray.Count ; i++)
            {
                wigdetList.Add(configArray[i]);
                segementControls.AddSegment(configArray[i]);
            }

            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
            return configArray.Count;
        }

        void BackToPotraitPressed(object sender, EventArgs e)
        {
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }

        public void btnTapped(object sender, EventArgs e)
        {
            // Disabling both buttons on the first tap makes a second tap return here; OnAppearing
            // re-enables them when the page shows again.
            lock (this)
            {
                if (!btn_buy.IsEnabled)
                    return;

                btn_buy.IsEnabled = false;
                btn_sell.IsEnabled = false;
            }

            // Tells OnAppearing that the page is returning from order entry.
            isPlaceOrderOpen = true;

            // showPlaceOrder is cleared before navigating, so only one order screen opens until
            // OnAppearing sets it again; "S" and "B" give the transaction type.
            if (((Button)sender).Text.Equals("SELL") && showPlaceOrder)
            {
                showPlaceOrder = false;
                prepareNavForPlaceOrder("S");
            }

            if (((Button)sender).Text.Equals("BUY") && showPlaceOrder)
            {
                showPlaceOrder = false;
                prepareNavForPlaceOrder("B");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NavigationPage.SetHasBackButton(this, true);

            btn_buy.IsEnabled = true;
            btn_sell.IsEnabled = true;

            // False when the constructor skipped registration or when OnDisappearing or
            // OnScreenLandscape unregistered, so the handlers are registered again here.
            if (!isRotationEventRegisterd)
            {
                DependencyService.Get<IHandleScreenOrientation>().SetScreenOrientatonHandler(this);
                DependencyService.Get<IHandleSensorOrientation>().SetSensorOrientationHandler(this);
                DependencyService.Get<IHandleScreenOrientation>().Register(this);
                DependencyService.Get<IHandleSensorOrientation>().Register();
                isRotationEventRegisterd = true;
            }

            // Returning from order entry while QUOTE is shown allows rotation again.
            if (isPlaceOrderOpen && selectedPosition == 0)
            {
                DependencyService.Get<IOrientationHandler>().shouldRotate(true);
                isPlaceOrderOpen = false;
            }

            // Runs only while chartIndex is exactly 2; the increment makes later appearances skip
            // it.
            if (chartIndex == 2)
            {
                OnScreenLandscape();
                chartIndex++;
            }

            // Re-arms the buy and sell path that btnTapped cleared.
            showPlaceOrder = true;
            BindingContext = scripModel;
            MainPage.MenuItems.StockDetailPageIcons();
            isPageShown = true;
            // Quotes are requested on every appearance; ShowQuotesResponse refreshes the header
            // and tab views.
            sdr.ShowQuotes(scripModel, false, ShowQuotesResponse);

            // Handles a request from OpenInLandscapeMode once: rotation is allowed, landscape is
            // forced, then the flag is cleared.
            if (ISOpenInLandscape)
            {
                RotateScreen(false);
                DependencyService.Get<IOrientationHandler>().ForceLandscape();
                ISOpenInLandscape = false;
                ChartOrientation = false;
            }
        }

        void ShowQuotesResponse(ScripModel sm, int responseCode, string message)
        {
            // A response code of 1 means success; only then are the header and the already built
            // tab views refreshed.
            if (responseCode == 1)
            {
                if (!isPageShown)
                    return;
                MainPage.MenuItems.scriptModel = scripModel;
                stockDetailTopView.setupScrip(scripModel, this);
                if (BaikaiOldView != null)
                    BaikaiOldView.onAppearing();
                if (StockChartInfoView != null)
                    StockChartInfoView.onAppearing();
                if (StockInfoView != null)
                    StockInfoView.onAppearing();
            }
            else
            {
                // The alert is shown on the main thread; Try again repeats the same request with
                // this same callback, anything else closes the widget.
                Device.BeginInvokeOnMainThread(() => {
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(L10n.Localize("SOMETHING_WENT_WRONG", "Something went wrong, try again."), obj => {
                        if (obj.ToString().Equals("PositiveButton"))
                            sdr.ShowQuotes(scripModel, false, ShowQuotesResponse);
                        else 
                            MainPage.ProTradeNavigation.CloseWidget();
                    }, L10n.Localize("ERROR", ""), L10n.Localize("TRY_AGAIN", ""), L10n.Localize("Cancel", ""));
                });
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears what OnAppearing set so the shared menu items and bindings no longer point at
            // this instrument.
            NavigationPage.SetHasBackButton(this, false);
            isPageShown = false;
            MainPage.MenuItems.scriptModel = null;
            BindingContext = null;

            if (this.StockInfoView != null)
            {
                this.StockInfoView.onDisappearing();
            }
            if (this.BaikaiOldView != null)
            {
                this.BaikaiOldView.onDisappearing();
            }
            if (this.StockChartInfoView != null)
            {
                this.StockChartInfoView.onDisappearing();
            }
            stockDetailTopView.removeBinding();
            // Unregistering here and clearing the flag makes the next OnAppearing register again.
            DependencyService.Get<IHandleScreenOrientation>().UnRegister(this);
            DependencyService.Get<IHandleSensorOrientation>().UnRegister();
            this.isRotationEventRegisterd = false;
        }

        void stopOrientationTimer()
        {

        }

        public void AddAddToWatchlistIcon()
        {
            // The toolbar item is created once and reused on later calls.
            if (AddToWatchlistIcon == null)
            {
                AddToWatchlistIcon = new ToolbarItem("", Theme.Icon_AddToWatchList, addToWatchlist, ToolbarItemOrder.Primary, 0);
            }
            ToolbarItems.Add(AddToWatchlistIcon);
        }

        void RemoveAddToWatchlistIcon()
        {
            ToolbarItems.Remove(AddToWatchlistIcon);
        }

        public void AddAlertMenuIcon()
        {
            if (AlertIcon == null)
            {
                // Order 1 places the alert icon after the watchlist icon, which uses 0.
                AlertIcon = new ToolbarItem("", Theme.Icon_Alert, OpenAlertPage, ToolbarItemOrder.Primary, 1);
            }
            ToolbarItems.Add(AlertIcon);
        }

        public void OpenInLandscapeMode()
        {
            // Sets both flags; OnAppearing acts on ISOpenInLandscape and clears only that one.
            ISOpenInLandscapeAndroid = ISOpenInLandscape = true;
        }

        void OpenAlertPage()
        {
            // Opens the alert view for this instrument as a widget and returns the screen to
            // portrait.
            AlertView dashboardView = new AlertView(scripModel, 0, null);
            MainPage.ProTradeNavigation.OpenWidget(dashboardView, L10n.Localize("ALERT_CAPS_OFF", ""), false, null, false, true);
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }

        void addToWatchlist()
        {
            OpenWatchListSelectionpopup();
        }

        void OpenWatchListSelectionpopup()
        {
            Utility.OpenWatchListSelection(scripModel, AddToWatchListCallback);
        }

        void AddToWatchListCallback(int responseCode, String message){

            // Response code 1 marks the instrument as added; any other code shows the returned
            // message as a toast.
            if (responseCode == 1)
            {
                isFromWatchlist = true;
            }
            else
            {
                Utility.MakeToast(message);
            }
        }

        void prepareNavForPlaceOrder(string transactionType)
        {
            MainPage.ProTradeNavigation.NormalPageIcon();
            Utility.OpenPlaceOrder(L10n.Localize("PLACE_ORDER_CAPS_OFF", ""), scripModel, transactionType);
        }

        private double getPageHeight()
        {
            // When screenWidth is known it is used less reduceHeight, so a width of 400 gives 360;
            // otherwise the page's own Height is returned.
            if (Utility.screenWidth != 0)
            {
                return Utility.screenWidth - reduceHeight;
            }
            return Height;
        }

        private void handleOrientation()
        {
            if (StockChartInfoView == null)
            {
                return;
            }
            StockChartInfoView.IsVisible = false;
        }

        private void OnSegmentSelect(Object senderObj, int segmentIndex)
        {
            // Only moves the carousel; OnPositionSelected does the loading and orientation work.
            CurrentSegmentIndex = segmentIndex;
            CarouselView.Position = segmentIndex;
        }

        private void OnPositionSelected(Object senderObj, int segmentIndex)
        {
            // Repeated events for the same position do nothing, so a tab's view and rotation
            // setting are not handled twice.
            if (segmentIndex != CurrentCarouselIndex)
            {
                CurrentCarouselIndex = segmentIndex;
                segementControls.SelectedSegment = segmentIndex;
                loadDataAndViewForPositionSelected(segmentIndex);
                HandleOrientation(segmentIndex);
            }
        }

        private void HandleOrientation(int position)
        {
            selectedPosition = position;
            if (!ISOpenInLandscape)
            {
                // Rotation is allowed only off low-end Android phones and when the position equals
                // orientationScreenPosition; with that at 0, QUOTE (0) passes true and DEPTH (1)
                // passes false.
                DependencyService.Get<IOrientationHandler>().shouldRotate(!App.isAndroidLowPhone && orientationScreenPosition == position);
            }

        }

        public void OnScreenPortrait()
        {
        }

        public async void OnScreenLandscape()
        {
            // Handlers are unregistered first so rotation events do not reach this page while the
            // landscape chart is shown; OnAppearing re-registers them.
            DependencyService.Get<IHandleScreenOrientation>().UnRegister(this);
            DependencyService.Get<IHandleSensorOrientation>().UnRegister();
            isRotationEventRegisterd = false;

            TradingViewLandscapeView tradingViewLandscapeView;

            // When the chart's own orientation button led here, its flag is cleared and the view
            // is built with false; a rotation builds it with true.
            if (StockChartInfoView.tradingView.IsOrientationButtonClicked)
            {
                StockChartInfoView.tradingView.IsOrientationButtonClicked = false;
                tradingViewLandscapeView = new TradingViewLandscapeView(false);
            }
            else
            {
                tradingViewLandscapeView = new TradingViewLandscapeView(true);
            }
            tradingViewLandscapeView.SetScriptModel(scripModel);

            //Setting this so that we can close the trading view in CloseTradingViewView
            tradingViewLandscapeView.closeTradingViewLandscapeMode = this;

            // The landscape chart is shown modally; CloseTradingViewLandscape pops it.
            WidgetPage widgetPage = new WidgetPage(tradingViewLandscapeView, true, true);
            await Navigation.PushModalAsync(widgetPage);
        }

        public void OnSensorPortrait()
        {
            // Rotation is allowed again only while QUOTE is selected.
            if (selectedPosition == 0)
            {
                DependencyService.Get<IOrientationHandler>().shouldRotate(true);
            }
        }

        public void OnSensorLanscape()
        {
            // Reopens the landscape chart only if it was last closed with back and the screen is
            // still portrait; clearing the flag makes this happen once per close.
            if (IsLandscapeViewPopped && DependencyService.Get<IHandleScreenOrientation>().GetOrientation() == DeviceOrientation.Portrait)
            {
                OnScreenLandscape();
                IsLandscapeViewPopped = false;
            }
            
        }
        void RotateScreen(bool isPotrait = false)
        {
            DependencyService.Get<IOrientationHandler>().shouldRotate(true);
        }
        public void ChartOrientationHandler()
        {
            
        }

        public void SetChartOrientationHandler(ChartOrientationHandler chartOrientationHandler)
        {
           
        }

        protected override bool OnBackButtonPressed()
        {
            // In landscape, back returns to portrait and is consumed; in portrait the default
            // handling runs.
            if (DependencyService.Get<IHandleScreenOrientation>().GetOrientation() == DeviceOrientation.Landscape)
            {
                DependencyService.Get<IOrientationHandler>().ForcePortrait();
                return true;
            }

            return base.OnBackButtonPressed();
        }

        public async void CloseTradingViewLandscape(bool isBackButtonPressed)
        {
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
            // The pop is skipped when no modal page is on the stack.
            if (Navigation.ModalStack.Count > 0)
            {
                await Navigation.PopModalAsync(false);
            }
            // Recorded after the pop so OnSensorLanscape can reopen the chart on the next
            // landscape sensor event.
            IsLandscapeViewPopped = isBackButtonPressed;
        }
    }

}
