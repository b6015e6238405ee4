/*
 * Runs a two-segment panel that shows either the watchlist child view (segment 0) or a table of
 * recently visited scrips (segment 1). Visited history is stored as a JSON array in platform
 * preferences; it is turned into comma-joined token and segment strings, fetched through the
 * pre-login service, and loaded into a code-built table in a callback. Edit and delete mode flags
 * are shared by both header buttons, the options popup callback, update(bool) and UpdateView,
 * which redraws icons and header columns. Row menu indexes send buy and sell to a
 * login-or-register alert, and the third index opens a detail page.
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
        /// Empty at first and replaced wholesale by getResponse; when preferences hold no history,
        /// this current collection is what the table receives.
        /// </summary>
        private ObservableCollection<PLScripModel> LastVisitedList = new ObservableCollection<PLScripModel>();
        /// <summary>
        /// Created in PrepareHSTableView and added next to marketWatchlistView inside
        /// LastVisitedTableLayout; only one of the two is visible at a time.
        /// </summary>
        private ExpandableHSTableView<PLScripModel, PreWatchlistCell> HSTableViewLastVisited;

        //DataModels
        private IPreLoginService preLoginService;
        /// <summary>
        /// Obtained once through DependencyService; its GetInstance() store provides the
        /// "LastVisited" JSON text.
        /// </summary>
        private IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();

        private Dictionary<string, PLScripModel> dictionaryNSE = new Dictionary<string, PLScripModel>();
        private Dictionary<string, PLScripModel> dictionaryBSE = new Dictionary<string, PLScripModel>();
        int headeHeight;

        /// <summary>
        /// Strings for the options popup; itemSelected acts only on "Reorder" and "Delete", so each
        /// entry's text must equal one of those to do anything.
        /// </summary>
        ArrayList watchlistOptions = new ArrayList();

        /// <summary>
        /// Edit and delete modes. The popup that turns them on opens only while both are false, and
        /// UpdateView checks delete before edit.
        /// </summary>
        private bool isEditEnabled;
        private bool isDeleteEnabled;

        FontIcon icon;

        /// <summary>
        /// Hook that runs before retry or refresh reloads history; null means there is nothing to
        /// run.
        /// </summary>
        public System.Action LastVisitedIndexRetryclick;
        /// <summary>
        /// Receives calls from retryHitServer and must be set before one arrives, or the call
        /// throws a NullReferenceException.
        /// </summary>
        public UrlFlagDataInterface urlflag
        {
            get;set;
        }

        public LastVisitedExchange()
        {
            InitializeComponent();

            // Hands the watchlist view a reference to this panel through its url member.
            marketWatchlistView.url = this;
            
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
            segementControls.setSegmentDefaultWidth(100);
            // The selection and segments are set before the handler is attached below, so
            // constructing the panel triggers no onSegmentSelected call and no load.
            segementControls.SetSelectedSegment(0);
            segementControls.AddSegment("MARKET WATCH");
            segementControls.AddSegment("VISITED");


            // Index 0 means market watch and 1 means visited, following the AddSegment order.
            segementControls.SelectedSegmentChanged += (object senderObj, int segmentIndex) => onSegmentSelected(segmentIndex);
            // Needs LastVisitedTableLayout from InitializeComponent, so it has to come after it.
            PrepareHSTableView();
            ScripLayout.IsVisible = true; //true
            HeaderDivider.IsVisible = true;  //true
            ScripLayout.setUpHeader(0);
            ScripLayout.setUpDummyCompany();
         
         
            // A non-empty options list makes the second button visible; "Delete" is the single
            // entry, giving a count of 1.
            watchlistOptions.Add("Delete");
            if (watchlistOptions.Count >= 1)
            {
                ButtonLayout2.IsVisible = true;
            }
            // The initial add and dots glyphs are the same ones UpdateView restores in normal
            // mode.
            icon = FontIcon.getInstance();
            icon.setIcon(btn_1, FontIcon.WATCHLISTADD);
            icon.setIcon(btn_2, FontIcon.DOTS);
            ButtonLayout.IsVisible = true;
        }

        /// <summary>
        /// The order of the checks matters: delete mode deletes the marked stocks, edit mode and
        /// the visited segment only raise a toast, and only otherwise does the search page open for
        /// adding a scrip.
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
                // The search page reports back to this panel as its listener; HideNav is called
                // once the page has been opened.
                var addScrip = new PreSearchPage(this);
                ProTradeNavigation.OpenWidget(addScrip,"",false);
                addScrip.HideNav();
            }
        }

        /// <summary>
        /// While a mode is on, this button cancels it and redraws. On the visited segment it shows
        /// a toast. Otherwise it opens the options popup, placed with a 160 top margin on Android
        /// phones, 140 on other phones, and at parentLayout's width and 130 down on tablets.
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
        /// Segment 0 reveals the watchlist and refetches it; other indexes reveal the table, start
        /// the spinner and load history. Both modes are then reset here and in the watchlist, so
        /// switching segments always lands in normal mode.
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
                // This spinner is stopped either in LoadLastVisitedData when there is no history,
                // or later in getResponse.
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
        /// Phones return to segment 0 and refresh the watchlist each time the panel appears;
        /// tablets keep the current segment.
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

        /// <summary>
        /// Selects the market watch segment and reloads watchlist data directly.
        /// </summary>
        public void TabViewLoad()
        {
            segementControls.SetSelectedSegment(0);
            marketWatchlistView.GetPreWatchListData();
        }
        public void LoadLastVisitedData()
        {
            // A null or empty stored value becomes an empty JArray; anything else must be a JSON
            // array, or JArray.Parse throws.
            JArray lastVisitedScrips = prefs.GetInstance().GetData("LastVisited", null) != null && !prefs.GetInstance().GetData("LastVisited", null).Equals(string.Empty) ? JArray.Parse(prefs.GetInstance().GetData("LastVisited", null)) : new JArray();
            if (lastVisitedScrips.Count != 0)
            {
                string scripTokens = "";
                string exchangeSegments = "";

                // Example: stored tokens "5" and "9" produce "5,9," plus one ExchangeToSegment
                // result per entry, in the same order. An entry without "ExchangeName" makes the
                // ToString call throw.
                for (int i = 0; i < lastVisitedScrips.Count; i++)
                {
                    scripTokens += lastVisitedScrips[i]["scrip_token"] + ",";
                    exchangeSegments += Utility.ExchangeToSegment(lastVisitedScrips[i]["ExchangeName"].ToString()) + ",";
                }
                // Strips the trailing comma; the count is non-zero here, so each string holds at
                // least one comma.
                scripTokens = scripTokens.Remove(scripTokens.Length - 1);
                exchangeSegments = exchangeSegments.Remove(exchangeSegments.Length - 1);
                preLoginService = PreLoginRest.GetInstance();

                // The argument has the form "tokens+segments", for example "5,9+s1,s2"; the reply
                // comes back in getResponse.
                preLoginService.GetPreWatchListData(scripTokens + "+" + exchangeSegments, getResponse);
            }
            else
            {
                // Empty history makes no request and stops the spinner that onSegmentSelected
                // started.
                HSTableViewLastVisited.LoadData(LastVisitedList);
                CustomActivityIndicatorManager.Hide();
            }
        }
        /// <summary>
        /// Ignores code and msg and shows whatever collection arrives; the spinner stops before the
        /// table loads it.
        /// </summary>
        private void getResponse(ObservableCollection<PLScripModel> lastVisitedData, int code, string msg)
        {
            LastVisitedList = lastVisitedData;
            CustomActivityIndicatorManager.Hide();
            HSTableViewLastVisited.LoadData(LastVisitedList);
        }

        /// <summary>
        /// Sets up the visited table's listener, colours, label styles, retry button and row menu;
        /// it is hidden at the end so the starting view is segment 0.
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
            // The option indexes of this menu reach ActionSelected through OnMenuItemSelected: 0
            // for buy, 1 for sell, 2 for the detail page.
            HSTableViewLastVisited.LoadMenu(ExpandableMenuOptionsManager.GetMoversContextOptions(), 70);
            LastVisitedTableLayout.Children.Add(HSTableViewLastVisited);
            HSTableViewLastVisited.IsVisible = false;
            marketWatchlistView.IsVisible = true;
        }

        /// <summary>
        /// Runs the hook if one is set, then reloads history without showing the spinner.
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
        /// Identical to a retry: the optional hook, then a history reload.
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
        /// When offline, only a toast appears. Indexes 0 and 1 share one alert flow and differ only
        /// in storing "B" or "S". Index 2 opens the detail page, and other indexes do nothing.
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
                        // Button1 leads to account opening; any other button stores the order
                        // details and then goes to login.
                        if (obj == CustomAlertButtonType.Button1)
                        {
                            PreLoginOpenAccountView openAccount = new PreLoginOpenAccountView();
                            ProTradeNavigation.OpenWidget(openAccount, L10n.Localize("OpenAnAccount", ""), false, null, false);
                        }
                        else
                        {
                            // For example, buying a row stores transaction_type "B" with that
                            // row's exchange, scrip_token and scrip_name in PreLoginParameter
                            // before LoginPage is pushed.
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
                        if (obj == CustomAlertButtonType.Button1)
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
                    // The row's token, exchange and symbol build the detail page, and the token is
                    // reused as the second argument of OpenWidgetInModel.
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
        /// Forwards to urlflag, which must be assigned beforehand.
        /// </summary>
        public void retryHitServer()
        {
            urlflag.retryHitServer();
        }

        /// <summary>
        /// The menu index goes through unchanged, so reordering the menu options changes which
        /// action runs.
        /// </summary>
        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, PLScripModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            ActionSelected(SelectedIndex, DataModel);
        }

        /// <summary>
        /// Compares the popup's label text; labels other than "Reorder" and "Delete" fall through
        /// with no effect.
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
        /// Draws one of three looks. Delete mode sets a red delete icon and a cancel icon, indents
        /// the first header column by 40 and hides the other two. Edit mode keeps the add icon in a
        /// secondary colour beside cancel. Normal mode restores icons, colours and columns, and it
        /// is the only branch that resets btn_2's colour.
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
        /// Sets delete mode from outside; false brings back the normal look unless edit mode is
        /// still on.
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
