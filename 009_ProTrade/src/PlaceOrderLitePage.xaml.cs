/*
 * Drives a compact buy/sell order form for one scrip: callers fill in order details through one of
 * the set…Data or setOrderModel entry points, and each of those ends in setScript, which starts
 * loading. Loading is a chain: a quote request runs first, and only if it succeeds and the
 * buy/sell setup accepts it are the retention-type and lot-weight requests sent. Each request
 * raises a shared counter in the view model, and each response lowers it and then checks for gaps.
 * When all requests have finished and anything is still missing, a Try Again/Cancel alert re-runs
 * just the failed loads or closes the widget. The three dropdown buttons open option lists filled
 * by these responses, and their enabled state is bound to view-model flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceOrderLitePage : WidgetView, ItemListener, DropDownButtonClicked, IExpandableContextMenu
    {
        private ScripModel scriptModel;
        /// <summary>
        /// Holds "B" for buy; loadData treats any other value as sell. Callers overwrite it through
        /// setTransactionType before loading starts.
        /// </summary>
        private string transactionType = "B";
        /// <summary>
        /// One dropdown instance, hosted in relView, is shared by the retention, order-type and
        /// product buttons.
        /// </summary>
        private DropDownView dropDownView;
        /// <summary>
        /// Records which button the currently shown dropdown list belongs to.
        /// </summary>
        private Button activeDropDownBtn;
        string[] productsList;
        string[] ordersList;
        /// <summary>
        /// Raw retention types from the server, before they are filtered for the selected product.
        /// </summary>
        string[] retentionList;
        private IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);
        /// <summary>
        /// Retention types filtered for the product; these are what the retention dropdown shows.
        /// It stays null until the retention response arrives, and clicking the button while it is
        /// null raises the retry prompt.
        /// </summary>
        string[] updatedRetentionList;

        IOrderService orderService;
        IUserDetailService userService;
        IStockDataService stockDataServices;

        PlaceOrderViewModel viewModel;
        string validationMessage = "success";
        string circuitPriceValidationMessage = "success";

        /// <summary>
        /// Preset quantity from the entry point used. GetLotWeightResponse copies it into the form
        /// once lot settings are known.
        /// </summary>
        private int selectedQuantity;
        private int selectedDiscQuantity;
        /// <summary>
        /// Product, order type and retention preset by square-off or edit entry points. An empty
        /// string means nothing was preset.
        /// </summary>
        private string selectedPCode = "";
        private string selectedOrderType = "";
        private string selectedRetentionType = "";
        private Button retentionButton;
        private Button orderTypeButton;
        private Button productButton;
        private Button retentionIcon;
        private Button orderTypeIcon;
        private Button productIcon;
        /// <summary>
        /// Ensures the context menu is built only on the first appearance.
        /// </summary>
        private bool prepareContextMenu = true;
        /// <summary>
        /// These three flags record which loads succeeded. showRetryCancel reads them to decide
        /// which requests to repeat.
        /// </summary>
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
            // The view model reports back through orderModelCallback.
            viewModel.callback = orderModelCallback;
            viewModel.IsEditMode = false;
            orderService = RestClient.Instance.GetOrderService();
            userService = RestClient.Instance.GetUserDetailService();
            stockDataServices = RestClient.Instance.GetStockDataService();
            // The dropdown is created before prepareView and before the listener is set, so that
            // button clicks always have a dropdown to open.
            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relView, true);
            }
            dropDownView.listner = this;
            prepareView();
            // BindingContext is set after prepareView, which gives the retention button view its
            // own binding context first.
            BindingContext = viewModel;

            segementControls.AddSegment(L10n.Localize("BUY"));
            segementControls.AddSegment(L10n.Localize("SELL"));
            // Segment 0 switches the form to buy, and any other index switches it to sell. The
            // segments are added in BUY, SELL order, so these indexes match.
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

        /// <summary>
        /// Wires the three dropdown button views to this page. It shows the localized default label
        /// with the "DROPDOWN_" prefix stripped, so "DROPDOWN_DAY" displays as its text without
        /// that prefix. Both the text button and the icon button of each view are bound to the same
        /// view-model flag, so they enable and disable together.
        /// </summary>
        private void prepareView()
        {
            retentionButtonView.DropDownButtonClicked = this;
            retentionButtonView.BindingContext = viewModel;
            retentionButton = retentionButtonView.dropButton;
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

        public override void onAppearing()
        {
            base.onAppearing();
            MainPage.ProTradeNavigation.NormalPageIcon();
            // onAppearing can run many times, but the flag allows only the first run to build the
            // menu.
            if (prepareContextMenu)
            {
                PrepareContextMenu();
                prepareContextMenu = false;
            }
        }

        /// <summary>
        /// Builds five menu entries that share one text colour, icon colour and font size from the
        /// app resources. The entries are rendered on the main thread, with each item getting an
        /// equal share of the content width.
        /// </summary>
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

            Device.BeginInvokeOnMainThread(() =>
            {
                // Item width is the content width minus 30, split evenly across the items. For
                // example, with a width of 380 and 5 items, each item is (380 - 30) / 5 = 70.
                ExpContextMenu.SetItemSize((int)((Content.Width-(30))/menuList.Count()));
                ExpContextMenu.RenderContextMenu(menuList);
                ExpContextMenu.Listner = this;
            });
        }

        // Dropdown view click Listeners

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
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
        /// Prefills transaction type, price and quantity, then starts loading. The quantity must be
        /// a whole-number string, because int.Parse throws on anything else. setScript has to come
        /// last, because the load responses read the values set before it.
        /// </summary>
        public void setBaiKaiData(ScripModel sm, string transactionType, string quantity, string price)
        {
            setTransactionType(transactionType);
            viewModel.Price = price;
            selectedQuantity = int.Parse(quantity);
            setScript(sm);
        }

        /// <summary>
        /// Prepares a square-off. The quantity is capped at the available amount through
        /// IsMaxQuantityCheck, the product is locked, and the buy/sell switch is disabled when the
        /// caller asks for it. selectedQuantity starts at the full available amount.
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
        /// Opens an existing order for editing. It fetches the scrip by token and segment, then
        /// overrides its exchange, token, segment and precision with the order's values. Missing
        /// filled, pending or disclosed quantities become 0 through GetValueOrDefault. The presets
        /// stored here are applied later by the load responses, and setScript then starts loading.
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
            selectedQuantity = om.PendingQty.GetValueOrDefault();
            selectedDiscQuantity = om.DiscQty.GetValueOrDefault();
            viewModel.TriggerPrice = om.TriggerPrice.ToString();
            viewModel.MarketProtectionPer = om.MarketProtectionPercentage;
            viewModel.ordergenerationtype = om.ordergenerationtype;
            setScript(a);
        }

        public void setTransactionType(string type)
        {
            this.transactionType = type;
            // Only an exact match with Keys.BUY_K gets the buy colour and text; every other value
            // is styled as sell.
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
        /// Shows the scrip header and binds the last price and percentage change to the ScripModel
        /// itself, not to the view model. That way they follow live updates of the model. The price
        /// is formatted with the scrip's decimal precision. The method then starts the quote load,
        /// which begins the whole loading chain.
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
            lastTradePrice.BindingContext = sm;
            perChange.BindingContext = sm;

            LoadScripData();
        }

        void LoadScripData()
        {
            // Each load raises the counter and shows the activity indicator before calling the
            // service. Its response lowers the counter again.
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
        /// Callback results are moved to the main thread before the UI is touched. A responseCode
        /// of 1 means success.
        /// </summary>
        void ShowQuotesResponse(ScripModel sm, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() => {
                if (responseCode == 1)
                {
                    isScripLoaded = true;
                    DecreaseReqCount();
                    // If loadData reports failure, the retention and lot loads are never started
                    // and the counter stays at zero, so DataLoadCheck is never reached from this
                    // path.
                    bool isSuccess = loadData();
                    if (!isSuccess)
                    {
                        return;
                    }
                    // These two requests run concurrently, and their responses can arrive in
                    // either order.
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
        /// Acts only after the last outstanding request has answered, so that one failure does not
        /// raise the prompt while another request is still running. At that point, a missing lot or
        /// retention result triggers the retry prompt.
        /// </summary>
        void DataLoadCheck()
        {
            if (viewModel.RequestCount == 0)
            {
                if (!isLotsLoaded || !isRetentionsLoaded)
                {
                    showRetryCancel();
                }
            }
        }

        /// <summary>
        /// The positive button retries only what is missing: the quote if it failed, otherwise
        /// whichever of retention types and lot weight failed, or both. Any other button closes the
        /// widget.
        /// </summary>
        void showRetryCancel()
        {
            CustomAlert customAlert = new CustomAlert();
            customAlert.ShowAlert(L10n.Localize("UNABLE_TO_FETCH_SCRIP_DATA"), (obj) =>
            {
                if (obj.ToString().Equals(CustomAlertButtonType.PositiveButton.ToString()))
                {
                    if (!isScripLoaded)
                    {
                        LoadScripData();
                    }
                    else
                    {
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

        /// <summary>
        /// Resets the form's visibility flags and copies the scrip's trading fields into the view
        /// model. Nullable best buy/sell prices, multiplier and tick size are copied only when
        /// present, so values already there are kept when they are absent. It selects the buy or
        /// sell segment and returns the result of OnBuy or OnSell, which decides whether loading
        /// continues.
        /// </summary>
        bool loadData()
        {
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

            // Only "B" selects buy here, while setTransactionType compares against Keys.BUY_K.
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

        /// <summary>
        /// Sets the default quantity once lot settings are known. When editing or squaring off, the
        /// preset quantity is used as-is. Otherwise a preset quantity above 0 wins; failing that,
        /// lot mode uses "1", and share mode uses the lot size (for example 50 for a lot size of
        /// 50). The disclosed quantity keeps its preset only in edit mode and is "0" otherwise.
        /// </summary>
        void GetLotWeightResponse(JObject data, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The counter is lowered before the result is checked, so a failure also counts as
                // a finished request for DataLoadCheck.
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    isLotsLoaded = true;
                    viewModel.IsItLot = userService.IsInLot(scriptModel.ExchangeName);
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
                        if (selectedQuantity > 0)
                        {
                            viewModel.Quantity = selectedQuantity.ToString();
                        }
                        else if (viewModel.IsItLot)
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

        /// <summary>
        /// Stores the raw retention list and filters it for the current product. Both the success
        /// and the failure path end in DataLoadCheck.
        /// </summary>
        void LoadRetentionTypeResponse(JArray retArray, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    isRetentionsLoaded = true;
                    // ToObject converts the JSON array to strings. The filtered list is rebuilt
                    // right away from it.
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
        /// Show and Hide are called once per request, in pairs, alongside the counter.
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

        /// <summary>
        /// Filters retention types by product. Because &amp;&amp; binds tighter than ||, the
        /// single-DAY case applies to any CO product, or to BO on MCX. In that case "DAY" is added
        /// once and the loop stops. Other BO orders drop GTD, GTDys, GTT and GTC, and every other
        /// product keeps the whole list. In edit mode with a preset retention, that value is kept;
        /// otherwise the first filtered entry becomes the selection. The button text is updated,
        /// and order types are loaded next.
        /// </summary>
        void updateRetentionType()
        {
            List<string> updatedRetentionArray = new List<string>();
            foreach(string str in retentionList)
            {
                if (viewModel.ProductType.Equals("CO") || viewModel.ProductType.Equals("BO") && (viewModel.Exchange.Equals("MCX")))
                {
                    updatedRetentionArray.Add("DAY");
                    break;
                }
                else if (viewModel.ProductType.Equals("BO"))
                {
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
            // A preset retention is used only in edit mode. Square-off and new orders start from
            // the first allowed type.
            if (!this.selectedRetentionType.Equals("") && viewModel.IsEditMode)
            {
                // For GTD, a stored validity date is applied unless it is null, "NA" or empty. It
                // is first reformatted and then parsed with the exact MM/dd/yyyy pattern in
                // invariant culture, and ParseExact throws if the formatted text does not match
                // that pattern.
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
                this.viewModel.Retention = updatedRetentionList[0];
            }
            retentionButton.Text = viewModel.Retention;
            LoadOrderTypes();
        }
    }
}
