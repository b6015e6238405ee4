/*
 * Shows the details of one trade. The constructor looks up a scrip model from the trade's symbol
 * and segment, starts quotes for it, fills a filled/total quantity and price header, and loads a
 * table whose rows come from a JSON cell config. It then builds a tab bar of actions. Tapping the
 * scrip header opens a stock detail page, and the tabs open an alert widget, watchlist selection
 * or position conversion. The flags CanClick and isEnableFlag are cleared when used and reset in
 * onAppearing, so repeated taps open at most one widget until the view appears again.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class TradeDetailView : WidgetView, ICustomTabView, IPopupClose
    {
        HSTableView<TradeModel, VerticalDetailCell> HSTableView;
        IStockDataService sdr;
        ScripModel scripModel;
        TradeModel tradeModel;
        /// <summary>
        /// Set true in onAppearing and cleared once the header tap opens stock detail, so a second
        /// tap before the view reappears does nothing.
        /// </summary>
        bool isEnableFlag;
        /// <summary>
        /// Shared by the alert tab and position conversion: checked and cleared under lock(this),
        /// and reset to true in onAppearing. It starts true so the first tap works before
        /// onAppearing has run.
        /// </summary>
        bool CanClick = true;

        public TradeDetailView(TradeModel tradeModel)
        {
            scripModel = RestClient.Instance.OmneFeeder.GetScripModels(tradeModel.Symbol, tradeModel.Exchseg, true);
            // Display fields come from the trade rather than the looked-up scrip.
            scripModel.DisplaySymbol = tradeModel.SymbolName;
            scripModel.SymbolDescription = tradeModel.SymbolDetail;
            // The exchange name is taken from the trade only when the scrip has none; an existing
            // value is kept.
            if (scripModel.ExchangeName == null) scripModel.ExchangeName = tradeModel.Exchange;
            this.tradeModel = tradeModel;
            sdr = RestClient.Instance.GetStockDataService();
            sdr.ShowQuotes(scripModel, false, null);

            // ScriptModelLayout, MainGrid, the labels and tabView are XAML fields, so they are
            // only used after this call.
            InitializeComponent();

            ScriptModelLayout.SetupCell(scripModel);
            ScriptModelLayout.SetSeparatorVisiblity(false);
            HSTableView = new HSTableView<TradeModel, VerticalDetailCell>(ListViewCachingStrategy.RecycleElement);
            // Row definitions for the table are read from the JSON file and applied by LoadModel
            // below.
            List<HSTableCellConfigModel> cellConfigList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.NewTradeDetail.json"));
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.DisableRefresh();

            // The table goes into column 0, row 1 of MainGrid.
            MainGrid.Children.Add(HSTableView, 0, 1);
            // Shows filled over total quantity with the NoDecimal format, e.g. FillQty 40 and Qty
            // 100 give "40/100".
            fillqtyLbl.Text = NumberFormatConverter.FormatNumberValue(tradeModel.DecimalPrecision, tradeModel.FillQty, "NoDecimal") + "/" + NumberFormatConverter.FormatNumberValue(tradeModel.DecimalPrecision, tradeModel.Qty, "NoDecimal");
            priceLbl.Text = CurrencyConverter.FormatCurrencyValue(tradeModel.DecimalPrecision, tradeModel.Price, null);

            // OnModelDataCallback is passed as the per-cell callback, so every row's value is
            // reformatted after loading.
            HSTableView.LoadModel(tradeModel, cellConfigList, true, OnModelDataCallback);

            prepareNavigationBtn();

            TapGestures();
        }

        void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, object model)
        {
            // Each cell's text is treated as a number: it is parsed back and formatted again with
            // the trade's decimal precision, so all rows share one number format whatever the
            // config produced.
            cell._ValueLabel.Text = NumberFormatConverter.FormatNumberValue(tradeModel.DecimalPrecision, Utility.ParseDouble(cell._ValueLabel.Text), null);
        }

        void TapGestures()
        {
            var tapGestureRecognizer = new CustomTapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // On a tablet the detail popup is closed first, then stock detail may open.
                if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    OnPopupClose();
                }

                if (isEnableFlag)
                {
                    openWatchList();
                    isEnableFlag = false;
                }
            };
            this.ScriptModelLayout.GestureRecognizers.Add(tapGestureRecognizer.TapGestureRecognizer);
        }

        private void openWatchList()
        {
            // Desktop and tablet get a full StockDetailPage titled with the trading symbol. A
            // phone gets the lazy-load page with an empty title and its watchlist and alert icons
            // added before opening. Any other idiom opens nothing.
            if (DeviceInfo.Idiom == DeviceIdiom.Desktop || (DeviceInfo.Idiom == DeviceIdiom.Tablet))
            {
                StockDetailPage stockDetailPage = new StockDetailPage(scripModel)
                {
                    Title = scripModel.TradingSymbol,
                    isFromWatchlist = false
                };
                MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scripModel.TradingSymbol, false, null, false, true);
            }
            else if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                StockDetailLazyLoadPage stockDetailPage = new StockDetailLazyLoadPage(scripModel, 0)
                {
                    Title = "",
                    isFromWatchlist = false
                };
                MainPage.ProTradeNavigation.StockDetailPageIcons();
                stockDetailPage.AddAddToWatchlistIcon();
                stockDetailPage.AddAlertMenuIcon();
                MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scripModel.TradingSymbol, false, null, false, true);
            }
        }
        void prepareNavigationBtn() {
            // Registers this view as the handler, so button taps reach onTabClicked.
            tabView.customTabView = this;

            List<TabButtonData> button_data = new List<TabButtonData>(); ;
            TabButtonData alert = new TabButtonData();
            alert.title = L10n.Localize("ORDER_DETAIL_ALERT", "");
            alert.icon = FontIcon.Alert;
            alert.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            button_data.Add(alert);

            TabButtonData addwatchlist = new TabButtonData();
            addwatchlist.title = L10n.Localize("ADD_TO_WATCHLIST", "");
            addwatchlist.icon = FontIcon.ADD_WATCHLIST;
            addwatchlist.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            button_data.Add(addwatchlist);

            // The position conversion tab is left out when Pcode is "BO" or "CO", so only tags 0
            // and 1 exist then.
            if (!(tradeModel.Pcode.Equals("BO")) && !(tradeModel.Pcode.Equals("CO")))
            {
                TabButtonData position_conversion = new TabButtonData();
                position_conversion.title = L10n.Localize("POSITION_CONVERSION", "");
                position_conversion.icon = FontIcon.POSITION_CONVERSION;
                position_conversion.iconColor = (Color)Application.Current.Resources["TBIconColor"];
                button_data.Add(position_conversion);
            }

            tabView.prepareTabs(button_data);
        }
        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            MainPage mainPage = (MainPage)Application.Current.MainPage;
            // Tags 0, 1 and 2 match the order in which prepareNavigationBtn adds alert, watchlist
            // and conversion.
            if (navigationButtonView.tag == 0)
            {
                // The check and clear happen together under the lock, so only the first tap passes
                // until onAppearing re-arms CanClick.
                lock (this)
                {
                    if (CanClick)
                    {
                        CanClick = false;
                    }
                    else
                    {
                        return;
                    }
                }
                AlertView alertView = new AlertView(scripModel, 0, null);
                MainPage.ProTradeNavigation.OpenWidget(alertView, L10n.Localize("ALERT_CAPS_OFF", ""), true, null, false, true);
            }
            else if (navigationButtonView.tag == 1)
            {
                addToWatchlist();
            }
            else if (navigationButtonView.tag == 2)
            {
                PositionConversionClicked();
            }
        }

        void addToWatchlist()
        {
            Utility.OpenWatchListSelection(scripModel, AddToWatchListCallback);
        }
        /// <summary>
        /// Code 1 passes silently; any other code shows the returned message as a toast.
        /// </summary>
        private void AddToWatchListCallback(int code, string message)
        {
            if (code != 1)
            {
                Utility.MakeToast(message);
            }
        }
        void PositionConversionClicked()
        {
            // Conversion needs both the OrderRest check and PosFlag; each failure shows its own
            // toast. CanClick is used only when the widget really opens, so denial toasts can
            // repeat.
            if (OrderRest.IsPositionConversionPossiable(tradeModel.Pcode, tradeModel.Exchange, tradeModel.Symbol, tradeModel.Exchseg))
            {
                if (tradeModel.PosFlag)
                {
                    lock (this)
                    {
                        if (CanClick)
                        {
                            CanClick = false;
                        }
                        else
                        {
                            return;
                        }
                    }
                    PositionConversionWidget stockDetailFundsWidget = new PositionConversionWidget();
                    stockDetailFundsWidget.setTrade(tradeModel);
                    OpenWidget(stockDetailFundsWidget, L10n.Localize("POSITION_CONVERSION", ""));
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("PARTIAL_POSITION_DISABLED", ""));
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("TRADE_CONVERSION_DENIAL", ""));
            }
        }

        /// <summary>
        /// Lifecycle hooks with no behaviour for this view.
        /// </summary>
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
            // Runs when the view comes back into view. It re-arms the header tap and the tab
            // guard, and rebinds the header that onDisappearing unbound.
            isEnableFlag = true;
            MainPage.MenuItems.NormalPageIcon();
            ScriptModelLayout.SetupCell(scripModel);

            lock (this)
            {
                CanClick = true;
            }
        }

        public override void onDisappearing()
        {
            // Undone by the SetupCell call in onAppearing.
            ScriptModelLayout.removeBinding();
        }

        /// <summary>
        /// Opens the widget with the same fixed navigation arguments used for the alert widget.
        /// </summary>
        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true, null, false, true);
        }

        /// <summary>
        /// Implements IPopupClose by closing the current widget; the tablet header tap also calls
        /// it.
        /// </summary>
        public void OnPopupClose()
        {
            MainPage.ProTradeNavigation.CloseWidget();
        }
    }
}
