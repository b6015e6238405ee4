using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using Size = Xamarin.Forms.Size;
using Plugin.Connectivity.Abstractions;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class PlaceOrderWidget : WidgetView, ItemListener, DropDownButtonClicked, IExpandableContextMenu, ITradingView
    {
        IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();

        private string validationMessage = "success";
        private string circuitPriceValidationMessage = "success";

        private ScripModel scriptModel;

        private DropDownView dropDownView;
        private Button activeDropDownBtn;
        private string[] productsList;
        private string[] ordersList;
        private string[] retentionList;
        private string[] updatedRetentionList;

        private IOrderService orderService;
        private IUserDetailService userService;
        private IStockDataService stockDataServices;

        private PlaceOrderViewModel viewModel;
        private string transactionType = "B";

        private int selectedQuantity;
        private int selectedDiscQuantity;
        private string selectedPCode = "";
        private string selectedOrderType = "";
        private string selectedRetentionType = "";
        private string previousOrderType = "";

        private Button retentionButton;
        private Button orderTypeButton;
        private Button productButton;
        private Button retentionIcon;
        private Button orderTypeIcon;
        private Button productIcon;

        private bool prepareContextMenu = true;

        private bool isScripLoaded = false;
        private bool isRetentionsLoaded = false;
        private bool isLotsLoaded = false;

        public bool IsChartOpen = false;
        public bool IsCalledFromBrokerage = false;

        public PlaceOrderWidget()
        {
            InitializeComponent();

            viewModel = new PlaceOrderViewModel();
            viewModel.IsEditMode = false;

            orderService = RestClient.Instance.GetOrderService();
            userService = RestClient.Instance.GetUserDetailService();
            stockDataServices = RestClient.Instance.GetStockDataService();

            // dropDownView is always null in a new instance here, so this always creates it
            // against relView.
            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relView, true);
            }
            dropDownView.listner = this;

            prepareView();

            BindingContext = viewModel;

            segementControls.AddSegment(L10n.Localize("BUY"));
            segementControls.AddSegment(L10n.Localize("SELL"));
            segementControls.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                if (segmentIndex == 0)
                {
                    OnBuy();
                }
                else
                {
                    OnSell();
                }
            };
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;

            sLValueSegments.AddSegment("Absolute");
            sLValueSegments.AddSegment("Ticks");
            sLValueSegments.SelectedSegmentChanged += (senderObj, segmentIndex) =>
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
            // The BUY segment is selected at construction. The actual side comes later from
            // setTransactionType and loadData.
            segementControls.SelectedSegment = 0;
            viewModel.SLType = "Absolute";
            sLValueSegments.HorizontalOptions = LayoutOptions.FillAndExpand;

            targetSegments.AddSegment("Absolute");
            targetSegments.AddSegment("Ticks");
            targetSegments.SelectedSegmentChanged += (senderObj, segmentIndex) =>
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
            targetSegments.SelectedSegment = 0;
            viewModel.TargetType = "Absolute";
            targetSegments.HorizontalOptions = LayoutOptions.FillAndExpand;

            priceTypeSegments.AddSegment("LTP");
            priceTypeSegments.AddSegment("ATP");
            priceTypeSegments.SelectedSegmentChanged += (senderObj, segmentIndex) =>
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
            priceTypeSegments.SelectedSegment = 0;
            viewModel.PriceType = "LTP";
            priceTypeSegments.HorizontalOptions = LayoutOptions.FillAndExpand;

            SetEntryAction();

            Utility.ShowGuideLines(Keys.OrderGuideLines);
        }

        private void prepareView()
        {
            retentionButtonView.DropDownButtonClicked = this;
            retentionButtonView.BindingContext = viewModel;
            retentionButton = retentionButtonView.dropButton;
            // Label keys share the "DROPDOWN_" prefix. It is removed so that a missing translation
            // still shows the bare code.
            retentionButton.Text = L10n.Localize("DROPDOWN_DAY").Replace("DROPDOWN_", "");
            retentionIcon = retentionButtonView.iconButton;
            retentionButton.SetBinding(View.IsEnabledProperty, "IsRetentionChangeEnabled");
            retentionIcon.SetBinding(View.IsEnabledProperty, "IsRetentionChangeEnabled");

            orderTypeButtonView.DropDownButtonClicked = this;
            orderTypeButton = orderTypeButtonView.dropButton;
            orderTypeButton.Text = L10n.Localize("DROPDOWN_L").Replace("DROPDOWN_", "");
            orderTypeIcon = orderTypeButtonView.iconButton;
            orderTypeButton.SetBinding(View.IsEnabledProperty, "IsOrderChangeEnabled");
            orderTypeIcon.SetBinding(View.IsEnabledProperty, "IsOrderChangeEnabled");

            productButtonView.DropDownButtonClicked = this;
            productButton = productButtonView.dropButton;
            productButton.Text = L10n.Localize("DROPDOWN_NRML").Replace("DROPDOWN_", "");
            productIcon = productButtonView.iconButton;
            productButton.SetBinding(View.IsEnabledProperty, "IsProdcutChangeEnabled");
            productIcon.SetBinding(View.IsEnabledProperty, "IsProdcutChangeEnabled");
        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (dropDownButtonView == retentionButtonView)
            {
                // Lists stay null until their load succeeds. Tapping before that offers a retry
                // instead of an empty dropdown.
                if (updatedRetentionList != null)
                {
                    dropDownView.showDropDown(retentionButtonView, updatedRetentionList, scrollView, null, 1, 4);
                    activeDropDownBtn = retentionButton;
                }
                else
                {
                    showRetryCancel();
                }
            }
            else if (dropDownButtonView == orderTypeButtonView)
            {
                if (ordersList != null)
                {
                    dropDownView.showDropDown(orderTypeButtonView, ordersList, scrollView, null, 1, 4);
                    activeDropDownBtn = orderTypeButton;
                }
                else
                {
                    showRetryCancel();
                }
            }
            else if (dropDownButtonView == productButtonView)
            {
                if (productsList != null)
                {
                    dropDownView.showDropDown(productButtonView, productsList, scrollView, null, 1, 4);
                    activeDropDownBtn = productButton;
                }
                else
                {
                    showRetryCancel();
                }
            }
        }

        public void setBaiKaiData(ScripModel sm, String transactionType, string quantity, string price)
        {
            setTransactionType(transactionType);
            viewModel.Price = price;
            // quantity must be an integer string; int.Parse throws on empty or decimal input.
            selectedQuantity = int.Parse(quantity);
            setScript(sm);
        }
        /// <summary>
        /// Square-off limits the quantity to availableQty and locks the product. It also hides SL
        /// and SL-M order types and restricts retention to DAY.
        /// </summary>
        public void setSquareOffData(ScripModel sm, String transactionType,int availableQty, string productCode, string orderType, bool isTransactionTypeDisabled, string posSquareFlg = "N")
        {
            setTransactionType(transactionType);
            viewModel.IsMaxQuantityCheck = true;
            viewModel.IsSquareOff = true;
            viewModel.AllowedMaxQuantity = availableQty;
            selectedPCode = productCode;
            viewModel.IsProdcutChangeEnabled = false;
            selectedOrderType = orderType;
            viewModel.IsTransactionChangeDisabled = isTransactionTypeDisabled;
            viewModel.IsTransactionChangeEnabled = !isTransactionTypeDisabled;
            viewModel.PosSquareFlg = posSquareFlg;
            selectedQuantity = availableQty;
            setScript(sm);
        }

        public void setOrderModel(OrderModel om)
        {
            // Builds the scrip from the feeder cache, then overrides identity and precision fields
            // with the order's values, so the quote request targets the order's instrument.
            ScripModel sm = RestClient.Instance.OmneFeeder.GetScripModels(om.Token, om.Exseg, true);
            sm.ExchangeName = om.Exchange;
            sm.Token = om.Token;

            selectedPCode = om.ProductCode;
            selectedOrderType = om.OrderType;
            previousOrderType = om.OrderType;
            selectedRetentionType = om.Validity;
            viewModel.OrderValidityDate = om.OrderValidityDate;
            sm.ExchangeSegment = om.Exseg;
            sm.DecimalPrecision = om.Decprec;
            sm.ExpiryDate = om.ExpSsbDate;
            viewModel.ScripModel = sm;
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

            // A modify starts from the pending quantity, not the original order quantity. Missing
            // values become 0.
            selectedQuantity = om.PendingQty.GetValueOrDefault();
            selectedDiscQuantity = om.DiscQty.GetValueOrDefault();

            viewModel.TriggerPrice = om.TriggerPrice.ToString();
            viewModel.MarketProtectionPer = om.MarketProtectionPercentage;
            viewModel.ordergenerationtype = om.ordergenerationtype;

            viewModel.Remark = om.UserRemark;

            setScript(sm);
         }

        public void setTransactionType(String type, bool isVisible = true)
        {
            transactionType = type;
            // Any value other than Keys.BUY_K gets sell styling. isVisible only hides the buy/sell
            // switch and never shows it again.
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

            if (!isVisible)
            {
                segementControls.IsVisible = false;
            }
        }

        public void setScript(ScripModel sm)
        {
            scriptModel = sm;
            viewModel.ScripModel = sm;
            LoadScripData();
        }

        private void LoadScripData()
        {
            IncreaseReqCount();
            stockDataServices.ShowQuotes(scriptModel, false, ShowQuotesResponse);
        }

        private void LoadLotWeight()
        {
            IncreaseReqCount();
            userService.GetLotWeight(GetLotWeightResponse);
        }

        /// <summary>
        /// Requests go out in three stages: the quote first, then retention types and lot weight in
        /// parallel once it succeeds. Each stage bumps RequestCount here and lowers it in its
        /// callback.
        /// </summary>
        private void LoadRetentionTypes()
        {
            IncreaseReqCount();
            orderService.LoadRetentionType(viewModel.Exchange, LoadRetentionTypeResponse);
        }

        private void ShowQuotesResponse(ScripModel sm, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The success branch lowers the count before loadData, so RequestCount can be zero
                // while retention and lot loading are still to start. They are issued right after.
                if (responseCode == 1)
                {
                    isScripLoaded = true;
                    DecreaseReqCount();
                    // COMDTY instruments on MCX or NCDEX close the widget through an alert, and no
                    // product, retention or lot data is loaded for them.
                    if (sm.InstrumentName == "COMDTY")
                    {
                        if (sm.ExchangeName == "MCX" || sm.ExchangeName == "NCDEX")
                        {
                            ShowCloseAlert(L10n.Localize("NOT_ALLOWED_TO_PLACE_ORDER"));
                            return;
                        }
                    }
                    // loadData returns false when no products exist for the exchange. A close
                    // alert is already showing then, so the later requests are skipped.
                    bool isSuccess = loadData();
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
        /// Runs after both second-stage callbacks. It prompts only once RequestCount is back to
        /// zero, so a retry is offered at most once per batch, whichever response arrives last.
        /// </summary>
        private void DataLoadCheck()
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
        /// Retry picks up from the first stage still missing. A failed quote reloads only the
        /// quote, because its success path then starts the retention and lot requests itself.
        /// </summary>
        private void showRetryCancel()
        {
            CustomAlert alert = new CustomAlert();
            alert.ShowAlert(
                L10n.Localize("UNABLE_TO_FETCH_SCRIP_DATA"),
             delegate (CustomAlertButtonType obj)
             {
                 if (obj.ToString().Equals("PositiveButton"))
                 {
                     if (!isScripLoaded)
                     {
                         LoadScripData();
                     }
                     else if (!isRetentionsLoaded && !isLotsLoaded)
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
                 else
                 {
                     CloseWidget();
                 }
             }, L10n.Localize("WARNING"), L10n.Localize("TRY_AGAIN"), L10n.Localize("CANCEL_BUTTON"));
        }

        private void ShowCloseAlert(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomAlert alert = new CustomAlert();
                alert.ShowAlert(
                 message,
                 delegate (CustomAlertButtonType obj)
                 {
                     MainPage.ProTradeNavigation.CloseAllWidgetPopup();
                 }, L10n.Localize("Alert"), L10n.Localize("Ok"));
            });
        }

        private bool loadData()
        {
            viewModel.ScripModel = scriptModel;
            viewModel.AmoFlag = false;
            viewModel.IsPriceVisible = true;
            viewModel.IsMarketProtectionVisible = false;
            viewModel.IsDiscQuantityVisible = false;
            viewModel.IsTriggerPriceVisible = false;
            viewModel.Symbol = scriptModel.TradingSymbol;
            viewModel.Exchange = scriptModel.ExchangeName;
            viewModel.ExgSegment = scriptModel.ExchangeSegment;
            viewModel.TokenNo = scriptModel.Token;
            viewModel.ExpiryDate = scriptModel.ExpiryDate;
            viewModel.LotSize = scriptModel.BodLotQuantity.GetValueOrDefault();
            scripLayout.SetupCell(scriptModel);
            scripLayout.SetSeparatorVisiblity(false);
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

            // Anything other than "Y", including null, becomes "N", so later checks only see the
            // two values.
            if (viewModel.PosSquareFlg == null || !viewModel.PosSquareFlg.Equals("Y"))
            {
                viewModel.PosSquareFlg = "N";
            }

            viewModel.BrokerClient = 1;

            // Selecting the segment first may also raise SelectedSegmentChanged, which calls OnBuy
            // or OnSell. The explicit call after it supplies loadData's return value.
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

        private void GetLotWeightResponse(JObject data, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    isLotsLoaded = true;
                    viewModel.IsItLot = userService.IsInLot(scriptModel.ExchangeName);
                    // Edit and square-off keep the known quantity. Disclosed quantity is kept only
                    // when editing, and square-off resets it to 0.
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
                        // A new order defaults to one unit of entry. That is "1" when the exchange
                        // trades in lots. Otherwise it is LotSize in shares, for example a lot
                        // size of 50 gives "50". A missing BodLotQuantity gives 0.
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

        private void LoadRetentionTypeResponse(JArray retArray, int responseCode, string message)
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

        private void IncreaseReqCount()
        {
            viewModel.RequestCount++;
            CustomActivityIndicatorManager.Show();
        }

        /// <summary>
        /// Each decrement also hides the activity indicator once. This depends on every
        /// IncreaseReqCount call getting exactly one matching callback.
        /// </summary>
        private void DecreaseReqCount()
        {
            viewModel.RequestCount--;
            CustomActivityIndicatorManager.Hide();
        }

        /// <summary>
        /// Builds the retention choices for the current product. A square-off, a CO product, or BO
        /// on MCX gets only "DAY". It is added once and the loop breaks, so even an empty server
        /// list gives no "DAY" entry.
        /// </summary>
        private void updateRetentionType()
        {
            var array = new List<string>();
            foreach (var currentObject in retentionList)
            {
                // The product-based conditions do not change per item. They sit inside the loop
                // only so the first pass can decide the whole list.
                if (viewModel.IsMaxQuantityCheck || viewModel.ProductType.Equals("CO") || (viewModel.ProductType.Equals("BO") && viewModel.Exchange.Equals("MCX")))
                {
                    array.Add("DAY");
                    break;
                }
                else if (viewModel.ProductType.Equals("BO"))
                {
                    if (!currentObject.Equals("GTD")
                        && !currentObject.Equals("GTDys")
                        && !currentObject.Equals("GTT")
                        && !currentObject.Equals("GTC")
                        && !currentObject.Equals("EOS")
                        && !currentObject.Equals("COL"))
                    {
                        array.Add(currentObject);
                    }
                }
                else
                {
                    array.Add(currentObject);
                }
            }

            updatedRetentionList = array.ToArray();

            // In edit mode the order's own validity is kept even if the filtered list lacks it.
            // Otherwise the first filtered entry is used, which throws if the list is empty.
            if (!selectedRetentionType.Equals("") && viewModel.IsEditMode)
            {
                // OrderValidityDate can be null, "NA" or empty for GTD. A date is parsed only when
                // an actual value is present. The formatted string must be in MM/dd/yyyy or
                // ParseExact throws.
                if (selectedRetentionType.Equals("GTD") && viewModel.OrderValidityDate != null && !viewModel.OrderValidityDate.Equals("NA") && !viewModel.OrderValidityDate.Equals(""))
                {
                    var datestr = Utility.FormatDateTime(viewModel.OrderValidityDate, Utility.DateType.ORDERDATE);
                    DateTime parsedDate = DateTime.ParseExact(datestr, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    viewModel.ValidityDate = parsedDate;
                }
                viewModel.Retention = selectedRetentionType;
            }
            else 
            {
                viewModel.Retention = updatedRetentionList[0];
            }
            retentionButton.Text = viewModel.Retention;
            // Order types depend on both product and retention, so they are reloaded each time
            // retention is recomputed.
            LoadOrderTypes();
        }

        /// <summary>
        /// Product is chosen in priority order: the product passed in for edit or square-off, then
        /// the user's saved default for the exchange's segment if that product is offered, then
        /// DELIVERY, then the first product in the list.
        /// </summary>
        private bool LoadProductTypes()
        {
            var array = Utility.GetAllProductForExchange(scriptModel.ExchangeName);
            string exch = Utility.GetSegmentForExchange(scriptModel.ExchangeName);
            productsList = array.ToArray();
            if (productsList.Count() < 1)
            {
                ShowCloseAlert(L10n.Localize("UNABLE_TO_FETCH_PRODUCT_TYPES"));
                return false;
            }

            if ((viewModel.IsEditMode || viewModel.IsMaxQuantityCheck) && !selectedPCode.Equals(""))
            {
                viewModel.ProductType = selectedPCode;
            }
            else if (exch == "EQUITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.EquityProductType, null)))
            {
                viewModel.ProductType = prefs.GetInstance().GetData(Keys.EquityProductType, null);
            }
            else if (exch == "CURRENCY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CurrencyProductType, null)))
            {
                viewModel.ProductType = prefs.GetInstance().GetData(Keys.CurrencyProductType, null);
            }
            else if (exch == "DERIVATIVE" && productsList.Contains(prefs.GetInstance().GetData(Keys.DerivativeProductType, null)))
            {
                viewModel.ProductType = prefs.GetInstance().GetData(Keys.DerivativeProductType, null);
            }
            else if (exch == "COMMODITY" && productsList.Contains(prefs.GetInstance().GetData(Keys.CommodityProductType, null)))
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
            productButton.Text = L10n.Localize("DROPDOWN_" + viewModel.ProductType).Replace("DROPDOWN_", "");
            if(viewModel.ProductType.Equals("CO"))
            {
                updateCORange();
            }
            // On the first load retentionList is still null, because retention types are requested
            // only after this returns. Later product changes, such as switching buy and sell, redo
            // the retention and order-type chain here.
            if (retentionList != null)
            {
                updateRetentionType();
            }
            return true;
        }

        /// <summary>
        /// Order types come from product, retention and instrument. An empty result closes the
        /// widget instead of leaving the dropdown empty.
        /// </summary>
        private void LoadOrderTypes()
        {
            var array = orderService.GetOrderTypeForProduct(viewModel.ProductType, viewModel.Retention, scriptModel);

            if (array.Count < 1)
            {
                ShowCloseAlert(L10n.Localize("UNABLE_TO_FETCH_ORDER_TYPES"));
                return;
            }

            var arr = new List<string>();
            foreach (var item in array)
            {
                arr.Add(item.ToString());
            }

            ordersList = arr.ToArray();
            Log.print("LoadOrderTypes - Output " + array);
            // When modifying an L or MKT order on MCXSX, MCX, BSE, BFO or BCD, the SL and SL-M
            // types are removed. A square-off always has them removed.
            if (viewModel.IsEditMode)
            {
                if (
                   (viewModel.Exchange.Equals("MCXSX") || viewModel.Exchange.Equals("MCX") || viewModel.Exchange.Equals("BSE") || viewModel.Exchange.Equals("BFO") || viewModel.Exchange.Equals("BCD"))
                   && (previousOrderType.Equals("L") || previousOrderType.Equals("MKT")))
                {
                    var array1 = new List<string>();
                    foreach (var item in array)
                    {
                        if (!item.ToString().Equals("SL") && !item.ToString().Equals("SL-M"))
                        {
                            array1.Add(item.ToString());
                        }
                    }
                    ordersList = array1.ToArray();
                }
            }
            else if (viewModel.IsMaxQuantityCheck)
            {
                var array1 = new List<string>();
                foreach (var item in array)
                {
                    if (!item.ToString().Equals("SL") && !item.ToString().Equals("SL-M"))
                    {
                        array1.Add(item.ToString());
                    }
                }
                ordersList = array1.ToArray();
            }
            // The passed-in order type is used once and then cleared. Later reloads, such as after
            // a retention change, fall back to the saved default or the first entry.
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
                viewModel.OrderType = ordersList[0];
            }

            orderTypeButton.Text = viewModel.OrderTypeValue;
        }

        private bool OnSell()
        {
            viewModel.TransactionType = "S";
            return LoadProductTypes();
        }

        private bool OnBuy()
        {
            viewModel.TransactionType = "B";
            return LoadProductTypes();
        }

        private void CancelClicked(object sender, EventArgs e)
        {
            CloseWidget();
        }
        private void ConfirmOrderClicked(object sender, EventArgs e)
        {
            IsCalledFromBrokerage = false;
            ConfirmOrder();
        }
        private void BrokerageClicked(object sender, EventArgs e)
        {
            IsCalledFromBrokerage = true;
            ConfirmOrder();
        }

        private void ConfirmOrder(bool IsCalledFromBrokerage = false)
        {
            // Also true for a CO order being edited, but only while its status is trigger pending
            // in either letter case.
            var IsCOAvailableforSquareoff = viewModel.ProductType.Equals("CO") && ! viewModel.IsEditMode || viewModel.ProductType.Equals("CO") && viewModel.IsEditMode && (viewModel.OrderStatus.Equals("trigger pending") || viewModel.OrderStatus.Equals("TRIGGER PENDING"));
            // Server responses write their errors into validationMessage and
            // circuitPriceValidationMessage, so both are reset to "success" here. Without this, an
            // error from an earlier attempt would block this one.
            if (!validationMessage.Equals("success"))
            {
                validationMessage = "success";
            }
            if (!circuitPriceValidationMessage.Equals("success"))
            {
                circuitPriceValidationMessage = "success";
            }
            double doubleDummy;
            int intDummy;
            int boardLotQuantity = scriptModel.BodLotQuantity.GetValueOrDefault();
            // A board lot of 0 (missing scrip data) becomes 1, so the quantity modulo checks below
            // never divide by zero. Every quantity is then a valid multiple.
            if (boardLotQuantity == 0)
            {
                boardLotQuantity = 1;
            }
            double tickSize = scriptModel.TickSize.GetValueOrDefault();
            int multiplier = scriptModel.Multiplier.GetValueOrDefault();
            int decimalPrecision = scriptModel.DecimalPrecision.GetValueOrDefault();

            double tickSizeToShow = Utility.TickSizeToDisplay(tickSize, multiplier, decimalPrecision);

            // Adds a "0" after a trailing decimal point, so "12." becomes "12.0" before it is
            // checked, shown or sent.
            viewModel.Price = viewModel.Price.EndsWith(".") ? viewModel.Price + "0" : viewModel.Price;
            viewModel.TriggerPrice = viewModel.TriggerPrice.EndsWith(".") ? viewModel.TriggerPrice + "0" : viewModel.TriggerPrice;
            viewModel.MarketProtectionPer = viewModel.MarketProtectionPer.EndsWith(".") ? viewModel.MarketProtectionPer + "0" : viewModel.MarketProtectionPer;

            // Stop-loss and target values exist only for BO orders, so only these are completed
            // here.
            if (viewModel.ProductType.Equals("BO"))
            {
                viewModel.SLvalue = viewModel.SLvalue.EndsWith(".") ? viewModel.SLvalue + "0" : viewModel.SLvalue;
                viewModel.SquareOffValue = viewModel.SquareOffValue.EndsWith(".") ? viewModel.SquareOffValue + "0" : viewModel.SquareOffValue;
            }

            // Limit and stop-loss-limit orders carry no market protection. Setting it to "0" keeps
            // the SLM server check below from running for them.
            if (viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL"))
            {
                viewModel.MarketProtectionPer = "0";
            }

            /* price validation */
            if (viewModel.IsPriceCheck)
            {
                if (viewModel.Price == null || viewModel.Price.Equals("") || !double.TryParse(viewModel.Price, out doubleDummy))
                {
                    Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
                    return;
                }
            }

            if (viewModel.IsPriceCheck && Convert.ToDouble(viewModel.Price) <= 0)
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE", "Please enter valid price."));
                return;
            }

            /* secondray check of price tick size */
            if (viewModel.IsPriceCheck && Convert.ToDouble(viewModel.Price) > 0)
            {
                 // PriceValidation receives the same tick size, multiplier and precision used to
                 // build tickSizeToShow, so the toast shows the step that the check uses.
                 var priceValidationStatus = Utility.PriceValidation(Convert.ToDouble(viewModel.Price),tickSize,multiplier,decimalPrecision);
                 if(!priceValidationStatus)
                 {
                    Utility.MakeToast(L10n.Localize("PRICE_TICK_SIZE", "Price should be multiple of") + " " + tickSizeToShow.ToString() );
                    return;
                 }
            }

            
            /* trigger Price validation */
            if (viewModel.IsTriggerPriceCheck)
            {
                if (viewModel.TriggerPrice == null || viewModel.TriggerPrice.Equals("") || !double.TryParse(viewModel.TriggerPrice, out doubleDummy))
                {
                    Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_TIGGER_PRICE", "Please enter valid tigger price."));
                    return;
                }
            }

            if (viewModel.IsTriggerPriceCheck && Convert.ToDouble(viewModel.TriggerPrice) <= 0)
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_TIGGER_PRICE", "Please enter valid tigger price."));
                return;
            }

            /* secondray check of trigger price tick size */
            if (viewModel.IsTriggerPriceCheck && Convert.ToDouble(viewModel.TriggerPrice) > 0)
            {
                 var priceValidationStatus = Utility.PriceValidation(Convert.ToDouble(viewModel.TriggerPrice),tickSize,multiplier,decimalPrecision);
                 if(!priceValidationStatus)
                 {
                    Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_TICK_SIZE", "Trigger Price should be multiple of") + " " + tickSizeToShow.ToString() );
                    return;
                 }
            }
            // The range bounds are read from the label text set up in updateCORange, so they
            // follow the scrip's bound values.
            if (IsCOAvailableforSquareoff)
            {
                if (Convert.ToDouble(viewModel.TriggerPrice) < Convert.ToDouble(rangeStart.Text) || Convert.ToDouble(viewModel.TriggerPrice) > Convert.ToDouble(rangeEnd.Text))
                {
                    Utility.MakeToast(L10n.Localize("TRIGGER_PRICE_SHOULD", "Trigger price should be in trigger range."));
                    return;
                }
            }

            if (viewModel.ProductType.Equals("CO") && viewModel.OrderType.Equals("L") 
                || viewModel.OrderType.Equals("SL"))
            {
                if (viewModel.TransactionType.Equals("B") 
                    && Convert.ToDouble(viewModel.TriggerPrice) > Convert.ToDouble(viewModel.Price))
                {
                    Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_LT_PRICE", "Trigger price should be less than buy price."));
                    return;
                }
            }

            if (viewModel.ProductType.Equals("CO") && viewModel.OrderType.Equals("L") 
                || viewModel.OrderType.Equals("SL"))
            {
                if (viewModel.TransactionType.Equals("S") 
                    && Convert.ToDouble(viewModel.TriggerPrice) < Convert.ToDouble(viewModel.Price))
                {
                    Utility.MakeToast(L10n.Localize("TIRGGER_PRICE_GT_PRICE", "Trigger price should be greater than sell price"));
                    return;
                }
            }

            // Stop-loss and target inputs are checked only when placing a new BO order. In edit
            // mode they pass through unchecked.
            if(!viewModel.IsEditMode &&  viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute"))
            {
                if (viewModel.SLvalue == null || viewModel.SLvalue.Equals("") || !double.TryParse(viewModel.SLvalue, out doubleDummy))
                {
                    Utility.MakeToast(L10n.Localize("VALID_SL_PRICE", "Please enter valid stop loss price."));
                    return;
                }
            }

            // In Ticks mode the stop loss must be a whole number, so int parsing is used here
            // instead of double.
            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Ticks"))
            {
                if(viewModel.SLvalue == null || viewModel.SLvalue.Equals("") || !int.TryParse(viewModel.SLvalue,out intDummy))
                {
                    Utility.MakeToast(L10n.Localize("VALID_SL_TICKS", "Please enter valid stop loss ticks."));
                    return;
                }
            }

            // Runs after the int parse check above, so Convert.ToInt32 receives a valid integer.
            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Ticks")
            && Convert.ToInt32(viewModel.SLvalue) <= 0) {
                Utility.MakeToast(L10n.Localize("VALID_SL_TICKS", "Please enter valid stop loss ticks."));
                return;
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute")
            && Convert.ToDouble(viewModel.SLvalue) <= 0) {
                Utility.MakeToast(L10n.Localize("VALID_SL_PRICE", "Please enter valid stop loss price."));
                return;
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.SLType.Equals("Absolute")
            && Convert.ToDouble(viewModel.SLvalue) > 0) 
            {
                 var stoplossPriceValidationStatus = Utility.PriceValidation(Convert.ToDouble(viewModel.SLvalue),tickSize,multiplier,decimalPrecision);
                 if(!stoplossPriceValidationStatus)
                 {
                    Utility.MakeToast(L10n.Localize("SL_MULTIPLE_TICKS", "Stop loss Price should be multiple of ")  + " " + tickSizeToShow.ToString() );
                    return;
                 }
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute"))
            {
                if (viewModel.SquareOffValue == null || viewModel.SquareOffValue.Equals("") || !double.TryParse(viewModel.SquareOffValue, out doubleDummy))
                {
                    Utility.MakeToast(L10n.Localize("VALID_TARGET_PRICE", "Please enter valid target price."));
                    return;
                }
            }

            // In Ticks mode the target must be a whole number of ticks.
            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Ticks"))
            {
                if(viewModel.SquareOffValue == null || viewModel.SquareOffValue.Equals("") || !int.TryParse(viewModel.SquareOffValue,out intDummy))
                {
                    Utility.MakeToast(L10n.Localize("VALID_TARGET_TICKS", "Please enter valid target ticks."));
                    return;
                }
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Ticks")
            && Convert.ToInt32(viewModel.SquareOffValue)  <= 0) {
                Utility.MakeToast(L10n.Localize("VALID_TARGET_TICKS", "Please enter valid target ticks."));
                return;
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute")
            && Convert.ToDouble(viewModel.SquareOffValue) <= 0) {
                Utility.MakeToast(L10n.Localize("VALID_TARGET_PRICE", "Please enter valid target price."));
                return;
            }

            if(!viewModel.IsEditMode && viewModel.ProductType.Equals("BO") && viewModel.TargetType.Equals("Absolute")
            && Convert.ToDouble(viewModel.SquareOffValue) > 0) 
            {
                 var targetPriceValidationStatus = Utility.PriceValidation(Convert.ToDouble(viewModel.SquareOffValue),tickSize,multiplier,decimalPrecision);
                 if(!targetPriceValidationStatus)
                 {
                    Utility.MakeToast(L10n.Localize("TARGET_MULTIPLE_TICKS", "Target Price should be multiple of ")  + " " + tickSizeToShow.ToString() );
                    return;
                 }
            }


            /*quantity validation*/
            if (viewModel.Quantity == null || viewModel.Quantity.Equals("") 
            || !int.TryParse(viewModel.Quantity, out intDummy) || Convert.ToInt32(viewModel.Quantity) < 1) {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY", ""));
                return;
            }

            // Lot-based entry skips the board lot rule. For example, with a board lot of 50, a
            // quantity of 120 is rejected and 150 is accepted.
            if(!viewModel.IsItLot && Convert.ToInt32(viewModel.Quantity) % boardLotQuantity != 0) {
                Utility.MakeToast(L10n.Localize("VALID_BOARD_LOT_QUANTITY", "Quantitiy should be multiple of") + " " + boardLotQuantity.ToString() );
                return;
            }

            if (viewModel.IsDiscQuantityVisible) {
                if (viewModel.DiscQuantity == null || viewModel.DiscQuantity.Equals("") || !int.TryParse(viewModel.DiscQuantity, out intDummy)) {
                    Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_DISC_QUANTITY", ""));
                    return;
                }
            }

            if (!viewModel.IsItLot && Convert.ToInt32(viewModel.DiscQuantity) % boardLotQuantity != 0) {
                Utility.MakeToast(L10n.Localize("VALID_BOARD_LOT_DISC_QUANTITY", "Disclosed Quantitiy should be multiple of") + " " + boardLotQuantity.ToString() );
                return;
            }

            // AllowedMaxQuantity applies only when IsMaxQuantityCheck is set.
            if (viewModel.IsMaxQuantityCheck && Convert.ToInt32(viewModel.Quantity) > viewModel.AllowedMaxQuantity) {
                Utility.MakeToast(L10n.Localize("MAXIMUM_AVILABLE_QUENTITY_IS", "") + " " + viewModel.AllowedMaxQuantity.ToString());
                return;
            }

            // ProcessDiscQuantityCheck returns "success" or the message to show, and it is called
            // again to get that message.
            if(! viewModel.ProcessDiscQuantityCheck().Equals("success")) {
                Utility.MakeToast(viewModel.ProcessDiscQuantityCheck());
                return;
            }

            if (viewModel.IsMarketProtectionEnabled) {
                if (viewModel.MarketProtectionPer == null || viewModel.MarketProtectionPer.Equals("") || !double.TryParse(viewModel.MarketProtectionPer, out doubleDummy)) {
                    Utility.MakeToast(L10n.Localize("ENTER_VALID_MARKET_PROTECTION", ""));
                    return;
                }
            }

            if (viewModel.IsMarketProtectionEnabled) {
                // Market protection is a percentage and must lie from 0 to 100, both ends
                // included.
                if (Convert.ToDouble(viewModel.MarketProtectionPer) > 100 || Convert.ToDouble(viewModel.MarketProtectionPer) < 0) {
                    Utility.MakeToast(L10n.Localize("MARKET_PROTECTION", ""));
                    return;
                }
            }

            // Server checks run only when one of these flags applies; otherwise the page goes
            // straight to ValidatePage. The SLM check needs a numeric market protection above 0,
            // and the same condition is repeated below.
            if (viewModel.IsCircuitCheck || viewModel.IsGTDCheck 
            || (viewModel.IsSLMCheck && double.TryParse(viewModel.MarketProtectionPer, out doubleDummy) 
            && double.Parse(viewModel.MarketProtectionPer) > 0))
            {
                if(viewModel.IsCircuitCheck) {
                    CheckCrktPriceRange();
                }

                if(viewModel.IsGTDCheck ) {
                    ValidateGTD();
                }

                // Each server check runs on its own flag, so one, two or all three calls can be
                // outstanding at once.
                if (viewModel.IsSLMCheck && double.TryParse(viewModel.MarketProtectionPer, out doubleDummy) && double.Parse(viewModel.MarketProtectionPer) > 0)
                {
                    ValidateSLMPrice();
                }
            } else {
                ValidatePage();
            }
        }

        public void ValidatePage()
        {
            if (validationMessage.Equals("success"))
            {
                if (circuitPriceValidationMessage.Equals("success"))
                {
                    // Uses the field set by the button handlers to choose between the confirmation
                    // page and the brokerage view.
                    if (!IsCalledFromBrokerage)
                    {
                        this.IsCalledFromBrokerage = false;
                        OpenConfirmationPage();
                    }
                    else
                    {
                        GetBrokerageInfo();
                    }
                }
                else
                {
                    // A failed circuit check is only a warning. Choosing Continue opens the
                    // confirmation page, while any other choice leaves the order on this screen.
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(circuitPriceValidationMessage, obj =>
                    {
                        if (obj.ToString().Equals("PositiveButton"))
                        {
                            OpenConfirmationPage();
                        }
                    }, L10n.Localize("WARNING", ""), L10n.Localize("Continue", ""), L10n.Localize("Cancel", ""));
                }
            }
            else {
                Utility.MakeToast(validationMessage);
            }
        }

        private void OpenConfirmationPage()
        {
            // The confirmation page shows stop loss and target only for BO orders, and "NA" for
            // every other product.
            if (viewModel.ProductType.Equals("BO")) {
                viewModel.SquareOffValueStr = viewModel.SquareOffValue;
                viewModel.SLvalueStr = viewModel.SLvalue;
            } else {
                viewModel.SquareOffValueStr = "NA";
                viewModel.SLvalueStr = "NA";
            }

            viewModel.MarketProtectionPerStr = viewModel.MarketProtectionPer;

            // Limit orders show no market protection. A plain limit order, which is not CO, sends
            // trigger price 0.
            if (viewModel.OrderType.Equals("L") || viewModel.OrderType.Equals("SL")) {
                viewModel.MarketProtectionPerStr = "NA";
                if(viewModel.OrderType.Equals("L") && !viewModel.ProductType.Equals("CO")) {
                    viewModel.TriggerPrice = "0";
                }
            } else if (viewModel.OrderType.Equals("MKT") || viewModel.OrderType.Equals("SL-M")) {
                viewModel.Price = "0";
                if(viewModel.MarketProtectionPer.Equals("")) {
                    viewModel.MarketProtectionPerStr = "NA";
                }
            }

            // Dated retentions show the formatted date from DateDays. Any other retention shows
            // its own name, and DateDays becomes "NA".
            if (viewModel.Retention.Equals("GTD") || viewModel.Retention.Equals("GTDys") || viewModel.Retention.Equals("GTT")) {
                viewModel.DisplayValidity = Utility.FormatDateTime(viewModel.DateDays + "", Utility.DateType.GENERALDATE);
            } else {
                viewModel.DisplayValidity = viewModel.Retention;
                viewModel.DateDays = "NA";
            }

            // The lock and the disabled button together let only one confirmation page open, even
            // when several server responses reach ValidatePage close together. The button is
            // enabled again in onAppearing.
            lock (this) 
            {
                if(! ConfirmOrderButton.IsEnabled) {
                    return;
                }
                ConfirmOrderButton.IsEnabled = false;
            }

            ConfirmOrderWidget confirmOrderWidget = new ConfirmOrderWidget(getConfirmPageData());
            this.OpenWidget(confirmOrderWidget, "Confirm Order");
        }

        /// <summary>
        /// Builds a separate model for the confirmation page, so that page does not hold this
        /// screen's view model.
        /// </summary>
        private PlaceOrderModel getConfirmPageData()
        {
            PlaceOrderModel confirmPageData = new PlaceOrderModel();
            confirmPageData.Symbol = viewModel.Symbol;
            confirmPageData.Exchange = viewModel.Exchange;
            confirmPageData.TransactionTypeStr = viewModel.TransactionTypeStr;
            confirmPageData.OrderTypeValue = viewModel.OrderTypeValue;
            confirmPageData.ProductType = viewModel.ProductType;
            confirmPageData.Quantity = viewModel.Quantity;
            confirmPageData.DiscQuantity = viewModel.DiscQuantity;
            confirmPageData.Price = viewModel.Price;
            confirmPageData.TriggerPrice = viewModel.TriggerPrice;
            confirmPageData.SLvalueStr = viewModel.SLvalueStr;
            confirmPageData.SquareOffValueStr = viewModel.SquareOffValueStr;
            confirmPageData.MarketProtectionPerStr = viewModel.MarketProtectionPerStr;
            confirmPageData.DisplayValidity = viewModel.DisplayValidity;
            confirmPageData.Amo = viewModel.Amo;
            confirmPageData.NestOrderNo = viewModel.NestOrderNo;
            confirmPageData.ExchangeOrderNo = viewModel.ExchangeOrderNo;
            confirmPageData.TransactionType = viewModel.TransactionType;
            confirmPageData.IsEditMode = viewModel.IsEditMode;
            confirmPageData.OrderType = viewModel.OrderType;
            confirmPageData.Retention = viewModel.Retention;
            confirmPageData.CompanyName = viewModel.CompanyName;
            confirmPageData.SymbolName = viewModel.SymbolName;
            confirmPageData.OrderStatus = viewModel.OrderStatus;
            confirmPageData.FilledQuantity = viewModel.FilledQuantity;
            confirmPageData.DateDays = viewModel.DateDays;
            confirmPageData.RequestID = viewModel.RequestID;
            confirmPageData.TokenNo = viewModel.TokenNo;            
            confirmPageData.TargetType = viewModel.TargetType;
            confirmPageData.SLType = viewModel.SLType;
            confirmPageData.PriceType = viewModel.PriceType;
            confirmPageData.PosSquareFlg = viewModel.PosSquareFlg;
            confirmPageData.MinQuantity = viewModel.MinQuantity;
            confirmPageData.BrokerClient = viewModel.BrokerClient;
            confirmPageData.ScripModel = viewModel.ScripModel;
            confirmPageData.ordergenerationtype = viewModel.ordergenerationtype;
            confirmPageData.IsSquareOff = viewModel.IsSquareOff;
            confirmPageData.IsItLot = viewModel.IsItLot;
            confirmPageData.LotSize = viewModel.LotSize;

            return confirmPageData;
        }

        /// <summary>
        /// Applies the choice made in the shared drop-down to whichever button opened it.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            dropDownView.hideDropDown();
            string topLblString = dropDownDataModel.topLblString;
            activeDropDownBtn.Text = topLblString;
            if (activeDropDownBtn == productButton)
            {
                viewModel.ProductType = dropDownDataModel.key;
                // CO orders are day orders only, so the retention button is forced to the day
                // label with its "DROPDOWN_" prefix removed.
                if (viewModel.ProductType.Equals("CO")) {
                    retentionButton.Text = L10n.Localize("DROPDOWN_DAY","").Replace("DROPDOWN_","");
                }
                if (viewModel.ProductType.Equals("CO")) {
                    updateCORange();
                }
                if(retentionList != null) {
                    updateRetentionType();
                }
            }
            else if (activeDropDownBtn == retentionButton)
            {
                // Changing the retention reloads the order types, since the allowed order types
                // depend on the retention.
                viewModel.Retention = dropDownDataModel.key;
                LoadOrderTypes();
            }
            else if (activeDropDownBtn == orderTypeButton)
            {
                viewModel.OrderType = dropDownDataModel.key;
            }
        }

        /// <summary>
        /// Binds the CO trigger range labels to the scrip's price fields, formatted to the scrip's
        /// decimal precision.
        /// </summary>
        public void updateCORange() {
            triggerRangeLayout.BindingContext = scriptModel;
            coverPercentage.SetBinding(Label.TextProperty, "CoverPercentageData");
            NumberFormatConverter formatConverter = new NumberFormatConverter(scriptModel.DecimalPrecision);   

            bool IsCOAvailableforSquareoff = false;
            if(viewModel.IsEditMode && viewModel.ProductType.Equals("CO")) {
                if(viewModel.OrderStatus.Equals("trigger pending") || viewModel.OrderStatus.Equals("TRIGGER PENDING")) {
                    IsCOAvailableforSquareoff = true;
                }
            }

            // Sell orders use a range from the buy-side price up to the sell trigger. Buy orders
            // use a range from the buy trigger up to the best sell price. For a CO in trigger
            // pending, COLTP becomes one bound of the range.
            if(viewModel.TransactionType.Equals("S")) {
                rangeStart.SetBinding(Label.TextProperty,new Binding(IsCOAvailableforSquareoff? "TriggerPriceBuy": "BestBuyPrice",BindingMode.Default,formatConverter));
                rangeEnd.SetBinding(Label.TextProperty, new Binding(IsCOAvailableforSquareoff ? "COLTP" : "TriggerPriceSell",BindingMode.Default,formatConverter));
            } else {
                rangeStart.SetBinding(Label.TextProperty,new Binding(IsCOAvailableforSquareoff? "COLTP": "TriggerPriceBuy",BindingMode.Default,formatConverter));
                rangeEnd.SetBinding(Label.TextProperty,new Binding(IsCOAvailableforSquareoff? "TriggerPriceSell": "BestSellPrice",BindingMode.Default,formatConverter));
            }
        }

        public void CheckCrktPriceRange()
        {
            JObject circuitObject = new JObject();
            circuitObject.Add("Exchange", viewModel.Exchange);
            circuitObject.Add("Token", viewModel.TokenNo);
            circuitObject.Add("Price", viewModel.Price);

            IncreaseReqCount();
            orderService.CheckCrktPriceRange(circuitObject, CheckCrktPriceRangeResponse);
        }

        /// <summary>
        /// Responses can arrive off the main thread, and this one changes UI state and messages, so
        /// the work is moved to the main thread.
        /// </summary>
        void CheckCrktPriceRangeResponse(JObject data, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    Log.print(data.ToString());
                }
                else
                {
                    // Only a failed circuit response sets the message, which ValidatePage then
                    // shows as a warning.
                    circuitPriceValidationMessage = message;
                    Log.print(circuitPriceValidationMessage);
                }
                // RequestCount goes up before each server call and down in each response, so it
                // reaches 0 only when every check started by ConfirmOrder has answered.
                // ValidatePage therefore runs once, after the last response.
                if (viewModel.RequestCount == 0)
                {
                    ValidatePage();
                }
            });

        }

        public void ValidateGTD() {
            JObject gtdObject = new JObject();
            gtdObject.Add("Exchange", viewModel.Exchange);
            gtdObject.Add("Expdate", viewModel.ExpiryDate);
            gtdObject.Add("Retention", viewModel.Retention);
            gtdObject.Add("Gtdval", viewModel.ValidateDateDays);

            IncreaseReqCount();
            orderService.ValidateGTD(gtdObject, ValidateGTDResponse);
        }

        void ValidateGTDResponse(JObject data, int responseCode, string message)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    Log.print(data.ToString());
                    // Keeps ValidateDateDays as it was before DateDays is assigned from the
                    // response, and writes it back afterwards.
                    string ValidateDays = viewModel.ValidateDateDays;
                    viewModel.DateDays = data["Date"].ToString();
                    viewModel.ValidateDateDays = ValidateDays;
                }
                else
                {
                    validationMessage = message;
                }

                // As with the circuit check, only the last outstanding response moves on to
                // ValidatePage.
                if (viewModel.RequestCount == 0)
                {
                    ValidatePage();
                }
            });
        }

        public void ValidateSLMPrice() {
            JObject SLMObject = new JObject();
            SLMObject.Add("sExchange", viewModel.Exchange);
            SLMObject.Add("sToken", viewModel.TokenNo);
            SLMObject.Add("sSLPrice", viewModel.TriggerPrice);
            // The transaction type (B or S) is sent under the key sOrderType.
            SLMObject.Add("sOrderType", viewModel.TransactionType);
            SLMObject.Add("sMarketProtection", viewModel.MarketProtectionPer + "");

            IncreaseReqCount();
            orderService.ValidateSLMPrice(SLMObject, ValidateSLMPriceResponse);
        }

        void ValidateSLMPriceResponse(JObject data, int responseCode, string message)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                Log.print("ValidateSLMPriceResponse - Output ");
                if (responseCode == 1)
                {
                    // A "msg" of "Y" means the SLM price was accepted. Any other text becomes the
                    // error shown to the user.
                    string msg = data["msg"].ToString();
                    if (!msg.Equals("Y"))
                    {
                        validationMessage = msg;
                    }
                    Log.print(data.ToString());
                }
                else
                {
                    validationMessage = message;
                }

                // As with the circuit check, only the last outstanding response moves on to
                // ValidatePage.
                if (viewModel.RequestCount == 0)
                {
                    ValidatePage();
                }
            });
        }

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
        /// Runs each time the screen is shown, including when coming back from the confirmation
        /// page.
        /// </summary>
        public override void onAppearing()
        {
            MainPage.MenuItems.NormalPageIcon();
            scripLayout.SetupCell(scriptModel);
            // The context menu is built only on the first appearance.
            if (prepareContextMenu)
            {
                ExpContextMenu.IsVisible = true;
                PrepareContextMenu();
                prepareContextMenu = false;
            }

            ExpContextMenu.MakeMenuItemsClickable();
            
            if (viewModel.ProductType != null && viewModel.ProductType.Equals("CO")) {
                 updateCORange();
            }

            // Enables the button again after OpenConfirmationPage disabled it, and restores its
            // colour binding to the transaction colour.
            if(! ConfirmOrderButton.IsEnabled) {
                ConfirmOrderButton.IsEnabled = true;
                ConfirmOrderButton.RemoveBinding(VisualElement.BackgroundColorProperty);
                ConfirmOrderButton.SetBinding(VisualElement.BackgroundColorProperty, "TransactionColor");
            }
        }

        private void PrepareContextMenu()
        {
            var menuList = new List<MenuOption>{
              new MenuOption {
                  Text = "Chart",
                  Identifier = "Chart",
                  Icon = FontIcon.CHART,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              },
              new MenuOption {
                  Text = "Detail",
                  Identifier = "Detail",
                  Icon = FontIcon.DETAIL,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              },
              new MenuOption {
                  Text = "Depth",
                  Identifier = "Depth",
                  Icon = FontIcon.DEPTH,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              },
              new MenuOption {
                  Text = "Order",
                  Identifier = "Order",
                  Icon = FontIcon.NAV_BOOK_ORDER,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              },
              new MenuOption {
                  Text = "Position",
                  Identifier = "Position",
                  Icon = FontIcon.NAV_POSITION,
                  TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  IconColor = (Color)Application.Current.Resources["Light_Secondary_Text"],
                  FontSize = (double)Application.Current.Resources["PROTRADE_SMALL"]
              }
          };



            // Item width is taken from Content.Width, which is read on the main thread after the
            // layout. For example, a width of 380 gives (380 - 30) / 5 = 70 per item.
            Device.BeginInvokeOnMainThread(() =>
            {
                ExpContextMenu.SetItemSize((int)((Content.Width - 30) / menuList.Count()));
                ExpContextMenu.RenderContextMenu(menuList);
                ExpContextMenu.Listner = this;
            });
        }

        public override void onDisappearing()
        {
            // Clears the bindings while the screen is hidden, so the scrip model does not update
            // views that are not visible.
            triggerRangeLayout.BindingContext = null;
            scripLayout.removeBinding();
        }

        private void SetOfflineData()
        {
            // Interpolated string, so every literal brace is doubled; the parsed result is a
            // single JSON object describing a demo account: exchanges, products, order types and
            // per-segment product lists.
            string response = $"{{" +
                              $"\"MaxMWCount\": \"10\"," +
                              $"\"sAccountId\": \"DUMMY2\"," +
                              $"\"exarr\": [" +
                              $"\"NSE\"," +
                              $"\"BSE\"," +
                              $"\"MCX\"," +
                              $"\"NFO\"," +
                              $"\"CDS\"," +
                              $"\"BCD\"," +
                              $"\"BFO\"" +
                              $"]," +
                              $"\"prarr\": [" +
                              $"\"NRML\"," +
                              $"\"MIS\"," +
                              $"\"CNC\"," +
                              $"\"CO\"" +
                              $"],"
                              +
                              $"\"brkname\": \"PRIDEREN\"," +
                              $"\"ltwtEnable\": \"Y\"," +
                              $"\"Weblink\": [" +
                              $"{{" +
                              $"\"name\": \"NCDEX\"," +
                              $"\"Secure\": \"N\"," +
                              $"\"url\": \"http://www.ncdex.com/\"" +
                              $"}}" +
                              $"]," +
                              $"\"brnchid\": \"NETMAGIC\"," +
                              $"\"dmw\": \"TEST\"," +
                              $"\"stat\": \"Ok\"," +
                              $"\"accountName\": \"dummy2\"," +
                              $"\"orarr\": [" +
                              $"\"L\"," +
                              $"\"MKT\"" +
                              $"]," +
                              $"\"sTransFlg\": \"NO\"," +
                              $"\"email\": \"demo.user@example.com\"," +
                              $"\"exchDeatil\": {{" +
                              $"\"CURRENCY\": [" +
                              $"{{" +
                              $"\"product\": [" +
                              $"\"CO\"," +
                              $"\"MIS\"," +
                              $"\"NRML\"" +
                              $"]," +
                              $"\"exchseg\": \"cde_fo\"," +
                              $"\"exch\": \"CDS\"" +
                              $"}}," +
                              $"{{" +
                              $"\"product\": [" +
                              $"\"CO\"," +
                              $"\"MIS\"," +
                              $"\"NRML\"" +
                              $"]," +
                              $"\"exchseg\": \"bcs_fo\"," +
                              $"\"exch\": \"BCD\"" +
                              $"}}" +
                              $"]," +
                              $"\"EQUITY\": [" +
                              $"{{" +
                              $"\"product\": [" +
                              $"\"CO\"," +
                              $"\"CNC\"," +
                              $"\"MIS\"," +
                              $"\"NRML\"" +
                              $"]," +
                              $"\"exchseg\": \"nse_cm\"," +
                              $"\"exch\": \"NSE\"" +
                              $"}}," +
                              $"{{" +
                              $"\"product\": [" +
                              $"\"CO\"," +
                              $"\"CNC\"," +
                              $"\"MIS\"," +
                              $"\"NRML\"" +
                              $"]," +
                              $"\"exchseg\": \"bse_cm\"," +
                              $"\"exch\": \"BSE\"" +
                              $"}}" +
                              $"]," +
                              $"\"DERIVATIVE\": [" +
                              $"{{" +
                              $"\"product\": [" +
                              $"\"CO\"," +
                              $"\"MIS\"," +
                              $"\"NRML\"" +
                              $"]," +
                              $"\"exchseg\": \"nse_fo\"," +
                              $"\"exch\": \"NFO\"" +
                              $"}}," +
                              $"{{" +
                              $"\"product\": [" +
                              $"\"CO\"," +
                              $"\"MIS\"," +
                              $"\"NRML\"" +
                              $"]," +
                              $"\"exchseg\": \"bse_fo\"," +
                              $"\"exch\": \"BFO\"" +
                              $"}}" +
                              $"]," +
                              $"\"COMMODITY\": [" +
                              $"{{" +
                              $"\"product\": [" +
                              $"\"CO\"," +
                              $"\"MIS\"," +
                              $"\"NRML\"" +
                              $"]," +
                              $"\"exchseg\": \"mcx_fo\"," +
                              $"\"exch\": \"MCX\"" +
                              $"}}" +
                              $"]" +
                              $"}}," +
                              $"\"s_prdt_ali\": \"NRML:NRML||MIS:MIS||CNC:CNC||CO:CO\"," +
                              $"\"pwdSplChar\": \"N\"" +
                              $"}}";

            // Loading the parsed object straight into the shared user parameters means later
            // screens read these demo values exactly as they read a live account's.
            RestClient.Instance.UserParameter.SetUserParameter(JObject.Parse(response));
        }

        #region "bottom menu and popup"
        /// <summary>
        /// The third argument is always true for widgets opened through this helper.
        /// </summary>
        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true);
        }
        /// <summary>
        /// Any pending request count is reset to zero before the widget closes.
        /// </summary>
        private void CloseWidget()
        {
            if (viewModel.RequestCount > 0)
            {
                viewModel.RequestCount = 0;
            }
            MainPage.ProTradeNavigation.CloseWidget();
        }

        /// <summary>
        /// Tablets pick the target by menu position, while phones pick it by item text, so
        /// reordering or renaming the menu affects each idiom differently.
        /// </summary>
        async void IExpandableContextMenu.OnExpandableItemSelected(MenuOption item, int SelectedIndex, ExpandableContextMenu ExpandableContextMenu)
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {

                // The order widget is closed before anything else is opened, so the new page
                // replaces it instead of stacking on top.
                MainPage.ProTradeNavigation.CloseWidget();

                // The first three positions all lead to the stock detail page. Any other position
                // switches the main list to the trade dashboard.
                if (SelectedIndex == 0 || SelectedIndex == 1 || SelectedIndex == 2)
                {
                    StockDetailPage stockDetailPage = new StockDetailPage(this.scriptModel)
                    {
                        Title = scriptModel.TradingSymbol
                    };
                    stockDetailPage.isFromWatchlist = true;
                    MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scriptModel.TradingSymbol);
                }
                else
                {
                    MainPage mainPage = (MainPage)Application.Current.MainPage;
                    mainPage.expandableListView.SelectItem("TradeDashboard");
                }
            }
            else
            {
                if (item.Text == "Detail")
                {
                    this.ShowStockDetail();
                }
                else if (item.Text == "Order")
                {
                    // The orders or positions view is selected first, and then the stack is popped
                    // to home so that the view is shown.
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
                    this.ShowStockDepth();
                }
                else if (item.Text == "Chart")
                {
                    this.ShowStockChart();
                }
            }

        }

        private void ShowStockDetail()
        {
            StockDetailLazyLoadPage stockDetailPage = new StockDetailLazyLoadPage(this.scriptModel, StockPageSelectedTab.Detail)
            {
                Title = ""
            };
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            stockDetailPage.AddAddToWatchlistIcon();
            stockDetailPage.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scriptModel.TradingSymbol);
        }

        private void ShowStockDepth()
        {
            StockDetailLazyLoadPage stockDetailPage = new StockDetailLazyLoadPage(this.scriptModel, StockPageSelectedTab.Depth)
            {
                Title = ""
            };
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            stockDetailPage.AddAddToWatchlistIcon();
            stockDetailPage.AddAlertMenuIcon();
            // Only on tablets is the extra OpenWidget flag set for depth; the detail path leaves
            // it at its default.
            MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scriptModel.TradingSymbol, DeviceInfo.Idiom == DeviceIdiom.Tablet);
        }
        /// <summary>
        /// Rotation is enabled before the modal is pushed so the landscape chart can turn.
        /// ChartBackButton reverses this through tradingViewBackButton.
        /// </summary>
        private async void ShowStockChart()
        {
            StockDetailLazyLoadPage stockDetailPage = new StockDetailLazyLoadPage(this.scriptModel, StockPageSelectedTab.Detail);
            IsChartOpen = true;
            DependencyService.Get<IOrientationHandler>().shouldRotate(true);
            TradingView _tradingView = new TradingView();
            // Registering this widget as the back handler routes the chart's back action to
            // ChartBackButton below.
            _tradingView.tradingViewBackButton = this;
            _tradingView.mode = "landscape";
            _tradingView.SetScriptModel(this.scriptModel);

            WidgetPage _widgetPage = new WidgetPage(_tradingView, true, true);
            await Navigation.PushModalAsync(_widgetPage, false);
        }
        #endregion

        /// <summary>
        /// Every hook is attached only on Android. Each "next" press just drops focus from its own
        /// field and never moves focus to another field.
        /// </summary>
        private void SetEntryAction()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                PriceEntry.NextPressed += delegate (object s, EventArgs e) { PriceEntry.Unfocus(); };
                OrderStopLossEntry.NextPressed += delegate (object s, EventArgs e) { OrderStopLossEntry.Unfocus(); };
                OrdertargetEntry.NextPressed += delegate (object s, EventArgs e) { OrdertargetEntry.Unfocus(); };
                QuantityEntry.NextPressed += delegate (object s, EventArgs e) { QuantityEntry.Unfocus(); };
                DiscQuantityEntry.NextPressed += delegate (object s, EventArgs e) { DiscQuantityEntry.Unfocus(); };
                ValidDaysEntry.NextPressed += delegate (object s, EventArgs e) { ValidDaysEntry.Unfocus(); };
                MarketProtectionEntry.NextPressed += delegate (object s, EventArgs e) { MarketProtectionEntry.Unfocus(); };
                TriggerPriceEntry.NextPressed += delegate (object s, EventArgs e) { TriggerPriceEntry.Unfocus(); };
            }
        }

        /// <summary>
        /// Portrait is forced and rotation turned off before the pop, so the screen underneath
        /// reappears upright.
        /// </summary>
        public async void ChartBackButton()
        {
            IsChartOpen = false;
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
            DependencyService.Get<IOrientationHandler>().shouldRotate(false);
            // The modal is popped only when one is present, so a repeated back action does not pop
            // an empty modal stack.
            if (Navigation.ModalStack.Count > 0)
            {
                await Navigation.PopModalAsync(false);
            }
        }

        private void GetBrokerageInfo()
        {
            // The flag is raised before the token request and lowered first thing in its callback,
            // so it marks only the time spent waiting for the token.
            IsCalledFromBrokerage = true;
            CustomActivityIndicatorManager.Show();
            userService.GetOMSessionToken(ResponseOMSessionToken);
        }

        /// <summary>
        /// This callback may arrive off the UI thread. The flag is cleared at once, but the
        /// indicator, URL launch and toasts must run on the main thread.
        /// </summary>
        private void ResponseOMSessionToken(string token, int code, string message)
        {
            IsCalledFromBrokerage = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide(false);
                // A code of 1 is the only outcome that builds the URL; any other code shows the
                // same "unable to open link" toast as a failed launch.
                if (code == 1)
                {
                    string BrokerageURL = ServerUrl.BrokerageInfoUrl;
                    LoginParameter loginParm = RestClient.Instance.LoginParameter;
                    UserParameter userParameter = RestClient.Instance.UserParameter;
                    string slType = "";
                    string mktType = "";
                    string UID = loginParm.getUserId();
                    string AID = userParameter.getAccountId();
                    // Only stop-loss types carry a trigger price; slType stays empty for every
                    // other order type.
                    if (viewModel.OrderType.Equals("SL") ||
                        viewModel.OrderType.Equals("SL-M"))
                    {
                        slType = viewModel.OrderType;
                    }
                    // "SL-M" is both a stop-loss and a market type, so it fills mktType as well as
                    // slType.
                    if (viewModel.OrderType.Equals("MKT") ||
                            viewModel.OrderType.Equals("SL-M"))
                    {
                        mktType = viewModel.OrderType;
                    }
                    // Placeholders {16} and {17} are appended only when their type is set;
                    // otherwise an empty string is appended, and string.Format ignores the unused
                    // trailing arguments. For example, "SL-M" adds both &tp= and &mp=, "SL" adds
                    // only &tp=, "MKT" adds only &mp=, and "L" adds neither.
                    BrokerageURL = string.Format("{0}" +
                            "sLoginId={1}&sAccountId={2}&token={3}" +
                            "&wtype={4}&pt={5}&price={6}&qty={7}&discqty={8}&ret={9}" +
                            "&type={10}&tkn={11}&prdcode={12}&ltp={13}&src={14}&exch={15}" +
                            (!slType.Equals("") ? "&tp={16}" : slType) +
                            (!mktType.Equals("") ? "&mp={17}" : mktType),
                                BrokerageURL,
                                UID,
                                AID, token,
                                "NR",
                                viewModel.OrderType,
                                viewModel.Price,
                                viewModel.Quantity,
                                viewModel.DiscQuantity,
                                viewModel.Retention,
                                viewModel.TransactionType,
                                viewModel.TokenNo,
                                viewModel.ProductType,
                                viewModel.ScripModel.LastTradePriceString,
                                "PROMOB",
                                Utility.ExchangeToSegment(viewModel.Exchange),
                                !slType.Equals("") ? viewModel.TriggerPrice : slType,
                                !mktType.Equals("") ? viewModel.MarketProtectionPer : mktType
                        );
                    // A false return means the browser could not be launched, and the user is
                    // told.
                    bool opened = Utility.OpenURL(BrokerageURL);
                    if (!opened)
                    {
                        Utility.MakeToast(L10n.Localize("UNABLE_TO_OPEN_LINK", ""));
                    }
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("UNABLE_TO_OPEN_LINK", ""));
                }
            });
        }
    }
}
