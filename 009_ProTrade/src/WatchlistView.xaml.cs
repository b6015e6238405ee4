/*
 * Drives the watchlist screen. It shows the user's named watchlists plus two fixed segments,
 * Holding Watch and Index Watch, loads the scrips of the chosen segment through the watchlist
 * service, and switches the table between normal, reorder (edit) and multi-delete modes. Watchlist
 * names arrive in GetWNames, which rebuilds the segment bar through reloadWatchList and
 * prepareSegmentView; choosing a segment in onSegmentSelected requests scrips, and the
 * GetStockData callback applies the saved sort before calling UpdateWatchListView. Shared fields
 * carry the state: nameArray gives the order of the user segments, isIndex marks the two fixed
 * segments, and isEditEnabled or isDeleteEnabled pick the mode UpdateWatchListView draws. Row
 * actions open order placement, depth, chart or detail pages, and the default watchlist is saved
 * on the server and mirrored in the "dmw" user parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class WatchlistView : WidgetView, ExpandableHSTableViewListener<ScripModel>, IStockSearchListener, EntryPopupDelegate, WatchlistDelegate, IPopupClose, OptionsItemListener, ClickedOnSortingList, ISelectionPopup, ITradingView
    {
        ExpandableHSTableView<ScripModel, WatchListCell> HSTableView;
        /// <summary>
        /// Scrips ticked while delete mode is on; cleared whenever the mode ends or the segment
        /// changes.
        /// </summary>
        IList<ScripModel> selectedList;
        Dictionary<string, string> symbolDict = new Dictionary<string, string>();
        ObservableCollection<ScripModel> watchList;
        bool isEditEnabled;
        bool isDeleteEnabled;
        bool isIndex;
        /// <summary>
        /// Number of scrips sent in the last confirmed multi-delete, taken just before the service
        /// call.
        /// </summary>
        int deleteCount;
        string[] indexArr;
        Dictionary<String, JArray> indexData;
        Dictionary<string, ObservableCollection<ScripModel>> indexDataList = new Dictionary<string, ObservableCollection<ScripModel>>();
        IndexModel PrimaryIndexModel;
        IndexModel SecondaryIndexModel;
        IWatchListService watchlistservice;
        IStockDataService scriptservice;
        FontIcon icon = FontIcon.getInstance();
        /// <summary>
        /// Names of the user's watchlists; position i is segment i in the segment bar, and the two
        /// fixed segments follow at Count and Count + 1.
        /// </summary>
        List<String> nameArray;
        public String nameWatchlist;
        public String tempWatchlist;
        Dictionary<string, string> exchangeDict = new Dictionary<string, string>();
        /// <summary>
        /// Name last sent as default watchlist; SetDefaultMWatch assigns it before the server call
        /// so the callback can store it in "dmw".
        /// </summary>
        private string marketWatchName = "";

        private const string EXCHANGE_ENABLE_FILE_NAME = "Config.ExchangeEnableDataKey.json";
        String selectedWatchList;
        int segIndexSelected;
        /// <summary>
        /// True while showWatchList(false) is showing the empty screen; AddToWatchListCallback
        /// reads it to reveal the table once the first scrip is added.
        /// </summary>
        bool isWatchlistEmpty;
        int selectedIndex;
        /// <summary>
        /// Set after creating or deleting a watchlist so the next successful add re-sends the
        /// default and clears the cached scrip arrays.
        /// </summary>
        bool isNewWatchlitsCreated;
        bool isListReordered;

        IPlatformPreferences prefs;

        CustomAlert customAlert = new CustomAlert();
        bool isPopUpShown;
        SortingPopupPage SortingPopupPage;
        /// <summary>
        /// True only until the first prepareSegmentView call, which then selects segment 0 instead
        /// of the saved default.
        /// </summary>
        bool IsPageReloaded;
        IPlatformPreferences Viewprefs;
        string ViewType;
        string[] ViewTypes;
        NewScripModelLayout ScripLayout;
        WatchlistAdvanceViewLayout AdvanceViewLayout;
        public static string Wtype;
        public bool IsChartOpen;
        int userWatchlistCount;
        public WatchlistView() : base()
        {
            InitializeComponent();
            SortingPopupPage = new SortingPopupPage();
            this.ScripLayout = new NewScripModelLayout();
            this.AdvanceViewLayout= new WatchlistAdvanceViewLayout();
            this.DividerView.IsVisible = false;
            icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
            icon.setIcon(btn_2, FontIcon.DOTS);
            icon.setIcon(btn_3, FontIcon.SORTING);
            selectedList = new List<ScripModel>();
            OldIndexView.IsVisible = false;
            NewIndexView.IsVisible = true;
            MobileBottomPart.Height = GridLength.Auto;
            nameArray = new List<String>();
            prefs = DependencyService.Get<IPlatformPreferences>();
            // Sets the top-exchange flag in preferences to "True" each time the view is
            // constructed.
            prefs.GetInstance().SaveData(Keys.TopExchangeFlag,"True");

            Utility.ShowGuideLines(Keys.WatchListGuideLines);

            // Makes the first segment build open segment 0, whatever "dmw" holds.
            IsPageReloaded = true;
            Viewprefs = DependencyService.Get<IPlatformPreferences>();
            ViewTypes = new string[2] { "Default View", "Advance View" };
        }

        /****
         *  To get watchlist names and show them
         ****/
        private void GetWNames(WatchListName bean, int code, String message)
        {
            // The service callback may run off the UI thread, so all handling is marshalled to the
            // main thread.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // Code 1 is success: the names replace nameArray and the segment bar is rebuilt
                // from them.
                if (code == 1)
                {
                    nameArray = bean.WatchListNameArray.ToObject<List<String>>();
                    showWatchList();
                    reloadWatchList();
                }
                else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
                {
                    // On no-internet or server errors an alert is shown whose button retries
                    // GetWatchListNames with this same method as callback, so it can repeat until
                    // the request succeeds.
                    customAlert.ShowAlertNoInternet(obj =>
                    {
                        watchlistservice.GetWatchListNames(GetWNames);
                        isPopUpShown = false;

                    }, code, message);
                    isPopUpShown = true;
                }
                else
                {
                    // Any other failure still shows the layout and rebuilds segments from whatever
                    // nameArray already holds.
                    showWatchList();
                    reloadWatchList();
                }
            });
        }

        //call function to show/ hide watchlist layout
        private void showWatchList(bool flag = true)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                    // flag true shows the grid and hides the create-watchlist prompt; false does
                    // the reverse, as when the last watchlist is deleted.
                    parentLayout1.IsVisible = flag;
                    parentLayout2.IsVisible = flag;
                    wListTopLayout.IsVisible = flag;
                    createWatchlist.IsVisible = !flag;
                    noInsLabel.IsVisible = false;
                    // Kept as the inverse of flag so later adds know whether the empty screen is
                    // up.
                    isWatchlistEmpty = !flag;
                    nodata_section.IsVisible = !flag;
                    HSTableView.IsVisible = flag;

            });
        }

        /****
         * To get Scripmodel array and show it
         * 
         * wList -> scrips of the selected watchlist
         * 
         ****/
        private void GetStockData(ObservableCollection<ScripModel> wList, WatchListBean bean, int code, string message)
        {
           
            CustomActivityIndicatorManager.Hide();
            // Called for user watchlists, Holding Watch and every index segment alike, so wList is
            // whichever list the last request returned.
            userWatchlistCount = wList.Count;
            watchList = wList;
            // The saved sort choice is re-applied to every freshly loaded list; a missing
            // preference means "None".
            String sortstatus = prefs.GetInstance().GetData(Keys.Sort);
            if (sortstatus == null)
            {
                sortstatus = "None";
            }
            OnSortingDropdownClicked(GetSelectedSortEnum(sortstatus));

            // Redraws rows and toolbar for the current mode after sorting.
            UpdateWatchListView();
        }

        /****
         *  To get Primary & Secondary Exchange Data
         *  Data includes Exchange IndexModel, Response model from Scrip API.
         * 
         ****/
        private void TopExchange()
        {
         
            // Primary index data is only set while the primary name label is still empty;
            // secondary data is set when its label is empty or a secondary model exists.
            var (pindexmodel, sindexmodel) = Utility.SetTopExchangesIndices();
            if (PrimaryExchName.Text == null)
            {
                if (pindexmodel != null)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        NewIndexView.SetPrimaryExchangeData(pindexmodel);
                    });
                }
            }
            if (SecondaryExchName.Text == null || sindexmodel != null)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    NewIndexView.SetSecondaryExchangeData(sindexmodel);

                });
            }
        }

        /****
         *  To open the view to add a new watchlist
         * 
         ****/
        private void AddWatchlist()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                AddNewWatchlistView addNewWatchlistView = new AddNewWatchlistView(this);
                // Opens the add/edit watchlist widget in a model with this view passed in, which
                // the widget is given as its delegate for callbacks such as addWatchlist and
                // deleteWatchList.
                MainPage.ProTradeNavigation.OpenWidgetInModel(addNewWatchlistView,L10n.Localize("EDIT_WATCHLIST",""), false, this, false);
            });
        }

        /****
         *  Function called when click on plus icon at Watchlist view
         * 
         ****/
        internal void Btn1_method(object sender, EventArgs e)
        {
            // Adding is refused while reordering or deleting, and on the Holding and Index
            // segments, which are not user watchlists.
            if (isEditEnabled || isDeleteEnabled)
            {
                Utility.MakeToast(L10n.Localize("WATCHLIST_CANNOT_ADD_EDIT",""));
            }
            else if (isIndex)
            {
                Utility.MakeToast(L10n.Localize("WATCHLIST_CANNOT_ADD",""));

            }
            else
            {
               OpenStockSearch();
            }
        }

        /****
         *  Function called when click on options icon at Watchlist view
         * 
         ****/
        internal void Btn2_method(object sender, EventArgs e)
        {
            // While a mode is on, this button acts as cancel: delete mode drops the selection,
            // edit mode reloads the current segment from the server to undo local reordering.
            if (isDeleteEnabled)
            {
                isDeleteEnabled = false;
                selectedList.Clear();
                UpdateWatchListView();
            }
            else if (isEditEnabled)
            {
                isEditEnabled = false;
                UpdateWatchListView();
                onSegmentSelected(selectedIndex);
            }
            else
            {
                // Otherwise it builds the options menu; the popup is positioned by fixed margins
                // on phones (larger on Android) and relative to the grid width on tablets.
                ArrayList definedWordsMenu = new ArrayList();

                OptionsMenuPopup om = new OptionsMenuPopup();
                om.listner = this;
                if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                {
                    if (Device.OS == TargetPlatform.Android)
                    {
                        om.SetMargin(new Thickness(0, 155, 20, 0));
                    }
                    else
                    {
                        om.SetMargin(new Thickness(0, 135, 20, 0));
                    }

                }
                else
                {
                    om.SetLocation(gridWatchList.Width, 170);
                }

                definedWordsMenu.Add("Manage Watchlist");
                
                // Delete and Reorder are only offered for user watchlists, not Holding or Index
                // Watch.
                if (!isIndex)
                {
                    definedWordsMenu.Add("Delete");
                    definedWordsMenu.Add("Reorder");
                }
                definedWordsMenu.Add("Change View");
                om.showOptions((string[])definedWordsMenu.ToArray(typeof(string)));

            }
        }

        internal void OpenStockSearch()
        {
            // The search page is told the current watchlist and uses this view both as close
            // handler and as search listener.
            AllStockSearchPage allstocksearchpage = new AllStockSearchPage(true,null,null,null,false);
            allstocksearchpage.PopupClose = this;
            allstocksearchpage.SelectedWatchList = this.nameWatchlist;

            allstocksearchpage.stockSearchListener = this;

            MainPage.ProTradeNavigation.OpenWidgetInModel(allstocksearchpage, L10n.Localize("STOCK_SEARCH",""), false, this, false);
        }

        /****
         * To prepare segmnet view data 
         * 
         ****/
        public int prepareSegmentView()
        {
            int count = 0;
            int selectedIndex = 0;
            // "dmw" holds the default watchlist name; its position in nameArray becomes the
            // selected segment, e.g. names [A, B, C] with dmw "B" selects 1.
            String mW = RestClient.Instance.UserParameter.GetUserParameter("dmw").ToString();
            foreach (String s in nameArray)
            {
                segmentControl.AddSegment(s.ToString());
                if (mW.Equals(s))
                {
                    selectedIndex = count;
                }
                count++;
            }
            // The two fixed segments always follow the user names, so with three names Holding
            // Watch is 3 and Index Watch is 4.
            segmentControl.AddSegments(new[] { "Holding Watch" },new System.Nullable<double>());
            count++;
            segmentControl.AddSegments(new[] { "Index Watch" },new System.Nullable<double>());
            count++;
            // On the first build after construction segment 0 wins over the saved default.
            if (IsPageReloaded)
            {
                selectedIndex = 0;
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                segmentControl.SetSelectedSegment(selectedIndex);
            });
            IsPageReloaded = false;
            return selectedIndex;
        }

        /****
         *  To Select Segment and Watchlist
         *  On selection of Segment, call following function
         *  index -> Selected Segment Index
         ****/

        private void onSegmentSelected(int index)
        {
            // The index decides the kind of segment: below nameArray.Count a user watchlist, equal
            // to Count Holding Watch, Count + 1 Index Watch; with names [A, B], 0 and 1 load A and
            // B, 2 loads holdings, 3 shows index sub-segments.
            if (index < nameArray.Count)
            {
                
                isIndex = false;
                indexSegments.IsVisible = false;
                string wl = (nameArray[index]).ToString();
              
                selectedWatchList = wl;
                segIndexSelected = index;
                // Picking a user watchlist also makes it the server-side default, so it reopens
                // next time.
                SetDefaultMWatch(wl);
                nameWatchlist = wl;
                CustomActivityIndicatorManager.Show();
                watchlistservice.GetWatchListStocks(wl, this.GetStockData);
            }
            else if (nameArray.Count == index)
            {
                selectedWatchList = "HOLDING WATCH";
                // Holding and Index Watch both set isIndex, which blocks adding, deleting and
                // reordering.
                isIndex = true;
                indexSegments.IsVisible = false;
                CustomActivityIndicatorManager.Show();
                watchlistservice.GetHoldingWatchData(this.GetStockData);
            }
            else if (nameArray.Count + 1 == index)
            {
                selectedWatchList = "INDEX WATCH";
                isIndex = true;
                indexSegments.IsVisible = true;

                // The Index Watch sub-segment bar is shown and reset to its first entry; that
                // segment's scrips are requested through OnIndexSegmentChanged.
                indexSegments.SetSelectedSegment(0);
            }
            // Any segment change ends edit and delete modes and drops ticked scrips, so a
            // selection can never carry over to another list.
            selectedList.Clear();
            isEditEnabled = false;
            HSTableView.IsContextMenuEnabled = !isEditEnabled; ;
            isDeleteEnabled = false;
            HSTableView.HideExpandableMenu();
           
        }


        /****
         * On change Index Segments 
         * index -> selected index segment
         * 
         ****/
        void OnIndexSegmentChanged(object senderObj, int segmentIndex)
        {
            // The spinner is hidden again in GetStockData when the index data arrives.
            CustomActivityIndicatorManager.Show();
            onIndexSegmentSelected(segmentIndex);
        }

        void tabStockGraph1(object sender, EventArgs e)
        {
            

        }
        void tabStockGraph2(object sender, EventArgs e)
        {

        }
        /****
         *  Function to open Add new Watchlist Popup
         * 
         ****/
        void OpenPopup(object sender, System.EventArgs e)
        {
            openWatchlistAddPopup();
        }

        /****
         *  Function to open Add new Watchlist
         * 
         ****/
        void openWatchlistAddPopup()
        {
            AddWatchlist();
        }

        


        /****
         *  Function to call after selected item
         *  selectedItemIndex -> selected index
         *  item -> scrip model
         *  
         ****/
        public void OnItemSelected(int selectedItemIndex, ScripModel item)
        {
            // Taps only toggle selection in delete mode; outside it this method does nothing.
            if (isDeleteEnabled)
            {
                if (selectedList.Contains(item))
                {
                    selectedList.Remove(item);
                }
                else
                {
                    // At least one scrip must stay in the list: with 5 scrips at most 4 can be
                    // ticked, and the fifth tap shows a toast and leaves the row unchanged.
                    if (selectedList.Count < this.watchlistservice.getWatchListArray().Count-1)
                    {
                        selectedList.Add(item);

                    }
                    else
                    {
                        Utility.MakeToast(L10n.Localize("WATCHLIST_CANNOT_DELETE",""));
                        return;
                    }

                }
                // Swaps the two check flags; rows start in delete mode as On false, Off true, so
                // the first tap shows them ticked.
                item.IsCheckedOn = item.IsCheckedOff;
                item.IsCheckedOff = !item.IsCheckedOff;

            }
        }

        /****
         *  Buy / Sell / Depth / Chart / Details of the selected scrip
         *  
         ****/
        public void ActionSelected(int index, ScripModel selectedItem)
        {
            // Action indexes are 0 Buy, 1 Sell, 2 Depth, 3 Chart, 4 Details; none run without
            // internet.
            if (Utility.IsInternetAvailable())
            {
                if (index == 0)
                {
                    //Buy
                    PrepareNavigationForPlaceOrder("B", selectedItem);
                }
                else if (index == 1)
                {
                    //Sell
                    PrepareNavigationForPlaceOrder("S", selectedItem);
                }
                else if (index == 2)
                {
                    if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                    {
                        //Depth
                        ShowStockDepth(selectedItem);
                    }
                    else
                    {
                        // On tablets the depth action is redirected to the detail page by
                        // re-entering with index 4.
                        ActionSelected(4, selectedItem);
                    }
                }
                else if (index == 3)
                {
                    //Chart
                    ShowStockChart(selectedItem);
                }
                else if (index == 4)
                {
                    /**
                     *  To open stock detail
                     ***/
                    OpenStockDetailPage(selectedItem);

                }
            }
            else
            {
                Utility.MakeToast("Please connect to the internet and try again");
            }

        }

        /*******Condition to show stock depth page****/
        private void ShowStockDepth(ScripModel scriptModel)
        {
            // Opens the lazy detail page with 1 as its second argument, where the chart path
            // passes 2 and the detail path passes 0.
            StockDetailLazyLoadPage stockDetailLazyLoadPage = new StockDetailLazyLoadPage(scriptModel,1);
            stockDetailLazyLoadPage.Title = "";
            stockDetailLazyLoadPage.isFromWatchlist = true;
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            stockDetailLazyLoadPage.AddAddToWatchlistIcon();
            stockDetailLazyLoadPage.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(stockDetailLazyLoadPage, scriptModel.TradingSymbol, false, null, false, true);

        }

        /*******To Show Stock chart page ************/
        private async void ShowStockChart(ScripModel scriptModel)
        {
            StockDetailLazyLoadPage stockDetailLazyLoadPage = new StockDetailLazyLoadPage(scriptModel,2);
            // Marks the chart as open and allows rotation before pushing the landscape chart; this
            // view is the chart's back-button handler.
            IsChartOpen = true;
            DependencyService.Get<IOrientationHandler>().shouldRotate(true);

            var chartView = new TradingView();
            chartView.tradingViewBackButton = this;
            chartView.mode = "landscape";
            chartView.SetScriptModel(scriptModel);
            chartView.orientationButton.IsVisible = false;
            WidgetPage chartPage = new WidgetPage(chartView, true, true);
            // async void, so an exception from the modal push is not observed by the caller.
            await Navigation.PushModalAsync(chartPage, false);
        }

        /*******To Open Stock detail page ************/
        private void OpenStockDetailPage(ScripModel selectedItem)
        {


            // Phones hide the watchlist grid and open the lazy-loading detail page; tablets open
            // StockDetailPage instead.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                gridWatchList.IsVisible = false;
                 StockDetailLazyLoadPage stockDetailLazyLoadPage = new StockDetailLazyLoadPage(selectedItem,0);
                MainPage.ProTradeNavigation.StockDetailPageIcons();
                stockDetailLazyLoadPage.AddAddToWatchlistIcon();
                stockDetailLazyLoadPage.AddAlertMenuIcon();
                MainPage.ProTradeNavigation.OpenWidget(stockDetailLazyLoadPage, selectedItem.TradingSymbol, false, null, false, true);
            }
            else
            {
                StockDetailPage s = new StockDetailPage(selectedItem);
                s.Title = selectedItem.TradingSymbol;
                s.isFromWatchlist = true;
                MainPage.ProTradeNavigation.OpenWidget(s, selectedItem.TradingSymbol, false, null, false, true);
            }
           
        }

        /*******Watchlist -> Stoks -> Level2 | Chart | Buy | Sell -> Order History
              Level2 | Buy | Sell | Chart -> Order History
        ***/
        private void PrepareNavigationForPlaceOrder(String transactionType, ScripModel selectedItem)
        {

            // Switches the navigation bar to normal page icons before opening the order screen
            // with "B" or "S".
            MainPage.ProTradeNavigation.NormalPageIcon();
            Utility.OpenPlaceOrder(L10n.Localize("PLACE_ORDER_CAPS_OFF", ""), selectedItem, transactionType);

        }

        /*******To Open selected item from popup ************/
        public void SelectedItem(ScripModel scripModel)
        {
            OpenStockDetailPage(scripModel);
        }

        /****
         *  Function to call after adding any scrip to Watchlist
         *  
         *  code -> HTTP request status code
         *  message -> HTTP request status code value
         *  
         ****/
        private void AddToWatchListCallback(int code, String message)
        {
            // Success needs both code 1 and message "OK"; anything else shows the message as a
            // toast.
            if (code == 1 && message.Equals("OK"))
            {
                // The first scrip added to an empty list brings the table back from the no-data
                // screen.
                if (isWatchlistEmpty)
                {
                    isWatchlistEmpty = false;
                    nodata_section.IsVisible = false;
                    HSTableView.IsVisible = true;
                }

                if (isNewWatchlitsCreated)
                {
                    // After a watchlist was created, it is made the default and both cached scrip
                    // arrays are emptied before refreshData.
                    SetDefaultMWatch(marketWatchName);
                    this.watchlistservice.getWatchListArray().Clear();
                    this.watchlistservice.getMainWatchListArray().Clear();
                    isNewWatchlitsCreated = false;
                }
                refreshData();
            }
            else
            {
                Utility.MakeToast(message);
            }
        }

        /*******This interface function gets called on back clicked ************/
        public void OnBackClicked(bool isScripAdded)
        {
           
        }

        /*******It remove all segment and create new segment ************/
        public void reloadWatchList()
        {
            segmentControl.clearSegments();
            prepareSegmentView();
        }

        /*******It add watchlist from watchlist screen ************/
        public void addWatchlist(String watchlistName)
        {
            // Creating the first watchlist switches the screen from the empty prompt to the grid.
            if (nameArray.Count==0)
            {
                showWatchList(true);
            }

            // Setting "dmw" first makes the rebuilt segment bar select the new list: with [A, B],
            // adding C selects segment 2, once the first-load rule no longer applies.
            RestClient.Instance.UserParameter.SetUserParameter("dmw", watchlistName);
            isNewWatchlitsCreated = true;
            marketWatchName = watchlistName;
            nameArray.Insert(nameArray.Count, watchlistName);
            this.nameWatchlist = watchlistName;
            reloadWatchList();
        }

        /*******Update and refresh watchlist data ************/
        private void UpdateWatchListView()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // Row flags are set on the service's current scrip array; edit mode shows drag
                // handles, delete mode shows unticked checkboxes, and both collapse the second and
                // third columns.
                foreach (ScripModel scrip in this.watchlistservice.getWatchListArray())
                {
                    if (isEditEnabled)
                    {
                        scrip.IsEditEnabled = isEditEnabled;
                        scrip.IsDragLayout = true;
                        scrip.SecondColumnWidth =new GridLength(0);
                        scrip.ThirdColumnWidth = new GridLength(0);
                        scrip.SecondColumnVisiblity = false;
                        scrip.ThirdColumnVisiblity = false;
                        scrip.HideFlashIcon = true;
                    }
                    else if (isDeleteEnabled)
                    {
                        scrip.IsCheckLayout = true;
                        scrip.IsDragLayout = false;
                        scrip.IsCheckedOn = false;
                        scrip.IsCheckedOff = true;
                        scrip.SecondColumnWidth = new GridLength(0);
                        scrip.ThirdColumnWidth = new GridLength(0);
                        scrip.SecondColumnVisiblity = false;
                        scrip.ThirdColumnVisiblity = false;
                        scrip.HideFlashIcon = true;
                    }
                    else 
                    {
                        scrip.IsCheckedOn = false;
                        scrip.IsCheckedOff = false;
                        scrip.IsEditEnabled = false;
                        scrip.IsDragLayout = false;
                        scrip.IsCheckLayout = false;
                        scrip.SecondColumnWidth = new GridLength(1, GridUnitType.Star);
                        scrip.ThirdColumnWidth = new GridLength(1, GridUnitType.Star);
                        scrip.SecondColumnVisiblity = true;
                        scrip.ThirdColumnVisiblity = true;
                        scrip.HideFlashIcon = false;

                    }
                }
                // Toolbar per mode: edit shows check and cancel icons, delete shows a delete icon
                // in the negative colour, and both disable the row context menu and give the add
                // icon the secondary text colour.
                if (isEditEnabled)
                {
                    icon.setIcon(btn_2, FontIcon.DOTS);
                    btn_3.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"];
                    icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
                    icon.setIcon(btn_3, FontIcon.CHECK);
                    icon.setIcon(btn_2, FontIcon.WATCHLISTCANCEL);
                    HSTableView.SetDraggableEnabled(true);
                    ScripLayout.getSecoundLayout().IsVisible = false;
                    ScripLayout.getThirdLayout().IsVisible = false;
                    btn_1.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Dark_Secondary_Text"];
                    HSTableView.IsContextMenuEnabled = false;

                }
                else if (isDeleteEnabled)
                {
                    HSTableView.SetDraggableEnabled(false);
                    icon.setIcon(btn_3, FontIcon.DELETE_DETAIL);
                    icon.setIcon(btn_2, FontIcon.WATCHLISTCANCEL);
                    ScripLayout.getSecoundLayout().IsVisible = false;
                    ScripLayout.getThirdLayout().IsVisible = false;
                    btn_3.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["NegativeTrand"];
                    icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
                    btn_1.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Dark_Secondary_Text"];
                    HSTableView.IsContextMenuEnabled = false;
                }
                else
                if (isIndex)
                {
                    // Holding and Index Watch keep the sort icon and context menu but give the add
                    // icon the secondary text colour, matching that adding is refused there.
                    HSTableView.SetDraggableEnabled(false);
                    HSTableView.EnableRefresh();
                    icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
                    icon.setIcon(btn_2, FontIcon.DOTS);
                    ScripLayout.getSecoundLayout().IsVisible = true;
                    ScripLayout.getThirdLayout().IsVisible = true;
                    icon.setIcon(btn_3, FontIcon.SORTING);
                    btn_3.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WHIconColor"];
                    btn_1.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["Dark_Secondary_Text"];
                    HSTableView.IsContextMenuEnabled = true;
                }
                else
                {
                    
                    icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
                    icon.setIcon(btn_2, FontIcon.DOTS);
                    HSTableView.SetDraggableEnabled(false);

                    // Only the non-edit, non-delete branches re-enable pull to refresh.
                    HSTableView.EnableRefresh();
                    ScripLayout.getSecoundLayout().IsVisible = true;
                    ScripLayout.getThirdLayout().IsVisible = true;
                    btn_3.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WHIconColor"];
                    btn_1.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WHIconColor"];
                    icon.setIcon(btn_3, FontIcon.SORTING);
                    HSTableView.IsContextMenuEnabled = true;
                }
            });

        }

        /*******API Call to delete scrip data from watchlist ************/
        void DeleteStocks()
        {

            // Nothing is sent without a confirmation whose text follows the count, e.g. "Do you
            // want to delete 1 scrip?" or "... 3 scrips?".
            if (selectedList.Count > 0)
            {
                customAlert.ShowAlert("Do you want to delete " + (selectedList.Count).ToString() + (selectedList.Count > 1 ? " scrips?" : " scrip?"), obj =>
                {
                    switch (obj)
                    {
                        case CustomAlertButtonType.PositiveButton:

                            deleteCount = selectedList.Count;
                            CustomActivityIndicatorManager.Show();
                            // selectedList is built as a List<ScripModel> in the constructor,
                            // which the cast relies on; the result goes to IsDeleteMultiStock.
                            watchlistservice.DeleteMultiScripFromMarketWatch(nameWatchlist, selectedList as List<ScripModel>, this.IsDeleteMultiStock);
                            break;
                        default:
                            break;

                    }

                }, L10n.Localize("DELETE_ALERT", ""), L10n.Localize("Yes", ""), L10n.Localize("No", ""));
            }
            else
            {
                Utility.MakeToast(L10n.Localize("WATCHLIST_DELETE_ITEM_NOT_SELECTED", ""));
            }
        }

        /*******API Call to get index segment ************/
        void onIndexSegmentSelected(int index)
        {
            // Index segments reuse GetStockData, so they get the same sorting and redraw as user
            // watchlists.
            watchlistservice.GetIndexWatchlistData(index, GetStockData);
        }

        /*******It remove watchlist from storage and update UI as per new data************/
        public void deleteWatchList(string watchlistName)
        {
            // Flags the next successful add to resend the default and clear cached scrip arrays.
            this.isNewWatchlitsCreated = true;
            this.nameArray.Remove(watchlistName);
            // If the default was deleted, the first remaining name becomes default; with none left
            // marketWatchName is null, and nameWatchlist follows marketWatchName either way.
            if (this.marketWatchName.Equals(watchlistName))
            {
                if (this.nameArray.Count > 0)
                {
                    this.nameWatchlist = this.nameArray[0];
                    SetDefaultMWatch(this.nameWatchlist);
                }
                else
                {
                    this.marketWatchName = null;
                }
                this.nameWatchlist = marketWatchName;
            }
            // Removing the last watchlist shows the create prompt instead of rebuilding segments.
            if (this.nameArray.Count == 0)
            {
                showWatchList(false);
            }
            else
            {
                reloadWatchList();
            }
        }

        /*******API Call to set default watchlist************/
        private void SetDefaultMWatch(String mWatch)
        {
            this.marketWatchName = mWatch;
            // marketWatchName changes at once, but "dmw" only changes when the server answers
            // "OK".
            this.watchlistservice.SetDefaultMarketWatch(mWatch, IsDefaultMarketWatchlistAdded);
        }

        /*******API Call back to set default watchlist as user param************/
        private void IsDefaultMarketWatchlistAdded(int code, string message)
        {
            // Only the message is checked; on any other reply "dmw" keeps its old value.
            if (message.Equals("OK"))
            {
                RestClient.Instance.UserParameter.SetUserParameter("dmw", marketWatchName);
                Log.print("def Watchlist : " + RestClient.Instance.UserParameter.GetUserParameter("dmw").ToString());
            }


        }

    }
}
