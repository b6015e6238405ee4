using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class WatchlistView : WidgetView, ExpandableHSTableViewListener<ScripModel>, IStockSearchListener, EntryPopupDelegate, WatchlistDelegate, IPopupClose, OptionsItemListener, ClickedOnSortingList, ISelectionPopup, ITradingView
    {
        ExpandableHSTableView<ScripModel, WatchListCell> HSTableView;
        IList<ScripModel> selectedList;
        Dictionary<string, string> symbolDict = new Dictionary<string, string>();
        ObservableCollection<ScripModel> watchList;
        bool isEditEnabled;
        bool isDeleteEnabled;
        bool isIndex;
        int deleteCount;
        string[] indexArr;
        Dictionary<String, JArray> indexData;
        Dictionary<string, ObservableCollection<ScripModel>> indexDataList = new Dictionary<string, ObservableCollection<ScripModel>>();
        IndexModel PrimaryIndexModel;
        IndexModel SecondaryIndexModel;
        IWatchListService watchlistservice;
        IStockDataService scriptservice;
        FontIcon icon = FontIcon.getInstance();
        List<String> nameArray;
        public String nameWatchlist;
        public String tempWatchlist;
        Dictionary<string, string> exchangeDict = new Dictionary<string, string>();
        private string marketWatchName = "";

        private const string EXCHANGE_ENABLE_FILE_NAME = "Config.ExchangeEnableDataKey.json";
        String selectedWatchList;
        int segIndexSelected;
        bool isWatchlistEmpty;
        int selectedIndex;
        bool isNewWatchlitsCreated;
        bool isListReordered;

        IPlatformPreferences prefs;

        CustomAlert customAlert = new CustomAlert();
        bool isPopUpShown;
        SortingPopupPage SortingPopupPage;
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
            prefs.GetInstance().SaveData(Keys.TopExchangeFlag,"True");

            Utility.ShowGuideLines(Keys.WatchListGuideLines);

            IsPageReloaded = true;
            Viewprefs = DependencyService.Get<IPlatformPreferences>();
            ViewTypes = new string[2] { "Default View", "Advance View" };
        }

        /****
         *  To get watchlist names and show them
         ****/
        private void GetWNames(WatchListName bean, int code, String message)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                if (code == 1)
                {
                    // Success path: the names from the server replace nameArray, then the layout
                    // is shown and the segments are rebuilt.
                    nameArray = bean.WatchListNameArray.ToObject<List<String>>();
                    showWatchList();
                    reloadWatchList();
                }
                else if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
                {
                    // On no network or a server error, the alert's retry asks for the names again.
                    // isPopUpShown is true while the alert is up.
                    customAlert.ShowAlertNoInternet(obj =>
                    {
                        watchlistservice.GetWatchListNames(GetWNames);
                        isPopUpShown = false;

                    }, code, message);
                    isPopUpShown = true;
                }
                else
                {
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
                    parentLayout1.IsVisible = flag;
                    parentLayout2.IsVisible = flag;
                    wListTopLayout.IsVisible = flag;
                    createWatchlist.IsVisible = !flag;
                    noInsLabel.IsVisible = false;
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
            userWatchlistCount = wList.Count;
            watchList = wList;
            // A sort saved earlier is applied again to every list that loads; with no saved value,
            // "None" is used.
            String sortstatus = prefs.GetInstance().GetData(Keys.Sort);
            if (sortstatus == null)
            {
                sortstatus = "None";
            }
            OnSortingDropdownClicked(GetSelectedSortEnum(sortstatus));

            UpdateWatchListView();
        }

        /****
         *  To get Primary & Secondary Exchange Data
         *  Data includes Exchange IndexModel, Response model from Scrip API.
         * 
         ****/
        private void TopExchange()
        {
         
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
            // The secondary index is set when its label is still empty or when new data arrived,
            // so it is set even when sindexmodel is null while the label is empty.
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
                MainPage.ProTradeNavigation.OpenWidgetInModel(addNewWatchlistView,L10n.Localize("EDIT_WATCHLIST",""), false, this, false);
            });
        }

        /****
         *  Function called when click on plus icon at Watchlist view
         * 
         ****/
        internal void Btn1_method(object sender, EventArgs e)
        {
            // Adding scrips is blocked while reorder or delete mode is on, and on the Holding and
            // Index segments.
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
            // The options button acts as cancel in delete and reorder modes. Cancelling a reorder
            // reselects the segment, so the list is fetched again in its stored order.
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
            // This local hides the field of the same name, so the index chosen here is only
            // returned and applied to the segment control, not stored on the view.
            int selectedIndex = 0;
            // The "dmw" user parameter holds the default market watch name; the segment whose name
            // matches it becomes the initial selection, and if none matches, the first segment is
            // used.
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
            segmentControl.AddSegments(new[] { "Holding Watch" },new System.Nullable<double>());
            count++;
            segmentControl.AddSegments(new[] { "Index Watch" },new System.Nullable<double>());
            count++;
            // On the first load after construction the default watchlist match is ignored and the
            // first segment is forced; IsPageReloaded is cleared below, so later reloads keep the
            // "dmw" match.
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
            // Index ranges: below nameArray.Count is a user watchlist, equal to Count is Holding
            // Watch, Count + 1 is Index Watch. Any larger index changes no list but still resets
            // the selection and edit state below.
            if (index < nameArray.Count)
            {
                
                isIndex = false;
                indexSegments.IsVisible = false;
                string wl = (nameArray[index]).ToString();
              
                selectedWatchList = wl;
                segIndexSelected = index;
                SetDefaultMWatch(wl);
                nameWatchlist = wl;
                CustomActivityIndicatorManager.Show();
                watchlistservice.GetWatchListStocks(wl, this.GetStockData);
            }
            else if (nameArray.Count == index)
            {
                selectedWatchList = "HOLDING WATCH";
                // Holding and Index segments set isIndex, which blocks adding scrips and hides
                // Delete and Reorder in the options menu.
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

                // Index Watch data is not fetched here; selecting the first index sub-segment
                // raises OnIndexSegmentChanged, which loads the data for that segment.
                indexSegments.SetSelectedSegment(0);
            }
            // Switching segments always leaves delete and reorder modes and drops any checked
            // scrips, so a selection never carries over to another list.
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
            if (isDeleteEnabled)
            {
                if (selectedList.Contains(item))
                {
                    selectedList.Remove(item);
                }
                else
                {
                    // At least one scrip must stay in the watchlist, so the selection is capped at
                    // the list size minus one. With 5 scrips, 4 can be checked and the fifth is
                    // refused with a toast.
                    if (selectedList.Count < this.watchlistservice.getWatchListArray().Count-1)
                    {
                        selectedList.Add(item);

                    }
                    else
                    {
                        Utility.MakeToast(L10n.Localize("WATCHLIST_CANNOT_DELETE",""));
                        // Returns before the check flags flip, so a refused row stays shown as
                        // unchecked.
                        return;
                    }

                }
                // Swaps the two check flags of the row. UpdateWatchListView starts every row at
                // On=false, Off=true, so each tap toggles between checked and unchecked.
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
                        // On tablets the Depth action opens the stock detail page instead, by
                        // reusing action 4.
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
            // IsChartOpen and the rotation request are set before the chart page is pushed, so the
            // chart opens in landscape; the TradingView back button is wired to this view, which
            // can restore them.
            IsChartOpen = true;
            DependencyService.Get<IOrientationHandler>().shouldRotate(true);

            var chartView = new TradingView();
            chartView.tradingViewBackButton = this;
            chartView.mode = "landscape";
            chartView.SetScriptModel(scriptModel);
            chartView.orientationButton.IsVisible = false;
            WidgetPage chartPage = new WidgetPage(chartView, true, true);
            await Navigation.PushModalAsync(chartPage, false);
        }

        /*******To Open Stock detail page ************/
        private void OpenStockDetailPage(ScripModel selectedItem)
        {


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
            if (code == 1 && message.Equals("OK"))
            {
                if (isWatchlistEmpty)
                {
                    isWatchlistEmpty = false;
                    nodata_section.IsVisible = false;
                    HSTableView.IsVisible = true;
                }

                // After a watchlist is created or deleted, the new default is saved to the server
                // and the cached scrip arrays are cleared, so the refresh reloads them rather than
                // showing the old list.
                if (isNewWatchlitsCreated)
                {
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
            // When the first watchlist is added, the list layout is shown again in place of the
            // create-watchlist prompt.
            if (nameArray.Count==0)
            {
                showWatchList(true);
            }

            // The new list is made the "dmw" default before the segments are rebuilt, so
            // prepareSegmentView can match it, except on the first load, when it picks index 0.
            RestClient.Instance.UserParameter.SetUserParameter("dmw", watchlistName);
            isNewWatchlitsCreated = true;
            marketWatchName = watchlistName;
            // Inserting at Count appends, which keeps nameArray in the same order as the segments.
            nameArray.Insert(nameArray.Count, watchlistName);
            this.nameWatchlist = watchlistName;
            reloadWatchList();
        }

        /*******Update and refresh watchlist data ************/
        private void UpdateWatchListView()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                foreach (ScripModel scrip in this.watchlistservice.getWatchListArray())
                {
                    // Edit (reorder) takes priority over delete mode: rows show a drag handle, the
                    // second and third columns are collapsed, and flash icons are hidden.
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
                        // Entering delete mode resets every row to unchecked (On=false, Off=true),
                        // which OnItemSelected's toggle relies on.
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
                // The header buttons follow the same priority as the rows: edit, then delete, then
                // the Holding or Index segments, then a normal watchlist. Only a normal watchlist
                // gives the add button the active colour.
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

            if (selectedList.Count > 0)
            {
                // The prompt reads "scrip" for one item and "scrips" for more than one.
                customAlert.ShowAlert("Do you want to delete " + (selectedList.Count).ToString() + (selectedList.Count > 1 ? " scrips?" : " scrip?"), obj =>
                {
                    switch (obj)
                    {
                        case CustomAlertButtonType.PositiveButton:

                            // The count is taken when the user confirms, so later changes to
                            // selectedList do not alter the number reported to the delete
                            // callback.
                            deleteCount = selectedList.Count;
                            CustomActivityIndicatorManager.Show();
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
            watchlistservice.GetIndexWatchlistData(index, GetStockData);
        }

        /*******It remove watchlist from storage and update UI as per new data************/
        public void deleteWatchList(string watchlistName)
        {
            // Flagging the change makes the next successful add callback re-save the default
            // watchlist and clear the cached arrays.
            this.isNewWatchlitsCreated = true;
            this.nameArray.Remove(watchlistName);
            // When the default watchlist is deleted, the first remaining list becomes the default,
            // or none is left.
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
                // SetDefaultMWatch has already set marketWatchName to the first remaining name, so
                // nameWatchlist ends as that name, or as null when no list is left.
                this.nameWatchlist = marketWatchName;
            }
            // With no watchlists left, the list layout is replaced by the create-watchlist prompt
            // and the segments are not rebuilt.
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
            // The name is stored before the call so that the callback writes the same name into
            // the "dmw" user parameter.
            this.marketWatchName = mWatch;
            this.watchlistservice.SetDefaultMarketWatch(mWatch, IsDefaultMarketWatchlistAdded);
        }

        /*******API Call back to set default watchlist as user param************/
        private void IsDefaultMarketWatchlistAdded(int code, string message)
        {
            // The "dmw" parameter is only updated on an "OK" reply; on any other reply the local
            // marketWatchName keeps the new name while "dmw" keeps the old one.
            if (message.Equals("OK"))
            {
                RestClient.Instance.UserParameter.SetUserParameter("dmw", marketWatchName);
                Log.print("def Watchlist : " + RestClient.Instance.UserParameter.GetUserParameter("dmw").ToString());
            }


        }

        public override void onAppearing()
        {
            gridWatchList.IsVisible = true;
            var prefs = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
            // The flag is reset to "False" when it reads "True" or has never been stored. After
            // this, it only holds "True" if something sets it again.
            if (prefs.GetInstance().GetData(Keys.TopExchangeFlag, null) == "True" || prefs.GetInstance().GetData(Keys.TopExchangeFlag, null) == null)
            {
                this.prefs.GetInstance().SaveData(Keys.TopExchangeFlag, "False", null);
            }
            Task.Run(()=>{TopExchange();});
            MainPage.MenuItems.HomeMainPageIcon();
            btn_1.IsEnabled = btn_2.IsEnabled = true;
            // A null service marks the first appearance. The index segments, the table, the
            // default watchlist name and the segment handler are all set up only once. Wiring the
            // handler again on later appearances would make one tap fire several times.
            if (watchlistservice == null)
            {
                watchlistservice = RestClient.Instance.GetWatchListService();
                indexSegments.AddSegments(watchlistservice.GetIndexWatchlistNames());
                indexSegments.SelectedSegmentChanged += OnIndexSegmentChanged;

                SetupHSTableView();
                nameWatchlist = RestClient.Instance.UserParameter.GetUserParameter("dmw").ToString();

                watchlistservice = RestClient.Instance.GetWatchListService();
                scriptservice = RestClient.Instance.GetStockDataService();

                watchlistservice.GetWatchListNames(GetWNames);
                segmentControl.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                {
                    selectedIndex = segmentIndex;
                    onSegmentSelected(segmentIndex);
                };

            }
            else if (nameArray.Count == 0)
            {
                nameWatchlist = RestClient.Instance.UserParameter.GetUserParameter("dmw").ToString();
                watchlistservice.GetWatchListNames(GetWNames);
            }

            // Wtype holds a watchlist name to show on this appearance. It is matched against the
            // loaded names and then cleared, so the jump happens once.
            if (Wtype != null)
            {
                for (int i = 0; i < nameArray.Count; i++)
                {
                    if (Wtype == nameArray[i])
                    {
                        selectedIndex = i;
                        segmentControl.SetSelectedSegment(selectedIndex);
                    }
                }
                Wtype = null;
            }

        }




        public override void onDisappearing()
        {
            NewIndexView.RemoveBinding();
            isEditEnabled = false;
            isDeleteEnabled = false;
            UpdateWatchListView();
        }

        public void HideStockSearch()
        {

        }




        public void OnRetryButtonClicked()
        {
            refreshData();

        }

        public void OnTableRefreshSelected()
        {
            if (isDeleteEnabled)
            {
                isDeleteEnabled = false;
                selectedList.Clear();
                UpdateWatchListView();
            }
            refreshData();
        }

        public void ScrollToIndex(double x,double y)
        {

        }

        private void refreshData()
        {
            // An empty default name falls back to the first watchlist. With no names loaded, the
            // empty name is passed to the stock request as it is.
            if (nameWatchlist.Equals("") && nameArray.Count > 0)
            {
                nameWatchlist = nameArray[0];
            }

            // On tablets the header buttons are enabled again before the reload.
            if(DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                OnPopupClose();
            }

            // User watchlists are fetched by name with a loading indicator shown. Index lists go
            // through the segment handler with the current segment index instead.
            if (!isIndex)
            {
                CustomActivityIndicatorManager.Show();
                watchlistservice.GetWatchListStocks(nameWatchlist, GetStockData);

            }
            else
            {
                onSegmentSelected(selectedIndex);
            }

        }



        public void OpenOrderBook(object sender, EventArgs args)
        {
            OpenWidget(new OrderView(), L10n.Localize("ORDER_BOOK", ""));
        }

        public void OpenPosition(object sender, EventArgs args)
        {
            OpenWidget(new PositionView(), L10n.Localize("POSITION", ""));
        }

        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, false, null, false, true);
        }

        public void DeleteInstrument(ScripModel selectedItem)
        {
            watchlistservice.DeleteScripFromMarketWatch(nameWatchlist, selectedItem, IsDeleteStock);
        }

        private void IsDeleteStock(ScripModel scripModel, int code, string message)
        {
            if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The single delete is retried only when the positive button is pressed. Any
                    // other choice drops the deletion and leaves the row in place.
                    customAlert.ShowAlertNoInternet((obj) => {
                        if(obj.Equals(CustomAlertButtonType.PositiveButton)) {
                            DeleteInstrument (scripModel);
                        }
                    },code,message,true);
                });
            }
            else
            {
                // Success needs both code 1 and the message "OK". Any other response is ignored,
                // and the row stays until the next refresh.
                if (code == 1 && message == "OK")
                {
                    DeleteStock(scripModel);
                }
            }
        }

        private void IsDeleteMultiStock(List<ScripModel> scripModelList, int code, string message)
        {
            if (code == HttpClientRest.NoInternet || code == HttpClientRest.ServerIssue)
            {
                // Whatever button is pressed, the same batch is resent with this method as its
                // callback again. Each network or server failure therefore shows a fresh alert
                // until the call succeeds.
                customAlert.ShowAlertNoInternet((obj) => {
                    watchlistservice.DeleteMultiScripFromMarketWatch(nameWatchlist, scripModelList, IsDeleteMultiStock);
                },code,message,false);
            }
            else
            {
                if (code == 1 && message == "OK")
                {
                    // Only the successful branch lowers the count, by the size of the batch. The
                    // Reorder menu relies on this count being above one.
                    userWatchlistCount = userWatchlistCount - scripModelList.Count;
                    foreach (var scripModel in scripModelList)
                    {
                        DeleteStock(scripModel);
                    }
                }
                else
                {
                    Utility.MakeToast(message);

                    isDeleteEnabled = false;
                    CustomActivityIndicatorManager.Hide();
                    UpdateWatchListView();

                    selectedList.Clear();
                }
            }
        }

        private void DeleteStock(ScripModel scripModel)
        {
            // The instrument is removed from both the displayed array and the main array, so a
            // later sort or filter cannot bring it back.
            watchlistservice.getWatchListArray().Remove(scripModel);
            watchlistservice.getMainWatchListArray().Remove(scripModel);
            Device.BeginInvokeOnMainThread(() =>
            {
                deleteCount--;
                if (deleteCount == 0)
                {
                    isDeleteEnabled = false;
                    CustomActivityIndicatorManager.Hide();
                    UpdateWatchListView();

                    selectedList.Clear();

                }
            });
            // Checked on the calling thread straight after the removals. When the last instrument
            // is gone, the table is swapped for the no-data section even if other deletions in a
            // batch are still pending.
            if (watchlistservice.getWatchListArray().Count == 0)
            {
                createWatchlist.IsVisible = false;
                nodata_section.IsVisible = true;
                HSTableView.IsVisible = false;
                noInsLabel.IsVisible = true;
            }
        }

        public void onBackpress()
        {
            isNewWatchlitsCreated = false;
        }

        public void OnPopupClose()
        {
            btn_1.IsEnabled = btn_2.IsEnabled = true;
        }

        public void onWatchlistDelete(string watchlistname)
        {
            // The neighbouring segments are worked out first. For example, deleting segment 2
            // selects segment 1, and deleting segment 0 selects segment 1 only when more than one
            // name exists.
            var index1 = segIndexSelected + 1;
            var index2 = segIndexSelected - 1;
            if (selectedWatchList.Equals(watchlistname))
            {
                if (segIndexSelected != 0)
                {
                    segmentControl.SetSelectedSegment(index2);
                }
                else if(nameArray.Count>1)
                {				
                    segmentControl.SetSelectedSegment(index1);
                }
            }
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            switch (dropDownDataModel.topLblString)
            {
                case "Manage Watchlist":
                    icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
                    isEditEnabled = false;
                    HSTableView.IsContextMenuEnabled = !isEditEnabled;
                    AddWatchlist();
                    break;

                case "Delete":
                    isDeleteEnabled = true;
                    HSTableView.HideExpandableMenu();
                    UpdateWatchListView();
                    HSTableView.DisableRefresh();
                    break;

                case "Reorder":
                    // Reordering needs at least two instruments. Each time it is entered, a
                    // handler is added to watchList.CollectionChanged so that any move sets
                    // isListReordered.
                    if (userWatchlistCount > 1)
                    {
                        isEditEnabled = true;
                        HSTableView.IsContextMenuEnabled = !isEditEnabled;
                        HSTableView.HideExpandableMenu();
                        HSTableView.DisableRefresh();
                        UpdateWatchListView();
                        watchList.CollectionChanged += CollectionChanged;
                    }
                    else
                    {
                        Utility.MakeToast(L10n.Localize("REORDER_TOAST", ""));
                    }
                    break;
                case "Change View":
                    // Every known view type goes into the dictionary, with only the current one
                    // marked true, so the popup can show which layout is active.
                    Dictionary<string, bool> viewDict = new Dictionary<string, bool>();
                    foreach (var item in ViewTypes)
                    {
                        if (item == ViewType)
                        {
                            viewDict.Add(item, true);
                        }
                        else
                        {
                            viewDict.Add(item, false);
                        }
                    }

                    SelectionListPopup listPopup = new SelectionListPopup(viewDict);
                    listPopup.SelectionPopup = this;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PopupNavigation.Instance.PushAsync(listPopup);
                    });
                    break;
            }
        }

        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, ScripModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            ActionSelected(SelectedIndex, DataModel);
        }

        public void OnAddClicked(List<ScripModel> ScripModelList)
        {
            Utility.AddToMultiWatchList(ScripModelList, AddToWatchListCallback, nameWatchlist);
        }

        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, ScripModel item)
        {
        }

        public void OnSortingDropdownClicked(SortWatchlistEnum sortWatchlistEnum)
        {
            watchlistservice.ProcessSorting(sortWatchlistEnum, LoadMarketWatchData);
        }

        /// <summary>
        /// When a target name is given, it becomes the current watchlist and its segment is
        /// selected before the add request is sent.
        /// </summary>
        public void OnAddClicked(List<ScripModel> ScripModelList, string Watchlistname = null)
        {
            if (Watchlistname != null)
            {
                int i = 0;
                i = nameArray.IndexOf(Watchlistname);
                nameWatchlist = Watchlistname;
                segmentControl.SetSelectedSegment(segmentControl.GetIndexOfSegmentName(Watchlistname));

            }
            Utility.AddToMultiWatchList(ScripModelList, AddToWatchListCallback, nameWatchlist);
        }

        internal void Btn3_method(object sender, System.EventArgs e)
        {
            // The same button works in three ways. In reorder mode it saves the new order, in
            // delete mode it deletes the selection, and otherwise it opens the sorting popup.
            if (isEditEnabled)
            {
                isEditEnabled = false;
                HSTableView.IsContextMenuEnabled = !isEditEnabled;
                HSTableView.SetDraggableEnabled(false);
                UpdateWatchListView();
                WatchlistRearrangedOrder();
            }
            else if (isDeleteEnabled)
            {
                DeleteStocks();
            }
            else
            {
                SortingPopupPage.ClickedOnSortingList = this;

                if(DeviceIdiom.Phone == DeviceInfo.Idiom)
                {
                    if (Device.RuntimePlatform == "Android")
                    {
                        // On phones the popup is placed with fixed margins, with a larger top
                        // margin on Android. On tablets it is placed relative to the grid width.
                        SortingPopupPage.SetMargin(new Thickness(0, 115, 65, 0));
                    }
                    else
                    {
                        SortingPopupPage.SetMargin(new Thickness(0, 95, 65, 0));
                    }
                }
                else
                {
                    SortingPopupPage.SetLocation(gridWatchList.Width,100);
                }
                PopupNavigation.Instance.PushAsync(SortingPopupPage);
            }
        }

        public void ClickedOnSortingName(SortingModel sortModel, bool isSelected)
        {
            prefs.GetInstance().SaveData(Keys.Sort, sortModel.name, null);
            OnSortingDropdownClicked(sortModel.SortEnum);
        }

        private SortWatchlistEnum GetSelectedSortEnum(string sortEnum)
        {
            SortingModel model = null;
            var list = SortingPopupPage.GetSortingData();
            foreach (var item in list)
            {
                if (item.name.Equals(sortEnum))
                {
                    model = item;
                    model.IsSelected = true;
                    break;
                }
            }
            // This throws when no sorting entry matches the given name, because model is still
            // null here.
            return model.SortEnum;
        }

        public void LoadMarketWatchData(int code,string message)
        {
            if (code == 1)
            {
                HSTableView.LoadData(watchlistservice.getWatchListArray());

            }
        }

        private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            isListReordered = true;
        }

        /// <summary>
        /// The handler is removed first. The save request is sent only when a move was recorded,
        /// and then the flag is reset.
        /// </summary>
        private void WatchlistRearrangedOrder()
        {
            watchlistservice.getWatchListArray().CollectionChanged -= CollectionChanged;
            if (isListReordered)
            {
                watchlistservice.SaveWatchlistRearrangedOrder(nameWatchlist, watchlistservice.getWatchListArray(), ReorderResponse);
                isListReordered = false;
            }
        }

        private void ReorderResponse(int code, string message)
        {
            if (code == 1 && message.Equals("OK"))
            {
                Utility.MakeToast(L10n.Localize("WATCHLIST_REORDERED", ""));

                // After a reorder is saved, the server order is the one shown, so the stored and
                // displayed sort are reset to "None" before the stocks are reloaded.
                var list = SortingPopupPage.GetSortingData();
                foreach (var item in list)
                {
                    if (item.name.Equals("None"))
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                prefs.GetInstance().SaveData(Keys.Sort, "None", null);

                CustomActivityIndicatorManager.Show();
                watchlistservice.GetWatchListStocks(nameWatchlist, GetStockData);
            }
            else
            {
                Utility.MakeToast(message);				
            }
        }

        public async void ChartBackButton()
        {
            IsChartOpen = false;
            // The screen is forced back to portrait and rotation is locked before the chart modal
            // is closed. Popping happens only if a modal is open.
            DependencyService.Get<IOrientationHandler>(DependencyFetchTarget.GlobalInstance).ForcePortrait();
            DependencyService.Get<IOrientationHandler>(DependencyFetchTarget.GlobalInstance).shouldRotate(false);
            if (Navigation.ModalStack.Count > 0)
            {
                await Navigation.PopModalAsync(false);
            }
        }

        public void ClickedOnItem(string SelectedItem, bool isSelected)
        {
            CustomActivityIndicatorManager.Show();
            // The chosen layout is saved first, because SetupHSTableView reads it back to choose
            // the header.
            Viewprefs.GetInstance().SaveData(Keys.WatchlistviewType, SelectedItem, null);
            SetupHSTableView();
            onSegmentSelected(selectedIndex);
        }

        private void SetupHSTableView()
        {
            // Both header layouts are removed before one is added back, so calling this again
            // never stacks two headers.
            HeaderLayout.Children.Remove(AdvanceViewLayout);
            HeaderLayout.Children.Remove(ScripLayout);

            // Each call builds a new table and adds it at row 4 of the grid.
            HSTableView = new ExpandableHSTableView<ScripModel, WatchListCell>(ListViewCachingStrategy.RecycleElement);
            ViewType = Viewprefs.GetInstance().GetData(Keys.WatchlistviewType, null);
            switch (ViewType)
            {
                case "Advance View":
                    HeaderLayout.Children.Add(AdvanceViewLayout);
                    AdvanceViewLayout.setUpHeader(50);
                    break;
                default:
                    HeaderLayout.Children.Add(ScripLayout);
                    ScripLayout.setUpHeader(50);
                    break;

            }

            HSTableView.ExpListener = this;
            HSTableView.SetBackGroundColor(((Color)Application.Current.Resources["Accent"]));

            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetNoDataLabelStyle(((Style)Application.Current.Resources["HST_NoDataLabelStyle"]));

            HSTableView.SetInfoLabelStyle(((Style)Application.Current.Resources["HST_NoDataLabelStyle"]));
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle(((Style)Application.Current.Resources["HST_RetryButtonStyle"]));

            List<MenuOption> mList;
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                mList = ExpandableMenuOptionsManager.GetPostWatchlistOptions();
            }
            else
            {
                mList = ExpandableMenuOptionsManager.GetPostWatchlistOptionsForTablet();
            }
            // The menu load and the indicator hide are queued on the UI thread. This closes the
            // indicator that ClickedOnItem shows.
            Device.BeginInvokeOnMainThread(() =>
            {
                HSTableView.LoadMenu(mList, -1);
            });

            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;

            gridWatchList.Children.Add(HSTableView, 0, 4);

            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();

            });

        }
    }
}
