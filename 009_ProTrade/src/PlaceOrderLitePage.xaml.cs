using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceOrderLitePage : WidgetView, ItemListener, DropDownButtonClicked, IExpandableContextMenu
    {
        private ScripModel scriptModel;
        private string transactionType = "B";
        private DropDownView dropDownView;
        private Button activeDropDownBtn;
        string[] productsList;
        string[] ordersList;
        string[] retentionList;
        private IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
        string[] updatedRetentionList;

        IOrderService orderService;
        IUserDetailService userService;
        IStockDataService stockDataServices;

        PlaceOrderViewModel viewModel;
        string validationMessage = "success";
        string circuitPriceValidationMessage = "success";

        private int selectedQuantity;
        private int selectedDiscQuantity;
        private string selectedPCode = "";
        private string selectedOrderType = "";
        private string selectedRetentionType = "";
        private Button retentionButton;
        private Button orderTypeButton;
        private Button productButton;
        private Button retentionIcon;
        private Button orderTypeIcon;
        private Button productIcon;
        private bool prepareContextMenu = true;
        private bool isScripLoaded;
        private bool isRetentionsLoaded;
        private bool isLotsLoaded;
        private bool IsTriggerPrcFlag;
        private Label rangeStart, rangeEnd, coverPercentage;
        private StackLayout triggerRangeLayout;
        private bool isTrigPriceRngFlag;
        private bool isMktPtrotectFlag = false;
        private bool isValidFlag;
        private bool isDiscLblFlag;
        private bool isLotSizeFlag;
        private bool boFlag;
        private bool IsEditFlag;
        private bool isTrans;

        public PlaceOrderLitePage()
        {
            InitializeComponent();

            viewModel = new PlaceOrderViewModel();
            viewModel.callback = orderModelCallback;
            viewModel.IsEditMode = false;
            orderService = RestClient.Instance.GetOrderService();
            userService = RestClient.Instance.GetUserDetailService();
            stockDataServices = RestClient.Instance.GetStockDataService();
            // The dropdown overlay is created once and shared by all three dropdown buttons.
            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relView, true);
            }
            dropDownView.listner = this;
            prepareView();
            BindingContext = viewModel;

            segementControls.AddSegment(L10n.Localize("BUY"));
            segementControls.AddSegment(L10n.Localize("SELL"));
            // Segment 0 is buy; any other index is sell.
            segementControls.SelectedSegmentChanged += delegate (object senderObj, int segmentIndex)
            {
                if (segmentIndex == 0)
                {
                    this.OnBuy();
                }
                else
                {
                    this.OnSell();
                }
            };
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        private void prepareView()
        {
            retentionButtonView.DropDownButtonClicked = this;
            retentionButtonView.BindingContext = viewModel;
            retentionButton = retentionButtonView.dropButton;
            // The "DROPDOWN_" prefix is stripped in case a key has no localization and falls back
            // to the key text.
            retentionButton.Text = L10n.Localize("DROPDOWN_DAY").Replace("DROPDOWN_","");
            retentionIcon = retentionButtonView.iconButton;
            retentionButton.SetBinding(Button.IsEnabledProperty, "IsRetentionChangeEnabled");
            retentionIcon.SetBinding(Button.IsEnabledProperty, "IsRetentionChangeEnabled");

            orderTypeButtonView.DropDownButtonClicked = this;
            orderTypeButton = orderTypeButtonView.dropButton;
            orderTypeButton.Text = L10n.Localize("DROPDOWN_L").Replace("DROPDOWN_", "");
            orderTypeIcon = orderTypeButtonView.iconButton;
            orderTypeButton.SetBinding(Button.IsEnabledProperty, "IsOrderChangeEnabled");
            orderTypeIcon.SetBinding(Button.IsEnabledProperty, "IsOrderChangeEnabled");

            productButtonView.DropDownButtonClicked = this;
            productButton = productButtonView.dropButton;
            productButton.Text = L10n.Localize("DROPDOWN_NRML").Replace("DROPDOWN_", "");
            productIcon = productButtonView.iconButton;
            productButton.SetBinding(Button.IsEnabledProperty, "IsProdcutChangeEnabled");
            productIcon.SetBinding(Button.IsEnabledProperty, "IsProdcutChangeEnabled");
        }

        /// <summary>
        /// The context menu is built only on the first appearance. Later appearances reuse it.
        /// </summary>
        public override void onAppearing()
        {
            base.onAppearing();
            MainPage.ProTradeNavigation.NormalPageIcon();
            if (prepareContextMenu)
            {
                PrepareContextMenu();
                prepareContextMenu = false;
            }
        }

        private void PrepareContextMenu()
        {
            List<MenuOption> menuList = new List<MenuOption>() {
                new MenuOption{
                    Text = "Chart",
                    Identifier = "Chart",
                    Icon = FontIcon.CHART,
                    TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
                },
                new MenuOption{
                    Text = "Detail",
                    Identifier = "Detail",
                    Icon = FontIcon.DETAIL,
                    TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
                },
                new MenuOption{
                    Text = "Depth",
                    Identifier = "Depth",
                    Icon = FontIcon.DEPTH,
                    TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
                },
                new MenuOption{
                    Text = "Order",
                    Identifier = "Order",
                    Icon = FontIcon.NAV_BOOK_ORDER,
                    TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
                },
                new MenuOption{
                    Text = "Position",
                    Identifier = "Position",
                    Icon = FontIcon.NAV_POSITION,
                    TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                    FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
                }
            };

            // This is deferred to the main thread so Content.Width has a laid-out value. Each item
            // gets an equal share of the width minus 30. For example, 390 gives (390-30)/5 = 72.
            Device.BeginInvokeOnMainThread(() =>
            {
                ExpContextMenu.SetItemSize((int)((Content.Width-(30))/menuList.Count()));
                ExpContextMenu.RenderContextMenu(menuList);
                ExpContextMenu.Listner = this;
            });
        }

        // Dropdown view click Listeners

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            // A null list means its data never loaded, so the user is offered a retry instead of
            // an empty dropdown.
            if (dropDownButtonView == retentionButtonView)
            {
                if (updatedRetentionList != null)
                {
                    dropDownView.showDropDown(retentionButtonView, updatedRetentionList, scrollView, null, 1, 4);
                    this.activeDropDownBtn = retentionButton;
                }
                else
                {
                    showRetryCancel();
                }
            } else if (dropDownButtonView == orderTypeButtonView)
            {
                if (ordersList != null)
                {
                    dropDownView.showDropDown(orderTypeButtonView, ordersList, scrollView, null, 1, 4);
                    this.activeDropDownBtn = orderTypeButton;
                }
                else
                {
                    showRetryCancel();
                }
            }else if (dropDownButtonView == productButtonView)
            {
                if (productsList != null)
                {
                    dropDownView.showDropDown(productButtonView, productsList, scrollView, null, 1, 4);
                    this.activeDropDownBtn = productButton;
                }
                else
                {
                    showRetryCancel();
                }
            }
        }

        /// <summary>
        /// The quantity string goes through int.Parse, so empty or non-numeric text throws here.
        /// Price is stored before the quote loads, which triggers the quantity defaults.
        /// </summary>
        public void setBaiKaiData(ScripModel sm, string transactionType, string quantity, string price)
        {
            setTransactionType(transactionType);
            viewModel.Price = price;
            selectedQuantity = int.Parse(quantity);
            setScript(sm);
        }

        /// <summary>
        /// A square-off caps quantity at the open quantity and locks the product. The buy/sell
        /// toggle stays editable only when the caller allows it.
        /// </summary>
        public void setSquareOffData(ScripModel sm, string transactionType, int availableQty,
            string productCode, string orderType, bool isTransactionTypeDisabled)
        {
            setTransactionType(transactionType);
            viewModel.IsMaxQuantityCheck = true;
            viewModel.AllowedMaxQuantity = availableQty;
            selectedPCode = productCode;
            viewModel.IsProdcutChangeEnabled = false;
            selectedOrderType = orderType;
            viewModel.IsTransactionChangeDisabled = isTransactionTypeDisabled;
            viewModel.IsTransactionChangeEnabled = !isTransactionTypeDisabled;
            selectedQuantity = availableQty;
            setScript(sm);
        }

        /// <summary>
        /// The scrip is fetched from the feeder and then overwritten with the order's exchange,
        /// token and precision. The order's values win over cached feed data.
        /// </summary>
        public void setOrderModel(OrderModel om)
        {
            ScripModel a = RestClient.Instance.OmneFeeder.GetScripModels(om.Token, om.Exseg, true);
            a.ExchangeName = om.Exchange;
            a.Token = om.Token;
            selectedPCode = om.ProductCode;
            selectedOrderType = om.OrderType;
            selectedRetentionType = om.Validity;
            viewModel.OrderValidityDate = om.OrderValidityDate;
            a.ExchangeSegment = om.Exseg;
            a.DecimalPrecision = om.Decprec;
            viewModel.ScripModel = a;
            viewModel.RefLmtPrice = om.RefLmtPrice;
            setTransactionType(om.Action);
            viewModel.SymbolName = om.SymbolName;
            viewModel.IsEditMode = true;
            viewModel.CompanyName = om.ScripName;
            viewModel.NestOrderNo = om.Id;
            viewModel.ExchangeOrderNo = om.ExchangeOrderNo;
            viewModel.FilledQuantity = om.FilledShares.GetValueOrDefault();
            viewModel.OrderStatus = om.Status;
            viewModel.SyomOrderId = om.SyomOrderId;
            viewModel.Validity = om.Validity;
            viewModel.RequestID = om.RequestID;
            viewModel.Price = om.Price.ToString();
            // The pending quantity, not the original quantity, is what the edit form starts with.
            // A missing value becomes 0.
            selectedQuantity = om.PendingQty.GetValueOrDefault();
            selectedDiscQuantity = om.DiscQty.GetValueOrDefault();
            viewModel.TriggerPrice = om.TriggerPrice.ToString();
            viewModel.MarketProtectionPer = om.MarketProtectionPercentage;
            viewModel.ordergenerationtype = om.ordergenerationtype;
            // setScript must come last because it starts the loading chain, and loadData reads the
            // fields set above.
            setScript(a);
        }

        /// <summary>
        /// Any type other than Keys.BUY_K is styled as a sell.
        /// </summary>
        public void setTransactionType(string type)
        {
            this.transactionType = type;
            if (transactionType.Equals(Keys.BUY_K))
            {
                viewModel.TransactionColor = (Color)Application.Current.Resources["PositiveTrand"];
                viewModel.ReviewOrderText = L10n.Localize("REVIEW_BUY_ORDER", "REVIEW BUY ORDER");
            }
            else
            {
                viewModel.TransactionColor = (Color)Application.Current.Resources["NegativeTrand"];
                viewModel.ReviewOrderText = L10n.Localize("REVIEW_SELL_ORDER", "REVIEW SELL ORDER");
            }
        }

        /// <summary>
        /// Price and change labels are bound to the scrip itself, not the view model, so live
        /// updates to the scrip refresh them directly.
        /// </summary>
        public void setScript(ScripModel sm)
        {
            scriptModel = sm;
            viewModel.ScripModel = sm;
            CurrencyConverter decimalConveter = new CurrencyConverter(sm.DecimalPrecision);
            symbol.Text = sm.TradingSymbol;
            exchange.Text = sm.ExchangeData;
            company.Text = sm.CompanyName;
            lastTradePrice.SetBinding(Label.TextProperty, new Binding("LastTradePrice", converter: decimalConveter));
            lastTradePrice.SetBinding(Label.TextColorProperty, "SignalColor");
            perChange.SetBinding(Label.TextProperty, "PercentageChangeString");
            perChange.SetBinding(Label.TextColorProperty, "SignalColor");
            // The binding contexts are set after the bindings, so each label resolves its paths
            // against the scrip.
            lastTradePrice.BindingContext = sm;
            perChange.BindingContext = sm;

            LoadScripData();
        }

        void LoadScripData()
        {
            IncreaseReqCount();
            stockDataServices.ShowQuotes(scriptModel, false, ShowQuotesResponse);
        }

        void LoadLotWeight()
        {
            IncreaseReqCount();
            userService.GetLotWeight(GetLotWeightResponse, false);
        }

        void LoadRetentionTypes()
        {
            IncreaseReqCount();
            orderService.LoadRetentionType(viewModel.Exchange, LoadRetentionTypeResponse);
        }

        /// <summary>
        /// The quote must succeed before retentions and lot weight are requested. Both need the
        /// exchange that loadData copies into the view model.
        /// </summary>
        void ShowQuotesResponse(ScripModel sm, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() => {
                if (responseCode == 1)
                {
                    isScripLoaded = true;
                    // The count drops before the follow-up calls raise it again. For example,
                    // after the quote the count goes 1 → 0, then 2.
                    DecreaseReqCount();
                    bool isSuccess = loadData();
                    // If loadData reports failure, the follow-up loads are skipped and no retry
                    // alert is raised here.
                    if (!isSuccess)
                    {
                        return;
                    }
                    LoadRetentionTypes();
                    LoadLotWeight();
                }
                else
                {
                    DecreaseReqCount();
                    isScripLoaded = false;
                    showRetryCancel();
                    Log.print("LoadScriptResponse - Error : " + message);
                }
            });
        }

        /// <summary>
        /// This runs after each secondary response. The retry prompt appears only when nothing is
        /// pending (RequestCount is 0) and at least one of lots or retentions failed. This way a
        /// single alert covers both parallel calls.
        /// </summary>
        void DataLoadCheck()
        {
            if (viewModel.RequestCount == 0)
            {
                // The alert is not shown while the other request is still in flight. That avoids
                // two stacked alerts when both calls fail.
                if (!isLotsLoaded || !isRetentionsLoaded)
                {
                    showRetryCancel();
                }
            }
        }

        void showRetryCancel()
        {
            CustomAlert customAlert = new CustomAlert();
            customAlert.ShowAlert(L10n.Localize("UNABLE_TO_FETCH_SCRIP_DATA"), (obj) =>
            {
                if (obj.ToString().Equals(CustomAlertButtonType.PositiveButton.ToString()))
                {
                    // If the quote failed, retentions and lots were never requested, because they
                    // are chained from ShowQuotesResponse. Reloading the quote restarts the whole
                    // chain.
                    if (!isScripLoaded)
                    {
                        LoadScripData();
                    }
                    else
                    {
                        // Only the failed loads are retried. Each reload raises RequestCount
                        // again, so DataLoadCheck waits for all of them.
                        if (!isRetentionsLoaded && !isLotsLoaded)
                        {
                            LoadRetentionTypes();
                            LoadLotWeight();
                        }
                        else if (!isRetentionsLoaded)
                        {
                            LoadRetentionTypes();
                        }
                        else if (!isLotsLoaded)
                        {
                            LoadLotWeight();
                        }
                    }
                }
                else
                {
                    // Any button other than the positive one closes the widget, so a cancelled
                    // load never leaves a half-filled order form.
                    CloseWidget();
                }
            }, L10n.Localize("WARNING"), L10n.Localize("TRY_AGAIN"), L10n.Localize("CANCEL_BUTTON"), null, false, false, false);
        }

        void ShowCloseAlert(string message)
        {
            CustomAlert customAlert = new CustomAlert();
            customAlert.ShowAlert(message, (obj) =>
            {
                CloseWidget();
            }, L10n.Localize("Alert"), L10n.Localize("Ok"), null, null, false, false, false);
        }

        bool loadData()
        {
            // Visibility flags are reset before OnBuy/OnSell. Those methods decide what to show
            // for the current side.
            viewModel.ScripModel = this.scriptModel;
            viewModel.AmoFlag = false;
            viewModel.IsPriceVisible = true;
            viewModel.IsMarketProtectionVisible = false;
            viewModel.IsDiscQuantityVisible = false;
            viewModel.IsTriggerPriceVisible = false;
            viewModel.Symbol = this.scriptModel.TradingSymbol;
            viewModel.Exchange = this.scriptModel.ExchangeName;
            viewModel.ExgSegment = this.scriptModel.ExchangeSegment;
            viewModel.TokenNo = this.scriptModel.Token;
            viewModel.ExpiryDate = this.scriptModel.ExpiryDate;
            viewModel.LotSize = this.scriptModel.BodLotQuantity.GetValueOrDefault();
            if (scriptModel.BestBuyPrice != null)
            {
                viewModel.BuyRate = scriptModel.BestBuyPrice.GetValueOrDefault();
            }
            if (scriptModel.BestSellPrice != null)
            {
                viewModel.SellRate = scriptModel.BestSellPrice.GetValueOrDefault();
            }
            if (scriptModel.Multiplier != null)
            {
                viewModel.Multiplier = scriptModel.Multiplier.GetValueOrDefault();
            }
            if (scriptModel.TickSize != null)
            {
                viewModel.TickSize = scriptModel.TickSize.GetValueOrDefault();
            }
            viewModel.PosSquareFlg = "N";
            viewModel.BrokerClient = 1; //broker client flag

            // This compares with the literal "B" while setTransactionType uses Keys.BUY_K. Setting
            // SelectedSegment may also raise the change handler.
            if (transactionType.Equals("B"))
            {
                segementControls.SelectedSegment = 0;
                return OnBuy();
            }
            else
            {
                segementControls.SelectedSegment = 1;
                return OnSell();
            }
        }

        void GetLotWeightResponse(JObject data, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The count is decremented on both success and failure, so the activity indicator
                // and DataLoadCheck stay balanced.
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    isLotsLoaded = true;
                    viewModel.IsItLot = userService.IsInLot(scriptModel.ExchangeName);
                    // Edit and square-off keep the quantity they were given. A square-off starts
                    // with a disclosed quantity of 0.
                    if (viewModel.IsEditMode || viewModel.IsMaxQuantityCheck)
                    {
                        viewModel.Quantity = selectedQuantity.ToString();
                        if (viewModel.IsEditMode)
                        {
                            viewModel.DiscQuantity = selectedDiscQuantity.ToString();
                        }
                        else
                        {
                            viewModel.DiscQuantity = "0";
                        }
                    }
                    else
                    {
                        // In lot mode, quantity is counted in lots, so the default is 1 lot.
                        // Otherwise the default is the exchange lot size in units, for example 50
                        // for a lot of 50.
                        if (viewModel.IsItLot)
                        {
                            viewModel.Quantity = "1";
                        }
                        else
                        {
                            viewModel.Quantity = viewModel.LotSize.ToString();
                        }
                        viewModel.DiscQuantity = "0";
                    }
                }
                else
                {
                    isLotsLoaded = false;
                }
                DataLoadCheck();
            });
        }

        void LoadRetentionTypeResponse(JArray retArray, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    isRetentionsLoaded = true;
                    retentionList = retArray.ToObject<string[]>();
                    updateRetentionType();
                }
                else
                {
                    isRetentionsLoaded = false;
                }
                
                DataLoadCheck();
            });
        }

        /// <summary>
        /// Every request must be paired with exactly one DecreaseReqCount, or the indicator and the
        /// zero check in DataLoadCheck go out of step.
        /// </summary>
        void IncreaseReqCount()
        {
            viewModel.RequestCount++;
            CustomActivityIndicatorManager.Show();
        }

        void DecreaseReqCount()
        {
            viewModel.RequestCount--;
            CustomActivityIndicatorManager.Hide();
        }

        void updateRetentionType()
        {
            List<string> updatedRetentionArray = new List<string>();
            foreach(string str in retentionList)
            {
                // The check is evaluated once per entry, and the first branch breaks after one
                // add. So CO, or BO on MCX, always yields exactly {"DAY"} unless the server list
                // is empty. Because && binds tighter than ||, this reads as CO || (BO && MCX).
                if (viewModel.ProductType.Equals("CO") || viewModel.ProductType.Equals("BO") && (viewModel.Exchange.Equals("MCX")))
                {
                    updatedRetentionArray.Add("DAY");
                    break;
                }
                else if (viewModel.ProductType.Equals("BO"))
                {
                    // Bracket orders outside MCX keep every validity except the good-till types
                    // listed here.
                    if (!str.Equals("GTD") && !str.Equals("GTDys")
                        && !str.Equals("GTT") && !str.Equals("GTC"))
                    {
                        updatedRetentionArray.Add(str);
                    }   
                }
                else
                {
                    updatedRetentionArray.Add(str);
                }
            }
            updatedRetentionList = updatedRetentionArray.ToArray();
            // The stored validity is restored only for an edit. New and square-off orders always
            // take the first allowed validity.
            if (!this.selectedRetentionType.Equals("") && viewModel.IsEditMode)
            {
                // GTD needs a real date; "NA" and "" mean no date was stored with the order. The
                // formatted text must match MM/dd/yyyy exactly, or ParseExact throws.
                if (selectedRetentionType.Equals("GTD") &&
                        this.viewModel.OrderValidityDate != null && !this.viewModel.OrderValidityDate.Equals("NA") && !this.viewModel.OrderValidityDate.Equals(""))
                {
                    string OrderValidityDate = Utility.FormatDateTime(viewModel.OrderValidityDate, Utility.DateType.ORDERDATE);
                    DateTime date = DateTime.ParseExact(OrderValidityDate, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                    viewModel.ValidityDate = date;
                }
                viewModel.Retention = this.selectedRetentionType;
            }
            else
            {
                // Index 0 throws if the retention list ends up empty, for example when the server
                // returns an empty array. For a plain BO product it also throws if every entry was
                // filtered out.
                this.viewModel.Retention = updatedRetentionList[0];
            }
            retentionButton.Text = viewModel.Retention;
            // Order types load only after the retention is settled. This keeps the validity and
            // order-type dropdowns in a consistent order.
            LoadOrderTypes();
        }

        /// <summary>
        /// Picks the product type for the current exchange and transaction side, then refreshes the
        /// product button, the CO trigger range and the retention options. Returns false after
        /// showing a closing alert when the exchange has no products, so callers such as OnBuy and
        /// OnSell can stop.
        /// </summary>
        bool LoadProductTypes()
        {
            List<String> productList = Utility.GetAllProductForExchange(scriptModel.ExchangeName);
            String segment = Utility.GetSegmentForExchange(scriptModel.ExchangeName);
            productsList = productList.ToArray();

            if (productsList.Count() < 1)
            {
                ShowCloseAlert(L10n.Localize("UNABLE_TO_FETCH_PRODUCT_TYPES"));
                return false;
            }

            // When editing an order or selling against a maximum quantity, the product the order
            // already carries (selectedPCode) wins over the saved per-segment default. Otherwise
            // the same fallback order applies: the saved default for the segment if this exchange
            // offers it, then DELIVERY, then the first product listed.
            if (viewModel.IsEditMode || viewModel.IsMaxQuantityCheck)
            {
                if (!selectedPCode.Equals(""))
                {
                    viewModel.ProductType = selectedPCode;
                }
                else if (segment == "EQUITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.EquityProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.EquityProductType, null);
                }
                else if (segment == "CURRENCY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CurrencyProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.CurrencyProductType, null);
                }
                else if (segment == "DERIVATIVE" && productsList.Contains(prefs.GetInstance().GetData(Keys.DerivativeProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.DerivativeProductType, null);
                }
                else if (segment == "COMMODITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CommodityProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.CommodityProductType, null);
                }
                else if (productsList.Contains("DELIVERY"))
                {
                    viewModel.ProductType = "DELIVERY";
                }
                else
                {
                    // productsList has at least one entry here, because the empty case already
                    // returned above.
                    viewModel.ProductType = productsList[0];
                }
            }
            else
            {
                if (segment == "EQUITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.EquityProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.EquityProductType, null);
                }
                else if (segment == "CURRENCY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CurrencyProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.CurrencyProductType, null);
                }
                else if (segment == "DERIVATIVE" && productsList.Contains(prefs.GetInstance().GetData(Keys.DerivativeProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.DerivativeProductType, null);
                }
                else if (segment == "COMMODITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CommodityProductType, null)))
                {
                    viewModel.ProductType = prefs.GetInstance().GetData(Keys.CommodityProductType, null);
                }
                else if (productsList.Contains("DELIVERY"))
                {
                    viewModel.ProductType = "DELIVERY";
                }
                else
                {
                    viewModel.ProductType = productsList[0];
                }
            }

			// If no translation exists, the key itself comes back and the prefix is stripped. For
			// example, "DROPDOWN_CO" shows as "CO".
			productButton.Text = L10n.Localize("DROPDOWN_" + viewModel.ProductType).Replace("DROPDOWN_","");

			if(viewModel.ProductType.Equals("CO")){
				updateCORange();		
			}

            // retentionList is null until retention options have been loaded, so the retention
            // refresh waits until then.
            if (retentionList != null)
            {
                updateRetentionType();
			}

			return true;
    }

		/// <summary>
		/// Fills ordersList for the current product and retention, then chooses the order type. If
		/// the service returns nothing, it alerts and leaves the previous ordersList and OrderType
		/// as they were.
		/// </summary>
		void LoadOrderTypes()
		{
			JArray orderTypesData = orderService.GetOrderTypeForProduct(viewModel.ProductType, viewModel.Retention, scriptModel);

			if (orderTypesData.Count < 1)
			{
				ShowCloseAlert(L10n.Localize("UNABLE_TO_FETCH_ORDER_TYPES"));
				return;
			}

			List<String> orderList = new List<string>();

			foreach (JToken orderType in orderTypesData)
			{
				orderList.Add(orderType.ToString());
			}

			ordersList = orderList.ToArray();

			Log.print("LoadOrderTypes - Output " + orderTypesData);

			if (viewModel.IsEditMode)
			{
				// When editing an L or MKT order on these exchanges, the stop-loss order types are
				// taken out of the list.
				if ((viewModel.Exchange.Equals("MCXSX") || viewModel.Exchange.Equals("MCX") || viewModel.Exchange.Equals("BSE")
					|| viewModel.Exchange.Equals("BFO") || viewModel.Exchange.Equals("BCD"))
					&& (selectedOrderType.Equals("L") || selectedOrderType.Equals("MKT")))
				{
					List<String> orderList1 = new List<string>();
					foreach (JToken orderType in orderTypesData)
					{
						if (!orderType.ToString().Equals("SL") && !orderType.ToString().Equals("SL-M"))
							orderList1.Add(orderType.ToString());
					}

					ordersList = orderList1.ToArray();
				}
			}
			else if (viewModel.IsMaxQuantityCheck)
			{
				// For a maximum-quantity order, the stop-loss order types are always taken out of
				// the list.
				List<String> orderList1 = new List<string>();
				foreach (JToken orderType in orderTypesData)
				{
					if (!orderType.ToString().Equals("SL") && !orderType.ToString().Equals("SL-M"))
						orderList1.Add(orderType.ToString());
				}

				ordersList = orderList1.ToArray();
			}

			// The carried-over order type is used once and then cleared. Later reloads, such as
			// after a retention change, fall back to the saved default or the first entry.
			if (!selectedOrderType.Equals("") && (viewModel.IsEditMode || viewModel.IsMaxQuantityCheck))
			{
				viewModel.OrderType = selectedOrderType;
				selectedOrderType = "";
			}
			else if (ordersList.Contains(prefs.GetInstance().GetData(Keys.DefaultOrderType, null)))
			{
				viewModel.OrderType = prefs.GetInstance().GetData(Keys.DefaultOrderType, null);
			}
			else
			{
				// ordersList[0] assumes at least one type survived the SL/SL-M filtering above.
				viewModel.OrderType = ordersList[0];
			}

			orderTypeButton.Text = viewModel.OrderTypeValue;
		}

		bool OnSell()
		{
			viewModel.TransactionType = "S";
			return LoadProductTypes();
		}

		bool OnBuy()
		{
			viewModel.TransactionType = "B";
			return LoadProductTypes();
		}

        void CancelClicked(object sender, EventArgs e)
		{
            CloseWidget();
        }

		/// <summary>
		/// Runs the checks in a fixed order and stops at the first failure with a toast. If any
		/// server check is needed, the final step (ValidatePage) runs from the response callbacks
		/// rather than here.
		/// </summary>
		void ConfirmOrderClicked(object sender, EventArgs e)
		{
			Boolean addRange = (viewModel.ProductType.Equals("CO") && !viewModel.IsEditMode 
			|| (viewModel.ProductType.Equals("CO") && viewModel.IsEditMode && ((viewModel.OrderStatus.Equals("trigger pending")||(viewModel.OrderStatus.Equals("TRIGGER PENDING"))))));
			// Clears messages left by earlier server checks. Without this, a stale failure would
			// block every later confirm.
			if (!validationMessage.Equals("success")) { validationMessage = "success"; }
            if (!circuitPriceValidationMessage.Equals("success")) { circuitPriceValidationMessage = "success"; }
            // The board lot falls back to 1 when it is missing or zero, so the modulo checks below
            // never divide by zero. For example, with a lot of 50, a quantity of 120 fails (120 %
            // 50 = 20) and 150 passes.
            Int32 bocolo = (scriptModel.BodLotQuantity == null || scriptModel.BodLotQuantity == 0) ? 1 : (Int32)scriptModel.BodLotQuantity;

			double ticksize = scriptModel.TickSize.GetValueOrDefault();
			Int32 multiplier = scriptModel.Multiplier.GetValueOrDefault();
			Int32 noDecimal = scriptModel.DecimalPrecision.GetValueOrDefault();
			double tickSizeToDisplay = Utility.TickSizeToDisplay(ticksize,multiplier,noDecimal);

			// A value typed as "12." becomes "12.0" before it is parsed and sent.
			viewModel.Price = viewModel.Price.EndsWith(".")?viewModel.Price+"0":viewModel.Price;
			viewModel.TriggerPrice = viewModel.TriggerPrice.EndsWith(".")?viewModel.TriggerPrice+"0":viewModel.TriggerPrice;
			viewModel.MarketProtectionPer = viewModel.MarketProtectionPer.EndsWith(".")?viewModel.MarketProtectionPer+"0":viewModel.MarketProtectionPer;
			if(viewModel.ProductType.Equals("BO")){
				viewModel.SLvalue = viewModel.SLvalue.EndsWith(".")?viewModel.SLvalue+"0":viewModel.SLvalue;
				viewModel.SquareOffValue = viewModel.SquareOffValue.EndsWith(".")?viewModel.SquareOffValue+"0":viewModel.SquareOffValue;
			}

			// Limit and stop-loss-limit orders carry no market protection, so the percentage is
			// forced to 0. This also keeps the SLM server check below from firing for them.
			if (viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
			{
				viewModel.MarketProtectionPer = "0";
			}

			if (viewModel.IsPriceCheck && (viewModel.Price == null || viewModel.Price.Equals("") || !double.TryParse(viewModel.Price, out double _)))
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
				return;
			}
			else if (viewModel.IsPriceCheck && Convert.ToDouble(viewModel.Price) <= 0)
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
				return;
			}
			else if (viewModel.IsPriceCheck && Convert.ToDouble(viewModel.Price) > 0 
			&& !Utility.PriceValidation(Convert.ToDouble(viewModel.Price),ticksize,multiplier,noDecimal)){
				Utility.MakeToast(L10n.Localize("PRICE_TICK_SIZE", "Price should be multiple of") +" "+ tickSizeToDisplay.ToString());
				return;
			}
			if (viewModel.IsTriggerPriceCheck && (viewModel.TriggerPrice == null || viewModel.TriggerPrice.Equals("") || !double.TryParse(viewModel.TriggerPrice, out double _))){
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_TIGGER_PRICE", "Please enter valid tigger price."));
				return;
			}
			else if (viewModel.IsTriggerPriceCheck && Convert.ToDouble(viewModel.TriggerPrice) <= 0){
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_TIGGER_PRICE", "Please enter valid tigger price."));
				return;
			}
			else if (viewModel.IsTriggerPriceCheck && Convert.ToDouble(viewModel.TriggerPrice) > 0 
			&& !Utility.PriceValidation(Convert.ToDouble(viewModel.TriggerPrice), ticksize, multiplier, noDecimal)){
				Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_TICK_SIZE", "Trigger Price should be multiple of") +" "+ tickSizeToDisplay.ToString());
				return;
			}
			// For a new CO order, or one still pending its trigger, the trigger must lie within
			// the range shown by rangeStart and rangeEnd. updateCORange sets up those bounds.
			if (addRange)
			{
				if (Convert.ToDouble(viewModel.TriggerPrice) < Convert.ToDouble(rangeStart.Text)
				|| Convert.ToDouble(viewModel.TriggerPrice) > Convert.ToDouble(rangeEnd.Text))
				{
					Utility.MakeToast(L10n.Localize("TRIGGER_PRICE_SHOULD", "Trigger price should be in trigger range."));
					return;
				}
			}

			if (viewModel.ProductType.Equals("CO") && viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
			{
				if (viewModel.TransactionType.Equals("B") && Convert.ToDouble(viewModel.TriggerPrice) > Convert.ToDouble(viewModel.Price))
				{
					Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_LT_PRICE", "Trigger price should be less than buy price."));
					return;
				}
			}

			if (viewModel.ProductType.Equals("CO") && viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
			{
				if (viewModel.TransactionType.Equals("S") && Convert.ToDouble(viewModel.TriggerPrice) < Convert.ToDouble(viewModel.Price))
				{
					Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_GT_PRICE", "Trigger price should be greater than sell price"));
					return;
				}
			}

			// Bracket-order stop loss and target are checked only for new orders. In Absolute mode
			// they are prices that must match the tick size. In Ticks mode they are positive whole
			// numbers.
			if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute") && (viewModel.SLvalue == null || viewModel.SLvalue.Equals("") || !double.TryParse(viewModel.SLvalue, out double _)))
			{
				Utility.MakeToast(L10n.Localize("VALID_SL_PRICE", "Please enter valid stop loss price."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Ticks") && (viewModel.SLvalue == null || viewModel.SLvalue.Equals("") || !int.TryParse(viewModel.SLvalue, out int _)))
			{
				Utility.MakeToast(L10n.Localize("VALID_SL_TICKS", "Please enter valid stop loss ticks."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Ticks") && Convert.ToInt32(viewModel.SLvalue) <= 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_SL_TICKS", "Please enter valid stop loss ticks."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute") && Convert.ToDouble(viewModel.SLvalue) <= 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_SL_PRICE", "Please enter valid stop loss price."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute") 
			&& (!Utility.PriceValidation(Convert.ToDouble(viewModel.SLvalue),ticksize,multiplier,noDecimal))){
				Utility.MakeToast(L10n.Localize("SL_MULTIPLE_TICKS", "Stop loss Price should be multiple of ") + " " + tickSizeToDisplay.ToString());
				return;
			}

			if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute") 
				&& (viewModel.SquareOffValue == null || viewModel.SquareOffValue.Equals("") || !double.TryParse(viewModel.SquareOffValue, out double _)))
			{
				Utility.MakeToast(L10n.Localize("VALID_TARGET_PRICE", "Please enter valid target price."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Ticks") 
				&& (viewModel.SquareOffValue == null || viewModel.SquareOffValue.Equals("") || !int.TryParse(viewModel.SquareOffValue, out int _)))
			{
				Utility.MakeToast(L10n.Localize("VALID_TARGET_TICKS", "Please enter valid target ticks."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Ticks") 
				&& Convert.ToInt32(viewModel.SquareOffValue) <= 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_TARGET_TICKS", "Please enter valid target ticks."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute") 
			&& Convert.ToDouble(viewModel.SquareOffValue) <= 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_TARGET_PRICE", "Please enter valid target price."));
				return;
			}
			else if (!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute") 
			&& Convert.ToDouble(viewModel.SquareOffValue) > 0 && !Utility.PriceValidation(Convert.ToDouble(viewModel.SquareOffValue),ticksize,multiplier,noDecimal))
			{
				Utility.MakeToast(L10n.Localize("TARGET_MULTIPLE_TICKS", "Target Price should be multiple of ") + " " + tickSizeToDisplay.ToString());
				return;
			}

			if (viewModel.Quantity == null || viewModel.Quantity.Equals("") || !int.TryParse(viewModel.Quantity, out int _) || Convert.ToInt32(viewModel.Quantity) < 1)
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY"));
				return;
			}
			else if (!viewModel.IsItLot && Convert.ToInt32(viewModel.Quantity) % bocolo != 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_BOARD_LOT_QUANTITY", "Quantitiy should be multiple of") + " " + bocolo.ToString());
				return;
			}

			if (viewModel.IsDiscQuantityVisible && (viewModel.DiscQuantity == null || viewModel.DiscQuantity.Equals("") || !int.TryParse(viewModel.DiscQuantity, out int _)))
			{
				Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_DISC_QUANTITY"));
				return;
			}
			else if (!viewModel.IsItLot && Convert.ToInt32(viewModel.DiscQuantity) % bocolo != 0)
			{
				Utility.MakeToast(L10n.Localize("VALID_BOARD_LOT_DISC_QUANTITY", "Disclosed Quantitiy should be multiple of") + " " + bocolo.ToString());
				return;
			}

			// AllowedMaxQuantity is the upper bound for a max-quantity order.
			if (viewModel.IsMaxQuantityCheck && Convert.ToInt32(viewModel.Quantity) > viewModel.AllowedMaxQuantity)
			{
				Utility.MakeToast(L10n.Localize("MAXIMUM_AVILABLE_QUENTITY_IS") + " " + viewModel.AllowedMaxQuantity.ToString());
				return;
			}

			// ProcessDiscQuantityCheck returns "success" or the message to show.
			if(!viewModel.ProcessDiscQuantityCheck().Equals("success")){
				Utility.MakeToast(viewModel.ProcessDiscQuantityCheck());
				return;
			}
			if (viewModel.IsMarketProtectionEnabled && (viewModel.MarketProtectionPer == null || viewModel.MarketProtectionPer.Equals("") 
			|| !double.TryParse(viewModel.MarketProtectionPer, out double _))){
				Utility.MakeToast(L10n.Localize("ENTER_VALID_MARKET_PROTECTION"));
				return;
			}
			// Market protection is a percentage from 0 to 100 inclusive.
			if (viewModel.IsMarketProtectionEnabled && (Convert.ToDouble(viewModel.MarketProtectionPer) > 100 
			|| Convert.ToDouble(viewModel.MarketProtectionPer) < 0)){
				Utility.MakeToast(L10n.Localize("MARKET_PROTECTION"));
				return;
			}
			// Each server check raises the request count before it is sent. Each response lowers
			// it on the main thread, and only the response that brings the count back to 0 calls
			// ValidatePage. This way, several checks sent together produce a single confirmation.
			if (viewModel.IsCircuitCheck || viewModel.IsGTDCheck || (viewModel.IsSLMCheck && double.TryParse(viewModel.MarketProtectionPer, out double _) && double.Parse(viewModel.MarketProtectionPer) > 0))
			{
				if (viewModel.IsCircuitCheck)
				{
					CheckCrktPriceRange();
				}

				if (viewModel.IsGTDCheck)
				{
					ValidateGTD();
				}

				// The SLM price check is sent only when market protection parses and is above 0.
				if (viewModel.IsSLMCheck && double.TryParse(viewModel.MarketProtectionPer, out double _) && double.Parse(viewModel.MarketProtectionPer) > 0)
				{
					ValidateSLMPrice();
				}
			}
			else
			{
				ValidatePage();
			}
		}

		/// <summary>
		/// Called after all checks have finished. A validation message blocks the order. A
		/// circuit-price message is only a warning: the user may continue to confirmation.
		/// </summary>
		public void ValidatePage()
		{
			if (validationMessage.Equals("success"))
			{
				if (circuitPriceValidationMessage.Equals("success"))
				{
					OpenConfirmationPage();
				}
				else
				{
					CustomAlert alert = new CustomAlert();
					alert.ShowAlert(circuitPriceValidationMessage, delegate (CustomAlertButtonType obj)
					{
						if (obj.ToString().Equals("PositiveButton"))
						{
							OpenConfirmationPage();
						}
					}, L10n.Localize("WARNING"), L10n.Localize("Continue"), L10n.Localize("Cancel"), null, false, false, false);
				}
			}
			else
			{
				Utility.MakeToast(validationMessage);
			}
		}

		/// <summary>
		/// Fills the display strings for the confirmation. Fields that do not apply to this order
		/// are shown as "NA", and prices that do not apply are sent as "0".
		/// </summary>
		private void OpenConfirmationPage()
		{
			if (viewModel.ProductType.Equals("BO"))
			{
				viewModel.SquareOffValueStr = viewModel.SquareOffValue;
				viewModel.SLvalueStr = viewModel.SLvalue;
			}
			else
			{
				viewModel.SLvalueStr = "NA";
				viewModel.SquareOffValueStr = "NA";
			}

			viewModel.MarketProtectionPerStr = viewModel.MarketProtectionPer;
			if (viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
			{
				viewModel.MarketProtectionPerStr = "NA";
				if (viewModel.OrderType.Equals("L") && !viewModel.ProductType.Equals("CO"))
				{
					// A plain limit order has no trigger, except under CO, where the trigger is
					// the cover stop.
					viewModel.TriggerPrice = "0";
				}

			}
			else if (viewModel.OrderType.Equals("MKT") || viewModel.OrderType.Equals("SL-M"))
			{
				// Market and SL-M orders carry no limit price.
				viewModel.Price = "0";
				if(viewModel.MarketProtectionPer.Equals(""))
				{
					viewModel.MarketProtectionPerStr = "NA";
				}
			}


			// For date-based validity, the screen shows the date the server returned in
			// ValidateGTDResponse. For other retentions it shows the retention name.
			if(viewModel.Retention.Equals("GTD")
				|| viewModel.Retention.Equals("GTDys") 
				|| viewModel.Retention.Equals("GTT"))
			{
				viewModel.DisplayValidity = viewModel.DateDays;
			}else{
				viewModel.DisplayValidity = viewModel.Retention;
				viewModel.DateDays = "NA";
			}

			ConfirmOrderWidget popupPage = new ConfirmOrderWidget(getConfirmPageData());
			OpenWidget(popupPage, "Confirm Order");
		}

		PlaceOrderModel  getConfirmPageData(){
			PlaceOrderModel pageData = new PlaceOrderModel();
			pageData.Symbol = viewModel.Symbol;
			pageData.Exchange = viewModel.Exchange;
			pageData.TransactionTypeStr = viewModel.TransactionTypeStr;
			pageData.OrderTypeValue = viewModel.OrderTypeValue;
			pageData.ProductType = viewModel.ProductType;
			pageData.Quantity = viewModel.Quantity;
			pageData.DiscQuantity = viewModel.DiscQuantity;
			pageData.Price = viewModel.Price;
			pageData.TriggerPrice = viewModel.TriggerPrice;
			pageData.SLvalueStr = viewModel.SLvalueStr;
			pageData.SquareOffValueStr = viewModel.SquareOffValueStr;
			pageData.MarketProtectionPerStr = viewModel.MarketProtectionPerStr;
			pageData.DisplayValidity = viewModel.DisplayValidity;
			pageData.Amo = viewModel.Amo;
			pageData.NestOrderNo = viewModel.NestOrderNo;
			pageData.ExchangeOrderNo = viewModel.ExchangeOrderNo;
			pageData.TransactionType = viewModel.TransactionType;
			pageData.IsEditMode = viewModel.IsEditMode;
			pageData.OrderType = viewModel.OrderType;
			pageData.Retention = viewModel.Retention;
			pageData.CompanyName = viewModel.CompanyName;
			pageData.SymbolName = viewModel.SymbolName;
			pageData.OrderStatus = viewModel.OrderStatus;
			pageData.FilledQuantity = viewModel.FilledQuantity;
			pageData.DateDays = viewModel.DateDays;
			pageData.RequestID = viewModel.RequestID;
			pageData.TokenNo = viewModel.TokenNo;
			pageData.TargetType = viewModel.TargetType;
			pageData.SLType = viewModel.SLType;
			pageData.PriceType = viewModel.PriceType;
			pageData.PosSquareFlg = viewModel.PosSquareFlg;
			pageData.MinQuantity = viewModel.MinQuantity;
			pageData.BrokerClient = viewModel.BrokerClient;
			pageData.ScripModel = viewModel.ScripModel;
			pageData.ordergenerationtype = viewModel.ordergenerationtype;
			return pageData;
		}

		/// <summary>
		/// Handles picks from the shared drop-down. activeDropDownBtn tells which field the pick
		/// belongs to.
		/// </summary>
		public void itemSelected(DropDownDataModel dropDownDataModel){
			dropDownView.hideDropDown();
			String displayValue = dropDownDataModel.topLblString;
			activeDropDownBtn.Text = displayValue;
			if (activeDropDownBtn == productButton){
				viewModel.ProductType = dropDownDataModel.key;
				if(viewModel.ProductType.Equals("CO")){
					// CO orders are shown with DAY validity.
					retentionButton.Text = L10n.Localize("DROPDOWN_DAY").Replace("DROPDOWN_","");
				}
				if(viewModel.ProductType.Equals("CO")){
					updateCORange();
				}
				// A product change refreshes retention. A retention change reloads the order
				// types, since the set of types depends on both.
				updateRetentionType();
			}
			else if (activeDropDownBtn == retentionButton){
				viewModel.Retention = dropDownDataModel.key;
				LoadOrderTypes();
			}
			else if (activeDropDownBtn == orderTypeButton)
			{
				viewModel.OrderType = dropDownDataModel.key;
			}
		}
		/// <summary>
		/// Binds the CO trigger range to live fields of scriptModel, so the bounds follow market
		/// updates. The bounds depend on the side and on whether an edited order is still pending
		/// its trigger.
		/// </summary>
		public void updateCORange(){
			triggerRangeLayout.BindingContext = scriptModel;
			coverPercentage.SetBinding(Label.TextProperty,new Binding("CoverPercentageData"));
			NumberFormatConverter nfc = new NumberFormatConverter(scriptModel.DecimalPrecision);
			Boolean triggerPending = false;
			if(viewModel.IsEditMode && viewModel.ProductType.Equals("CO"))
			{
				if(viewModel.OrderStatus.Equals("trigger pending")||(viewModel.OrderStatus.Equals("TRIGGER PENDING")))
				{
					triggerPending = true;
				}
			}


			if(viewModel.TransactionType.Equals("S")){
				// Sell: from best buy to sell trigger; if pending: from buy trigger to COLTP.
				rangeStart.SetBinding(Label.TextProperty,new Binding(triggerPending?"TriggerPriceBuy":"BestBuyPrice", converter: nfc));
				rangeEnd.SetBinding(Label.TextProperty,new Binding(triggerPending?"COLTP":"TriggerPriceSell", converter: nfc));
			}else{
				// Buy: from buy trigger to best sell; if pending: from COLTP to sell trigger.
				rangeStart.SetBinding(Label.TextProperty,new Binding(triggerPending?"COLTP":"TriggerPriceBuy", converter: nfc));
				rangeEnd.SetBinding(Label.TextProperty,new Binding(triggerPending?"TriggerPriceSell":"BestSellPrice", converter: nfc));
			}
			
		}
		public void CheckCrktPriceRange()
		{
			JObject reqParams = new JObject();
			reqParams.Add("Exchange",viewModel.Exchange);
			reqParams.Add("Token",viewModel.TokenNo);
			reqParams.Add("Price",viewModel.Price);
			IncreaseReqCount();
			orderService.CheckCrktPriceRange(reqParams,CheckCrktPriceRangeResponse);
		}

		void CheckCrktPriceRangeResponse(JObject data, int responseCode, String message)
		{
			Device.BeginInvokeOnMainThread(() => {
				DecreaseReqCount();
				if (responseCode == 1)
				{
					Log.print(data.ToString());
				}
				else
				{
					// A failed circuit check only stores a warning; ValidatePage lets the user
					// continue past it.
					circuitPriceValidationMessage = message;
					Log.print(circuitPriceValidationMessage);
				}
				if (viewModel.RequestCount == 0) { ValidatePage(); }
			});
		}

		public void ValidateGTD()
		{
			JObject reqParams = new JObject();
			reqParams.Add("Exchange", viewModel.Exchange);
			reqParams.Add("Expdate", viewModel.ExpiryDate);
			reqParams.Add("Retention", viewModel.Retention);
			reqParams.Add("Gtdval",viewModel.ValidateDateDays);
			IncreaseReqCount();
			orderService.ValidateGTD(reqParams, ValidateGTDResponse);
		}

		void ValidateGTDResponse(JObject data, int responseCode, String message)
		{
			Device.BeginInvokeOnMainThread(() => {
				DecreaseReqCount();
				if (responseCode.Equals(1))
				{
					Log.print(data.ToString());
					// DateDays is set from the server's "Date", and ValidateDateDays is then
					// restored to the value it held before that assignment.
					var vgtdValue = viewModel.ValidateDateDays;
					viewModel.DateDays = data["Date"].ToString();
					viewModel.ValidateDateDays = vgtdValue;
				}
				else { validationMessage = message; }
				if (viewModel.RequestCount == 0) { ValidatePage(); }
			});
		}

		public void ValidateSLMPrice()
		{
			JObject reqParams = new JObject();
			reqParams.Add("sExchange", viewModel.Exchange);
			reqParams.Add("sToken", viewModel.TokenNo);
			reqParams.Add("sSLPrice", viewModel.TriggerPrice);
			reqParams.Add("sOrderType", viewModel.TransactionType);
			reqParams.Add("sMarketProtection", viewModel.MarketProtectionPer.ToString());
			IncreaseReqCount();
			orderService.ValidateSLMPrice(reqParams, ValidateSLMPriceResponse);
		}

		void ValidateSLMPriceResponse(JObject data, int responseCode, String message)
		{
			Device.BeginInvokeOnMainThread(() => {
				DecreaseReqCount();
				Log.print("ValidateSLMPriceResponse - Output ");
				if (responseCode.Equals(1))
				{
					String res = data["msg"].ToString();
					// A "msg" of "Y" means the SL price was accepted; any other text is shown as a
					// blocking message.
					if (!res.Equals("Y")) { validationMessage = res; }
					Log.print(data.ToString());
				}
				else { validationMessage = message;}
				if (viewModel.RequestCount == 0) { ValidatePage(); }
			});
		}

        private void SetOfflineData()
        {
            // Account settings used when no server response is available; the JSON is parsed as a
            // whole, so any edit must keep it valid JSON or JObject.Parse throws before anything
            // is set.
            string offlineData = "{  \"MaxMWCount\": \"10\",  \"sAccountId\": \"DUMMY2\",  \"exarr\": [    \"NSE\",    \"BSE\",    \"MCX\",    \"NFO\",    \"CDS\",    \"BCD\",    \"BFO\"  ],  \"prarr\": [    \"NRML\",    \"MIS\",    \"CNC\",    \"CO\"  ],  \"brkname\": \"PRIDEREN\",  \"ltwtEnable\": \"Y\",  \"Weblink\": [    {      \"name\": \"NCDEX\",      \"Secure\": \"N\",      \"url\": \"http://www.ncdex.com/\"    }  ],  \"brnchid\": \"NETMAGIC\",  \"dmw\": \"TEST\",  \"stat\": \"Ok\",  \"accountName\": \"dummy2\",  \"orarr\": [    \"L\",    \"MKT\"  ],  \"sTransFlg\": \"NO\",  \"email\": \"dummy2@mail.example\",  \"exchDeatil\": {    \"CURRENCY\": [      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"cde_fo\",        \"exch\": \"CDS\"      },      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"bcs_fo\",        \"exch\": \"BCD\"      }    ],    \"EQUITY\": [      {        \"product\": [          \"CO\",          \"CNC\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"nse_cm\",        \"exch\": \"NSE\"      },      {        \"product\": [          \"CO\",          \"CNC\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"bse_cm\",        \"exch\": \"BSE\"      }    ],    \"DERIVATIVE\": [      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"nse_fo\",        \"exch\": \"NFO\"      },      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"bse_fo\",        \"exch\": \"BFO\"      }    ],    \"COMMODITY\": [      {        \"product\": [          \"CO\",          \"MIS\",          \"NRML\"        ],        \"exchseg\": \"mcx_fo\",        \"exch\": \"MCX\"      }    ]  },  \"s_prdt_ali\": \"NRML:NRML||MIS:MIS||CNC:CNC||CO:CO\",  \"pwdSplChar\": \"N\"}";
            // Replaces the user parameters in one call, so every field the screen reads later
            // (exchanges, products, order types) comes from this string while offline.
            RestClient.Instance.UserParameter.SetUserParameter(JObject.Parse(offlineData));
        }
        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true);
        }

        private void CloseWidget()
        {
            // Resets any pending request count before the widget goes, so a later open of the page
            // starts from zero rather than a stale count.
            if (viewModel.RequestCount > 0)
            {
                viewModel.RequestCount = 0;
            }
            MainPage.ProTradeNavigation.CloseWidget();
        }

        /// <summary>
        /// Routes each visibility notice from the view model to the method that builds that form
        /// row; types not listed here are ignored.
        /// </summary>
        private void orderModelCallback(OrderViewType type, bool isVisible)
        {
            switch (type)
            {
                case OrderViewType.IsEditMode:
                    IsEditModeFunc(isVisible);
                    break;
                case OrderViewType.IsTransactionChangeDisabled:
                    IsTrnsFunc(isVisible);
                    break;
                case OrderViewType.IsBOEnabled:
                    IsBOEnabledFunc(isVisible);
                    break;
                case OrderViewType.IsLotSizeLabelVisible:
                    IsLotSizeFunc(isVisible);
                    break;
                case OrderViewType.IsDiscLotSizeLabelVisible:
                    IsDiscLotSizeLblFunc(isVisible);
                    break;
                case OrderViewType.IsValidityVisible:
                    IsValidityFunc(isVisible);
                    break;
                case OrderViewType.IsMarketProtectionVisible:
                    ISMktFunc(isVisible);
                    break;
                case OrderViewType.IsTriggerPriceRangeVisible:
                    IsTriggerPriceRangeVisibleFunc(isVisible);
                    break;
                case OrderViewType.IsTriggerPriceVisible:
                    IsTriggerPrcFunc(isVisible);
                    break;
            }
        }

        private void IsTriggerPrcFunc(bool isVisible)
        {
            // Rows are built once on the first visible notice and never removed; a later false
            // leaves the row in place, and a repeated true adds nothing.
            if (isVisible && !IsTriggerPrcFlag)
            {
                IsTriggerPrcFlag = true;
                Label lbl = getLabel(L10n.Localize("TRIGGER_PRICE"));
                // Grid row 23 sits just below the trigger range line in row 22, so the range reads
                // above the price field.
                gridView.Children.Add(lbl, 0, 23);
                BottomLineEntry txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(Entry.TextProperty, "TriggerPrice", BindingMode.TwoWay);
                gridView.Children.Add(txtBox, 1, 23);
            }
        }

        private void IsTriggerPriceRangeVisibleFunc(bool isVisible)
        {
            // Unlike most rows, this one also binds IsVisible, so after it is built the view model
            // alone shows or hides it.
            if (isVisible && !isTrigPriceRngFlag)
            {
                isTrigPriceRngFlag = true;
                triggerRangeLayout = new StackLayout();
                triggerRangeLayout.Orientation = StackOrientation.Horizontal;
                triggerRangeLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                triggerRangeLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                triggerRangeLayout.SetBinding(IsVisibleProperty, "IsTriggerPriceRangeVisible");
                triggerRangeLayout.Spacing = 0;
                Label lbl = getLabel(L10n.Localize("TRIGGER_RANGE"), "PlaceOrderLabel");
                lbl.Margin = new Thickness(0, 0, 5, 0);
                // The range start, end and cover labels start empty and are kept in fields so
                // other code can fill in their values later.
                rangeStart = getLabel("", "PlaceOrderLabelValue", "Accent");
                rangeEnd = getLabel("", "PlaceOrderLabelValue", "Accent");
                coverPercentage = getLabel("", "PlaceOrderLabelValue", "Accent");
                triggerRangeLayout.Children.Add(lbl);
                triggerRangeLayout.Children.Add(getLabel(" ", "PlaceOrderLabel", "Accent"));
                triggerRangeLayout.Children.Add(rangeStart);
                triggerRangeLayout.Children.Add(getLabel("-", "PlaceOrderLabelValue", "Accent"));
                triggerRangeLayout.Children.Add(rangeEnd);
                triggerRangeLayout.Children.Add(coverPercentage);
                // Spans columns 0 to 2 in row 22 only, so the range text uses the full width
                // instead of the label and value columns.
                gridView.Children.Add(triggerRangeLayout, 0, 2, 22, 23);
            }
        }

        private void ISMktFunc(bool isVisible)
        {
            if (isVisible && !isMktPtrotectFlag)
            {
                isMktPtrotectFlag = true;
                Label lbl = getLabel(L10n.Localize("MARKET_PRO"));
                gridView.Children.Add(lbl, 0, 21);
                BottomLineEntry txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(Entry.TextProperty, "MarketProtectionPer", BindingMode.TwoWay);
                // The field is always shown once built, but it is editable only while
                // IsMarketProtectionEnabled is true.
                txtBox.SetBinding(Entry.IsEnabledProperty, "IsMarketProtectionEnabled");
                gridView.Children.Add(txtBox, 1, 21);
            }
        }

        /// <summary>
        /// Time picker, date picker and days entry all sit in the same cell (column 1, row 20);
        /// each binds its own visibility flag, so the view model must keep just one of them visible
        /// or they draw on top of each other.
        /// </summary>
        private void IsValidityFunc(bool isVisible)
        {
            if (isVisible && !isValidFlag)
            {
                isValidFlag = true;
                Label lbl = getLabel(L10n.Localize("VALIDITY"));
                gridView.Children.Add(lbl, 0, 20);
                TimePicker timePicker = new TimePicker();
                timePicker.SetBinding(TimePicker.TimeProperty, "ValidityTime", BindingMode.TwoWay);
                // 24-hour time with seconds, so a validity of 15:30:00 cannot be read as an AM
                // time.
                timePicker.Format = "HH:mm:ss";
                timePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
                timePicker.TextColor = (Color)App.Current.Resources["Primary_text"];
                timePicker.Margin = new Thickness(2);
                timePicker.SetBinding(IsVisibleProperty, "IsValidityTimeVisible");
                gridView.Children.Add(timePicker, 1, 20);
                DatePicker datePicker = new DatePicker();
                datePicker.SetBinding(IsVisibleProperty, "IsValidityDateVisible");
                // The date picker alone sets a fixed height from the resource, which gives the
                // shared cell the row height of the other fields.
                datePicker.HeightRequest = (Double)App.Current.Resources["PlaceOrder_FieldHeight"];
                datePicker.SetBinding(DatePicker.DateProperty, "ValidityDate", BindingMode.TwoWay);
                datePicker.Format = "MM/dd/yyyy";
                datePicker.HorizontalOptions = LayoutOptions.FillAndExpand;
                datePicker.VerticalOptions = LayoutOptions.CenterAndExpand;
                datePicker.TextColor = (Color)App.Current.Resources["Primary_text"];
                gridView.Children.Add(datePicker, 1, 20);
                BottomLineEntry txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(IsVisibleProperty, "IsValidityDaysVisible");
                txtBox.SetBinding(Entry.TextProperty, "ValidityDays", BindingMode.TwoWay);
                gridView.Children.Add(txtBox, 1, 20);
            }
        }

        private void IsDiscLotSizeLblFunc(bool isVisible)
        {
            if (isVisible && !isDiscLblFlag)
            {
                isDiscLblFlag = true;
                // Row 19 holds the lot hint under the disclosed quantity; the text comes only from
                // the binding.
                addLotView(19, "DiscQuantityLotSizeLabel");
            }
        }

        private void IsLotSizeFunc(bool isVisible)
        {
            if (isVisible && !isLotSizeFlag)
            {
                isLotSizeFlag = true;
                // Row 17 holds the lot hint under the quantity field.
                addLotView(17, "QuantityLotSizeLabel");
            }

        }

        private void addLotView(int row, string binding)
        {
            // A blank label in column 0 keeps the hint lined up in the value column beside an
            // empty caption.
            Label lbl = getLabel("", "Order_QuantityDesciptionStyle");
            gridView.Children.Add(lbl, 0, row);
            lbl = getLabel("", "Order_QuantityDesciptionStyle");
            lbl.SetBinding(Label.TextProperty, binding);
            lbl.Margin = new Thickness(2, 0, 0, 0);
            gridView.Children.Add(lbl, 1, row);
        }

        /// <summary>
        /// Builds the bracket order rows 10 and 12 to 15; row 11 is left free for fields laid out
        /// elsewhere.
        /// </summary>
        private void IsBOEnabledFunc(bool isVisible)
        {
            if (isVisible && !boFlag)
            {
                boFlag = true;
                Label lbl = getLabel(L10n.Localize("PRICE_TYPE"));
                gridView.Children.Add(lbl, 0, 10);
                SegmentControl segment = getSegment("LTP", "ATP");
                segment.SetBinding(IsVisibleProperty, "IsBOEnabled");
                // Segment 0 maps to the first label passed to getSegment and any other index to
                // the second; keep these strings the same as the getSegment arguments.
                segment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                {
                    if (segmentIndex == 0)
                    {
                        viewModel.PriceType = "LTP";
                    }
                    else
                    {
                        viewModel.PriceType = "ATP";
                    }
                };
                // The handler is attached first and the view model is then set directly, so
                // PriceType starts as "LTP" even if selecting the segment that is already chosen
                // raises no change event.
                segment.SelectedSegment = 0;
                viewModel.PriceType = "LTP";
                gridView.Children.Add(segment, 1, 10);

                lbl = getLabel(L10n.Localize("SL_TYPE"));
                gridView.Children.Add(lbl, 0, 12);
                segment = getSegment("Absolute", "Ticks");
                segment.SetBinding(IsVisibleProperty, "IsBOEnabled");
                segment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                {
                    if (segmentIndex == 0)
                    {
                        viewModel.SLType = "Absolute";
                    }
                    else
                    {
                        viewModel.SLType = "Ticks";
                    }
                };
                // Same start-up rule as the price type: SLType starts as "Absolute" to match
                // segment 0.
                segment.SelectedSegment = 0;
                viewModel.SLType = "Absolute";
                gridView.Children.Add(segment, 1, 12);

                lbl = getLabel(L10n.Localize("SL"));
                gridView.Children.Add(lbl, 0, 13);
                BottomLineEntry txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(Entry.TextProperty, "SLvalue", BindingMode.TwoWay);
                txtBox.SetBinding(IsVisibleProperty, "IsBOEnabled");
                gridView.Children.Add(txtBox, 1, 13);

                lbl = getLabel(L10n.Localize("TARGET_TYPE"));
                gridView.Children.Add(lbl, 0, 14);
                segment = getSegment("Absolute", "Ticks");
                segment.SetBinding(IsVisibleProperty, "IsBOEnabled");
                segment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
                {
                    if (segmentIndex == 0)
                    {
                        viewModel.TargetType = "Absolute";
                    }
                    else
                    {
                        viewModel.TargetType = "Ticks";
                    }
                };
                // TargetType starts as "Absolute" to match segment 0.
                segment.SelectedSegment = 0;
                viewModel.TargetType = "Absolute";
                gridView.Children.Add(segment, 1, 14);

                lbl = getLabel(L10n.Localize("TARGET"));
                gridView.Children.Add(lbl, 0, 15);
                txtBox = getBottomLineEntry(0.0, Keyboard.Numeric);
                txtBox.SetBinding(Entry.TextProperty, "SquareOffValue", BindingMode.TwoWay);
                txtBox.SetBinding(IsVisibleProperty, "IsBOEnabled");
                gridView.Children.Add(txtBox, 1, 15);
            }
        }

        /// <summary>
        /// Edit mode adds read-only rows 3 to 5 for the company name and the two order numbers;
        /// these values come only from their bindings.
        /// </summary>
        private void IsEditModeFunc(bool isVisible)
        {
            if (isVisible && !IsEditFlag)
            {
                IsEditFlag = true;
                Label lbl = getLabel(L10n.Localize("Company_Name"));
                gridView.Children.Add(lbl, 0, 3);
                lbl = getLabel("");
                lbl.SetBinding(Label.TextProperty, "CompanyName");
                gridView.Children.Add(lbl, 1, 3);

                lbl = getLabel(L10n.Localize("NEST_ORDER_NO"));
                gridView.Children.Add(lbl, 0, 4);
                lbl = getLabel("");
                lbl.SetBinding(Label.TextProperty, "NestOrderNo");
                gridView.Children.Add(lbl, 1, 4);

                lbl = getLabel(L10n.Localize("EXCH_ORDER_NO"));
                gridView.Children.Add(lbl, 0, 5);
                lbl = getLabel("");
                lbl.SetBinding(Label.TextProperty, "ExchangeOrderNo");
                gridView.Children.Add(lbl, 1, 5);
            }
        }

        private void IsTrnsFunc(bool isVisible)
        {
            // Shows the transaction type as fixed text in row 6 when switching it is turned off.
            if (isVisible && !isTrans)
            {
                isTrans = true;
                Label lbl = getLabel(L10n.Localize("TRANSACTION_TYPE"));
                gridView.Children.Add(lbl, 0, 6);
                lbl = getLabel("", "PlaceOrderLabelValue");
                lbl.SetBinding(Label.TextProperty, "TransactionTypeStr");
                gridView.Children.Add(lbl, 1, 6);
            }
        }

        private SegmentControl getSegment(string val1, string val2)
        {
            SegmentControl segment = new SegmentControl();
            segment.AddSegment(val1);
            segment.AddSegment(val2);
            // Every segment control starts on the first option; callers also set the matching view
            // model value themselves.
            segment.SelectedSegment = 0;
            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
            return segment;
        }

        /// <summary>
        /// The default value is not applied; entries start empty until their binding supplies text.
        /// </summary>
        private BottomLineEntry getBottomLineEntry(double defaulValue, Keyboard keyboard)
        {
            BottomLineEntry bottomLineEntry = new BottomLineEntry();
            bottomLineEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            bottomLineEntry.Keyboard = keyboard;
            bottomLineEntry.Margin = new Thickness(2);
            return bottomLineEntry;
        }

        /// <summary>
        /// Style and color are resource keys looked up in App.Current.Resources; a key that is not
        /// there makes the indexer throw. The color key sets the background, not the text color.
        /// </summary>
        private Label getLabel(string text, string style = "Login_OptionMessageLabelStyle", string color = null)
        {
            BaseLabel priceCircuitUpPerLabel = new BaseLabel();
            // An empty string leaves Text unset so a later binding provides the content; a null
            // text would throw here.
            if (text.Length > 0)
            {
                priceCircuitUpPerLabel.Text = text;
            }
            priceCircuitUpPerLabel.IsSecondaryFont = true;
            priceCircuitUpPerLabel.VerticalTextAlignment = TextAlignment.Center;
            priceCircuitUpPerLabel.HorizontalOptions = LayoutOptions.Start;
            priceCircuitUpPerLabel.HorizontalTextAlignment = TextAlignment.Start;
            priceCircuitUpPerLabel.Style = (Style)App.Current.Resources[style];
            if (color != null)
            {
                priceCircuitUpPerLabel.BackgroundColor = (Color)App.Current.Resources[color];
            }
            return priceCircuitUpPerLabel;
        }

        async void IExpandableContextMenu.OnExpandableItemSelected(MenuOption item, int SelectedIndex, ExpandableContextMenu ExpandableContextMenu)
        {
            // On tablets the menu acts by position: indexes 0 to 2 open stock detail and any other
            // index moves to the trade dashboard, whatever the item text says.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                // The current widget is closed before the new one opens, so the two panes are
                // never shown together.
                MainPage.ProTradeNavigation.CloseWidget();
                if (SelectedIndex == 0 || SelectedIndex == 1 || SelectedIndex == 2)
                {
                    StockDetailPage widget = new StockDetailPage(scriptModel);
                    widget.Title = scriptModel.TradingSymbol;
                    widget.isFromWatchlist = true;
                    MainPage.ProTradeNavigation.OpenWidget(widget, scriptModel.TradingSymbol);
                }
                else
                {
                    MainPage mainPage = (MainPage)App.Current.MainPage;
                    mainPage.expandableListView.SelectItem("TradeDashboard");
                }
            }
            else
            {
                // On phones the choice is made by the item's display text, so these strings must
                // match the menu labels exactly.
                if (item.Text == "Detail")
                {
                    ShowStockDetail();
                }
                else if (item.Text == "Order")
                {
                    // The order view is chosen first and then the stack pops to home, so home
                    // comes up already on the order view.
                    MainPage.ProTradeNavigation.openOrder();
                    await MainPage.ProTradeNavigation.PopToHomePage();
                }
                else if (item.Text == "Position")
                {
                    MainPage.ProTradeNavigation.openPosition();
                    await MainPage.ProTradeNavigation.PopToHomePage();
                }
                else if (item.Text == "Depth")
                {
                    ShowStockDepth();
                }
                else if (item.Text == "Chart")
                {
                    ShowStockChart();
                }
            }
        }

        void ShowStockDetail()
        {
            // Tab index 0 of the lazy load page; depth uses index 1.
            StockDetailLazyLoadPage widget = new StockDetailLazyLoadPage(scriptModel, 0);
            widget.Title = "";
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            widget.AddAddToWatchlistIcon();
            widget.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(widget, scriptModel.TradingSymbol);
        }

        void ShowStockDepth()
        {
            StockDetailLazyLoadPage widget = new StockDetailLazyLoadPage(scriptModel, 1);
            widget.Title = "";
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            widget.AddAddToWatchlistIcon();
            widget.AddAlertMenuIcon();
            // The last argument is true only on tablets, passing the device type on to how the
            // widget is opened.
            MainPage.ProTradeNavigation.OpenWidget(widget, scriptModel.TradingSymbol, DeviceInfo.Idiom == DeviceIdiom.Tablet);
        }

        void ShowStockChart()
        {
            // This opens tab index 0, the same as the detail view.
            StockDetailLazyLoadPage widget = new StockDetailLazyLoadPage(scriptModel, 0);
            widget.Title = "";
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            widget.AddAddToWatchlistIcon();
            widget.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(widget, scriptModel.TradingSymbol, DeviceInfo.Idiom == DeviceIdiom.Tablet);
        }
    }
}
