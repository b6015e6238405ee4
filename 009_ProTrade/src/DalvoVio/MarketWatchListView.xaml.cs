/*
 * Keeps a pre-login watchlist as two parallel comma-separated strings in platform preferences, one
 * of scrip tokens and one of exchange segments, joined by "+" into a single request for the
 * pre-login service. Each response fills an expandable table whose callbacks return to this class.
 * Row menu actions either pass buy or sell details to the login page, open a detail page, or
 * remove a scrip from both stored strings at the same position. Edit and delete modes reshape
 * every row. In delete mode, tapped rows collect in selectedList until DeleteStocks removes them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalvoVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketWatchListView : WidgetView, ExpandableHSTableViewListener<PLScripModel>, IPopupClose
    {
        /// <summary>
        /// Rows ticked in delete mode. OnItemSelected toggles membership, and both EnableDelete and
        /// a confirmed DeleteStocks clear it.
        /// </summary>
        IList<PLScripModel> selectedList = new ObservableCollection<PLScripModel>();
        public UrlFlagInterface url { get; set; }
        IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
        ExpandableHSTableView<PLScripModel, PreWatchlistCell> HSTableView;
        /// <summary>
        /// Rows currently shown. Each successful response replaces it, and removals here must match
        /// removals from the two stored strings.
        /// </summary>
        ObservableCollection<PLScripModel> wList = new ObservableCollection<PLScripModel>();
        IPreLoginService preLoginService;
        /// <summary>
        /// Scratch fields reused by loading and removal. They hold the stored strings or the
        /// combined "tokens+segments" request.
        /// </summary>
        string Symbols = "";
        string ExchangeSegments = "";
        /// <summary>
        /// Stays true until the first successful response. Until then, a failed response still
        /// reaches the table and onAppearing fetches again.
        /// </summary>
        bool IsFirstTime = true;

        /// <summary>
        /// When non-empty at onAppearing, this is sent as the request instead of the stored lists.
        /// Each new instance and each successful response reset it to empty.
        /// </summary>
        public static string newSymbol;

        public ObservableCollection<PLScripModel> addJsonScripData = new ObservableCollection<PLScripModel>();
        bool isEditEnabled = false, isDeleteEnabled = false;

        LastVisitedExchange lve;

        public MarketWatchListView()
        {
            InitializeComponent();
            // Cleared here so a value left from an earlier instance does not replace the stored
            // lists on first appearance.
            newSymbol = "";

            preLoginService = PreLoginRest.GetInstance();
            // The table must exist before any response arrives, because getResponse loads data
            // straight into it.
            PrepareTableView();
        }

        /// <summary>
        /// Builds the "tokens+segments" request from preferences and sends it, choosing among three
        /// cases. A token list without a segment list gets a segment for each token, complete lists
        /// are used as stored, and anything else seeds both lists from the bundled config.
        /// </summary>
        public void GetPreWatchListData()
        {
            CustomActivityIndicatorManager.Show();
            Symbols = "";
            ExchangeSegments = "";
            // Remove drops the final character of the stored token string before splitting. For
            // example, "22,1594," becomes "22,1594", giving two tokens, segments "nse_cm,nse_cm",
            // and the request "22,1594+nse_cm,nse_cm".
            if (prefs.GetInstance().GetData(Keys.PreLoginWatch) != null && prefs.GetInstance().GetData(Keys.PreLoginWatchExchangeSegments) == null)
            {
                Symbols = prefs.GetInstance().GetData(Keys.PreLoginWatch);
                Symbols = Symbols.Remove(Symbols.Length - 1);
                List<string> separatedSymbols = Symbols.Split(',').ToList();

                for (int i = 0; i < separatedSymbols.Count; i++)
                {
                    ExchangeSegments += "nse_cm,";
                }

                ExchangeSegments = ExchangeSegments.Remove(ExchangeSegments.Length - 1);

                // Saving both strings means later calls take the next branch and reuse these
                // segments.
                prefs.GetInstance().SaveData(Keys.PreLoginWatch, Symbols);
                prefs.GetInstance().SaveData(Keys.PreLoginWatchExchangeSegments, ExchangeSegments);

                Symbols = Symbols + "+" + ExchangeSegments;
            }
            else if (prefs.GetInstance().GetData(Keys.PreLoginWatch) != null && prefs.GetInstance().GetData(Keys.PreLoginWatchExchangeSegments) != null && prefs.GetInstance().GetData(Keys.PreLoginWatch) != "" && prefs.GetInstance().GetData(Keys.PreLoginWatchExchangeSegments) != "")
            {
                // Both strings present and non-empty, so they are used as stored.
                Symbols = prefs.GetInstance().GetData(Keys.PreLoginWatch);
                ExchangeSegments = prefs.GetInstance().GetData(Keys.PreLoginWatchExchangeSegments);

                Symbols = Symbols + "+" + ExchangeSegments;
            }
            else
            {
                // Reached when tokens are missing, or either string is empty. The stored strings
                // are overwritten with the config list.
                Symbols = PrepareWatchlistData();
            }

            // The call returns at once, and the indicator shown above is hidden in getResponse.
            preLoginService.GetPreWatchListData(Symbols, getResponse);
        }
        public void PrepareTableView()
        {
            // Runs once, from the constructor. Because this class is the listener, retry, refresh,
            // row taps and menu choices all come back to the methods below.
            HSTableView = new ExpandableHSTableView<PLScripModel, PreWatchlistCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.ExpListener = this;
            HSTableView.SetBackGroundColor(((Xamarin.Forms.Color)Application.Current.Resources["Accent"]));
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);

            HSTableView.SetNoDataLabelStyle((Xamarin.Forms.Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Xamarin.Forms.Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Xamarin.Forms.Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            HSTableView.SetHasUnevenRows(true);


            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;

            // The order of these options fixes the indices that ActionSelected receives.
            HSTableView.LoadMenu(ExpandableMenuOptionsManager.GetWatchlistOptions(), 70);
            watchlist.Children.Add(HSTableView);
        }

        /// <summary>
        /// Code 1 is treated as success: the rows replace wList, first-load mode ends, and any
        /// pending newSymbol is cleared.
        /// </summary>
        void getResponse(ObservableCollection<PLScripModel> wlistData, int code, string msg)
        {
            CustomActivityIndicatorManager.Hide();
            if (code == 1)
            {
                wList = wlistData;
                IsFirstTime = false;
                newSymbol = "";
                HSTableView.LoadData(wList);
            }
            else
            {
                // Before any success, the returned collection is loaded even on failure. After
                // that, a failed refresh leaves the current rows untouched.
                if (IsFirstTime)
                {
                    HSTableView.LoadData(wlistData);
                }
            }
        }

        public void getUpdateData(string type)
        {
        }

        public void OnRetryButtonClicked()
        {
            // url is never assigned in this class, so it must be set before the table's retry
            // button can be used.
            url.retryHitServer();
            GetPreWatchListData();
        }

        public void OnTableRefreshSelected()
        {
            url.retryHitServer();
            GetPreWatchListData();
        }

        public void ScrollToIndex(double x, double y)
        {

        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
        }

        /// <summary>
        /// Acts only in delete mode. On entering delete mode a row has IsCheckedOn false and
        /// IsCheckedOff true. The first tap makes them true and false, and a second tap swaps them
        /// back while removing the row from selectedList.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, PLScripModel item)
        {
            if (isDeleteEnabled)
            {
                if (selectedList.Contains(item))
                {
                    selectedList.Remove(item);
                }
                else
                {
                    selectedList.Add(item);
                }
                item.IsCheckedOn = item.IsCheckedOff;
                item.IsCheckedOff = !item.IsCheckedOff;
            }
        }

        /// <summary>
        /// Every action needs a connection, otherwise only a toast is shown. Index 0 means buy, 1
        /// means sell, 2 opens details and 3 removes the row, following the menu order.
        /// </summary>
        public void ActionSelected(int index, PLScripModel selectedItem)
        {
            if (Utility.IsInternetAvailable())
            {
                if (index == 0)
                {
                    // The trade details are stored through PreLoginParameter before the login page
                    // opens, so they are available after sign-in.
                    Dictionary<string, string> plParams = new Dictionary<string, string>();
                    plParams.Add("transaction_type", "B");
                    plParams.Add("exchange", selectedItem.ExchangeName);
                    plParams.Add("scrip_token", selectedItem.ScripToken);
                    plParams.Add("scrip_name", selectedItem.TradingSymbol);
                    PreLoginParameter.SetPreLoginParameter(plParams);
                    Navigation.PushAsync(new LoginPage());
                }
                else if (index == 1)
                {
                    Dictionary<string, string> plParams = new Dictionary<string, string>();
                    plParams.Add("transaction_type", "S");
                    plParams.Add("exchange", selectedItem.ExchangeName);
                    plParams.Add("scrip_token", selectedItem.ScripToken);
                    plParams.Add("scrip_name", selectedItem.TradingSymbol);
                    PreLoginParameter.SetPreLoginParameter(plParams);
                    Navigation.PushAsync(new LoginPage());
                }
                else if (index == 3)
                {
                    // Removes the first position where both the token and the item's exchange
                    // (converted by Utility.ExchangeToSegment) match. The same index is dropped
                    // from both lists so they stay aligned. For example, removing position 1 from
                    // tokens "22,1594,11536" leaves "22,11536".
                    Symbols = "";
                    ExchangeSegments = "";
                    Symbols = prefs.GetInstance().GetData(Keys.PreLoginWatch);
                    ExchangeSegments = prefs.GetInstance().GetData(Keys.PreLoginWatchExchangeSegments);

                    List<string> separatedSymbols = Symbols.Split(',').ToList();
                    List<string> separatedSegments = ExchangeSegments.Split(',').ToList();

                    for (int i = 0; i < separatedSymbols.Count; i++)
                    {
                        if (separatedSymbols[i] == selectedItem.ScripToken && separatedSegments[i].Equals(Utility.ExchangeToSegment(selectedItem.ExchangeName)))
                        {
                            separatedSymbols.RemoveAt(i);
                            separatedSegments.RemoveAt(i);
                            break;
                        }
                    }

                    Symbols = string.Join(",", separatedSymbols);
                    ExchangeSegments = string.Join(",", separatedSegments);

                    // Preferences change only if the row was in wList. Otherwise the stored
                    // strings stay as they were, even when a match was found.
                    if (wList.Remove(selectedItem))
                    {
                        prefs.GetInstance().SaveData(Keys.PreLoginWatch, Symbols);
                        prefs.GetInstance().SaveData(Keys.PreLoginWatchExchangeSegments, ExchangeSegments);
                        Utility.MakeToast(L10n.Localize("REMOVED_WATCHLIST", ""));
                    }
                }
                else if (index == 2)
                {
                    // The detail page gets the token, exchange and symbol, and opens as a modal
                    // widget titled with the symbol.
                    PreLoginStockDetailPage stkDetailsPage = new PreLoginStockDetailPage(selectedItem.ScripToken, selectedItem.ExchangeName, selectedItem.TradingSymbol);
                    ProTradeNavigation.OpenWidgetInModel(stkDetailsPage, selectedItem.TradingSymbol);
                }

            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE", ""));
            }
        }

        public override void onAppearing()
        {
            base.onAppearing();
            // A pending newSymbol takes priority. Otherwise the list is fetched only until the
            // first success, so returning to the view does not refetch.
            if (newSymbol != "")
            {
                preLoginService.GetPreWatchListData(newSymbol, getResponse);
            }
            else
            {
                if (IsFirstTime)
                {
                    GetPreWatchListData();
                }
            }
        }

        public void OnPopupClose()
        {
        }

        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, PLScripModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            // The menu index is passed on unchanged, so the option order must match the branches
            // in ActionSelected.
            ActionSelected(SelectedIndex, DataModel);
        }

        /// <summary>
        /// Editing turns the context menu off, turns dragging on, and collapses the second and
        /// third columns to zero width. Turning it off restores both columns to equal star widths.
        /// Row changes run on the main thread.
        /// </summary>
        public void EnableEdit(bool flag)
        {
            HSTableView.IsContextMenuEnabled = !flag;
            HSTableView.SetDraggableEnabled(flag);
            isEditEnabled = flag;
            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (var item in wList)
                {
                    if (flag)
                    {
                        item.IsEditEnabled = true;
                        item.IsDragLayout = true;
                        item.SecondColumnWidth = new GridLength(0);
                        item.ThirdColumnWidth = new GridLength(0);
                        item.SecondColumnVisiblity = false;
                        item.ThirdColumnVisiblity = false;
                    }
                    else
                    {
                        item.IsEditEnabled = false;
                        item.IsDragLayout = false;
                        item.SecondColumnWidth = new GridLength(1, GridUnitType.Star);
                        item.ThirdColumnWidth = new GridLength(1, GridUnitType.Star);
                        item.SecondColumnVisiblity = true;
                        item.ThirdColumnVisiblity = true;
                    }
                }
            });
        }

        public void EnableDelete(bool flag, LastVisitedExchange lve)
        {
            // Kept so DeleteStocks can notify it once the deletion finishes.
            this.lve = lve;
            Device.BeginInvokeOnMainThread(() =>
            {
                // Entering or leaving delete mode empties the selection and resets every row to
                // unticked. Leaving also clears both tick flags and restores the columns.
                HSTableView.IsContextMenuEnabled = !flag;
                HSTableView.SetDraggableEnabled(false);
                isDeleteEnabled = flag;
                selectedList.Clear();
                foreach (var item in wList)
                {
                    if (flag)
                    {
                        item.IsCheckLayout = true;
                        item.IsDragLayout = false;
                        item.IsCheckedOn = false;
                        item.IsCheckedOff = true;
                        item.SecondColumnWidth = new GridLength(0);
                        item.ThirdColumnWidth = new GridLength(0);
                        item.SecondColumnVisiblity = false;
                        item.ThirdColumnVisiblity = false;
                    }
                    else
                    {
                        item.IsCheckedOn = false;
                        item.IsCheckedOff = false;
                        item.IsCheckLayout = false;
                        item.SecondColumnWidth = new GridLength(1, GridUnitType.Star);
                        item.ThirdColumnWidth = new GridLength(1, GridUnitType.Star);
                        item.SecondColumnVisiblity = true;
                        item.ThirdColumnVisiblity = true;
                    }
                }
            });
        }

        public void DeleteStocks()
        {
            CustomAlert alert = new CustomAlert();
            // At least one row must be selected and at least one must remain. For example, with 5
            // rows, selecting 5 shows the message instead of deleting.
            if (selectedList.Count > 0 && selectedList.Count < wList.Count)
            {
                alert.ShowAlert("Do you want to delete " + selectedList.Count + " scrips?", (obj) =>
                {
                    if (obj == CustomAlertButtonType.PositiveButton)
                    {
                        CustomActivityIndicatorManager.Show();

                        // Preferences are read again on each pass because the previous pass may
                        // have saved shortened strings, so removals build on each other. A toast
                        // appears for each removed row.
                        foreach (var item in selectedList)
                        {
                            Symbols = "";
                            ExchangeSegments = "";
                            Symbols = prefs.GetInstance().GetData(Keys.PreLoginWatch);
                            ExchangeSegments = prefs.GetInstance().GetData(Keys.PreLoginWatchExchangeSegments);

                            List<string> separatedSymbols = Symbols.Split(',').ToList();
                            List<string> separatedSegments = ExchangeSegments.Split(',').ToList();

                            for (int i = 0; i < separatedSymbols.Count; i++)
                            {
                                if (separatedSymbols[i] == item.ScripToken && separatedSegments[i].Equals(Utility.ExchangeToSegment(item.ExchangeName)))
                                {
                                    separatedSymbols.RemoveAt(i);
                                    separatedSegments.RemoveAt(i);
                                    break;
                                }
                            }

                            Symbols = string.Join(",", separatedSymbols);
                            ExchangeSegments = string.Join(",", separatedSegments);
                            if (wList.Remove(item))
                            {
                                prefs.GetInstance().SaveData(Keys.PreLoginWatch, Symbols);
                                prefs.GetInstance().SaveData(Keys.PreLoginWatchExchangeSegments, ExchangeSegments);
                                Utility.MakeToast(L10n.Localize("REMOVED_WATCHLIST", ""));
                            }
                        }

                        CustomActivityIndicatorManager.Hide();
                        // Leaves delete mode, tells the stored LastVisitedExchange through
                        // update(false), then resets every row through EnableDelete.
                        isDeleteEnabled = false;
                        selectedList.Clear();
                        if (lve != null)
                        {
                            lve.update(false);
                        }
                        EnableDelete(false, lve);
                    }
                }, L10n.Localize("DELETE_ALERT"), L10n.Localize("Yes"), L10n.Localize("No"));
            }
            else
            {
                alert.ShowAlert("Atleast one item should be available in the list.", (obj) =>
                {
                }, "Message", L10n.Localize("Ok"), null, null);
            }

        }
        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, PLScripModel item)
        {
        }

        /// <summary>
        /// Reads the bundled config, expects a "scripList" array of objects with "token" and
        /// "exchange", saves both lists to preferences, and returns them as one request. For
        /// example, tokens 22 and 1594 on nse_cm give "22,1594+nse_cm,nse_cm".
        /// </summary>
        private string PrepareWatchlistData()
        {
            string dataFetch = "";
            dataFetch = Utility.ReadFile("Config.PreloginWatchList.json");
            JObject wl = JObject.Parse(dataFetch);
            JArray wln = (JArray)wl["scripList"];

            string wlnToken = "", wlnExchange = "";

            foreach (JToken s in wln)
            {
                // Each entry adds a trailing comma, which is stripped after the loop.
                wlnToken += s["token"].ToString() + ",";
                wlnExchange += s["exchange"].ToString() + ",";
            }

            wlnToken = wlnToken.Remove(wlnToken.Length - 1);
            wlnExchange = wlnExchange.Remove(wlnExchange.Length - 1);

            // The exchange values are stored as the segment list exactly as the config gives them.
            prefs.GetInstance().SaveData(Keys.PreLoginWatch, wlnToken);
            prefs.GetInstance().SaveData(Keys.PreLoginWatchExchangeSegments, wlnExchange);
            return wlnToken + "+" + wlnExchange;
        }
    }
}
