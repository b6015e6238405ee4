/*
 * The symbol search of the logged-in app. Typing (three letters or more, a second after the last
 * key) asks the global search; a tapped hit is marked and the bottom button (Detail, or the title
 * a caller gives it) hands it to stockSearchListener as a scrip. When opened with the add button
 * on, each hit's "+" adds that scrip at once to SelectedWatchList (or the default list) and turns
 * into a check mark. Leaving tells the listener whether anything was added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class AllStockSearchPage : WidgetView, HSTableViewListener<StockSearchModel>, IAllStockSearchCellListner
    {
        private const int SearchResultCount = 50;
        private const string SearchType = "ALL";

        private readonly string isOpenFor;
        private readonly string spreadOrderType;
        private readonly string exchangeToFetch;
        private readonly bool addBtnFlag;
        private readonly IGlobalSearchService searchService;
        private readonly Dictionary<string, StockSearchModel> selectedScripDict = new Dictionary<string, StockSearchModel>();
        private readonly ScheduleTimer timer;
        private readonly HSTableView<StockSearchModel, AllStockSearchViewCell> HSTableView;
        private StockSearchModel selectedModel;
        private bool isScripAdded;
        private bool isFromAddNewWList;
        private bool isClosed;

        public IStockSearchListener stockSearchListener;
        public IPopupClose PopupClose;
        public string SelectedWatchList;

        public AllStockSearchPage(bool addBtnFlag, string isOpenFor = null, string spreadOrderType = null, string exchangeToFetch = null, bool isOpenForPlaceOrder = false)
        {
            InitializeComponent();
            this.addBtnFlag = addBtnFlag;
            this.isOpenFor = isOpenFor;
            this.spreadOrderType = spreadOrderType;
            this.exchangeToFetch = exchangeToFetch;
            searchService = new GlobalSearchRest(addBtnFlag);
            FontIcon.getInstance().setIcon(backButton, FontIcon.BACK_BOLD);
            timer = new ScheduleTimer(TimeSpan.FromSeconds(1), OnEntryTextChanged);

            HSTableView = new HSTableView<StockSearchModel, AllStockSearchViewCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.DisableRefresh();
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            searchListView.Children.Add(HSTableView);
        }

        public void IsFromAddNewWList(bool value)
        {
            isFromAddNewWList = value;
        }

        public void ChangeDetailButtonTitle(string title)
        {
            detailButton.Text = title;
        }

        public override void onAppearing()
        {
            searchBarEntry.Focus();
        }

        void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            clearButton.IsVisible = !string.IsNullOrEmpty(searchBarEntry.Text);
            timer.Stop();
            timer.Start();
        }

        void clearButtonClicked(object sender, EventArgs e)
        {
            searchBarEntry.Text = "";
        }

        void OnEntryTextChanged()
        {
            // Replies to earlier keywords are dropped from here on.
            searchService.IncreamentReqCount();
            string keyword = searchBarEntry.Text ?? "";
            selectedModel = null;
            detailButton.IsEnabled = false;
            if (keyword.Trim().Length <= 2)
            {
                ShowMessage(L10n.Localize("START_TYPING", ""));
                return;
            }
            searchService.GetGlobalSearchData(SearchResultCount, keyword.Trim(), SearchType, isOpenFor, spreadOrderType, exchangeToFetch, SearchResponse, selectedScripDict, addBtnFlag ? this : null, addBtnFlag);
        }

        void SearchResponse(ObservableCollection<StockSearchModel> searchList, string status)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (searchList == null)
                {
                    ShowMessage(L10n.Localize("SEARCH_ERROR", ""));
                    return;
                }
                // The list is handed over empty and filled afterwards, so the rows are shown
                // once it is complete.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (searchList.Count == 0)
                    {
                        ShowMessage(L10n.Localize("NO_DATA", ""));
                        return;
                    }
                    HSTableView.LoadData(searchList);
                    searchListView.IsVisible = true;
                    nodataView.IsVisible = false;
                });
            });
        }

        private void ShowMessage(string message)
        {
            nodataView.Text = message;
            nodataView.IsVisible = true;
            searchListView.IsVisible = false;
        }

        public void OnItemSelected(int selectedItemIndex, StockSearchModel item)
        {
            selectedModel = item;
            detailButton.IsEnabled = true;
        }

        void detailButtonClicked(object sender, EventArgs e)
        {
            if (selectedModel == null)
            {
                return;
            }
            ScripModel scripModel = ToScripModel(selectedModel);
            Close();
            stockSearchListener?.SelectedItem(scripModel);
        }

        public void OnAllAddBtnClicked(StockSearchModel model)
        {
            string key = model.token + model.exchange;
            if (selectedScripDict.ContainsKey(key))
            {
                Utility.MakeToast(L10n.Localize("ALREADY_IN_WATCHLIST", ""));
                return;
            }
            selectedScripDict.Add(key, model);
            model.btnFont = FontIcon.CHECK;
            isScripAdded = true;
            // Opened from a new watchlist, the listener adds the scrip and closes this page itself.
            isClosed = isFromAddNewWList;
            stockSearchListener?.OnAddClicked(new List<ScripModel> { ToScripModel(model) }, SelectedWatchList);
        }

        /// <summary>
        /// The feed's model of the hit, with what the search told about it.
        /// </summary>
        internal static ScripModel ToScripModel(StockSearchModel hit)
        {
            ScripModel scripModel = RestClient.Instance.OmneFeeder.GetScripModels(hit.token, hit.exchange, false);
            scripModel.ExchangeName = Utility.SegmentToExchange(hit.exchange);
            scripModel.TradingSymbol = hit.tradeSymbol;
            scripModel.DisplaySymbol = hit.DisplaySymbol;
            scripModel.SymbolDescription = hit.symbol_description;
            scripModel.CompanyName = hit.company_name;
            scripModel.Series = hit.series;
            scripModel.OptionType = hit.option_type;
            scripModel.StrikePrice = hit.strike_price;
            scripModel.ExpiryDate = hit.expiry_date;
            return scripModel;
        }

        void backButtonPressed(object sender, EventArgs e)
        {
            Close();
            stockSearchListener?.OnBackClicked(isScripAdded);
        }

        public override bool OnBackButtonPressed()
        {
            backButtonPressed(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Phones show the search as a modal page, tablets in a popup.
        /// </summary>
        private async void Close()
        {
            if (isClosed)
            {
                return;
            }
            isClosed = true;
            timer.Stop();
            searchService.IncreamentReqCount();
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                MainPage.ProTradeNavigation.CloseWidget();
                PopupClose?.OnPopupClose();
            }
        }

        public void OnRetryButtonClicked()
        {
            OnEntryTextChanged();
        }

        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}
