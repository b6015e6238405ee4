using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Pages;
using Plugin.Connectivity;
namespace ProTrade
{
    public partial class MainPage : MasterDetailPage, ExpandableListListner, IStockSearchListener, HSTableViewListener<LoginAccountModel>, NewsDetailListner, IPopupClose
    {
        private HSTableView<LoginAccountModel, AccountTypeCell> AccountHSTableView;
        private ObservableCollection<LoginAccountModel> AccountList = null;
        Hashtable viewIndexMap = new Hashtable();

        private const string MENU_FILE_NAME = "Config.Menu.json";
        private bool IsStockSearchOpened = false;
        private bool IsAccountListVisible = false;
        private bool IsOpenForPlaceOrder = false;
        private bool ShowPopup = false;
        public ExpandableListView expandableListView
        {
            get { return expandListView; }
        }
        private WidgetPage newsWidgetPage;
        public ScripModel scriptModel { get; set; }

        public static MainPage ProTradeNavigation
        {
            get; private set;
        }

        public static MainPage MenuItems
        {
            get; private set;
        }

        FontIcon font;

        CustomTabbedPage homeTabPage;

        internal NavigationPage homeNavPage;
        bool firstTimeVisible = false;

        private ScripModel selectedModel;
        private int selectedIndexInContextMenu;
        private string selectedSymbol;
        private string selectedExchange;
        private Page page;

        private ToolbarItem SearchbarItem;
        private ToolbarItem AlertIcon;
        private ToolbarItem OrderIcon;
        private ToolbarItem PositionIcon;
        private ToolbarItem AddToWatchlistIcon;
        private ToolbarItem HomeIcon;
        private ToolbarItem NewsIcon;
        private ToolbarItem ScannerIcon;

        public MainPage()
        {
            font = FontIcon.getInstance();

            InitializeComponent();
            Utility.HasNotch = DependencyService.Get<IStatusBar>().HasTopNotch();
            SideDrawerLogo.Source = Theme.Icon_Sidedrawer;
            NavigationPage.SetHasNavigationBar(this, false);
            processExpandableList();
            ProTradeNavigation = this;

            MenuItems = this;
            font.setIcon(settingsBtn, FontIcon.SETTING);
            font.setIcon(logoutIconLbl, FontIcon.POWER);
            font.setIcon(LogoutIconLbl, FontIcon.POWER);
            font.setIcon(ProfileIconLbl, FontIcon.PROFILE);
            font.setIcon(MailBoxIconLbl, FontIcon.MAIL);


            if ((DeviceIdiom.Phone == DeviceInfo.Idiom))
            {
                page = page = new WidgetPage(new DashboardPage());
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                page = (Page) Activator.CreateInstance(typeof(HomeDashboard));
            }

            NewsPage.Init();
            homeTabPage = new CustomTabbedPage();
            Detail = homeNavPage = Utility.GetNavigationPage(homeTabPage);
            addPage("DashboardPage", page);
            MasterBehavior = MasterBehavior.Popover;

            HomePageIcon();

            UserParameter userParameter = RestClient.Instance.UserParameter;
            userIDLabel.Text = RestClient.Instance.LoginParameter.getUserId();
            accountIDLabel.Text = L10n.Localize("ACCOUNT_ID", "") + RestClient.Instance.UserParameter.getAccountId();
            emailLabel.Text = userParameter.GetUserParameter("email").ToString();
            branchIDLabel.Text = userParameter.GetUserParameter("brnchid").ToString();
            brokerLabel.Text = userParameter.GetUserParameter("brkname").ToString();
            TapGestures();
            PrepareAccountTableView();
            RestClient.Instance.GetLoginService().AccountType(AccountTypeResponse);

            var data = PreLoginParameter.GetPreLoginParameter() as Dictionary<string, string>;
            if (data != null)
            {
                selectedExchange = data["exchange"];
                selectedSymbol = data["scrip_token"];
                selectedModel = RestClient.Instance.OmneFeeder.GetScripModels(selectedSymbol, Utility.ExchangeToSegment(selectedExchange), true);
                selectedModel.ExchangeName = selectedExchange;
                selectedModel.TradingSymbol = data["scrip_name"];
                selectedModel.DecimalPrecision = 2;
                if (data["transaction_type"].Equals("B"))
                    selectedIndexInContextMenu = 0;
                else
                    selectedIndexInContextMenu = 1;
                OpenSelectedItem();
                PreLoginParameter.ClearPreLoginParameter();
            }
        }

        private void AccountTypeResponse(ObservableCollection<LoginAccountModel> AccountList, int responseCode, string message)
        {
            this.AccountList = AccountList;
            Device.BeginInvokeOnMainThread(() => {
                CustomActivityIndicatorManager.Hide(false);
                accountIDLabel.Text = L10n.Localize("ACCOUNT_ID", "") + RestClient.Instance.UserParameter.getAccountId();
                DropDownIconLayout.IsVisible = true;
                if (AccountList != null && AccountList.Count > 0) {
                    if (this.AccountList != null && this.AccountList.Count > 0)
                        AccountHSTableView.HeightRequest = this.AccountList.Count * 40;
                    else
                        AccountHSTableView.HeightRequest = 100;

                    AccountHSTableView?.LoadData(this.AccountList);
                }
                else
                {
                    DropDownIconLayout.IsVisible = false;
                }
            });
        }
        private void PrepareAccountTableView()
        {

            BoxView lineView = new BoxView{ HeightRequest = 1 };
            lineView.SetDynamicResource(BackgroundColorProperty, "Dark_Secondary_Text");
            AccountHSTableView = new HSTableView<LoginAccountModel, AccountTypeCell>(ListViewCachingStrategy.RecycleElement);
            AccountHSTableView.SetBackGroundColor((Color)Application.Current.Resources["SlideBGColor"]);
            AccountHSTableView.listener = this;
            AccountHSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            AccountHSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            AccountHSTableView.SetSelectionHighLight(false);
            AccountHSTableView.DisableRefresh();
            AccountHSTableView.SetHasUnevenRows(true);
            AccountHSTableView.SetInfoLabelText("");
            AccountHSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            AccountTypeListLayout.Children.Add(lineView);
            AccountTypeListLayout.Children.Add(AccountHSTableView);
            BoxView lineView1 = new BoxView { HeightRequest = 1 };
            lineView1.SetDynamicResource(BackgroundColorProperty, "Dark_Secondary_Text");
            AccountTypeListLayout.Children.Add(lineView1);
        }
        private void HandleAccountListLayout()
        {
            if (IsAccountListVisible)
            {
                font.setIcon(DropDownIcon, FontIcon.DROPDOWN);
                AccountTypeListLayout.IsVisible = false;
                IsAccountListVisible = false;
            }
            else
            {
                font.setIcon(DropDownIcon, FontIcon.DROP_DOWN_OFF);
                AccountTypeListLayout.IsVisible = true;
                IsAccountListVisible = true;
            }
        }
        private void processExpandableList()
        {
            string text = Utility.ReadFile(MENU_FILE_NAME);
            JObject json = JObject.Parse(text);
            json = ProcessModules(json);
            bool isExpandedListCellVisible = false;
            isExpandedListCellVisible = true;
            expandListView.loadData(json, false, isExpandedListCellVisible);
            expandListView.listner = this;
        }

        private JObject ProcessModules(JObject jsonData)
        {
            JObject jsonDTemp = null;

            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                jsonDTemp = jsonData.GetValue("mobile") as JObject;
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                jsonDTemp = jsonData.GetValue("tablet") as JObject;
            }
            else
            {
                return jsonData;
            }

            if (jsonDTemp.GetValue("menuItems") != null)
            {
                JArray menuArray = (JArray)jsonDTemp.GetValue("menuItems");
                if (menuArray != null && menuArray.Count > 0)
                {
                    string dashboard = "Dashboard"; string dbMarketWatch = "DBMarketWatch"; string home = "Home"; string basket = "Basket";
                    string news = "News"; string peopleSearch = "PeopleSearch"; string significantDev = "Significant Development";
                    string report = "Reports"; string watchList = "WatchList"; string stockDiscovery = "StockDiscovery"; 
                    string aboutUsView = "AboutUsView"; string exchangeInfo = "ExchangeInfoPage"; string bulkBlockView = "BulkBlockView";
                    string corporateActionsPage = "CorporateActionsPage"; string researchCategories = "ResearchCategories";
                    string omneresearchCategories = "OmneResearchCategories"; string FiiDiiView = "FiiDiiView";
                    string marketOview = "MarketOverviewPage"; string scanners = "Scanners"; string market = "Market";
                    string marketHomeView = "MarketHomeView"; string portfolio = "Portfolio"; string exerciseOrderView = "ExerciseOrderView"; string spreadOrderView = "SpreadOrderView";
                    string trade = "Trade"; string tradeDashboard = "TradeDashboard"; string fundTransfer = "FundTransfer"; string contactUs = "ContactUs";
                    string manageFund = "ManageFund"; string tPinGeneration = "TPinGeneration"; string dpHoldings = "DPHoldings"; string backOffice = "BackOffice";
                    string externalLinksView = "ExternalLinksView"; string webDPHoldings = "WebDPHoldings"; string webBuyingPower = "WebBuyingPower"; string limitsView = "LimitsView";
                    string help = "Help"; string scannersRecommendation = "ScannersRecommendationDashboard"; string scSiHoldings = "SCSIHoldings";
                    string myQueryPageView = "MyQueryPageView"; string holdingView = "HoldingsView"; string StocksDashboard = "StocksDashboard";
                    string Setting = "Setting";
                    for (int i = 0; i < menuArray.Count; i++)
                    {
                        JObject item = (JObject)menuArray[i];
                        bool removeItem = false;

                        if (item.GetValue("identifier").ToString() == dashboard || item.GetValue("identifier").ToString() == dbMarketWatch)
                        {
                        }
                        else if (item.GetValue("identifier").ToString() == home)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == researchCategories)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == omneresearchCategories)
                        {
                        }
                        else if (item.GetValue("identifier").ToString() == basket)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == news)
                        {
                        }
                        else if (item.GetValue("identifier").ToString() == peopleSearch)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == significantDev)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == report)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == watchList)
                        {
                            removeItem = true;
                        }
                        else if(item.GetValue("identifier").ToString() == stockDiscovery)
                        {
                            removeItem = true;
                        }
                        else if(item.GetValue("identifier").ToString() == aboutUsView)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == exchangeInfo)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == corporateActionsPage)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == bulkBlockView)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == FiiDiiView)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == scanners)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == marketOview)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == trade)
                        {
                            if (!RestClient.Instance.UserParameter.isExchangeAvailable("MCX"))
                            {
                                removeChildElement(item, exerciseOrderView);
                            }
                        }
                        else if (item.GetValue("identifier").ToString() == tradeDashboard || item.GetValue("identifier").ToString() == market)
                        {
                        }
                        else if (item.GetValue("identifier").ToString() == marketHomeView)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == portfolio)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == contactUs)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == fundTransfer)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == manageFund)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == tPinGeneration)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == dpHoldings)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == scSiHoldings)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == backOffice)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == externalLinksView)
                        {
                        }
                        else if (item.GetValue("identifier").ToString() == webDPHoldings)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == webBuyingPower)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == help)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == scannersRecommendation)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == myQueryPageView)
                        {
                          removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == StocksDashboard)
                        {
                            removeItem = true;
                        }
                        else if (item.GetValue("identifier").ToString() == Setting)
                        {
                            removeItem = true;
                        }

                        if (removeItem)
                        {
                            menuArray.Remove(item);
                            i--;
                        }
                    }
                }
            }
            return jsonData;
        }

        private void removeChildElement(JObject itam, string child)
        {
            if (itam["childList"] != null)
            {
                JArray items = (JArray)itam["childList"];
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i]["identifier"].ToString() == child)
                    {
                        items.Remove(items[i]);
                        return;
                    }
                }
            }
        }

        private void TapGestures()
        {
            CustomTapGestureRecognizer Profile = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer LogoutTap = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer ImageDropDown = new CustomTapGestureRecognizer();

            Profile.Tapped += (s, e) =>
            {
                openProfile();
            };
            LogoutTap.Tapped += (sender, e) =>
            {
                Logout();
            };
            ImageDropDown.Tapped += (sender, e) =>
            {
                HandleAccountListLayout();
            };
            UserSettingsLayout.GestureRecognizers.Add(Profile.TapGestureRecognizer);
            logoutLayout.GestureRecognizers.Add(LogoutTap.TapGestureRecognizer);
            DropDownIconLayout.GestureRecognizers.Add(ImageDropDown.TapGestureRecognizer);
        }

        private void openProfile()
        {
            string userSettings = "Settings";
            RemoveAllToolBar();
            if (viewIndexMap.ContainsKey(userSettings))
            {
                showPage(userSettings);
            }
            else
            {
                SettingList widgetView = new SettingList();
                WidgetPage widgetPage = new WidgetPage(widgetView);
                widgetPage.Title = userSettings;
                addPage(userSettings, widgetPage);
            }
            this.IsPresented = false;
        }

        protected override void OnAppearing()
        {
            if (firstTimeVisible == false)
            {
                CustomActivityIndicatorManager.Hide(false);
                IPlatformPreferences pref = DependencyService.Get<IPlatformPreferences>();
                var VSSectionId = pref.GetInstance().GetData(Keys.VSSectionId, null);
                var VSItemId = pref.GetInstance().GetData(Keys.VSItemId, null);
                if (!string.IsNullOrEmpty(VSSectionId))
                {
                    MainPage mainPage = (MainPage)Application.Current.MainPage;
                    if (!string.IsNullOrEmpty(VSItemId))
                        mainPage.expandableListView.SelectItem(VSSectionId, VSItemId);
                    else
                        mainPage.expandableListView.SelectItem(VSSectionId, null);
                }
                firstTimeVisible = true;
            }
        }
        private void ShowSearchPage()
        {
            OpenSearchView(false);
        }
        private void OpenAlertPage()
        {
            if (Utility.IsInternetAvailable())
            {
                AlertView widgetView = new AlertView();
                AlertPageIcon(); // Set Alert Icon Name
                OpenWidget(widgetView, L10n.Localize("ALERT_CAPS_OFF", ""));
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
            }
        }
        private void OpenHomePage()
        {
            if (Utility.IsInternetAvailable())
            {
                MainPage mainPage = (MainPage)Application.Current.MainPage;
                if((DeviceIdiom.Phone == DeviceInfo.Idiom)) 
                    mainPage.expandableListView.SelectItem("Dashboard", null);
                else
                {
                    mainPage.expandableListView.SelectItem("HomeDashboard", null);

                    if (homeNavPage.Navigation.NavigationStack.Count > 0)
                    {
                        PopupNavigation.PopAllAsync();
                        base.Detail.Navigation.PopToRootAsync();
                    }
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
            }
        }
        #region ExpandableListView Delegate Methods

        public void ExpandListViewItemSelected(int sectionindex, int itemIndex, object option)
        {
            OpenView(option);
            this.IsPresented = false;
        }

        public void ExpandListViewSectionSelected(int index, object option)
        {
            OpenView(option);
            this.IsPresented = false;
        }

        #endregion

        private void OpenView(object option)
        {
            JObject jsonObj = (JObject)option;
            string nameSpaceName = jsonObj.GetValue("namespaceName").ToString();
            string assemblyName = jsonObj.GetValue("assemblyName").ToString();
            string className = jsonObj.GetValue("className").ToString();
            string menuName = jsonObj.GetValue("title").ToString();
            if (className.Equals("HomeDashboard"))
            {
                className = "HomeDashboard";
            }
            if (className.Equals("DashboardPage"))
            {
                HomePageIcon();
            }
            else
            {
                HomeMainPageIcon();
            }
            if (jsonObj.GetValue("type").ToString().Equals("View"))
            {
                if (viewIndexMap[className] != null)
                {
                    showPage(className);
                }
                else
                {
                    WidgetView widgetView = (WidgetView)Utility.GetClassInstance(nameSpaceName, assemblyName, className);
                    if (widgetView != null)
                    {
                        WidgetPage widgetPage = new WidgetPage(widgetView);
                        widgetPage.Title = menuName.Equals("Home")?String.Empty:menuName;
                        addPage(className, widgetPage);
                    }
                }
            }
            else if (jsonObj.GetValue("type").ToString().Equals("NewsView"))
            {
                if (viewIndexMap[className] != null)
                {
                    showPage(className);
                }
                else
                {
                    if (newsWidgetPage == null)
                    {
                        DetailPage detailPage = new DetailPage(new NewDetailPage(), "News Detail");
                        NewsMasterView masterPageView = new NewsMasterView();
                        NewsMobilePage homePage = new NewsMobilePage(masterPageView, detailPage, "NEWS", false);
                        homePage.listener = this;
                        newsWidgetPage = new WidgetPage(homePage, true, false, "NEWS");
                        newsWidgetPage.Title = "NEWS";
                    }
                    addPage(className, newsWidgetPage);
                }
            }
            else if (jsonObj.GetValue("type").ToString().Equals("DirectPlaceOrder"))
            {
                OpenSearchView(true);
            }
            else
            {
                if (viewIndexMap[className] != null)
                {
                    showPage(className);
                }
                else
                {
                    if (jsonObj.GetValue("type").ToString().Equals("WebView"))
                    {
                        if (className.Equals("WebContactUsPage"))
                        {
                            Utility.OpenURL(ClientConstants.WebContactUs);
                        }
                        else if (className.Equals("FAQPage"))
                        {
                            Utility.OpenURL(ClientConstants.WebFAQ);
                        }
                    }
                    else
                    {
                        ContentPage page = (ContentPage)Utility.GetClassInstance(nameSpaceName, assemblyName, className);
                        page.Title = menuName.Equals("Home") ? String.Empty : menuName;
                        addPage(className, page);
                    }
                }
            }
        }

        #region User Settings

        public void settingPressed(object sender,EventArgs arg)
        {
            openProfile();
        }
        #endregion
        #region LogOut
        private void Logout()
        {
            this.IsPresented = false;
            if (ShowPopup)
                return;
            CustomAlert customAlert = new CustomAlert();
            ShowPopup = true;
            customAlert.ShowAlert(L10n.Localize("LogoutMessage", ""), (CustomAlertButtonType obj) => {
                if (obj == CustomAlertButtonType.PositiveButton)
                {
                    CustomActivityIndicatorManager.Show();
                    JObject obj1 = new JObject();
                    obj1.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
                    ILoginService loginService = RestClient.Instance.GetLoginService();
                    loginService.Logout(obj1, LogoutResponse);
                }
                ShowPopup = false;
            },L10n.Localize("Logout", ""), L10n.Localize("Yes", ""), L10n.Localize("No", ""));
            
        }
        protected override bool OnBackButtonPressed()
        {
            if (homeNavPage.Navigation.NavigationStack.Count > 1)
            {
                return base.OnBackButtonPressed();
            }
            else
            {
                if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    if ((((TabbedPage)homeNavPage.Navigation.NavigationStack[0]).CurrentPage is HomePage))
                    {
                        Logout();
                    }
                    else
                    {
                        OpenHomePage();
                    }
                }
                else
                {
                    PageWithFooter pt = (PageWithFooter)((TabbedPage)homeNavPage.Navigation.NavigationStack[0]).CurrentPage;
                    if ((pt.GetWidgetView() is DashboardPage))
                    {
                        Logout();
                    }
                    else
                    {
                        OpenHomePage();
                    }
                }
                return true;
            }
        }
        private void LogoutResponse(object data)
        {
            CustomActivityIndicatorManager.Hide(false);
            JObject logoutRes = (JObject)data;
            Utility.Logout();
        }
        #endregion
    }
}
