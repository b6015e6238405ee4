/*
 * Shows the order book in a table with a status segment, a filter popup and a context menu for
 * each order, and sends cancel, exit, modify, alert and watch-list actions to the order service.
 * Loading is a chain of two callbacks: the CO price flag is fetched first and stored on
 * RestClient, then all orders are requested with the current status filter and filter model, and
 * the response fills the table. filterType and FilterOrders are shared state read by every reload
 * and by DisplayCancelButton. DisplayCancelButton recounts open orders to show or hide the Cancel
 * All button and to build its confirmation text. Menu actions store SelectedOrderModel so the
 * cancel and exit callbacks can pick their toast by product code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    /// <summary>
    /// View which displays the order book
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderView : WidgetView, ExpandableHSTableViewListener<OrderModel>, ICustomTabView, IOrderFilterDelegate
    {
        /// <summary>
        /// Table that lists OrderModel rows with an expandable context menu per row; its selection,
        /// retry, refresh, menu-draw and menu-pick callbacks come back to this view because
        /// ExpListener is set to it.
        /// </summary>
        private ExpandableHSTableView<OrderModel, NewOrderBookViewCell> HSTableView;
        /// <summary>
        /// Service used to load, filter, cancel and exit orders; it is assigned in the constructor
        /// before any load can start.
        /// </summary>
        private IOrderService OrderService;
        private IStockDataService stockDataServices;
        /// <summary>
        /// Status filter set from the segment index in OnSegmetChanged and passed to every load,
        /// filter and Cancel All count.
        /// </summary>
        private OrderFilterType filterType;
        /// <summary>
        /// Order last picked from a context menu; CancelOrderResponse and ExitOrderResponse read
        /// its ProductCode to choose a toast, so it must be set before those requests are sent.
        /// </summary>
        private OrderModel SelectedOrderModel;
        /// <summary>
        /// A single popup instance kept for the life of the view, so FilterButtonClicked can check
        /// whether this exact instance is already on the popup stack.
        /// </summary>
        private OrderFilterView OrderFilter = new OrderFilterView();
        /// <summary>
        /// Filter chosen in the popup; it stays null until OnFilterApplied runs and is passed as it
        /// is to the order service.
        /// </summary>
        private FilterDataModel FilterOrders;
        /// <summary>
        /// Gate for OrderBookResponse: once a response has filled the table it stays true, and only
        /// retry and pull-to-refresh clear it so that the next response is loaded again.
        /// </summary>
        private bool IsCalled;
        private FontIcon icon = FontIcon.getInstance();

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderView" /> class.
        /// </summary>
        public OrderView()
        {
            // Must run first so that named controls such as btn_1, OrderStatusSegment, tabView and
            // MainGrid exist before the lines below use them.
            this.InitializeComponent();

            this.stockDataServices = RestClient.Instance.GetStockDataService();

            icon.setIcon(this.btn_1, FontIcon.FILTER);

            // Prepare Segments
            this.AddSegments(this.OrderStatusSegment, new string[] { L10n.Localize("ORDERVIEW_ALL"), L10n.Localize("ORDERVIEW_OPEN"), L10n.Localize("ORDERVIEW_COMP"), L10n.Localize("ORDERVIEW_CAN") });
            // The segments are added in the order all, open, complete, cancelled, and
            // OnSegmetChanged maps indices 0 to 3 in that same order.
            this.OrderStatusSegment.SelectedSegmentChanged += this.OnSegmetChanged;


            // Lets the popup report the chosen filter back through OnFilterApplied.
            this.OrderFilter.OrderFilterListener = this;

            this.OrderLayout.IsVisible = true;

            // RecycleElement caching lets the list reuse NewOrderBookViewCell instances as rows
            // scroll.
            this.HSTableView = new ExpandableHSTableView<OrderModel, NewOrderBookViewCell>(ListViewCachingStrategy.RecycleElement);
            this.HSTableView.ExpListener = this;
            this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            this.HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;

            // Colors and styles are looked up by key in the application resources; a missing key
            // would throw here during construction.
            this.HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
            this.HSTableView.SetBackGroundColor(Color.Transparent);
            this.HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetRetryButtonText("Try Again");
            this.HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            // The menu option positions loaded here are the indices that OnMenuItemSelected and
            // OnExpandableContextMenuDraw switch on: 0 alert, 1 watch list, 2 cancel, 3 exit, 4
            // modify, 5 detail.
            this.HSTableView.LoadMenu(ExpandableMenuOptionsManager.GetOrderContextMenuOptions(), -1);
           
            this.OrderService = RestClient.Instance.GetOrderService();
            this.OrderLayout.SetupHeader();
            // Places the table in column 0, row 1 of MainGrid.
            this.MainGrid.Children.Add(this.HSTableView, 0, 1);

            // On phones the tab view gets its delegate and four shortcut tabs to the other trade
            // views.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                tabView.IsVisible = true;
                this.prepareNavigationBtn();
            }
            else if ((DeviceInfo.Idiom == DeviceIdiom.Tablet) || (DeviceInfo.Idiom == DeviceIdiom.Desktop))
            {
                tabView.IsVisible = false;
            }
            tabView.IsVisible = false;
            this.OrderFilterLayout.IsVisible = true;
        }

        /// <summary>
        /// method used to load orders data from server
        /// </summary>
        private void loadOrdersData()
        {
            // The indicator stays up across both requests of the chain and is hidden in
            // OrderBookResponse; COPriceResponse continues with the order book request.
            CustomActivityIndicatorManager.Show();
            
            //Get CO Price Flag
            OrderService.GetCOPriceFlag(COPriceResponse);
        }
        /// <summary>
        /// Builds the tabs in the order Positions, Trade Book, Holdings, Limits; onTabClicked
        /// depends on that order because it maps tag 0 to 3 to those same views.
        /// </summary>
        private void prepareNavigationBtn()
        {
            tabView.customTabView = this;
            List<TabButtonData> tabList = new List<TabButtonData>();

            tabList.Add(new TabButtonData { title = L10n.Localize("TAB_POSITIONS"), icon = FontIcon.POSITION, iconColor = (Color)Application.Current.Resources["TBIconColor"] });
            tabList.Add(new TabButtonData { title = L10n.Localize("TAB_TRADE_BOOK"), icon = FontIcon.TRADE_BOOK, iconColor = (Color)Application.Current.Resources["TBIconColor"] });
            tabList.Add(new TabButtonData { title = L10n.Localize("TAB_HOLDINGS"), icon = FontIcon.HOLDINGS, iconColor = (Color)Application.Current.Resources["TBIconColor"] });
            tabList.Add(new TabButtonData { title = L10n.Localize("TAB_LIMITS"), icon = FontIcon.LIMITS, iconColor = (Color)Application.Current.Resources["TBIconColor"] });

            tabView.prepareTabs(tabList);
        }
        #region OverriddenMethod

        //oveeridden method which will get add when page is appear on device
        public override void onAppearing()
        {
            // Each time the page appears, the segment goes back to the first entry (all orders)
            // and loadOrdersData runs; on phones the main menu's home icon is set first.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                MainPage.MenuItems.HomeMainPageIcon();
            }
            //Set select segment 
            this.OrderStatusSegment.SetSelectedSegment(0);

            //load order data
            this.loadOrdersData();
        }

        public override void onDisappearing()
        {

        }
        #endregion

        #region TabViewDelegate
        /// <summary>
        /// on tab click method (tap on tab item) clicked
        /// </summary>
        /// <param name="navigationButtonView"></param>
        /// <param name="tabView"></param>
        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            // Tags 0 to 3 follow the tab order built in prepareNavigationBtn; each selects a view
            // under the "Trade" group of the main page's list, and any other tag does nothing.
            var mainPage = (MainPage)Application.Current.MainPage;
            if (navigationButtonView.tag == 0)
            {

                mainPage.expandableListView.SelectItem("Trade", "PositionView");
            }
            else if (navigationButtonView.tag == 1)
            {
                mainPage.expandableListView.SelectItem("Trade", "TradeBookView");
            }
            else if (navigationButtonView.tag == 2)
            {
                mainPage.expandableListView.SelectItem("Trade", "HoldingsView");
            }
            else if (navigationButtonView.tag == 3)
            {
                mainPage.expandableListView.SelectItem("Trade", "LimitsView");
            }
        }

        /// <summary>
        /// Initiate Cancel All Process
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void InitiateCancelAllOrderProcess(object sender, EventArgs args)
        {
            // DisplayCancelButton(true) refreshes the Cancel All button and also returns the alert
            // text; for example, with two plain open orders and one open CO order, the text is the
            // cancel-all question followed by the CO warning.
            CustomAlert alert = new CustomAlert();
            alert.ShowAlert(DisplayCancelButton(true), (obj) =>
            {
                if (obj.ToString().Equals("PositiveButton"))
                {
                    CustomActivityIndicatorManager.Show();
                    // Only the positive button starts the cancel; CancelAllOrderResponse hides the
                    // indicator again.
                    this.OrderService.CancelAllOrders(CancelAllOrderResponse);
                }
            }, L10n.Localize("WARNING"), L10n.Localize("Yes"), L10n.Localize("No"), null, false, false, false);
        }

        /// <summary>
        /// Cancel all order response
        /// </summary>
        /// <param name="responseCode">Response code.</param>
        private void CancelAllOrderResponse(int responseCode)
        {
            CustomActivityIndicatorManager.Hide();
            // Response code 1 means the cancel went through; any other code is shown as the
            // no-open-orders toast.
            if (responseCode == 1)
            {
                Utility.MakeToast(L10n.Localize("ORDERS_CANCELLED"));
                // Selecting the first segment returns the list to all orders after a successful
                // cancel.
                this.OrderStatusSegment.SetSelectedSegment(0);
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_OPEN_ORDERS"));
            }
        }
        #endregion

        #region HttpResponse
        /// <summary>
        /// Second step of loadOrdersData: it stores the CO price flag on RestClient for global use,
        /// then requests the order book with the current filterType and FilterOrders; code and
        /// message are not checked, so the order book is requested even after a failed flag call.
        /// </summary>
        private void COPriceResponse(bool flag, int code, string message)
        {
            RestClient.Instance.CoFlag = flag;
            //Should get order book
            this.OrderService.GetAllOrders(this.filterType, this.FilterOrders, OrderBookResponse);
        }

        /// <summary>
        /// Last step of the load chain: it hides the indicator, recomputes the Cancel All button
        /// from the service's filtered book, and fills the table only while IsCalled is false, so a
        /// later response leaves the shown list in place until retry or refresh clears the gate.
        /// </summary>
        private void OrderBookResponse(ObservableCollection<OrderModel> orders, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            this.DisplayCancelButton(true);
            if (!IsCalled)
            {
                this.HSTableView.LoadData(orders);
                this.IsCalled = true;
            }
        }
        #endregion
        #region GenericMethods

        /// <summary>
        /// Method to add segments
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="segmentNameArray"></param>
        private void AddSegments(SegmentControl segment, string[] segmentNameArray)
        {
            // Segments are added in array order, so the array position becomes the segment index
            // reported to SelectedSegmentChanged.
            foreach (string name in segmentNameArray)
            {
                segment.AddSegment(name);
            }

            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
        }
        #endregion

        #region TableViewListener

        /// <summary>method which is called when list row item is selected</summary>
        /// <param name="selectedItemIndex">row index</param>
        /// <param name="item">selected order model detail</param>
        public void OnItemSelected(int selectedItemIndex, OrderModel item)
        {
            
        }

        /// <summary>method which is called when retry button is cllicked</summary>
        public void OnRetryButtonClicked()
        {
            // Clearing the gate before reloading lets the next OrderBookResponse fill the table
            // again.
            this.IsCalled = false;
            this.loadOrdersData();
        }

        /// <summary>Method will be called when user will click pull to refresh button</summary>
        public void OnTableRefreshSelected()
        {
            // Same reset as retry, so pull-to-refresh reloads the list through the full CO flag
            // and order book chain.
            this.IsCalled = false;
            this.loadOrdersData();
        }

        #endregion

        #region PageDelegate
        /// <summary>method which will be called for chart
        /// if page is not supporting chart then it will do nothing</summary>
        /// <param name="x">x value</param>
        /// <param name="y">y value</param>
        public void ScrollToIndex(double x, double y)
        {
            
        }
        #endregion

        #region MenuOptionClick

        /// <summary>method which wil called when page is about to open with
        ///  any details as 
        /// page instance and page title ad iscleartop flag</summary>
        /// <param name="widgetView">page instance</param>
        /// <param name="title">page title to be displayed</param>
        /// <param name="addBottomPadding">if extra padding needed at bottom</param>
        private void OpenWidget(WidgetView widgetView, string title, bool addBottomPadding = true)
        {
            // Passes the widget and its title to the app navigation with the same fixed flags on
            // every call.
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, false, null, false, true);
        }

        /// <summary>method will called order book segment get changed
        /// it will redirect from one filter result to other filter 
        /// result</summary>
        /// <param name="senderObj">control instance</param>
        /// <param name="segmentIndex">selected segment index</param>
        private void OnSegmetChanged(object senderObj, int segmentIndex)
        {
            // The preset keeps All for any index outside 0 to 3.
            this.filterType = OrderFilterType.All;
            switch (segmentIndex)
            {
                case 0:
                    this.filterType = OrderFilterType.All;
                    break;

                case 1:
                    this.filterType = OrderFilterType.open;
                    break;

                case 2:
                    this.filterType = OrderFilterType.complete;
                    break;

                case 3:
                    this.filterType = OrderFilterType.cancelled;
                    break;
            }

            // Recomputes the Cancel All button for the new status, then asks the service to filter
            // the book with the new status and the current popup filter.
            this.DisplayCancelButton(true);
            this.OrderService.FilterOrderBook(this.filterType, this.FilterOrders);
        }

        /// <summary>method which will be called when menu with
        /// options will be called and any option will be
        /// selected </summary>
        /// <param name="Item">selected menu option detail</param>
        /// <param name="SelectedIndex">menu option index</param>
        /// <param name="item">selected order detail</param>
        /// <param name="ExpandableContextMenu">parent context menu for selected option</param>
        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, OrderModel item, ExpandableContextMenu ExpandableContextMenu)
        {
            // Every menu action needs a network connection; without one, only a toast is shown and
            // SelectedOrderModel is left unchanged.
            if (Utility.IsInternetAvailable())
            {
                // Stored before any request is sent so that the cancel and exit callbacks can read
                // this order's product code.
                this.SelectedOrderModel = item;
                //View Detail
                if (SelectedIndex == 5)
                {
                    // The detail view is opened on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.OpenWidget(new OrderDetailView(item), L10n.Localize("ORDER_DETAIL"), false);
                    });
                }

                // Alert
                else if (SelectedIndex == 0)
                {
                    // The alert view is built from the order itself with no scrip model; the
                    // indicator is shown before the widget opens.
                    CustomActivityIndicatorManager.Show();
                    var scripModel = new AlertView(null, 2, item);
                    MainPage.ProTradeNavigation.OpenWidget(scripModel, L10n.Localize("ALERT_CAPS_OFF"), false, null, false, true);
                }

                //watch list
                else if (SelectedIndex == 1)
                {
                    CustomActivityIndicatorManager.Show();
                    // The scrip is looked up by token and exchange segment; if it has no exchange
                    // name, the order's exchange is used before quotes are requested, and
                    // ShowQuotesResponseForAddWatchList hides the indicator.
                    ScripModel scripModel = RestClient.Instance.OmneFeeder.GetScripModels(item.Token, item.Exseg, true);
                    if (scripModel.ExchangeName == null)
                    {
                        scripModel.ExchangeName = item.Exchange;

                    }
                    this.stockDataServices.ShowQuotes(scripModel, false, ShowQuotesResponseForAddWatchList);

                }

                // modify
                else if (SelectedIndex == 4)
                {
                    // The modify form is prefilled from the selected order before it opens.
                    var placeOrder = new PlaceOrderWidget();
                    placeOrder.setOrderModel(item);
                    this.OpenWidget(placeOrder, L10n.Localize("MODIFY_ORDER_CAPS_OFF"));

                }
                //cancel order
                else if (SelectedIndex == 2)
                {
                    // Asks for confirmation with the order's display symbol as the alert title;
                    // nothing is sent unless the positive button is pressed.
                    CustomAlert alert = new CustomAlert();
                    string cancelOrderMsg = L10n.Localize("DO_YOU_WANT_TO_CANCAL_ORDER");
                    alert.ShowAlert(cancelOrderMsg, (obj) =>
                    {
                        if (obj.ToString().Equals("PositiveButton"))
                        {
                            // The request carries the order id, trade symbol and exchange; a BO
                            // order with no SyomOrderId goes to the BO cancel call and every other
                            // order to the normal cancel, and both report to CancelOrderResponse.
                            JObject request = new JObject();
                            request.Add("NestOrd", item.Id);
                            request.Add("sTradeSymbol", item.TradeSymbol);
                            request.Add("sExch", item.Exchange);
                            //boOrders
                            if(item.ProductCode.Equals("BO") && string.IsNullOrEmpty(item.SyomOrderId))
                            {
                                this.OrderService.CancelBOOrder(request, CancelOrderResponse);
                            }
                            else
                            {
                                this.OrderService.CancelOrder(request, CancelOrderResponse);
                            }
                            CustomActivityIndicatorManager.Show();
                        }
                    }, item.DisplaySymbol, L10n.Localize("Yes"), L10n.Localize("No"), null, false, false, true);
                }

                //exit order
                else if (SelectedIndex == 3)
                {
                    // Exit also asks for confirmation first; the request body and target depend on
                    // the product code.
                    CustomAlert alert = new CustomAlert();
                    string exitOrderMsg = L10n.Localize("DO_YOU_WANT_TO_EXIST_FROM_ORDER");
                    alert.ShowAlert(exitOrderMsg, (obj) =>
                    {
                        if (obj.ToString().Equals("PositiveButton"))
                        {
                            JObject request = new JObject();
                            //COOrders
                            if (item.ProductCode.Equals("CO"))
                            {
                                // A CO exit sends the order id together with the user's product
                                // alias, read from the user parameters.
                                var s_prd_ali = RestClient.Instance.UserParameter.GetUserParameter(Keys.S_Prdt_Ali).ToString();
                                request.Add("NestOrd", item.Id);
                                request.Add("s_prdt_ali", s_prd_ali);
                                this.OrderService.ExecuteExitOrder(request, "CO", ExitOrderResponse);
                                CustomActivityIndicatorManager.Show();
                            }
                            //boOrders
                            if (item.ProductCode.Equals("BO"))
                            {
                                // A BO exit uses different key names and adds SyomOrderId and
                                // status; product codes other than CO and BO send no request,
                                // which matches the menu hiding exit for them.
                                request.Add("nestordernumber", item.Id);
                                request.Add("SyomOrderId", item.SyomOrderId);
                                request.Add("status", item.Status);
                                this.OrderService.ExecuteExitOrder(request, "BO", ExitOrderResponse);
                                CustomActivityIndicatorManager.Show();
                            }
                        }
                    }, item.DisplaySymbol, L10n.Localize("Yes"), L10n.Localize("No"), null, false, false, true);
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE"));
            }
        }

        /// <summary>
        /// Cancel order response
        /// </summary>
        /// <param name="response">Response.</param>
        /// <param name="responseCode">Response code.</param>
        /// <param name="message">Message.</param>
        private void CancelOrderResponse(JObject response, int responseCode, string message)
        {
            // Response code 1 means success; the toast is chosen from SelectedOrderModel's product
            // code, and a CO order gets the exit-done text.
            CustomActivityIndicatorManager.Hide();
            if (responseCode == 1)
            {
                Log.print("Order Cancelled successfully," + response);
                if (this.SelectedOrderModel.ProductCode.Equals("CO"))
                {
                    Utility.MakeToast(L10n.Localize("ORDER_EXIT_DONE"));
                }
                else if (this.SelectedOrderModel.ProductCode.Equals("BO"))
                {
                    Utility.MakeToast(L10n.Localize("BRACKET_ORDER_CANCEL_DONE_SUCCESSFULLY"));
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("ORDER_CANCELLED"));
                }
                // After success the list returns to all orders and the Cancel All button is
                // recomputed.
                this.OrderStatusSegment.SetSelectedSegment(0);
                this.DisplayCancelButton(true);
            }
            else
            {
                // On failure the server message is both logged and shown.
                Log.print(message);
                Utility.MakeToast(message);
            }
        }

        /// <summary>
        /// Response of exit order
        /// </summary>
        /// <param name="response">Response.</param>
        /// <param name="responseCode">Response code.</param>
        /// <param name="message">Message.</param>
        private void ExitOrderResponse(JObject response, int responseCode, string message)
        {
            // Same flow as CancelOrderResponse, except that a BO success shows the bracket-order
            // exit text.
            CustomActivityIndicatorManager.Hide();
            if (responseCode == 1)
            {
                Log.print("Order Exited successfully," + response);
                //Exit order - COOrder
                if (this.SelectedOrderModel.ProductCode.Equals("CO"))
                {
                    Utility.MakeToast(L10n.Localize("ORDER_EXIT_DONE"));
                }
                else if (this.SelectedOrderModel.ProductCode.Equals("BO"))
                {
                    Utility.MakeToast(L10n.Localize("BRACKET_ORDER_EXIT_DONE_SUCCESSFULLY"));
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("ORDER_CANCELLED"));
                }

                this.OrderStatusSegment.SetSelectedSegment(0);
                this.DisplayCancelButton(true);
            }
            else
            {
                Log.print(message);
                Utility.MakeToast(message);
            }
        }

        /// <summary>
        /// Show quotes for alert
        /// </summary>
        /// <param name="sm"></param>
        /// <param name="responseCode"></param>
        /// <param name="message"></param>
        private void ShowQuotesResponseForAlert(ScripModel sm, int responseCode, string message)
        {
            // Hides the indicator and opens an alert view for the quoted scrip with no order
            // attached; responseCode is not checked.
            CustomActivityIndicatorManager.Hide();
            var AlertView = new AlertView(sm, 2, null);
            MainPage.ProTradeNavigation.OpenWidget(AlertView, L10n.Localize("ALERT_CAPS_OFF"), false, null, false, true);
        }

        /// <summary>
        /// Next call back for quote detail
        /// </summary>
        /// <param name="sm"></param>
        /// <param name="responseCode"></param>
        /// <param name="message"></param>
        private void ShowQuotesResponseForAddWatchList(ScripModel sm, int responseCode, string message)
        {
            // The indicator is hidden and the watch-list picker opens on the main thread, because
            // the quote callback is not guaranteed to arrive there.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                Utility.OpenWatchListSelection(sm, this.AddToWatchListCallback);
            });
        }

        /// <summary>
        /// AddToWatchList Response
        /// </summary>
        private void AddToWatchListCallback(int code, string message)
        {
            // Only a failed add is reported; success gives no feedback here.
            if (code != 1)
            {
                Utility.MakeToast(message);
            }
        }
        #endregion

        #region
        /// <summary>method will be called when menu is about to 
        /// draw
        /// it can be wither at the time of menu set or on 
        /// update of menu in real time</summary>
        /// <param name="menu">menu instance</param>
        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, OrderModel item)
        {
            // Indices refer to the menu positions loaded in the constructor; for example, an open
            // CO order with a SyomOrderId and status "OPEN" keeps only alert, watch list, exit and
            // detail.
            if(Utility.IsOrderOpen(item))
            {
                //Only BO and CO Orders should have exit order
                if (!item.ProductCode.Equals("BO") && !item.ProductCode.Equals("CO"))
                {
                    // Exit (index 3) stays only for open BO and CO orders.
                    menu.SetMenuItemVisibility(3, false);
                }

              
                //BO Order executed orders cannont be cancelled
                if (item.ProductCode.Equals("BO") && !string.IsNullOrEmpty(item.SyomOrderId))
                {
                    // Cancel (index 2) is hidden once a BO order has a SyomOrderId, which matches
                    // the cancel path that sends only BO orders without one to CancelBOOrder.
                    menu.SetMenuItemVisibility(2, false);
                }

                //CO Active Order Should not have cancel
                if (item.ProductCode.Equals("CO"))
                {
                    // Open CO orders never show cancel; they are closed through exit instead.
                    menu.SetMenuItemVisibility(2, false);
                }

                //CO Active Order Should not have modify
                if (item.ProductCode.Equals("CO") && !string.IsNullOrEmpty(item.SyomOrderId) && item.Status.ToLower().Equals("open"))
                {
                    // The status check is case-insensitive because the value is lower-cased before
                    // it is compared.
                    menu.SetMenuItemVisibility(4, false);
                }
            }
            else
            {
                // Closed orders lose alert, cancel, exit and modify, leaving only watch list (1)
                // and detail (5).
                menu.SetMenuItemVisibility(0, false);
                menu.SetMenuItemVisibility(2, false);
                menu.SetMenuItemVisibility(3, false);
                menu.SetMenuItemVisibility(4, false);
            }
        }
        #endregion


        private async void FilterButtonClicked(object sender, EventArgs e)
        {
            // Pushing is skipped while this popup instance is already on the stack, so repeated
            // taps do not stack it twice.
            if (!PopupNavigation.Instance.PopupStack.Contains(this.OrderFilter))
            {
                await PopupNavigation.Instance.PushAsync(this.OrderFilter);
            }
        }
        public void OnFilterApplied(FilterDataModel filter)
        {
            this.FilterOrders = filter;
            // A null filter, or one whose four fields are all "ALL", counts as no filter and gives
            // the icon the secondary text color; any other value colors it with Primary to show
            // that a filter is active.
            if (filter == null || (filter.Exchange.Equals("ALL") && filter.ProductType.Equals("ALL") && filter.Action.Equals("ALL") && filter.Status.Equals("ALL")))
            {
                this.btn_1.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            }
            else
            {
                this.btn_1.TextColor = (Color)Application.Current.Resources["Primary"];
            }
            // The button is recomputed before the book is refiltered, both with the new
            // FilterOrders.
            this.DisplayCancelButton(true);
            this.OrderService.FilterOrderBook(this.filterType, this.FilterOrders);
        }

        /// <summary>
        /// Counts the open orders in the currently filtered book by kind, shows or hides Cancel All
        /// from those counts, and returns the confirmation text that InitiateCancelAllOrderProcess
        /// shows.
        /// </summary>
        public string DisplayCancelButton(bool handleCancelButtonVisiblity = false)
        {
            int cOrdersCounter = 0;
            int boOrdersCounter = 0;
            int normalOrders = 0;
            var ordersList = this.OrderService.FilterOrderBook(this.filterType, this.FilterOrders);

            // Only open orders are counted: a BO order counts only without a SyomOrderId, every CO
            // order counts, and every other product code counts as a normal order.
            foreach (var order in ordersList)
            {
                if (Utility.IsOrderOpen(order))
                {
                    if (order.ProductCode.Equals("BO"))
                    {
                        //when is in collection
                        if (order.SyomOrderId == null || order.SyomOrderId.Equals(""))
                        {
                            boOrdersCounter++;
                        }
                    }
                    else if (order.ProductCode.Equals("CO"))
                    {
                        cOrdersCounter++;
                    }
                    else
                    {
                        normalOrders++;
                    }
                }
            }
            // Stays empty when no counted open orders exist, so the caller gets an empty message.
            string count = "";
            if (boOrdersCounter > 0)
            {
                count = L10n.Localize("CANT_CANCEL_BO_ORDER");
            }
            // When only CO orders are present this replaces the BO text, and the line below
            // replaces both with the combined text when both kinds exist.
            if (cOrdersCounter > 0)
            {
                count = L10n.Localize("CANT_CANCEL_CO_ORDER");
            }
            if (boOrdersCounter > 0 && cOrdersCounter > 0)
            {
                count = L10n.Localize("CANT_CANCEL_BO_CO_ORDER");
            }
            // The cancel-all question is put in front of any warning; for example, one normal and
            // one BO order give the question followed by the BO warning.
            if (normalOrders > 0)
            {
                count = L10n.Localize("DO_YOU_WANT_TO_CANCAL_ALL_ORDER") + count;
            }

            // Visibility is set on the main thread; the button shows only when the flag is true
            // and a normal or uncovered BO order exists, so open CO orders alone never show it.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (handleCancelButtonVisiblity)
                {
                    if (normalOrders > 0 || boOrdersCounter > 0)
                    {
                        this.CancelAllBtn.IsVisible = true;
                    }
                    else
                    {
                        this.CancelAllBtn.IsVisible = false;
                    }
                }
                else
                {
                    this.CancelAllBtn.IsVisible = false;
                }
            });

            // Callers that only need the button update ignore this returned text.
            return count;
        }
    }
}
