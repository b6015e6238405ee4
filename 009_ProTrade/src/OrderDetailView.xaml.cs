/*
 * Shows one order as a widget: a quote header for its scrip, a detail table built from a JSON row
 * config, and an order-history table fetched on demand. A two-segment control swaps the two tables
 * in and out of the same grid cell. The bottom tab buttons depend on whether the order is open and
 * on its product code, and onTabClicked maps a press to one of four actions: set an alert, add to
 * a watchlist, cancel or exit the order, or modify it. The flags CanClick, enableFlag and
 * CanBindModel are set by taps and reset in onAppearing and onDisappearing, which limits how often
 * each action can fire between appearances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class OrderDetailView : WidgetView, HSTableViewListener<OrderHistoryModel>, ICustomTabView
    {
        /// <summary>
        /// The order being shown; the tab set, the cancel and exit payloads and the success toast
        /// all branch on its ProductCode, Status and SyomOrderId.
        /// </summary>
        private OrderModel orderModel;
        private List<HSTableCellConfigModel> HSConfigModelList;
        /// <summary>
        /// Detail and history tables share column 0, row 1 of MainGrid; the segment handlers remove
        /// one before adding the other.
        /// </summary>
        private HSTableView<OrderModel, VerticalDetailCell> HSTableView;
        private HSTableView<OrderHistoryModel, OrderHistoryViewCell> HSTableHistoryView;
        /// <summary>
        /// Both this field and orderService are assigned from GetOrderService(); the cancel path
        /// calls CancelBOOrder on this one and every other order request on the other.
        /// </summary>
        private IOrderService OrderService;
        /// <summary>
        /// History cache: null until a fetch stores a result, and a later switch to History reuses
        /// it instead of asking again.
        /// </summary>
        ObservableCollection<OrderHistoryModel> ordersHistory;
        IStockDataService sdr;
        ScripModel scripModel;
        IOrderService orderService;
        /// <summary>
        /// Set true in onAppearing and cleared after a header tap opens the stock page, so each
        /// appearance allows one such open.
        /// </summary>
        bool enableFlag = false;
        /// <summary>
        /// Cleared when the alert or modify widget opens and set again in onAppearing, so repeated
        /// taps before returning open nothing more.
        /// </summary>
        bool CanClick = true;
        /// <summary>
        /// False until the first onDisappearing, so the first onAppearing skips reattaching cell
        /// bindings.
        /// </summary>
        bool CanBindModel = false;
        /// <summary>
        /// Makes the rejection-reason popup show at most once for this view instance.
        /// </summary>
        bool IsPopupAlreadyShown = false;
        /// <summary>
        /// True while a history request is pending, so toggling segments quickly doesn't send a
        /// second request.
        /// </summary>
        bool IsHistoryLoading = false;


        public OrderDetailView(OrderModel item)
        {
            // The scrip comes from the feeder by token and exchange segment; the order then
            // overwrites its display symbol and description, and fills its exchange name only when
            // the feeder left it null.
            scripModel = RestClient.Instance.OmneFeeder.GetScripModels(item.Token, item.Exseg, true);
            scripModel.DisplaySymbol = item.DisplaySymbol;
            scripModel.SymbolDescription = item.SymbolDetail;

            if (scripModel.ExchangeName == null)
            {
                scripModel.ExchangeName = item.Exchange;
            }

            sdr = RestClient.Instance.GetStockDataService();
            sdr.ShowQuotes(scripModel, false);

            // All steps above touch only models and services; everything below uses the XAML
            // elements that InitializeComponent creates.
            InitializeComponent();


            ScriptModelLayout.SetupCell(scripModel);
            ScriptModelLayout.SetSeparatorVisiblity(false);

            orderModel = item;
            OrderService = RestClient.Instance.GetOrderService();

            HSTableView = new HSTableView<OrderModel, VerticalDetailCell>(ListViewCachingStrategy.RecycleElement);
            // The row layout for the detail table is read from Config.NewOrderDetail.json each
            // time the view is built.
            HSConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.NewOrderDetail.json"));
            orderService = RestClient.Instance.GetOrderService();

            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetHasUnevenRows (true);

            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);

            MainGrid.Children.Add(HSTableView, 0, 1);

            HSTableView.DisableRefresh();

            // Filled and total quantity as "filled/total" without decimals, e.g. 40 filled of 100
            // gives "40/100"; Decprec must have a value, since .Value is read.
            fillqtyLbl.Text = NumberFormatConverter.FormatNumberValue(orderModel.Decprec.Value, orderModel.FilledShares, "NoDecimal")+ "/" + NumberFormatConverter.FormatNumberValue(orderModel.Decprec.Value, orderModel.TotalQty, "NoDecimal");
            priceLbl.Text = CurrencyConverter.FormatCurrencyValue(orderModel.Decprec.Value, orderModel.Price);

            segementControls.AddSegment(L10n.Localize("DETAIL", "").ToUpper());
            segementControls.AddSegment(L10n.Localize("HISTORY", "").ToUpper());
            segementControls.SelectedSegmentChanged += (senderObj, segmentIndex) => SegmentValueChanged();
            segementControls.SelectedSegment = 0;

            // OnModelDataCallback runs for each row as the order is bound, recolouring or
            // reformatting its value label.
            HSTableView.LoadModel(orderModel, HSConfigModelList, true, OnModelDataCallback);

            HSTableHistoryView = new HSTableView<OrderHistoryModel, OrderHistoryViewCell>(ListViewCachingStrategy.RecycleElement);
            HSTableHistoryView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableHistoryView.HeightRequest = 1;
            // Routes history-table events to this view's HSTableViewListener members, which all do
            // nothing.
            HSTableHistoryView.listener = this;
            HSTableHistoryView.SetHasUnevenRows(true);
            HSTableHistoryView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableHistoryView.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
            HSTableHistoryView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableHistoryView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableHistoryView.SetRetryButtonText("Try Again");
            HSTableHistoryView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            // Must run after orderModel is assigned, since the tab set is derived from it.
            prepareNavigationBtn();
            TapGestures();
        }

        private void TapGestures()
        {
            var ScriptModelLayoutGestures = new CustomTapGestureRecognizer();
            // On a tablet the widget is closed first; the stock page then opens only if enableFlag
            // is still set from the last onAppearing.
            ScriptModelLayoutGestures.Tapped += (s, e) =>
            {

                if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    CloseWidget();
                }

                if (enableFlag)
                {
                    openWatchList();
                    enableFlag = false;
                }
            };
            ScriptModelLayout.GestureRecognizers.Add(ScriptModelLayoutGestures.TapGestureRecognizer);

        }

        private void openWatchList()
        {
            // Desktop and tablet get the full StockDetailPage; phones get the lazy-load page plus
            // watchlist and alert icons. Any other idiom opens nothing.
            if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                StockDetailPage stockDetailPage;

                stockDetailPage = new StockDetailPage(scripModel);
                stockDetailPage.Title = scripModel.TradingSymbol;
                stockDetailPage.isFromWatchlist = false;

                MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scripModel.TradingSymbol);

            }
            else if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                StockDetailLazyLoadPage stockDetailPage;

                stockDetailPage = new StockDetailLazyLoadPage(scripModel, 0);
                stockDetailPage.Title = "";
                stockDetailPage.isFromWatchlist = false;

                MainPage.ProTradeNavigation.StockDetailPageIcons();
                stockDetailPage.AddAddToWatchlistIcon();
                stockDetailPage.AddAlertMenuIcon();

                MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scripModel.TradingSymbol);
            }
        }

        /// <summary>
        /// Every config entry needs a Title, since it is compared directly.
        /// </summary>
        private void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, object model)
        {
            if (config.Title.Equals("Status"))
            {
                // The Status row keeps its text and only takes the colour mapped from the order's
                // display status.
                cell._ValueLabel.TextColor = Utility.GetStatusColor(((OrderModel)model).StatusToDisplay);
            }
            else
            {
                // Every non-Status row has its text parsed as a number and reformatted with the
                // scrip's decimal precision.
                cell._ValueLabel.Text = NumberFormatConverter.FormatNumberValue(scripModel.DecimalPrecision, Utility.ParseDouble(cell._ValueLabel.Text), null);
            }
        }

        public void SegmentValueChanged()
        {
            // Index 0 shows the detail table and 1 the history; any other value changes nothing.
            switch (segementControls.SelectedSegment)
            {
                case 0:
                    //default data
                    LoadOrderDetailData();
                    break;
                case 1:
                    LoadOrderHistoryData();
                    break;
            }
        }

        private void prepareNavigationBtn()
        {


            // Registers this view as the tab view's handler for onTabClicked.
            tabView.customTabView = this;

            List<TabButtonData> tababuttondataList = new List<TabButtonData>();



            // An open order's buttons are added in this order: alert, watchlist, then cancel
            // and/or exit, then modify. onTabClicked relies on alert and watchlist being first.
            if (Utility.IsOrderOpen(orderModel))
            {
                TabButtonData alert = new TabButtonData();
                alert.title = L10n.Localize("ORDER_DETAIL_ALERT", "");
                alert.icon = FontIcon.Alert;
                alert.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tababuttondataList.Add(alert);

                TabButtonData watchlist = new TabButtonData();
                watchlist.title = L10n.Localize("ADD_TO_WATCHLIST", "");
                watchlist.icon = FontIcon.ADD_WATCHLIST;
                watchlist.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tababuttondataList.Add(watchlist);

                // CO orders never get Cancel; BO orders get it only while SyomOrderId is empty;
                // all other products always get it.
                if (!orderModel.ProductCode.Equals("CO"))
                {

                    if (!orderModel.ProductCode.Equals("BO") || string.IsNullOrEmpty(orderModel.SyomOrderId))
                    {
                        TabButtonData cancelOrder = new TabButtonData();
                        cancelOrder.title = L10n.Localize("Cancel", "");
                        cancelOrder.icon = FontIcon.CLOSE;
                        cancelOrder.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                        tababuttondataList.Add(cancelOrder);
                    }
                }

                // Only BO and CO orders get Exit. For example, a BO with an empty SyomOrderId gets
                // alert, watchlist, cancel, exit and modify, five buttons.
                if (orderModel.ProductCode.Equals("BO") || orderModel.ProductCode.Equals("CO"))
                {
                    TabButtonData exitOrder = new TabButtonData();
                    exitOrder.title = L10n.Localize("ORDER_DETAIL_EXIT", "");
                    exitOrder.icon = FontIcon.CLOSE;
                    exitOrder.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                    tababuttondataList.Add(exitOrder);
                }

                // Modify is shown for every non-CO order; a CO order gets it only if SyomOrderId
                // is empty or its status isn't "open" in any letter case.
                if (!orderModel.ProductCode.Equals("CO") || string.IsNullOrEmpty(orderModel.SyomOrderId) || !(orderModel.Status.ToLower().Equals("open")))
                {
                    TabButtonData modifyOrder = new TabButtonData();
                    modifyOrder.title = L10n.Localize("ORDER_DETAIL_MODIFY", "");
                    modifyOrder.icon = FontIcon.EDIT;
                    modifyOrder.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                    tababuttondataList.Add(modifyOrder);
                }
            }
            else
            {
                // A closed order gets the watchlist button alone, which is the one-button case
                // onTabClicked checks for.
                TabButtonData watchlist = new TabButtonData();
                watchlist.title = L10n.Localize("ADD_TO_WATCHLIST", "");
                watchlist.icon = FontIcon.ADD_WATCHLIST;
                watchlist.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tababuttondataList.Add(watchlist);
            }

            tabView.prepareTabs(tababuttondataList);
        }

        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            MainPage pg = (MainPage)Application.Current.MainPage;

            // A count of 1 means the closed-order layout, where tag 0 is the watchlist; otherwise
            // tag 0 is the alert and tag 1 the watchlist.
            int count = tabView.GetChildrenCount(tabView);
            if (count == 1)
            {
                //watchlist
                if (navigationButtonView.tag == 0)
                {
                    addToWatchlist();
                }
            }
            else
            { //alert
                if (navigationButtonView.tag == 0)
                {
                    // The lock and the CanClick check let only the first tap open the alert widget
                    // until onAppearing sets CanClick again.
                    lock (this)
                    {
                        if (!CanClick)
                        {
                            return;
                        }
                        CanClick = false;
                        AlertView alertWidgetView = new AlertView(null, 2, orderModel);
                        MainPage.ProTradeNavigation.OpenWidget(alertWidgetView, L10n.Localize("ALERT_CAPS_OFF"), true);
                    }
                }
                //watchlist
                else if (navigationButtonView.tag == 1)
                {
                    addToWatchlist();
                }
                //cancel order and exit order
                else if ((navigationButtonView.tag == 2 || navigationButtonView.tag == 3) && (navigationButtonView.headerlabel.Text.Equals(L10n.Localize("Cancel", "")) || navigationButtonView.headerlabel.Text.Equals(L10n.Localize("ORDER_DETAIL_EXIT", ""))))
                {
                    if (navigationButtonView.headerlabel.Text.Equals(L10n.Localize("Cancel", "")))
                    {
                        CustomAlert alert = new CustomAlert();
                        string msg;
                        msg = L10n.Localize("DO_YOU_WANT_TO_CANCAL_ORDER", "");

                        alert.ShowAlert(msg, (obj) =>
                        {
                            // A request is sent only when the user confirms; any other answer
                            // closes the dialog without a call.
                            if (obj.ToString().Equals("PositiveButton"))
                            {

                                JObject json = new JObject();


                                json.Add ("NestOrd", orderModel.Id);
                                json.Add("sTradeSymbol", orderModel.TradeSymbol);
                                json.Add ("sExch", orderModel.Exchange);



                                // BO orders with no SyomOrderId use the bracket-order cancel; all
                                // others use the plain cancel. Both replies go to
                                // CancelOrderResponse.
                                if (orderModel.ProductCode.Equals("BO") && string.IsNullOrEmpty(orderModel.SyomOrderId))
                                {
                                    OrderService.CancelBOOrder(json, CancelOrderResponse);
                                }
                                else
                                {
                                    orderService.CancelOrder(json, CancelOrderResponse);
                                }
                                // The activity indicator is shown after the request is issued and
                                // hidden in CancelOrderResponse.
                                CustomActivityIndicatorManager.Show();
                            }
                        }, L10n.Localize("WARNING", ""),
                           L10n.Localize("Yes", ""), L10n.Localize("No", ""), null);
                    }
                    else if (navigationButtonView.headerlabel.Text.Equals(L10n.Localize("ORDER_DETAIL_EXIT", "")))
                    {

                        CustomAlert exitAlert = new CustomAlert();
                        string exitMessage;
                        exitMessage = L10n.Localize("DO_YOU_WANT_TO_EXIST_FROM_ORDER", "");

                        exitAlert.ShowAlert(exitMessage, (obj) =>
                        {
                            if (obj.ToString().Equals("PositiveButton"))
                            {
                                JObject json = new JObject();
                                // CO exit sends the order id and the user's s_prdt_ali parameter;
                                // BO exit sends the order id, SyomOrderId and current status.
                                // Other product codes send nothing.
                                if (orderModel.ProductCode.Equals("CO"))
                                {
                                    json.Add("NestOrd", orderModel.Id);
                                    json.Add("s_prdt_ali", RestClient.Instance.UserParameter.GetUserParameter(Keys.S_Prdt_Ali).ToString());

                                    orderService.ExecuteExitOrder(json, "CO", CancelOrderResponse);

                                    CustomActivityIndicatorManager.Show();
                                }
                                else if (orderModel.ProductCode.Equals("BO"))
                                {
                                    json.Add("nestordernumber", orderModel.Id);
                                    json.Add("SyomOrderId", orderModel.SyomOrderId);
                                    json.Add("status", orderModel.Status);

                                    orderService.ExecuteExitOrder(json, "BO", CancelOrderResponse);

                                    CustomActivityIndicatorManager.Show();
                                }
                            }
                        }, L10n.Localize("WARNING", ""),
                           L10n.Localize("Yes", ""), L10n.Localize("No", ""), null);


                    }
                }
                else
                {

                    // Any button not matched above, modify in practice, ends here and is guarded
                    // by the same CanClick check as the alert.
                    lock (this)
                    {
                        if (!CanClick)
                        {
                            return;
                        }
                        CanClick = false;

                        // The modify widget is preloaded with this order and opened as a popup.
                        PlaceOrderWidget placeOrderWidget = new PlaceOrderWidget();
                        placeOrderWidget.setOrderModel(orderModel);
                        OpenWidget(placeOrderWidget, L10n.Localize("MODIFY_ORDER_CAPS_OFF"), true);
                    }
                }
            }
        }

        private void addToWatchlist()
        {
            Utility.OpenWatchListSelection(scripModel, AddToWatchListCallback);
        }

        private void AddToWatchListCallback(int code, string message)
        {
            // Code 1 is treated as success and stays silent; any other code shows the returned
            // message as a toast.
            if (code != 1)
            {
                Utility.MakeToast(message);
            }
        }

        private void LoadOrderHistoryDataForDesktop()
        {
            // Fills the same cache LoadOrderHistoryData reads, without touching the grid, so a
            // later switch to History shows it with no request.
            OrderService.GetOrderHistory(orderModel.Id, OrderHistoryResponseForDesktop);
        }

        private void OrderHistoryResponseForDesktop(ObservableCollection<OrderHistoryModel> orders, int code, string message)
        {
            ordersHistory = orders;
        }

        private void LoadOrderHistoryData()
        {
            // The first switch fetches the history, and the grid swap then happens in
            // OrderHistoryResponse. Later switches reuse the cache and never refresh it.
            if (ordersHistory == null)
            {
                if (IsHistoryLoading)
                {
                    return;
                }
                IsHistoryLoading = true;
                CustomActivityIndicatorManager.Show();
                OrderService.GetOrderHistory(orderModel.Id, OrderHistoryResponse);
            }
            else
            {
                // Data is loaded into the history table before it replaces the detail table in the
                // grid.
                HSTableHistoryView.LoadData(ordersHistory);
                MainGrid.Children.Remove(HSTableView);
                MainGrid.Children.Add(HSTableHistoryView, 0, 1);
            }
        }

        /// <summary>
        /// The result is cached whatever code comes back and shown while History is selected. A null collection is stored
        /// too, so the next switch to History fetches again.
        /// </summary>
        private void OrderHistoryResponse(ObservableCollection<OrderHistoryModel> orders, int code, string message)
        {
            ordersHistory = orders;
            IsHistoryLoading = false;
            CustomActivityIndicatorManager.Hide();

            HSTableHistoryView.LoadData(orders);
            // Skips the swap if the user went back to Detail while loading, or if the history
            // table is already in the grid.
            if (segementControls.SelectedSegment != 1 || MainGrid.Children.Contains(HSTableHistoryView))
            {
                return;
            }
            MainGrid.Children.Remove(HSTableView);
            MainGrid.Children.Add(HSTableHistoryView, 0, 1);
        }

        private void LoadOrderDetailData()
        {
            // Removing the history table first keeps at most one table in the shared cell.
            MainGrid.Children.Remove(HSTableHistoryView);
            MainGrid.Children.Add(HSTableView, 0, 1);
        }

        public void onbuttonclick(object sender, EventArgs args)
        {

        }

        void EditClicked(object sender, EventArgs e)
        {
        }

        void CancelClicked(object sender, EventArgs e)
        {
        }
        private void CancelOrderResponse(JObject response, int responseCode, string message)
        {
            // The indicator is hidden whatever the outcome.
            CustomActivityIndicatorManager.Hide();
            if (responseCode == 1)
            {
                Log.print("Order Cancelled successfully," + response);
                // The success toast follows the product code: CO gets the exit text, BO the
                // bracket-exit text (a BO cancel gets it too), and others the cancelled text. The
                // widget then closes.
                if (orderModel.ProductCode.Equals("CO"))
                {
                    Utility.MakeToast(L10n.Localize("ORDER_EXIT_DONE", ""));
                }
                else if (orderModel.ProductCode.Equals("BO"))
                {
                    Utility.MakeToast(L10n.Localize("BRACKET_ORDER_EXIT_DONE_SUCCESSFULLY", ""));
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("ORDER_CANCELLED", ""));
                }

                CloseWidget();
            }
            else
            {
                // On failure the server message is logged and shown, and the widget stays open.
                Log.print(message);
                Utility.MakeToast(message);
            }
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

        public override void onAppearing()
        {
            if (!IsPopupAlreadyShown)
            {
                // The popup appears only for an order whose status is "open" in any case and whose
                // RejectionReason is neither null nor "--".
                if (orderModel.Status.Equals("open", StringComparison.OrdinalIgnoreCase) && orderModel.RejectionReason != null && !orderModel.RejectionReason.Equals("--"))
                {
                    // The alert is queued on the main thread; IsPopupAlreadyShown is set at once,
                    // not when the alert is dismissed.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CustomAlert customAlert = new CustomAlert();
                        customAlert.ShowAlert("Rejection Reason - " + orderModel.RejectionReason + "\n\n Do you want to verify this in Order History?\n", (obj) =>
                        {
                            // Choosing "History" selects segment 1, which loads and shows the
                            // order history.
                            if (obj == CustomAlertButtonType.PositiveButton && segementControls != null)
                            {
                                segementControls.SetSelectedSegment(1);
                            }
                        }, "Alert", "History", "Close");
                    });

                    IsPopupAlreadyShown = true;
                }

            }
            enableFlag = true;
            // The header is set up again because onDisappearing removed its binding.
            ScriptModelLayout.SetupCell(scripModel);
            MainPage.MenuItems.NormalPageIcon();
            // Cell bindings are reattached only after an onDisappearing has cleared them.
            if (CanBindModel)
                HSTableView.AttachCellBinding();
            lock (this)
            {
                // Lets the alert and modify buttons open their widgets again after returning to
                // this view.
                CanClick = true;
            }
        }

        public override void onDisappearing()
        {
            // Undoes what onAppearing sets up: header binding and cell bindings, and marks that
            // they must be restored.
            ScriptModelLayout.removeBinding();
            CanBindModel = true;
            HSTableView.ClearCellBinding();
        }

        /// <summary>
        /// Required by HSTableViewListener; selecting a history row does nothing.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, OrderHistoryModel item)
        {
        }

        public void OnRetryButtonClicked()
        {
        }

        public void ScrollToIndex(double x, double y)
        {

        }

        public void OnTableRefreshSelected()
        {
        }

        public void ButtonClicked(string buttonText)
        {

        }

        /// <summary>
        /// Passes straight through to the shared navigation; a true IsNavigateInPopup opens the
        /// widget as a popup.
        /// </summary>
        void OpenWidget(WidgetView widgetView, string title, bool IsNavigateInPopup)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, IsNavigateInPopup);
        }

        void CloseWidget()
        {
            MainPage.ProTradeNavigation.CloseWidget();
        }
    }
}
