/*
 * Shows one exercise order as a widget with three parts: a live quote header for its instrument, a
 * table of the order's fields built from a JSON cell config, and a bottom tab bar of actions. The
 * constructor first resolves the instrument and starts its quotes, then fills the table, then
 * builds the tabs, and which tabs appear depends on the order status. Tab clicks come back through
 * onTabClicked, which opens the alert or edit widget, opens the watchlist picker, or asks for
 * confirmation and sends a cancel request that closes the widget on success. A CanClick flag,
 * reset in onAppearing, stops the alert and edit widgets from opening twice before the screen
 * shows again.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExerciseOrderDetail : WidgetView, HSTableViewListener<ExerciseOrderModel>, ICustomTabView
    {
        /// <summary>
        /// The order being shown is set once in the constructor. The edit widget receives it
        /// unchanged, and the cancel request sends its ExerciseDelNumber.
        /// </summary>
        ExerciseOrderModel exerciseOrderModel = null;
        /// <summary>
        /// Cell definitions read from Config.ExerciseOrderDetail.json. OnModelDataCallback finds
        /// the status row by matching each entry's Title.
        /// </summary>
        List<HSTableCellConfigModel> HSConfigModelList = null;
        HSTableView<ExerciseOrderModel, VerticalDetailCell> HSTableView;

        IStockDataService sdr;
        ScripModel scripModel;
        /// <summary>
        /// The first tap on Alert or Edit sets this to false, and later taps on either return early
        /// until onAppearing sets it back to true. The Cancel and Add to watchlist taps never read
        /// it.
        /// </summary>
        private bool CanClick = true;
        private IExerciseService OrderService;


        public ExerciseOrderDetail(ExerciseOrderModel exerciseOrderModel)
        {
            InitializeComponent();
            this.exerciseOrderModel = exerciseOrderModel;

            // Looks up the instrument by the order's symbol and exchange segment. If the result
            // has no ExchangeName, it is filled from the order's Exchange.
            scripModel = RestClient.Instance.OmneFeeder.GetScripModels(exerciseOrderModel.Symbol, exerciseOrderModel.ExchSeg, true);
            if (scripModel.ExchangeName == null)
            {
                scripModel.ExchangeName = exerciseOrderModel.Exchange;
            }
            sdr = RestClient.Instance.GetStockDataService();
            sdr.ShowQuotes(scripModel);
            ScriptModelLayout.SetupCell(scripModel);
            ScriptModelLayout.SetSeparatorVisiblity(true);
            OrderService = RestClient.Instance.GetExerciseService();

            // The table shows a single model, so it has no separators, a transparent background,
            // uneven row heights, no selection highlight and refresh turned off.
            HSTableView = new HSTableView<ExerciseOrderModel, VerticalDetailCell>(ListViewCachingStrategy.RecycleElement);

            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            tableView.Children.Add(HSTableView);
            HSTableView.DisableRefresh();


            HSConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.ExerciseOrderDetail.json"));
            // Binds the one order to the cell config list, with OnModelDataCallback as the
            // per-cell callback.
            HSTableView.LoadModel(exerciseOrderModel, HSConfigModelList, true, OnModelDataCallback);

            prepareNavigationBtn();
            TapGestures();

        }

        /// <summary>
        /// Makes the whole quote header tappable, and a tap opens the instrument's detail page.
        /// </summary>
        private void TapGestures()
        {
            CustomTapGestureRecognizer tapQty = new CustomTapGestureRecognizer();
            tapQty.Tapped += (s, e) =>
            {
                openWatchList();
            };
            ScriptModelLayout.GestureRecognizers.Add(tapQty.TapGestureRecognizer);

        }
        private void openWatchList()
        {
            // Desktop and tablet open the full StockDetailPage titled with the trading symbol.
            // Phones open the lazy-loading page with an empty title and with the watchlist and
            // alert menu icons added before it opens. Any other idiom opens nothing.
            if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                StockDetailPage widgetView = new StockDetailPage(scripModel);
                widgetView.Title = scripModel.TradingSymbol;
                widgetView.isFromWatchlist = false;
                MainPage.ProTradeNavigation.OpenWidget(widgetView, scripModel.TradingSymbol, false);
            }
            else if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                StockDetailLazyLoadPage stockLazyDetailPage = new StockDetailLazyLoadPage(scripModel);
                stockLazyDetailPage.Title = "";
                stockLazyDetailPage.isFromWatchlist = false;
                MainPage.ProTradeNavigation.StockDetailPageIcons();
                stockLazyDetailPage.AddAddToWatchlistIcon();
                stockLazyDetailPage.AddAlertMenuIcon();
                MainPage.ProTradeNavigation.OpenWidget(stockLazyDetailPage, scripModel.TradingSymbol, false);
            }
        }
        private void prepareNavigationBtn()
        {
            // Registers this widget as the receiver of tab clicks, which arrive in onTabClicked.
            tabView.customTabView = this;

            List<TabButtonData> tabButtonDatas = new List<TabButtonData>();

            // Status is lowercased before comparing, so "OPEN" and "Open" both match. Only open,
            // trigger pending and the two after-market request states get Cancel and Edit. For
            // example, "Trigger Pending" yields four tabs, while any other status yields only
            // Alert and Add to watchlist.
            if (exerciseOrderModel.Status.ToLower().Equals("open") || exerciseOrderModel.Status.ToLower().Equals("trigger pending") || exerciseOrderModel.Status.ToLower().Equals("after market order req received") || exerciseOrderModel.Status.ToLower().Equals("modify after market order req received"))
            {
                TabButtonData alertsView = new TabButtonData();
                alertsView.title = L10n.Localize("ORDER_DETAIL_ALERT", "");
                alertsView.icon = FontIcon.Alert;
                alertsView.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tabButtonDatas.Add(alertsView);

                TabButtonData addToWatchListView = new TabButtonData();
                addToWatchListView.title = L10n.Localize("ADD_TO_WATCHLIST", "");
                addToWatchListView.icon = FontIcon.ADD_WATCHLIST;
                addToWatchListView.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tabButtonDatas.Add(addToWatchListView);

                TabButtonData btn_cancelOrder = new TabButtonData();
                btn_cancelOrder.title = L10n.Localize("Cancel", "");
                btn_cancelOrder.icon = FontIcon.CLOSE;
                btn_cancelOrder.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tabButtonDatas.Add(btn_cancelOrder);

                TabButtonData btn_editOrder = new TabButtonData();
                btn_editOrder.title = L10n.Localize("ORDER_DETAIL_EDIT", "");
                btn_editOrder.icon = FontIcon.EDIT;
                btn_editOrder.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tabButtonDatas.Add(btn_editOrder);

                tabView.prepareTabs(tabButtonDatas);
            }

            else
            {
                // These are the same first two tabs, in the same order as the pending layout, so
                // the first two branches of onTabClicked serve both layouts.
                TabButtonData alertsView = new TabButtonData();
                alertsView.title = L10n.Localize("ORDER_DETAIL_ALERT", "");
                alertsView.icon = FontIcon.Alert;
                alertsView.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tabButtonDatas.Add(alertsView);

                TabButtonData addToWatchListView = new TabButtonData();
                addToWatchListView.title = L10n.Localize("ADD_TO_WATCHLIST", "");
                addToWatchListView.icon = FontIcon.ADD_WATCHLIST;
                addToWatchListView.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                tabButtonDatas.Add(addToWatchListView);

                tabView.prepareTabs(tabButtonDatas);

            }
        }

        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {

            var mainPage = (MainPage)Xamarin.Forms.Application.Current.MainPage;

            // The branches follow the order in which prepareNavigationBtn adds tabs: 0 is Alert, 1
            // is Add to watchlist, 2 is Cancel and 3 is Edit.
            if (navigationButtonView.tag == 0)
            {

                // The check and the set both happen inside one lock, so two quick taps cannot both
                // get through. The flag stays false after the widget opens.
                lock (this)
                {
                    if (CanClick)
                    {
                        CanClick = false;
                    }
                    else

                    { return; }
                }

                AlertView alertView = new AlertView(scripModel, 2);
                MainPage.ProTradeNavigation.OpenWidget(alertView, L10n.Localize("ALERT_CAPS_OFF", ""), true);

            }

            else if (navigationButtonView.tag == 1)
            {
                // Opens the watchlist picker, and AddToWatchListCallback only reports failures.
                Utility.OpenWatchListSelection(scripModel, AddToWatchListCallback);
            }
            else if (navigationButtonView.tag == 2)
            {
                // Cancelling asks for confirmation first. Only the positive button sends the
                // request, and the spinner shown here is hidden in CancelOrderResponse.
                CustomAlert customAlert = new CustomAlert();
                string message = L10n.Localize("DO_YOU_WANT_TO_CANCAL_ORDER", "");
                customAlert.ShowAlert(message, (obj) =>
                {
                    if (obj.ToString().Equals("PositiveButton"))
                    {
                        CustomActivityIndicatorManager.Show();
                        OrderService.CancelExerciseOrder(exerciseOrderModel.ExerciseDelNumber, CancelOrderResponse);
                    }

                }, L10n.Localize("WARNING", ""), L10n.Localize("Ok", ""), L10n.Localize("Cancel", "")
                );
            }
            else if (navigationButtonView.tag == 3)
            {

                // Uses the same once-per-appearance guard as the Alert tab.
                lock (this)
                {
                    if (CanClick)
                    {
                        CanClick = false;
                    }
                    else

                    { return; }
                }

                // Editing reuses PlaceExerciseOrder. It is given the instrument first and then the
                // existing order, and it opens as a popup.
                PlaceExerciseOrder editOrderView = new PlaceExerciseOrder();
                editOrderView.setScript(scripModel);
                editOrderView.setEditOrder(exerciseOrderModel);

                OpenWidget(editOrderView, L10n.Localize("MODIFY_ORDER_CAPS_OFF", ""), true);
            }


        }
        /// <summary>
        /// The spinner is hidden on every outcome. Response code 1 means success: it shows a toast
        /// and closes this widget. Any other code shows the message the service returned.
        /// </summary>
        private void CancelOrderResponse(string response, int responseCode, string message)
        {
            CustomActivityIndicatorManager.Hide();
            if (responseCode == 1)
            {
                Utility.MakeToast(L10n.Localize("ORDER_CANCELLED", ""));
                CloseWidget();
            }
            else
            {
                Utility.MakeToast(message);
            }
        }
        /// <summary>
        /// Code 1 is treated as success and shows nothing, while any other code shows the returned
        /// message as a toast.
        /// </summary>
        private void AddToWatchListCallback(int code, string message)
        {
            if (code != 1)
            {
                Utility.MakeToast(message);
            }
        }
        /// <summary>
        /// Called for each cell as the table loads. Only the row whose config Title is "Status" is
        /// recoloured, and the colour is based on the text that row already shows.
        /// </summary>
        private void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, dynamic model)
        {
            if (config.Title.Equals("Status"))
            {
                cell._ValueLabel.TextColor = Utility.GetStatusColor(cell._ValueLabel.Text);
            }

        }


        /// <summary>
        /// Runs each time the widget shows. It rebinds the quote header, which onDisappearing
        /// unbound, resets the menu icons, and re-enables Alert and Edit under the same lock that
        /// onTabClicked uses.
        /// </summary>
        public override void onAppearing()
        {
            ScriptModelLayout.SetupCell(scripModel);
            MainPage.MenuItems.NormalPageIcon();
            lock (this)
            {
                CanClick = true;
            }
        }

        public override void onDisappearing()
        {
            ScriptModelLayout.removeBinding();
        }

        /// <summary>
        /// The table listener callbacks do nothing, because the table holds one order with no
        /// selection highlight and no refresh.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, ExerciseOrderModel item)
        {

        }

        public void OnRetryButtonClicked()
        {

        }

        public void OnTableRefreshSelected()
        {

        }

        public void ScrollToIndex(double x, double y)
        {

        }

        /// <summary>
        /// Thin wrappers over the shared navigation, where the last argument chooses whether the
        /// widget opens as a popup.
        /// </summary>
        private void OpenWidget(WidgetView widgetView, string title, bool IsNavigateInPopup)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, IsNavigateInPopup);
        }

        private void CloseWidget()
        {
            MainPage.ProTradeNavigation.CloseWidget();
        }
    }
}
