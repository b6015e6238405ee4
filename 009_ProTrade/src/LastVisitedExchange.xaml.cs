/*
 * Runs a two-segment panel: segment 0 shows the watchlist child view and segment 1 shows a table
 * of recently visited scrips. The visited list is read as a JSON array from platform preferences
 * and sent to the pre-login service as comma-joined tokens and segments; the result arrives in a
 * callback and is loaded into a table built in code. The two header buttons, the options popup
 * callback, update(bool) and UpdateView share two mode flags, edit and delete, and UpdateView
 * repaints icons and header columns from them. Row menu choices are routed to a login-or-register
 * alert for buy and sell, and to a detail page for the third option.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace ProTrade
{
    public partial class LastVisitedExchange : WidgetView, ExpandableHSTableViewListener<PLScripModel>, UrlFlagInterface, OptionsItemListener, IPreSearchListener
    {

        /// <summary>
        /// Starts empty and is replaced wholesale by getResponse; when no history is stored,
        /// LoadLastVisitedData hands whatever this currently holds to the table.
        /// </summary>
        private ObservableCollection<PLScripModel> LastVisitedList = new ObservableCollection<PLScripModel>();
        /// <summary>
        /// Built in code by PrepareHSTableView rather than declared in XAML, and placed beside
        /// marketWatchlistView in LastVisitedTableLayout; the two have their visibility swapped so
        /// only one shows at a time.
        /// </summary>
        private ExpandableHSTableView<PLScripModel, PreWatchlistCell> HSTableViewLastVisited;

        //DataModels
        private IPreLoginService preLoginService;
        /// <summary>
        /// Resolved once, when the field is initialised, through DependencyService; its
        /// GetInstance() store supplies the "LastVisited" JSON string.
        /// </summary>
        private IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();

        private Dictionary<string, PLScripModel> dictionaryNSE = new Dictionary<string, PLScripModel>();
        private Dictionary<string, PLScripModel> dictionaryBSE = new Dictionary<string, PLScripModel>();
        int headeHeight;

        /// <summary>
        /// Labels shown by the options popup; itemSelected compares the chosen label text with
        /// "Reorder" and "Delete", so an entry added here must match one of those strings to have
        /// any effect.
        /// </summary>
        ArrayList watchlistOptions = new ArrayList();

        /// <summary>
        /// Mode flags for reorder and delete. The popup that sets them opens only when both are
        /// false, and UpdateView tests delete first, so the delete look wins if both are ever true.
        /// </summary>
        private bool isEditEnabled;
        private bool isDeleteEnabled;

        FontIcon icon;

        /// <summary>
        /// Optional hook run before a retry or refresh reloads the visited list; a null value is
        /// skipped.
        /// </summary>
        public System.Action LastVisitedIndexRetryclick;
        /// <summary>
        /// Target that retryHitServer forwards to; it has to be assigned before that call, or the
        /// call throws a NullReferenceException.
        /// </summary>
        public UrlFlagDataInterface urlflag
        {
            get;set;
        }

        public LastVisitedExchange()
        {
            InitializeComponent();

            // Gives the watchlist view a reference back to this panel through its url member.
            marketWatchlistView.url = this;
            
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
            segementControls.setSegmentDefaultWidth(100);
            // The default segment is set and the segments are added before the handler is attached
            // below, so construction never reaches onSegmentSelected and no data load starts here.
            segementControls.SetSelectedSegment(0);
            segementControls.AddSegment("MARKET WATCH");
            segementControls.AddSegment("VISITED");


            // Index 0 is "MARKET WATCH" and 1 is "VISITED", in the order the segments were added.
            segementControls.SelectedSegmentChanged += (object senderObj, int segmentIndex) => onSegmentSelected(segmentIndex);
            // Has to run after InitializeComponent, because it adds the table into
            // LastVisitedTableLayout from the XAML.
            PrepareHSTableView();
            ScripLayout.IsVisible = true; //true
            HeaderDivider.IsVisible = true;  //true
            ScripLayout.setUpHeader(0);
            ScripLayout.setUpDummyCompany();

            // The second button's column is shown only when there is at least one option; with
            // "Delete" added, the count is 1 and the column appears.
            watchlistOptions.Add("Delete");
            if (watchlistOptions.Count >= 1)
            {
                ButtonLayout2.IsVisible = true;
            }
            // These starting glyphs match the normal-mode branch of UpdateView.
            icon = FontIcon.getInstance();
            icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
            icon.setIcon(btn_2, FontIcon.DOTS);
            ButtonLayout.IsVisible = true;
        }

        /// <summary>
        /// Checks its cases in a fixed order: in delete mode the tap deletes the marked stocks; in
        /// edit mode, or on the visited segment, it only shows a toast; otherwise it opens the
        /// search page so a scrip can be added.
        /// </summary>
        void Btn1_method(System.Object sender, System.EventArgs e)
        {
            if (isDeleteEnabled)
            {
                marketWatchlistView.DeleteStocks();
            }
            else if (isEditEnabled)
            {
                Utility.MakeToast(L10n.Localize("WATCHLIST_CANNOT_ADD_EDIT","")); //ALREADY IN EDIT OR DELETE MODE
            }
            else if (segementControls.SelectedSegment == 1)
            {
                Utility.MakeToast(L10n.Localize("PRE_WATCHLIST_CANNOT_ADD", "")); //PRE+WATCHLIST+CANNOT+ADD 
            }
            else
            {
                // This panel is passed as the search page's listener, and HideNav runs only after
                // the page has been opened.
                var addScrip = new PreSearchPage(this);
                ProTradeNavigation.OpenWidget(addScrip,"",false);
                addScrip.HideNav();
            }
        }

        /// <summary>
        /// Acts as a cancel button while either mode is on, leaving that mode and restoring the
        /// normal look. On the visited segment it only shows a toast. Otherwise it opens the
        /// options popup: on Android phones with a 160 top margin, on other phones with 140, and on
        /// tablets at the right edge of parentLayout, 130 down.
        /// </summary>
        void Btn2_method(System.Object sender, System.EventArgs e)
        {
            if (isEditEnabled)
            {
                isEditEnabled = false;
                marketWatchlistView.EnableEdit(false);
                UpdateView();
            }
            else if (isDeleteEnabled)
            {
                isDeleteEnabled = false;
                marketWatchlistView.EnableDelete(false, this);
                UpdateView();
            }
            else if (segementControls.SelectedSegment == 1)
            {
                Utility.MakeToast(L10n.Localize("PRE_WATCHLIST_CANNOT_EDIT","")); //PRE+WATCHLIST+CANNOT+EDIT 
            }
            else
            {
                OptionsMenuPopup popup = new OptionsMenuPopup();
                popup.listner = this;
                if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                {
                    if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
                    {
                        popup.SetMargin(new Thickness(0, 160, 20, 0));
                    }
                    else
                    {
                        popup.SetMargin(new Thickness(0, 140, 20, 0));
                    }
                }
                else
                {
                    popup.SetLocation(parentLayout.Width, 130);
                }
                popup.showOptions(watchlistOptions.ToArray(typeof(string)) as string[]);
            }
        }

        /// <summary>
        /// Index 0 shows the watchlist and refetches its data; any other index shows the table,
        /// starts the spinner and loads history. Both modes are then cleared in this panel and in
        /// the watchlist, so a segment switch never leaves edit or delete mode active.
        /// </summary>
        private void onSegmentSelected(int index)
        {
            if (index == 0)
            {
                HSTableViewLastVisited.IsVisible = false;
                marketWatchlistView.IsVisible = true;
                marketWatchlistView.GetPreWatchListData();

              
            }
            else
            {
                HSTableViewLastVisited.IsVisible = true;
                marketWatchlistView.IsVisible = false;
                // The spinner is hidden either by the empty-history branch of LoadLastVisitedData
                // or by getResponse.
                CustomActivityIndicatorManager.Show();
                LoadLastVisitedData();
            }
            isEditEnabled = false;
            isDeleteEnabled = false;
            marketWatchlistView.EnableDelete(false, this);
            marketWatchlistView.EnableEdit(false);
            UpdateView();
        }

        /// <summary>
        /// On phones, each appearance resets to the market watch segment and refreshes it; on
        /// tablets the current segment is kept.
        /// </summary>
        public override void onAppearing()
        {
            base.onAppearing();
            if (DeviceInfo.Idiom != DeviceIdiom.Tablet)
            {
                segementControls.SetSelectedSegment(0);
                marketWatchlistView.onAppearing();
            }
        }

        public void TabViewLoad()
        {
            segementControls.SetSelectedSegment(0);
            marketWatchlistView.GetPreWatchListData();
        }
        public void LoadLastVisitedData()
        {
            // A stored value that is null or empty yields an empty array; any other value is
            // parsed as a JSON array, and text that is not a JSON array makes JArray.Parse throw.
            JArray lastVisitedScrips = prefs.GetInstance().GetData("LastVisited", null) != null && !prefs.GetInstance().GetData("LastVisited", null).Equals(string.Empty) ? JArray.Parse(prefs.GetInstance().GetData("LastVisited", null)) : new JArray();
            if (lastVisitedScrips.Count != 0)
            {
                string scripTokens = "";
                string exchangeSegments = "";

                // Builds two parallel lists. For stored tokens "11" and "22", scripTokens becomes
                // "11,22," and exchangeSegments gets the ExchangeToSegment result for each entry
                // in the same order. Every entry needs an "ExchangeName", because calling ToString
                // on a missing one throws.
                for (int i = 0; i < lastVisitedScrips.Count; i++)
                {
                    scripTokens += lastVisitedScrips[i]["scrip_token"] + ",";
                    exchangeSegments += Utility.ExchangeToSegment(lastVisitedScrips[i]["ExchangeName"].ToString()) + ",";
                }
                // Drops the trailing comma; the loop has run at least once, so the string is never
                // empty here.
                scripTokens = scripTokens.Remove(scripTokens.Length - 1);
                exchangeSegments = exchangeSegments.Remove(exchangeSegments.Length - 1);
                preLoginService = PreLoginRest.GetInstance();

                // Sends "tokens+segments", for example "11,22+s1,s2", and getResponse receives the
                // reply.
                preLoginService.GetPreWatchListData(scripTokens + "+" + exchangeSegments, getResponse);
            }
            else
            {
                // With no stored history, no request is made, and the spinner started by
                // onSegmentSelected is stopped here.
                HSTableViewLastVisited.LoadData(LastVisitedList);
                CustomActivityIndicatorManager.Hide();
            }
        }
        /// <summary>
        /// The code and msg are not checked, so whatever collection the service passes is shown;
        /// the spinner is hidden before the table loads it.
        /// </summary>
        private void getResponse(ObservableCollection<PLScripModel> lastVisitedData, int code, string msg)
        {
            LastVisitedList = lastVisitedData;
            CustomActivityIndicatorManager.Hide();
            HSTableViewLastVisited.LoadData(LastVisitedList);
        }

        /// <summary>
        /// Configures the visited table: listener, colours, styles, retry button and row menu. It
        /// starts hidden so that the first view matches segment 0.
        /// </summary>
        public void PrepareHSTableView()
        {
            HSTableViewLastVisited = new ExpandableHSTableView<PLScripModel, PreWatchlistCell>(ListViewCachingStrategy.RecycleElement);

            HSTableViewLastVisited.ExpListener = this;
            HSTableViewLastVisited.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
            HSTableViewLastVisited.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableViewLastVisited.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableViewLastVisited.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableViewLastVisited.SetRetryButtonText("Try Again");
            HSTableViewLastVisited.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableViewLastVisited.VerticalOptions = LayoutOptions.FillAndExpand;
            // The row menu's option indexes reach ActionSelected through OnMenuItemSelected, where
            // 0 means buy, 1 means sell and 2 opens the detail page.
            HSTableViewLastVisited.LoadMenu(ExpandableMenuOptionsManager.GetMoversContextOptions(), 70);
            LastVisitedTableLayout.Children.Add(HSTableViewLastVisited);
            HSTableViewLastVisited.IsVisible = false;
            marketWatchlistView.IsVisible = true;
        }

        /// <summary>
        /// Runs the optional hook, then reloads history; unlike onSegmentSelected, it does not show
        /// the spinner first.
        /// </summary>
        public void OnRetryButtonClicked()
        {
            if (LastVisitedIndexRetryclick != null)
            {
                LastVisitedIndexRetryclick();
            }
            LoadLastVisitedData();
        }

        /// <summary>
        /// Behaves the same as a retry: the optional hook, then a reload.
        /// </summary>
        public void OnTableRefreshSelected()
        {
            if (LastVisitedIndexRetryclick != null)
            {
                LastVisitedIndexRetryclick();
            }
            LoadLastVisitedData();
        }
        public void ScrollToIndex(double x, double y)
        {

        }

        // HSTableListener Methods
        public void OnItemSelected(int selectedItemIndex, PLScripModel item)
        {

        }

        /// <summary>
        /// Does nothing but show a toast when offline. Indexes 0 and 1 show the same alert and
        /// differ only in the transaction type they store, "B" or "S". Index 2 opens the detail
        /// page, and any other index is ignored.
        /// </summary>
        public void ActionSelected(int index, PLScripModel selectedItem)
        {
            if (Utility.IsInternetAvailable())
            {
                if (index == 0)
                {
                    CustomAlert alert = new CustomAlert();

                    alert.ShowAlert(L10n.Localize("AlertMessage", ""), (obj) =>
                    {
                        // The positive button ("Register") opens the account-opening view; any other button stores the
                        // row's order details and pushes the login page.
                        if (obj == CustomAlertButtonType.PositiveButton)
                        {
                            PreLoginOpenAccountView openAccount = new PreLoginOpenAccountView();
                            ProTradeNavigation.OpenWidget(openAccount, L10n.Localize("OpenAnAccount", ""), false, null, false);
                        }
                        else
                        {
                            // For a buy on a row, this stores transaction_type "B" together with
                            // that row's exchange, token and trading symbol through
                            // PreLoginParameter, before LoginPage is pushed.
                            Dictionary<string, string> mDict = new Dictionary<string, string>();
                            mDict.Add("transaction_type", "B");
                            mDict.Add("exchange", selectedItem.ExchangeName);
                            mDict.Add("scrip_token", selectedItem.ScripToken);
                            mDict.Add("scrip_name", selectedItem.TradingSymbol);
                            PreLoginParameter.SetPreLoginParameter(mDict);
                            Navigation.PushAsync(new LoginPage());
                        }
                    }, L10n.Localize("Sorry", ""), L10n.Localize("Register", ""), L10n.Localize("Login", "").ToUpper(), "", true);
                }
                else if (index == 1)
                {
                    //Sell
                    CustomAlert alert = new CustomAlert();
                    alert.ShowAlert(L10n.Localize("AlertMessage", ""), (obj) =>
                    {
                        if (obj == CustomAlertButtonType.PositiveButton)
                        {
                            PreLoginOpenAccountView openAccount = new PreLoginOpenAccountView();
                            ProTradeNavigation.OpenWidget(openAccount, L10n.Localize("OpenAnAccount", ""), false, null, false);
                        }
                        else
                        {
                            Dictionary<string, string> mDict = new Dictionary<string, string>();
                            mDict.Add("transaction_type", "S");
                            mDict.Add("exchange", selectedItem.ExchangeName);
                            mDict.Add("scrip_token", selectedItem.ScripToken);
                            mDict.Add("scrip_name", selectedItem.TradingSymbol);
                            PreLoginParameter.SetPreLoginParameter(mDict);
                            Navigation.PushAsync(new LoginPage());
                        }
                    }, L10n.Localize("Sorry", ""), L10n.Localize("Register", ""), L10n.Localize("Login", "").ToUpper(), "", true);
                }
                else if (index == 2)
                {
                    // The detail page takes the row's token, exchange and symbol, and the token is
                    // also passed as the second argument of OpenWidgetInModel.
                    PreLoginStockDetailPage StockDetail = new PreLoginStockDetailPage(selectedItem.ScripToken, selectedItem.ExchangeName, selectedItem.TradingSymbol);
                    ProTradeNavigation.OpenWidgetInModel(StockDetail, selectedItem.ScripToken, false, null, false);
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
            }
        }

        /// <summary>
        /// Forwards straight to urlflag, which must already be set.
        /// </summary>
        public void retryHitServer()
        {
            urlflag.retryHitServer();
        }

        /// <summary>
        /// The menu index is passed through unchanged, so the order of the menu options decides the
        /// action.
        /// </summary>
        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, PLScripModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            ActionSelected(SelectedIndex, DataModel);
        }

        /// <summary>
        /// Matches on the popup label text; any label other than "Reorder" or "Delete" changes
        /// nothing.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            switch (dropDownDataModel.topLblString)
            {
                case "Reorder":
                    {
                        marketWatchlistView.EnableEdit(true);
                        isEditEnabled = true;
                        UpdateView();
                        break;
                    }
                case "Delete":
                    {
                        marketWatchlistView.EnableDelete(true, this);
                        isDeleteEnabled = true;
                        UpdateView();
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws one of three looks. In delete mode the first button becomes a red delete icon, the
        /// second a cancel icon, the first header column is indented by 40, and the other two
        /// columns are hidden. Edit mode keeps the add icon in a secondary colour with a cancel
        /// button. Normal mode restores everything, and it is the only branch that resets btn_2's
        /// colour.
        /// </summary>
        private void UpdateView()
        {
            if (isDeleteEnabled)
            {
                icon.setIcon(btn_1, FontIcon.DELETE_DETAIL);
                icon.setIcon(btn_2, FontIcon.WATCHLISTCANCEL);
                btn_1.TextColor = (Color)Application.Current.Resources["NegativeTrand"];
                ScripLayout.getFirstLayout().Margin = new Thickness(40, 0, 0, 0);
                ScripLayout.getSecoundLayout().IsVisible = false;
                ScripLayout.getThirdLayout().IsVisible = false;
            }
            else if (isEditEnabled)
            {
                icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
                icon.setIcon(btn_2, FontIcon.WATCHLISTCANCEL);
                btn_1.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
                ScripLayout.getFirstLayout().Margin = new Thickness(0, 0, 0, 0);
                ScripLayout.getSecoundLayout().IsVisible = false;
                ScripLayout.getThirdLayout().IsVisible = false;
            }
            else
            {
                icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
                icon.setIcon(btn_2, FontIcon.DOTS);
                btn_1.TextColor = (Color)Application.Current.Resources["WHIconColor"];
                btn_2.TextColor = (Color)Application.Current.Resources["WHIconColor"];
                ScripLayout.getFirstLayout().Margin = new Thickness(0, 0, 0, 0);
                ScripLayout.getSecoundLayout().IsVisible = true;
                ScripLayout.getThirdLayout().IsVisible = true;
            }
        }

        /// <summary>
        /// Lets a caller set delete mode directly; passing false returns to the normal look unless
        /// edit mode is on.
        /// </summary>
        public void update(bool flag)
        {
            isDeleteEnabled = flag;
            UpdateView();
        }

        /// <summary>
        /// Refreshes the watchlist by rerunning its appearing logic.
        /// </summary>
        public void SelectedItem()
        {
            marketWatchlistView.onAppearing();
        }

        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, PLScripModel item)
        {

        }

    }
}
