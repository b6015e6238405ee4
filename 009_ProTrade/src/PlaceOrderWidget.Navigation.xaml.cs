/*
 * Navigation and helper actions for the order-placement widget: opening and closing widgets,
 * handling the expandable context menu, showing stock detail, depth and chart views, setting up
 * entry keyboard behaviour and launching a brokerage-info link. Context-menu handling splits on
 * device idiom, with tablets choosing by index and phones by option text. The chart path forces
 * landscape and pushes a modal page, and ChartBackButton undoes those steps. The brokerage path is
 * two-step: GetBrokerageInfo asks for a session token, and ResponseOMSessionToken builds a query
 * URL from the view model's current order fields and opens it.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class PlaceOrderWidget : WidgetView, ItemListener, DropDownButtonClicked, IExpandableContextMenu, ITradingView
    {
        /// <summary>
        /// Loads a fixed user-parameter set into the shared RestClient, so order screens have
        /// exchanges, product types, order types and per-segment product lists without a server
        /// response.
        /// </summary>
        private void SetOfflineData()
        {
            // Built by concatenation; doubled braces inside the interpolated literals emit literal
            // JSON braces. The text must stay valid JSON, or JObject.Parse on the last line
            // throws.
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

            // Replaces the user parameters held by the RestClient singleton, so anything reading
            // RestClient.Instance.UserParameter afterwards sees this data.
            RestClient.Instance.UserParameter.SetUserParameter(JObject.Parse(response));
        }

        #region "bottom menu and popup"
        /// <summary>
        /// Thin wrapper that always passes true as the navigation's third argument.
        /// </summary>
        private void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true);
        }
        /// <summary>
        /// Clears the view model's pending request count before closing, so a later reopen does not
        /// start with leftover requests counted.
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
        /// Handles a choice in the expandable context menu. Tablets select by position and phones
        /// by the option's display text, so reordering or renaming the menu options changes which
        /// branch runs.
        /// </summary>
        async void IExpandableContextMenu.OnExpandableItemSelected(MenuOption item, int SelectedIndex, ExpandableContextMenu ExpandableContextMenu)
        {
            // On a tablet the current widget is closed first, so the page opened next takes its
            // place rather than stacking on it.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {

                MainPage.ProTradeNavigation.CloseWidget();

                // Indices 0 to 2 all open the same stock detail page for the current script. Any
                // other index, for example 3, switches the main list to the trade dashboard.
                if (SelectedIndex == 0 || SelectedIndex == 1 || SelectedIndex == 2)
                {
                    StockDetailPage stockDetailPage = new StockDetailPage(this.scriptModel)
                    {
                        Title = scriptModel.TradingSymbol
                    };
                    // Set after construction, so the detail page opens in its watchlist-origin
                    // mode.
                    stockDetailPage.isFromWatchlist = true;
                    MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scriptModel.TradingSymbol);
                }
                else
                {
                    // Casts the application's root page, which throws InvalidCastException if the
                    // root is not a MainPage.
                    MainPage mainPage = (MainPage)Application.Current.MainPage;
                    mainPage.expandableListView.SelectItem("TradeDashboard");
                }
            }
            else
            {
                // Phone path. The comparisons are exact and case-sensitive, and text matching none
                // of the five options does nothing.
                if (item.Text == "Detail")
                {
                    this.ShowStockDetail();
                }
                else if (item.Text == "Order")
                {
                    // The order view is opened first and the navigation stack is then popped back
                    // to the home page, so the order view is what shows afterwards. The position
                    // branch works the same way.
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

        /// <summary>
        /// Opens the lazy-loading stock page on its Detail tab with an empty title; the trading
        /// symbol is passed to the navigation instead.
        /// </summary>
        private void ShowStockDetail()
        {
            StockDetailLazyLoadPage stockDetailPage = new StockDetailLazyLoadPage(this.scriptModel, StockPageSelectedTab.Detail)
            {
                Title = ""
            };
            // The navigation's detail icons are set up and the watchlist and alert icons added
            // before the page is opened.
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            stockDetailPage.AddAddToWatchlistIcon();
            stockDetailPage.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scriptModel.TradingSymbol);
        }

        /// <summary>
        /// Same as ShowStockDetail but on the Depth tab, and the third argument is true only on
        /// tablets.
        /// </summary>
        private void ShowStockDepth()
        {
            StockDetailLazyLoadPage stockDetailPage = new StockDetailLazyLoadPage(this.scriptModel, StockPageSelectedTab.Depth)
            {
                Title = ""
            };
            MainPage.ProTradeNavigation.StockDetailPageIcons();
            stockDetailPage.AddAddToWatchlistIcon();
            stockDetailPage.AddAlertMenuIcon();
            MainPage.ProTradeNavigation.OpenWidget(stockDetailPage, scriptModel.TradingSymbol, DeviceInfo.Idiom == DeviceIdiom.Tablet);
        }
        /// <summary>
        /// Opens a full-screen chart for the current script as a modal page.
        /// </summary>
        private async void ShowStockChart()
        {
            StockDetailLazyLoadPage stockDetailPage = new StockDetailLazyLoadPage(this.scriptModel, StockPageSelectedTab.Detail);
            // The chart flag is set and rotation enabled before the modal push, and
            // ChartBackButton reverses both.
            IsChartOpen = true;
            DependencyService.Get<IOrientationHandler>().shouldRotate(true);
            TradingView _tradingView = new TradingView();
            // This widget is given to the chart as its back-button receiver.
            _tradingView.tradingViewBackButton = this;
            _tradingView.mode = "landscape";
            _tradingView.SetScriptModel(this.scriptModel);

            WidgetPage _widgetPage = new WidgetPage(_tradingView, true, true);
            // Pushed without animation. ChartBackButton pops it the same way.
            await Navigation.PushModalAsync(_widgetPage, false);
        }
        #endregion

        /// <summary>
        /// Android only: pressing Next on each numeric entry just drops its focus instead of moving
        /// to another field. Handlers are added on every call, so calling this more than once
        /// attaches duplicates.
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
        /// Reverses ShowStockChart: clears the chart flag, forces portrait, disables rotation, then
        /// pops the modal page.
        /// </summary>
        public async void ChartBackButton()
        {
            IsChartOpen = false;
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
            DependencyService.Get<IOrientationHandler>().shouldRotate(false);
            // The count check keeps the pop from running when no modal page is present.
            if (Navigation.ModalStack.Count > 0)
            {
                await Navigation.PopModalAsync(false);
            }
        }

        /// <summary>
        /// First step of the brokerage lookup. The flag stays set and the activity indicator stays
        /// visible until ResponseOMSessionToken runs.
        /// </summary>
        private void GetBrokerageInfo()
        {
            IsCalledFromBrokerage = true;
            CustomActivityIndicatorManager.Show();
            userService.GetOMSessionToken(ResponseOMSessionToken);
        }

        /// <summary>
        /// Token callback. The flag is reset right away, and the rest runs on the main thread
        /// because it touches UI (indicator, toasts, opening a URL).
        /// </summary>
        private void ResponseOMSessionToken(string token, int code, string message)
        {
            IsCalledFromBrokerage = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide(false);
                // A code of 1 counts as success; any other code shows the same toast as a failed
                // link open.
                if (code == 1)
                {
                    string BrokerageURL = ServerUrl.BrokerageInfoUrl;
                    LoginParameter loginParm = RestClient.Instance.LoginParameter;
                    UserParameter userParameter = RestClient.Instance.UserParameter;
                    string slType = "";
                    string mktType = "";
                    string UID = loginParm.getUserId();
                    string AID = userParameter.getAccountId();
                    // SL and SL-M carry a trigger price, and MKT and SL-M carry a
                    // market-protection value. For example, SL-M sets both, MKT sets only mktType,
                    // SL only slType, and a limit order neither.
                    if (viewModel.OrderType.Equals("SL") ||
                        viewModel.OrderType.Equals("SL-M"))
                    {
                        slType = viewModel.OrderType;
                    }
                    if (viewModel.OrderType.Equals("MKT") ||
                            viewModel.OrderType.Equals("SL-M"))
                    {
                        mktType = viewModel.OrderType;
                    }
                    // Query parameters are appended to the base brokerage URL. The tp and mp
                    // placeholders are added only when their type is set, so for a limit order
                    // arguments 16 and 17 are empty strings that the format never uses. For SL-M
                    // the URL ends with &tp=<trigger>&mp=<protection>.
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
                    // A false return shows a localized toast; nothing is retried.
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
