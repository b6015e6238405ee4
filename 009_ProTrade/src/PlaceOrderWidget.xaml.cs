/*
 * Drives an order-entry form for buying or selling one scrip, whether as a fresh order, a
 * square-off of a position or an edit of an existing order. One of setBaiKaiData, setSquareOffData
 * or setOrderModel stores the caller's preset values in fields and the view model, then setScript
 * starts a quote request. The quote's response fills the form through loadData and OnBuy/OnSell,
 * which choose the product, and then retention types and lot weight are fetched in parallel. The
 * retention response picks a retention, and that in turn picks the order types, so product,
 * retention and order type are resolved in that order. A request counter in the view model drives
 * the busy indicator, and once it reaches zero any failed load offers a retry that refetches only
 * what is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class PlaceOrderWidget : WidgetView, ItemListener, DropDownButtonClicked, IExpandableContextMenu, ITradingView
    {
        /// <summary>
        /// Preference store read for the saved default product of each market segment and for the
        /// default order type.
        /// </summary>
        IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();

        private string validationMessage = "success";
        private string circuitPriceValidationMessage = "success";

        /// <summary>
        /// Scrip being ordered; set by setScript and read by every loader and response handler.
        /// </summary>
        private ScripModel scriptModel;

        /// <summary>
        /// Shared list popup; activeDropDownBtn remembers which of the three buttons opened it.
        /// </summary>
        private DropDownView dropDownView;
        private Button activeDropDownBtn;
        /// <summary>
        /// Option lists filled by the loaders. They stay null until loaded, and onButtonClicked
        /// offers a retry while they are null. updatedRetentionList is retentionList filtered for
        /// the current product and exchange.
        /// </summary>
        private string[] productsList;
        private string[] ordersList;
        private string[] retentionList;
        private string[] updatedRetentionList;

        private IOrderService orderService;
        private IUserDetailService userService;
        private IStockDataService stockDataServices;

        private PlaceOrderViewModel viewModel;
        /// <summary>
        /// B or S; set by setTransactionType and read by loadData to pick the starting segment.
        /// </summary>
        private string transactionType = "B";

        /// <summary>
        /// Preset values handed in by the entry methods and applied once the matching data arrives:
        /// quantities in GetLotWeightResponse, product in LoadProductTypes, order type in
        /// LoadOrderTypes and retention in updateRetentionType. An empty string means no preset.
        /// </summary>
        private int selectedQuantity;
        private int selectedDiscQuantity;
        private string selectedPCode = "";
        private string selectedOrderType = "";
        private string selectedRetentionType = "";
        /// <summary>
        /// Order type of the order being edited. LoadOrderTypes uses it to drop stop-loss types on
        /// some exchanges, and unlike selectedOrderType it is never cleared.
        /// </summary>
        private string previousOrderType = "";

        /// <summary>
        /// Inner buttons of the three DropDownButtonViews, captured in prepareView so their
        /// captions can be updated after each selection step.
        /// </summary>
        private Button retentionButton;
        private Button orderTypeButton;
        private Button productButton;
        private Button retentionIcon;
        private Button orderTypeIcon;
        private Button productIcon;

        private bool prepareContextMenu = true;

        /// <summary>
        /// Load flags read by DataLoadCheck and the retry dialog, so that only the failed requests
        /// are repeated.
        /// </summary>
        private bool isScripLoaded = false;
        private bool isRetentionsLoaded = false;
        private bool isLotsLoaded = false;

        public bool IsChartOpen = false;
        public bool IsCalledFromBrokerage = false;

        /// <summary>
        /// Creates the view model and services before prepareView binds to them. Each segmented
        /// control writes its choice straight into the view model.
        /// </summary>
        public PlaceOrderWidget()
        {
            InitializeComponent();

            viewModel = new PlaceOrderViewModel();
            viewModel.IsEditMode = false;

            orderService = RestClient.Instance.GetOrderService();
            userService = RestClient.Instance.GetUserDetailService();
            stockDataServices = RestClient.Instance.GetStockDataService();

            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relView, true);
            }
            // The widget itself receives the item picked from the popup list.
            dropDownView.listner = this;

            prepareView();

            BindingContext = viewModel;

            // Segment 0 is BUY and 1 is SELL. Changing it reruns product selection through OnBuy
            // or OnSell, and once retentions are loaded it also reruns retention and order types.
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
            segementControls.SelectedSegment = 0;
            // Each default is also written to the view model directly, so the model holds it
            // whether or not assigning SelectedSegment raises the change event.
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

        /// <summary>
        /// Hooks the three drop-down button views to this widget and sets their starting captions
        /// by stripping the DROPDOWN_ prefix from the localized text. It also binds each button's
        /// and icon's IsEnabled to a view-model flag, so square-off and edit modes can lock them.
        /// </summary>
        private void prepareView()
        {
            retentionButtonView.DropDownButtonClicked = this;
            retentionButtonView.BindingContext = viewModel;
            retentionButton = retentionButtonView.dropButton;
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

        /// <summary>
        /// Opens the list for whichever button was tapped. A null list means its load failed or has
        /// not finished, so the retry dialog is shown instead.
        /// </summary>
        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (dropDownButtonView == retentionButtonView)
            {
                if (updatedRetentionList != null)
                {
                    // Uses the retention list filtered for the product, not the raw list from the
                    // server.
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

        /// <summary>
        /// Prefills side, price and quantity for a fresh order. The quantity text goes through
        /// int.Parse, so it must be a whole number; GetLotWeightResponse later applies it only if
        /// it is greater than zero.
        /// </summary>
        public void setBaiKaiData(ScripModel sm, String transactionType, string quantity, string price)
        {
            setTransactionType(transactionType);
            viewModel.Price = price;
            selectedQuantity = int.Parse(quantity);
            setScript(sm);
        }
        /// <summary>
        /// Sets up a square-off: the quantity is capped at availableQty and preset to it, the
        /// product is fixed to productCode with its button disabled, and the order type is preset.
        /// IsMaxQuantityCheck later limits retention to DAY and removes SL and SL-M from the order
        /// types. Any posSquareFlg other than Y is reset to N in loadData.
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

        /// <summary>
        /// Prepares edit mode from an existing order, copying its identifiers and values into the
        /// view model and the presets. The quantity is the pending quantity, not the original one,
        /// and missing nullable quantities become zero.
        /// </summary>
        public void setOrderModel(OrderModel om)
        {
            ScripModel sm = RestClient.Instance.OmneFeeder.GetScripModels(om.Token, om.Exseg, true);
            // The scrip model from the feeder is overwritten with the order's own exchange, token,
            // segment, precision and expiry.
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

            selectedQuantity = om.PendingQty.GetValueOrDefault();
            selectedDiscQuantity = om.DiscQty.GetValueOrDefault();

            viewModel.TriggerPrice = om.TriggerPrice.ToString();
            viewModel.MarketProtectionPer = om.MarketProtectionPercentage;
            viewModel.ordergenerationtype = om.ordergenerationtype;

            viewModel.Remark = om.UserRemark;

            setScript(sm);
         }

        /// <summary>
        /// Records the side and sets the colour and the review-button caption; any type other than
        /// Keys.BUY_K is treated as sell. Passing isVisible as false hides the buy/sell switch, and
        /// nothing here shows it again.
        /// </summary>
        public void setTransactionType(String type, bool isVisible = true)
        {
            transactionType = type;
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

        /// <summary>
        /// Starts the load chain. Each preset method calls it last, so the presets are in place
        /// before the responses read them.
        /// </summary>
        public void setScript(ScripModel sm)
        {
            scriptModel = sm;
            viewModel.ScripModel = sm;
            LoadScripData();
        }

        private void LoadScripData()
        {
            // Each loader raises the request count before its call, and the matching response
            // lowers it on success and on failure.
            IncreaseReqCount();
            stockDataServices.ShowQuotes(scriptModel, false, ShowQuotesResponse);
        }

        private void LoadLotWeight()
        {
            IncreaseReqCount();
            userService.GetLotWeight(GetLotWeightResponse);
        }

        private void LoadRetentionTypes()
        {
            IncreaseReqCount();
            // Depends on viewModel.Exchange, which loadData sets, so it can only run after the
            // quote response.
            orderService.LoadRetentionType(viewModel.Exchange, LoadRetentionTypeResponse);
        }

        /// <summary>
        /// Runs on the main thread because it updates the UI. The count is lowered before loadData,
        /// so the two follow-up requests take it from 0 to 2, and DataLoadCheck acts only after
        /// both have answered.
        /// </summary>
        private void ShowQuotesResponse(ScripModel sm, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (responseCode == 1)
                {
                    isScripLoaded = true;
                    DecreaseReqCount();
                    // Commodity instruments on MCX or NCDEX are refused; the alert closes all
                    // widget popups, and no further loads start.
                    if (sm.InstrumentName == "COMDTY")
                    {
                        if (sm.ExchangeName == "MCX" || sm.ExchangeName == "NCDEX")
                        {
                            ShowCloseAlert(L10n.Localize("NOT_ALLOWED_TO_PLACE_ORDER"));
                            return;
                        }
                    }
                    // loadData returns false when the exchange has no product types. The close
                    // alert has already been shown, so the retention and lot requests are skipped.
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
                    // With isScripLoaded false, the retry button reloads the quote first.
                    isScripLoaded = false;
                    showRetryCancel();
                    Log.print("LoadScriptResponse - Error : " + message);
                }
            });
        }

        /// <summary>
        /// Waits until every outstanding request has answered, then shows one retry dialog if lots
        /// or retentions failed. With both requests in flight, the first answer leaves the count at
        /// 1 and is ignored here.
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
        /// The positive button retries in dependency order. It reloads the quote if that failed,
        /// since the quote restarts the whole chain; otherwise it reloads only the failed follow-up
        /// requests. Any other button closes the widget.
        /// </summary>
        private void showRetryCancel()
        {
            CustomAlert alert = new CustomAlert();
            alert.ShowAlert(
                L10n.Localize("UNABLE_TO_FETCH_SCRIP_DATA"),
             delegate (CustomAlertButtonType obj)
             {
                 // The button type is matched by the name of its enum value.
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

        /// <summary>
        /// Used when the order cannot go ahead; OK closes every widget popup, not just this one.
        /// </summary>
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

        /// <summary>
        /// Copies the quote fields into the view model and resets the field visibility flags, then
        /// starts the product chain for the current side. Best prices, multiplier and tick size
        /// keep their previous view-model values when the quote has none.
        /// </summary>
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
            // A missing lot quantity becomes 0.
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

            // Only an explicit Y is kept; null or any other value becomes N.
            if (viewModel.PosSquareFlg == null || !viewModel.PosSquareFlg.Equals("Y"))
            {
                viewModel.PosSquareFlg = "N";
            }

            viewModel.BrokerClient = 1;

            // Compared with the literal B; every other value starts on the SELL segment.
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
        /// Sets lot mode for the exchange and fills the quantities. Edit and square-off use the
        /// preset quantity as it is, even zero. A fresh order uses a positive preset, otherwise 1
        /// in lot mode or the lot size in units; for example, a lot size of 50 shows 50. Disclosed
        /// quantity is the order's own when editing and 0 otherwise.
        /// </summary>
        private void GetLotWeightResponse(JObject data, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    isLotsLoaded = true;
                    // IsItLot depends on the lot-weight data just fetched, so it is set only on
                    // success.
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
        /// Stores the server's retention list, then derives the filtered list, the chosen retention
        /// and the order types from it.
        /// </summary>
        private void LoadRetentionTypeResponse(JArray retArray, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    isRetentionsLoaded = true;
                    // Each element of the JSON array is converted to a string for the raw
                    // retention list.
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
        /// Paired with DecreaseReqCount in every response handler, so the count returns to zero
        /// once all requests have answered.
        /// </summary>
        private void IncreaseReqCount()
        {
            viewModel.RequestCount++;
            CustomActivityIndicatorManager.Show();
        }

        private void DecreaseReqCount()
        {
            viewModel.RequestCount--;
            CustomActivityIndicatorManager.Hide();
        }

        /// <summary>
        /// Filters retentions for the product and exchange. Square-off, CO and BO on MCX allow only
        /// DAY; BO elsewhere drops GTD, GTDys, GTT, GTC, EOS and COL; other products keep every
        /// entry. It then picks the edit-mode retention or the first entry and reloads the order
        /// types, which depend on it.
        /// </summary>
        private void updateRetentionType()
        {
            var array = new List<string>();
            foreach (var currentObject in retentionList)
            {
                // This test does not depend on the current item, so it adds DAY once and stops on
                // the first pass.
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

            // In edit mode the order's own retention is restored even if filtering removed it. For
            // GTD, the stored validity date is converted to MM/dd/yyyy and parsed, unless it is
            // null, empty or NA.
            if (!selectedRetentionType.Equals("") && viewModel.IsEditMode)
            {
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
            LoadOrderTypes();
        }

        /// <summary>
        /// Picks the product for the scrip's exchange. It uses the preset when editing or squaring
        /// off, otherwise the saved preference for the exchange's segment if that product is
        /// offered, otherwise DELIVERY if offered, otherwise the first product. It returns false
        /// after a close alert when the exchange has no products.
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
            // On the first load retentionList is still null, so retention and order types wait for
            // LoadRetentionTypeResponse. On later side changes they are recomputed here for the
            // new product.
            if (retentionList != null)
            {
                updateRetentionType();
            }
            return true;
        }

        /// <summary>
        /// Fetches order types for the current product, retention and scrip, and stops with a close
        /// alert if there are none. In edit mode on MCXSX, MCX, BSE, BFO or BCD, an order that was
        /// L or MKT cannot switch to SL or SL-M, and a square-off never offers them.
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
            // The preset is used once and then cleared, so later reloads, such as after a side
            // change, fall back to the saved default order type or the first entry in the list.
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

        /// <summary>
        /// Both side handlers set the side, rerun product selection and return whether it
        /// succeeded.
        /// </summary>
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
    }
}
