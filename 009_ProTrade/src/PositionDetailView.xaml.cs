/*
 * Shows the details of one trading position and the actions a user can take on it. The constructor
 * looks up the scrip for the position, asks the stock data service for its quotes, and builds a
 * table of position fields from a JSON cell configuration. It then fills the net quantity and
 * amount labels and builds a row of action tabs. Tab clicks are matched by their tag index to the
 * alert, watchlist, partial conversion and square-off actions. Two flags guard against double
 * actions: CanClick stops a second conversion or order widget from opening, and isEnableFlag lets
 * the scrip header open stock details only once. onAppearing resets both flags.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PositionDetailView : WidgetView, ICustomTabView
    {
        private PositionModel item;
        private List<HSTableCellConfigModel> HSConfigModelList;
        private HSTableView<PositionModel, VerticalDetailCell> HSTableView;
        private IStockDataService sdr;
        private ScripModel scripModel;
        /// <summary>
        /// Allows the scrip header tap to act; onAppearing sets it and each header tap that acts
        /// clears it.
        /// </summary>
        private bool isEnableFlag;
        /// <summary>
        /// Shared by ConversionClicked and SquareOffClicked. It is set to false when either one
        /// opens a widget, and only onAppearing sets it back to true, so repeated clicks open a
        /// single widget.
        /// </summary>
        bool CanClick = true;

        bool IsPPConversionAllowed;

        public PositionDetailView(PositionModel item, bool IsPPConversionAllowed = true)
        {           
            this.item = item;
            this.IsPPConversionAllowed = IsPPConversionAllowed;
            scripModel = RestClient.Instance.OmneFeeder.GetScripModels(item.Token, item.ExchangeSeg, true);
            // A scrip with no exchange name takes the exchange of the position.
            if (scripModel.ExchangeName == null)
            {
                scripModel.ExchangeName = item.Exchange;

            }

            sdr = RestClient.Instance.GetStockDataService();
            sdr.ShowQuotes(scripModel, false, null);

            // The XAML-defined controls used below (ScriptModelLayout, tabView, MainGrid and the
            // labels) exist only after InitializeComponent.
            InitializeComponent();
            this.ScriptModelLayout.SetupCell(scripModel);

            this.ScriptModelLayout.SetSeparatorVisiblity(false);

            // BO and CO positions hide the tab bar, and prepareNavigationBtn also leaves out their
            // conversion and square-off tabs.
            if (item.PCode.Equals("BO") || item.PCode.Equals("CO"))
            {
                tabView.IsVisible = false;
            }
            else
            {
                tabView.IsVisible = true;
            }

            this.HSTableView = new HSTableView<PositionModel, VerticalDetailCell>(ListViewCachingStrategy.RecycleElement);
            // The JSON list sets which position properties the table shows and in which rows.
            HSConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.NewPositionDetail.json"));
            this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            this.HSTableView.SetBackGroundColor(Color.Transparent);
            this.HSTableView.SetHasUnevenRows(true);
            this.HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HSTableView.SetSelectionHighLight(false);
            this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            // Places the table in column 0, row 1 of MainGrid.
            MainGrid.Children.Add(this.HSTableView,0,1);
            this.HSTableView.DisableRefresh();

            // The net quantity is shown with the "NoDecimal" format. The net amount is shown as
            // currency, using the decimal precision of the position.
            fillqtyLbl.Text = NumberFormatConverter.FormatNumberValue(item.DecimalPrecision, item.NetQty, "NoDecimal");
            priceLbl.Text = CurrencyConverter.FormatCurrencyValue(item.DecimalPrecision, item.NetAmt, null);

            
            // OnModelDataCallback runs for each cell as the position is bound, so price and amount
            // values can be reformatted.
            this.HSTableView.LoadModel(item, HSConfigModelList, true, OnModelDataCallback);
            this.prepareNavigationBtn();
            TapGestures();
            
        }

        /// <summary>
        /// Parses the text already placed in a cell back to a double and formats it again with the
        /// decimal precision of the position. Buy-side properties are in the first value label and
        /// sell-side properties are in the second, so the two are checked on their own.
        /// </summary>
        private void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, object model)
        {

            if (config.PropertyName.Equals("LTP") || config.PropertyName.Equals("BEP") || config.PropertyName.Equals("FillBuyAmt") || config.PropertyName.Equals("DayBuyAvgPrc") || config.PropertyName.Equals("NetBuyAmt") || config.PropertyName.Equals("NetBuyAvgPrc"))
            {
                cell._ValueLabel.Text = NumberFormatConverter.FormatNumberValue(item.DecimalPrecision, Utility.ParseDouble(cell._ValueLabel.Text), null);
            }

            if (config.PropertyName2.Equals("FillSellAmt") || config.PropertyName2.Equals("DaySellAvgPrc") || config.PropertyName2.Equals("NetSellAmt") || config.PropertyName2.Equals("NetSellAvgPrc"))
            {
                cell._ValueLabel2.Text = NumberFormatConverter.FormatNumberValue(item.DecimalPrecision, Utility.ParseDouble(cell._ValueLabel2.Text), null);
            }          
        }

        /// <summary>
        /// After the header opens stock details, the flag is cleared, so more taps do nothing until
        /// the view appears again.
        /// </summary>
        private void TapGestures()
        {
            CustomTapGestureRecognizer tapGesture = new CustomTapGestureRecognizer();
            tapGesture.Tapped += (s, e) => 
            {
                if (isEnableFlag)
                {
                    openWatchList();
                    isEnableFlag = false;
                }
            };

            this.ScriptModelLayout.GestureRecognizers.Add(tapGesture.TapGestureRecognizer);
        }
    

    /// <summary>
    /// On desktop or tablet, the current widget is closed and a full StockDetailPage opens. On
    /// phone, a lazy-load detail page opens with its watchlist and alert icons. Any other idiom
    /// does nothing.
    /// </summary>
    private void openWatchList()
    {
        if(DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
        {
                MainPage.ProTradeNavigation.CloseWidget();
                StockDetailPage stockDetailPage = new StockDetailPage(scripModel);
                stockDetailPage.Title = scripModel.TradingSymbol;
                stockDetailPage.isFromWatchlist = false;
                MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scripModel.TradingSymbol, false, null, false, true);
        }
        else if(DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                StockDetailLazyLoadPage lazyLoadPage = new StockDetailLazyLoadPage(scripModel, 0);
                lazyLoadPage.Title = "";
                lazyLoadPage.isFromWatchlist = false;
                MainPage.ProTradeNavigation.StockDetailPageIcons();
                lazyLoadPage.AddAddToWatchlistIcon();
                lazyLoadPage.AddAlertMenuIcon();
                MainPage.ProTradeNavigation.OpenWidget(lazyLoadPage, scripModel.TradingSymbol, false, null, false, true);
        }
    }

        /// <summary>
        /// The order of the tabs sets their tags, which onTabClicked relies on: 0 is alert, 1 is
        /// watchlist, then conversion if allowed, then square-off when the net quantity is not
        /// zero. For example, with conversion not allowed and NetQty 5, the square-off tab gets tag
        /// 2.
        /// </summary>
        private void prepareNavigationBtn()
        {        
             

            tabView.customTabView = this;
            tabView.increaseTabSize(tabView, 47);
            List<TabButtonData> tabsData = new List<TabButtonData>();
            tabsData.Add(new TabButtonData
            {
                title = L10n.Localize("ORDER_DETAIL_ALERT"),
                icon = FontIcon.Alert,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
                height = 22
            });

            tabsData.Add(new TabButtonData
            {
                title = L10n.Localize("ADD_TO_WATCHLIST"),
                icon = FontIcon.ADD_WATCHLIST,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
                height = 22
            });
            if (!item.PCode.Equals("BO") && !item.PCode.Equals("CO"))
            {
                if(IsPPConversionAllowed)
                {
                    tabsData.Add(new TabButtonData
                    {
                        title = L10n.Localize("PARTIAL_POSITION_CONVERSION"),
                        icon = FontIcon.PARTIAL_POSITION,
                        iconColor = (Color)Application.Current.Resources["TBIconColor"],
                        height = 22
                    });
                }
                // A null NetQty counts as 0, so no square-off tab is added.
                if (item.NetQty.GetValueOrDefault() != 0)
                {
                    tabsData.Add(new TabButtonData
                    {
                        title = L10n.Localize("SQUARE_OFF_POSSITIONS"),
                        icon = FontIcon.SQUARE_OFF,
                        iconColor = (Color)Application.Current.Resources["TBIconColor"],
                        height = 22
                    });
                }
            }




            tabView.prepareTabs(tabsData);
        }

        /// <summary>
        /// Tag 2 means conversion or square-off depending on IsPPConversionAllowed, matching the
        /// order in which the tabs were added.
        /// </summary>
        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
           var mainpage = (MainPage)Application.Current.MainPage;
            if (navigationButtonView.tag == 0)
            {
                AlertView alertView = new AlertView(scripModel, 0, null);
                MainPage.ProTradeNavigation.OpenWidget(alertView, L10n.Localize("ALERT_CAPS_OFF"), true, null, false, true);
            }
            else if (navigationButtonView.tag == 1)
            {
                addToWatchlist();
            }
            else if (navigationButtonView.tag == 2)
            {

                if (IsPPConversionAllowed)
                {
                    ConversionClicked();                   
                }
                else
                {
                    SquareOffClicked();
                }

            }
            else if (navigationButtonView.tag == 3)
            {
                SquareOffClicked();
            }
        }

        private void addToWatchlist()
        {
            Utility.OpenWatchListSelection(scripModel, AddToWatchListCallback);
        }

        /// <summary>
        /// Code 1 is taken as success and shows nothing. Any other code shows the message that came
        /// back.
        /// </summary>
        void AddToWatchListCallback(int code, string message)
        {
            if (code != 1)
            {
                Utility.MakeToast(message);
            }
        }

        /// <summary>
        /// The checks run in order, and each failure shows its own toast: some bought, sold or
        /// carried-forward quantity; average prices that are not both zero; OrderRest allowing
        /// conversion for this product and exchange; and Posflag set. For example, BQty 0, SQty 0
        /// and CFBuyQty 10 pass the first check. CanClick is taken only after every check passes.
        /// </summary>
        private void ConversionClicked()
        {
            if (item.BQty > 0 || item.SQty > 0 || item.CFBuyQty > 0 || item.CFSellQty > 0)
            {
                if (!(item.BuyAvgPrc == 0 && item.SellAvgPrc == 0))
                {
                    if (OrderRest.IsPositionConversionPossiable(item.PCode, item.Exchange, item.Token, item.ExchangeSeg))
                    {
                        if (item.Posflag)
                        {
                            // The check and set happen under the lock, so only one caller can take
                            // the click.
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

                                PositionConversionWidget conversionWidget = new PositionConversionWidget();
                                conversionWidget.setPosition(item);
                                OpenWidget(conversionWidget, L10n.Localize("PARTIAL_POSITION_CONVERSION"));
                           
                        }
                        else
                        {
                            Utility.MakeToast(L10n.Localize("PARTIAL_POSITION_DISABLED"));
                        }
                    }
                    else
                    {
                       Utility.MakeToast( L10n.Localize("POSITION_CONVERSION_DENIAL"));
                    }
                }
                else
                {
                   Utility.MakeToast( L10n.Localize("POSITION_CONVERSION_NOT_ALLOWED"));
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("QUANTITY_NOT_0"));
            }

          
        }

        /// <summary>
        /// The side is chosen by the sign of NetQty, and a market order is prepared for the full
        /// open quantity. NetQty 0 or null shows a toast instead.
        /// </summary>
        private void SquareOffClicked()
        {
            if (scripModel != null)
            {
                // The order widget receives the scrip with the exchange of the position, replacing
                // any looked-up exchange name.
                scripModel.ExchangeName = item.Exchange;
                PlaceOrderWidget placeOrderWidget = new PlaceOrderWidget();
                if (item.NetQty > 0)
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


                        // A long position is closed by selling it: NetQty 25 gives a sell of 25.
                        placeOrderWidget.setSquareOffData(scripModel, "S", (int)item.NetQty, item.PCode, "MKT", true, "Y");
                        OpenWidget(placeOrderWidget, L10n.Localize("SQUARE_OFF_POSSITIONS"));
                    
                }
                else if (item.NetQty < 0)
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

                        // A short position is closed by buying it: NetQty -25 becomes a buy
                        // quantity of 25.
                        int _squareOffQty = (int)item.NetQty * -1;
                        placeOrderWidget.setSquareOffData(scripModel, "B", _squareOffQty, item.PCode, "MKT", true, "Y");
                        OpenWidget(placeOrderWidget, L10n.Localize("SQUARE_OFF_POSSITIONS"));
                    

                }
                else
                {
                    Utility.MakeToast(L10n.Localize("NET_QUANTITY_NOT_0", "Net Quantity should not be 0"));
                }

            }
           
        }

        /// <summary>
        /// Conversion and square-off widgets both open through this helper with the same navigation
        /// flags.
        /// </summary>
        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true, null, false, true);
        }

        /// <summary>
        /// These lifecycle hooks do nothing; only onAppearing and onDisappearing act.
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
        public override
                  void onAppearing()
        {
            // Re-enables the header tap, restores the normal menu icons and binds the scrip cell
            // again, because onDisappearing removes that binding.
            isEnableFlag = true;
            MainPage.MenuItems.NormalPageIcon();
            this.ScriptModelLayout.SetupCell(scripModel);
            lock (this)
            {
                // Returning to this view makes the conversion and square-off tabs usable again.
                CanClick = true;
            }
        }
        public override void onDisappearing()
        {
            // Removes the scrip cell binding while the view is hidden; onAppearing binds it again.
            this.ScriptModelLayout.removeBinding();
        }
    }
}
