/*
 * Builds a basket order screen that turns a list of investment stocks into orders. SetData stores
 * the list and fetches a quote for each distinct token. Each successful quote adds a row view and
 * a PlaceOrderViewModel; a failed quote leads to a retry-or-close prompt once no requests are
 * pending. ConfirmOrderClicked validates the rows, and SubmitOrders places one order per row. When
 * the last reply succeeds, the basket buy, sell or rebalance is recorded on the theme server, and
 * a success reply navigates home. basketOrderViewModel.RequestCount is the shared pending-request
 * counter that both phases use to detect their last reply.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class BasketOrderWidget : WidgetView
    {
        /// <summary>
        /// isAllScripsLoaded is set to true at the start of each fetch round and cleared by any
        /// failed quote. LoadScripData reads it once the pending count reaches zero.
        /// </summary>
        Boolean isAllScripsLoaded = true, isScrip1Loaded, isScrip2Loaded, isScrip3Loaded, isLotsLoaded;
        /// <summary>
        /// defaultTransactionType is overwritten by the constructor argument. defaultOrderType,
        /// defaultRetentionType and defaultProductType are copied onto every row and onto
        /// basketOrderViewModel.
        /// </summary>
        string transactionType = "B", defaultOrderType = "L", defaultRetentionType = "DAY", defaultProductType = "CNC", defaultTransactionType = "B";
        private IStockDataService stockDataServices;
        private IOrderService orderService;
        private BasketOrderViewModel basketOrderViewModel;
        private double TotalAmount;
        /// <summary>
        /// Keyed by ScripModel.Token and filled before the quote request, so ScripResponse can look
        /// up quantity and amounts by token. It is never cleared: a repeated token in the list gets
        /// only one row, and a retry refetches only tokens removed after a failure.
        /// </summary>
        private Dictionary<String, InvestmentStockModel> dataMap = new Dictionary<string, InvestmentStockModel>();
        /// <summary>
        /// Holds one view model per successfully loaded row, in reply order rather than list order.
        /// The segment handler and ConfirmOrderClicked both walk it.
        /// </summary>
        private List<PlaceOrderViewModel> viewModelList = new List<PlaceOrderViewModel>();
        private ObservableCollection<InvestmentStockModel> dataList;
        private BasketModel CurrentBasketModel;
        IThemeTradeService ThemeTradeRestObject;
        /// <summary>
        /// These are sent only by SyncRebalanceBuyAndSellOrderToServer, so the caller must set them
        /// before orders are confirmed.
        /// </summary>
        public string TransactionIdFromRebalance = "", BasketIdFromRebalance = "";
        /// <summary>
        /// Read in SetData and in every ScripResponse, so it must be set before SetData is called.
        /// </summary>
        public bool isRebalancing;

        /// <summary>
        /// The argument becomes defaultTransactionType, which SetData and PlaceOrderResponse
        /// compare with Keys.BUY_K to choose between the buy and sell paths.
        /// </summary>
        public BasketOrderWidget(string transactionType)
        {
            basketOrderViewModel = new BasketOrderViewModel();
            defaultTransactionType = transactionType;
            basketOrderViewModel.TransactionType = defaultTransactionType;
            this.InitializeComponent();

            orderService = RestClient.Instance.GetOrderService();
            stockDataServices = RestClient.Instance.GetStockDataService();
            BindingContext = basketOrderViewModel;
            PrepareView();
        }



        /// <summary>
        /// transcationTypeSegement must be non-null when the constructor reaches this call.
        /// </summary>
        void PrepareView()
        {
            // Segment index 0 is BUY and index 1 is SELL. The handler below relies on this order.
            transcationTypeSegement.AddSegment(L10n.Localize("BUY", ""));
            transcationTypeSegement.AddSegment(L10n.Localize("SELL", ""));

            // Switching segments copies the new side onto every row that has already loaded. Rows
            // that load later take it from basketOrderViewModel.
            transcationTypeSegement.SelectedSegmentChanged += (object senderObj, int segmentIndex) =>
            {
                // Any index other than 0 counts as a sell.
                if (segmentIndex == 0)
                    basketOrderViewModel.TransactionType = "B";
                else
                    basketOrderViewModel.TransactionType = "S";

                foreach (PlaceOrderViewModel viewModel in viewModelList)
                    viewModel.TransactionType = basketOrderViewModel.TransactionType;
            };
            transcationTypeSegement.HeightRequest = 40;
            transcationTypeSegement.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// TotalAmount is the denominator for each row's percentage share. With a total of 0, the
        /// double division yields infinity or NaN rather than throwing. The rebalancing branch only
        /// relabels the button, while the buy and sell branches set the colour and review text
        /// through the view model. The fetch starts last, so all fields are in place before any
        /// reply arrives.
        /// </summary>
        public void SetData(BasketModel BasketModel, ObservableCollection<InvestmentStockModel> list, double TotalAmount)
        {
            this.TotalAmount = TotalAmount;
            dataList = list;
            this.CurrentBasketModel = BasketModel;
            basketOrderViewModel.TransactionType = defaultTransactionType;
            basketOrderViewModel.ProductType = defaultProductType;
            basketOrderViewModel.RetentionType = defaultRetentionType;

            if (isRebalancing)
            {
                placeOrderButton.Text = L10n.Localize("CONFIRM_ORDER");
                placeOrderButton.BackgroundColor = (Color)App.Current.Resources["PositiveTrand"];
            }
            else if (defaultTransactionType.Equals(Keys.BUY_K))
            {
                basketOrderViewModel.TransactionColor = (Color)App.Current.Resources["PositiveTrand"];
                basketOrderViewModel.ReviewOrderText = L10n.Localize("CONFIRM_BUY_ORDER", "REVIEW BUY ORDER");
            }
            else
            {
                basketOrderViewModel.TransactionColor = (Color)App.Current.Resources["NegativeTrand"];
                basketOrderViewModel.ReviewOrderText = L10n.Localize("CONFIRM_SELL_ORDER", "REVIEW SELL ORDER");
            }

            GetAllScripsData();
        }

        /// <summary>
        /// Starts one quote request per token not yet in dataMap. If every token is already
        /// present, no request is made, no reply arrives, and LoadScripData never runs.
        /// </summary>
        public void GetAllScripsData()
        {
            isAllScripsLoaded = true;
            foreach (var item in dataList)
            {
                if (!dataMap.ContainsKey(((InvestmentStockModel)item).ScripModel.Token))
                {
                    dataMap.Add(((InvestmentStockModel)item).ScripModel.Token, (InvestmentStockModel)item);
                    GetScrip(((InvestmentStockModel)item).ScripModel);
                }
            }
        }

        void GetScrip(ScripModel scrip)
        {
            // The count rises before the request is sent, so a fast reply cannot drive it to zero
            // while other requests are still being issued.
            IncreaseReqCount();
            stockDataServices.ShowQuotes(scrip, false, ScripResponse);
        }

        void ScripResponse(ScripModel sm, int responseCode, string message)
        {
            // Replies are handled on the main thread, so the counter, dataMap, viewModelList and
            // the layout children are changed from one thread only.
            Device.BeginInvokeOnMainThread(() =>
            {
                DecreaseReqCount();
                if (responseCode == 1)
                {
                    var basketOrderViewCell = new BasketOrderView();
                    var viewModel = new PlaceOrderViewModel();
                    basketOrderViewCell.BindingContext = viewModel;
                    basketOrderViewCell.HeightRequest = (int)Application.Current.Resources["App_ThreeLabelCellSize"];
                    basketOrderViewCell.QtyLbl.Text = NumberFormatConverter.FormatNumberValue(2, dataMap[sm.Token].Quentity, "NoDecimal");
                    // The row's share of the basket is computed here. For example, FinalAmount
                    // 2500 against TotalAmount 10000 gives (2500 / 10000) * 100 = 25, formatted
                    // with precision 2.
                    basketOrderViewCell.PerChange.Text = NumberFormatConverter.FormatNumberValue(2, (dataMap[sm.Token].FinalAmount / TotalAmount) * 100) + "%";
                    basketOrderViewCell.PriceLbl.Text = CurrencyConverter.FormatCurrencyValue(2, dataMap[sm.Token].AmountBasedOnType);
                    basketOrderViewCell.FinalAmountLbl.Text = CurrencyConverter.FormatCurrencyValue(2, dataMap[sm.Token].FinalAmount);
                    basketOrderViewCell.Exchange.Text = dataMap[sm.Token].ExchangeName;

                    viewModel.ScripModel = sm;
                    viewModel.IsEditMode = false;
                    viewModel.AmoFlag = false;
                    viewModel.IsPriceVisible = true;
                    viewModel.IsMarketProtectionVisible = false;
                    viewModel.IsDiscQuantityVisible = false;
                    viewModel.IsTriggerPriceVisible = false;
                    viewModel.Symbol = sm.TradingSymbol;
                    viewModel.Exchange = sm.ExchangeName;
                    viewModel.ExgSegment = sm.ExchangeSegment;
                    viewModel.TokenNo = sm.Token;
                    viewModel.ExpiryDate = sm.ExpiryDate;
                    // A missing lot quantity becomes 0.
                    viewModel.LotSize = sm.BodLotQuantity.GetValueOrDefault();
                    viewModel.DiscQuantity = "0";
                    viewModel.PosSquareFlg = "N";
                    viewModel.BrokerClient = 1;
                    viewModel.Quantity = dataMap[sm.Token].Quentity.ToString();
                    // Only in rebalancing is the price seeded, from the last traded price.
                    // Otherwise the row keeps whatever price the view model holds.
                    if (isRebalancing)
                        viewModel.Price = dataMap[sm.Token].ScripModel.LastTradePrice.ToString();

                    // Both rates get the stock's AmountBasedOnType, not the quoted best prices.
                    // The null checks only decide whether each rate is set.
                    if (sm.BestBuyPrice != null)
                        viewModel.BuyRate = dataMap[sm.Token].AmountBasedOnType;
                    if (sm.BestSellPrice != null)
                        viewModel.SellRate = dataMap[sm.Token].AmountBasedOnType;
                    if (sm.Multiplier != null)
                        viewModel.Multiplier = (int)sm.Multiplier;
                    if (sm.TickSize != null)
                        viewModel.TickSize = (int)sm.TickSize;
                    viewModel.ProductType = defaultProductType;
                    viewModel.Retention = defaultRetentionType;
                    viewModel.OrderType = defaultOrderType;
                    // In rebalancing, each row carries its own side: "Buy" maps to "B" and any
                    // other value to "S". The name shows that side only when the quantity is above
                    // 0. Otherwise the row takes the side currently chosen in the segment.
                    if (isRebalancing)
                    {
                        var stockModel = (BasketStockModel)dataMap[sm.Token].StockModel;
                        basketOrderViewCell.StockNameLbl.Text = dataMap[sm.Token].StockName;
                        if(dataMap[sm.Token].Quentity > 0)
                            basketOrderViewCell.StockNameLbl.Text += " (" + stockModel.TransactionType + ")";
                        viewModel.TransactionType = stockModel.TransactionType.Equals("Buy") ? "B" : "S";
                    }
                    else
                    {
                        basketOrderViewCell.StockNameLbl.Text = dataMap[sm.Token].StockName;
                        viewModel.TransactionType = basketOrderViewModel.TransactionType;
                    }
                    viewModelList.Add(viewModel);
                    // Rows are appended as replies arrive, so the on-screen order can differ from
                    // the input list.
                    StockDetailLayout.Children.Add(basketOrderViewCell);
                }
                else
                {
                    // The failed token leaves dataMap, so a retry asks for its quote again.
                    isAllScripsLoaded = false;
                    dataMap.Remove(sm.Token);
                }
                // Only the reply that brings the pending count to zero decides between the retry
                // prompt and finishing the load.
                if (basketOrderViewModel.RequestCount == 0)
                    LoadScripData();
            });
        }

        /// <summary>
        /// On success this resets only the basket-level transaction and order types. The rows keep
        /// the values they were given when they were built.
        /// </summary>
        void LoadScripData()
        {
            if (!isAllScripsLoaded)
            {
                showRetryCancel();
                return;
            }
            basketOrderViewModel.TransactionType = defaultTransactionType;
            basketOrderViewModel.OrderType = defaultOrderType;
        }



        /// <summary>
        /// Every Show here is matched by the Hide in DecreaseReqCount, which each reply calls once.
        /// </summary>
        void IncreaseReqCount()
        {
            basketOrderViewModel.RequestCount++;
            CustomActivityIndicatorManager.Show();
        }

        void DecreaseReqCount()
        {
            basketOrderViewModel.RequestCount--;
            CustomActivityIndicatorManager.Hide();
        }

        /// <summary>
        /// The positive button reruns GetAllScripsData, which refetches only the tokens dropped
        /// after a failure. Any other button closes the widget.
        /// </summary>
        void showRetryCancel()
        {
            CustomAlert alert = new CustomAlert();
            Action<CustomAlertButtonType> alertCallback = obj =>
            {
                if (obj.ToString().Equals("PositiveButton"))
                    GetAllScripsData();
                else
                    CloseWidget();
            };

            alert.ShowAlert(L10n.Localize("UNABLE_TO_FETCH_SCRIP_DATA"), alertCallback, L10n.Localize("WARNING"), L10n.Localize("TRY_AGAIN"), L10n.Localize("CANCEL_BUTTON"));
        }

        void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, isNavigateInPopup: true);
        }

        /// <summary>
        /// Zeroes the pending count before leaving the screen.
        /// </summary>
        void CloseWidget()
        {
            if (basketOrderViewModel.RequestCount > 0)
            {
                basketOrderViewModel.RequestCount = 0;
            }
            MainPage.ProTradeNavigation.CloseWidget();
        }

        /// <summary>
        /// Walks every loaded row and collects the ones with a quantity of at least 1. The first
        /// row with a bad price stops the whole confirm with a toast naming its symbol, and no
        /// order is sent. The order type comes from the basket-level view model, not from each row.
        /// </summary>
        void ConfirmOrderClicked(object sender, EventArgs e)
        {
            double priceValue;
            int qtyValue;
            List<PlaceOrderViewModel> orderModelList = new List<PlaceOrderViewModel>();
            foreach (PlaceOrderViewModel model in viewModelList)
            {
                int multiplyFactor = model.ScripModel.BodLotQuantity.GetValueOrDefault();
                if (multiplyFactor == 0)
                    multiplyFactor = 1;

                double tickSize = model.ScripModel.TickSize.GetValueOrDefault();
                int multiplier = model.ScripModel.Multiplier.GetValueOrDefault();
                int decimalPrecision = model.ScripModel.DecimalPrecision.GetValueOrDefault();
                double tickSizeToDisplay = Utility.TickSizeToDisplay(tickSize, multiplier, decimalPrecision);
                // A price typed with a trailing dot is completed, for example "12." becomes
                // "12.0", before it is parsed and sent.
                model.Price = model.Price.EndsWith(".") ? model.Price + '0' : model.Price;


                // Market orders are sent with price "0" and market protection "0". Every other
                // order type gets "NA" for market protection.
                if (basketOrderViewModel.OrderType.Equals("MKT"))
                {
                    model.Price = "0";
                    model.MarketProtectionPerStr = "0";
                }
                else model.MarketProtectionPerStr = "NA";

                // A row with a blank, zero or non-integer quantity is silently skipped rather than
                // reported.
                if (model.Quantity != null && !model.Quantity.Equals("") && int.TryParse(model.Quantity, out qtyValue) && qtyValue >= 1)
                {
                    if (basketOrderViewModel.IsPriceCheck)
                    {
                        if (model.Price == null || model.Price.Equals("") || !double.TryParse(model.Price, out priceValue))
                        {
                            Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE_FOR", "Please enter valid price.") + " " + model.Symbol);
                            return;
                        }
                    }
                    
                    if (basketOrderViewModel.IsPriceCheck && Convert.ToDouble(model.Price) <= 0)
                    {
                        Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_PRICE_FOR", "Please enter valid price.") + " " + model.Symbol);
                        return;
                    }

                    if (basketOrderViewModel.IsPriceCheck && Convert.ToDouble(model.Price) > 0)
                    {
                        // The price must fit the tick size as Utility.PriceValidation judges it.
                        // The toast shows the tick size converted for display.
                        if (!Utility.PriceValidation(Convert.ToDouble(model.Price), tickSize, multiplier, decimalPrecision))
                        {
                            Utility.MakeToast(model.Symbol + " " + L10n.Localize("PRICE_TICK_SIZE", "Price should be multiple of") + " " + tickSizeToDisplay.ToString());
                            return;
                        }
                    }
                    orderModelList.Add(model);
                }
            }

            // If no row has a usable quantity, only a generic toast appears.
            if (orderModelList.Count > 0)
                SubmitOrders(orderModelList);
            else
                Utility.MakeToast(L10n.Localize("SOMETHING_WENT_WRONG"));
        }

        /// <summary>
        /// The button's IsEnabled flag guards against double submission: the check and the disable
        /// happen together under the lock, so a second call returns at once. The button is enabled
        /// again only when an order reply fails.
        /// </summary>
        public void SubmitOrders(List<PlaceOrderViewModel> OrderModelList)
        {
            lock (this)
            {
                if (!placeOrderButton.IsEnabled)
                    return;
                else
                    placeOrderButton.IsEnabled = false;
            }

            foreach (var list in OrderModelList)
            {
                // Each row becomes one request object whose keys are the order service's field
                // names, with values copied from the row's view model.
                JObject data = new JObject();


                data.Add("Tsym", list.Symbol);
                data.Add("exch", list.Exchange);

                data.Add("Ttranstype", list.TransactionType);
                data.Add("Ret", list.Retention);
                data.Add("prctyp", list.OrderType);
                data.Add("qty", list.Quantity.ToString());
                data.Add("discqty", list.DiscQuantity.ToString());
                data.Add("MktPro", list.MarketProtectionPerStr);
                data.Add("Price", list.Price);
                data.Add("TrigPrice", list.TriggerPrice);

                data.Add("Pcode", list.ProductType);
                data.Add("DateDays", list.DateDays);
                data.Add("AMO", list.Amo);
                data.Add("PosSquareFlg", list.PosSquareFlg);
                data.Add("MinQty", list.MinQuantity.ToString());
                data.Add("BrokerClient", list.BrokerClient.ToString());


                Log.print("PlaceOrder :::" + data);
                // One count per order lets PlaceOrderResponse recognise the final reply.
                basketOrderViewModel.RequestCount++;
                CustomActivityIndicatorManager.Show();
                orderService.PlaceOreder(data, PlaceOrderResponse);
            }


        }

        /// <summary>
        /// On the main thread, each reply decrements the count and hides one indicator. A failed
        /// reply re-enables the button and shows the server's message.
        /// </summary>
        private void PlaceOrderResponse(JObject response, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() => {
                basketOrderViewModel.RequestCount--;
                CustomActivityIndicatorManager.Hide();

                if (responseCode == 1)
                {
                    // Only the last successful reply records the trade on the theme server, whose
                    // reply navigates away. If any order fails, the count still reaches zero, but
                    // nothing is recorded after that failure.
                    if (basketOrderViewModel.RequestCount == 0)
                    {
                        if (isRebalancing)
                            SyncRebalanceBuyAndSellOrderToServer();
                        else if (defaultTransactionType.Equals(Keys.BUY_K))
                            SyncBuyOrderToServer();
                        else
                            SyncSellOrderToServer();
                    }
                }
                else
                {
                    placeOrderButton.IsEnabled = true;
                    Log.print(message);
                    Utility.MakeToast(message);
                }
            });

        }

        /// <summary>
        /// The instrument id and transaction id are taken from the first stock's
        /// PortfolioDetailModel. When the list has more than one stock, the instrument id is sent
        /// as "0": for example, three stocks send "0" together with the first stock's transaction
        /// id.
        /// </summary>
        private void SyncSellOrderToServer()
        {
            ThemeTradeRestObject = ThemeTradeRest.GetInstance();
            var Themedata = (PortfolioDetailModel)dataList[0].StockModel;
            String investId = Themedata.InstrumentId, TransactionId = Themedata.TransactionID;
            if (dataList.Count > 1)
                investId = "0";

            ThemeTradeRestObject.SaveBasketSell(investId, TransactionId, SaveBasketSellResponse);

        }

        /// <summary>
        /// Only code 200 navigates home. Any other code just hides the indicator and leaves the
        /// screen open.
        /// </summary>
        private void SaveBasketSellResponse(int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            if (code == 200)
                PopToRootWidget();
        }


        /// <summary>
        /// Builds parallel arrays with one entry per stock whose quantity is at least 1, at the
        /// same index in each array. For example, quantities 5, 0 and 2 produce arrays of length 2.
        /// </summary>
        private void SyncBuyOrderToServer()
        {
            ThemeTradeRestObject = ThemeTradeRest.GetInstance();
            Dictionary<String, Object> syncData = new Dictionary<string, object>
            {
                {"basket_id", CurrentBasketModel.Id}
            };
            JArray investmentIdArray = new JArray();
            JArray weightArray = new JArray();
            JArray quantityArray = new JArray();
            JArray priceArray = new JArray();

            foreach (var item in dataList)
            {
                if (((InvestmentStockModel)item).Quentity >= 1)
                {
                    var stockModel = (BasketStockModel)((InvestmentStockModel)item).StockModel;
                    investmentIdArray.Add(stockModel.InstrumentId);
                    weightArray.Add(stockModel.PercentWeight);
                    quantityArray.Add(((InvestmentStockModel)item).Quentity);
                    priceArray.Add(((InvestmentStockModel)item).AmountBasedOnType);
                }
            }

            syncData.Add("ins_id", investmentIdArray);
            syncData.Add("percent_weight", weightArray);
            syncData.Add("qty", quantityArray);
            syncData.Add("price", priceArray);

            // This indicator is hidden in SaveBasketPurchaseResponse.
            CustomActivityIndicatorManager.Show();
            ThemeTradeRestObject.SaveBasketPurchase(syncData, SaveBasketPurchaseResponse);
        }

        /// <summary>
        /// Success is judged by a non-null transaction id, not by the code.
        /// </summary>
        private void SaveBasketPurchaseResponse(string transactionId, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            if (transactionId != null)
                PopToRootWidget();

        }

        /// <summary>
        /// Before popping to the home page, a phone selects the Trade/OrderView menu item and a
        /// tablet selects Home. Other idioms select nothing.
        /// </summary>
        async void PopToRootWidget()
        {
            var mainPageXF = (MainPage)App.Current.MainPage;
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                mainPageXF.expandableListView.SelectItem("Trade", "OrderView");
            else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                mainPageXF.expandableListView.SelectItem("Home");
            await MainPage.ProTradeNavigation.PopToHomePage();
        }



        /// <summary>
        /// Uses BasketIdFromRebalance and TransactionIdFromRebalance instead of CurrentBasketModel.
        /// tr_type holds the raw TransactionType strings from the stock models, not the B and S
        /// codes sent with the orders. Only stocks with a quantity of at least 1 are included.
        /// </summary>
        private void SyncRebalanceBuyAndSellOrderToServer()
        {
            ThemeTradeRestObject = ThemeTradeRest.GetInstance();
            Dictionary<String, Object> syncData = new Dictionary<string, object>
            {
                {"basket_id", BasketIdFromRebalance}
            };
            JArray investmentIdArray = new JArray();
            JArray transactionTypeArray = new JArray();
            JArray quantityArray = new JArray();
            JArray priceArray = new JArray();

            foreach (var item in dataList)
            {
                if (((InvestmentStockModel)item).Quentity >= 1)
                {
                    var stockModel = (BasketStockModel)((InvestmentStockModel)item).StockModel;
                    investmentIdArray.Add(stockModel.InstrumentId);
                    transactionTypeArray.Add(stockModel.TransactionType);
                    quantityArray.Add(((InvestmentStockModel)item).Quentity);
                    priceArray.Add(((InvestmentStockModel)item).AmountBasedOnType);
                }
            }

            syncData.Add("ins_id", investmentIdArray);
            syncData.Add("tr_type", transactionTypeArray);
            syncData.Add("qty", quantityArray);
            syncData.Add("tr_id", TransactionIdFromRebalance);

            CustomActivityIndicatorManager.Show();
            ThemeTradeRestObject.RebalanceBasketBuyAndSell(syncData, RebalanceBasketBuyAndSellResponse);
        }

        /// <summary>
        /// Only code 200 navigates home. Other codes leave the screen as it is.
        /// </summary>
        private void RebalanceBasketBuyAndSellResponse(int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            if (code == 200)
                PopToRootWidget();

        }

        private SegmentControl transcationTypeSegement;
        /// <summary>
        /// StockDetailLayout receives one row view for each successfully loaded scrip.
        /// </summary>
        private StackLayout headerfirstcolumn, headersecondcolumn, headerthirdcolumn, firstcolumn, secondcolumn, thirdcolumn, StockDetailLayout;
        private BoxView Separator;
        private ScrollView scrollView;
        /// <summary>
        /// Its IsEnabled flag is the submit guard that SubmitOrders and PlaceOrderResponse read and
        /// set.
        /// </summary>
        private Button placeOrderButton;
    }


}
