/*
 * Turns a basket, or a set of portfolio holdings, into per-stock order rows with quantities and a
 * running total. The constructor picks Buy or Sell mode, requests a quote for every stock, and
 * uses a shared counter to wait until all responses are back. Only then does Sell mode show the
 * table, or Buy mode apply a default amount. Each recalculation clears InvestmentStockModelList
 * and rebuilds it from the source list using the price type chosen in the drop-down (LTP, BID or
 * ASK), summing each row's FinalAmount into TotalAmountValue. Rows report their own edits through
 * AmountValueChange, which re-sums without rebuilding, and the bottom button checks the total
 * before opening BasketOrderWidget.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalvoVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestmentDetailView : WidgetView, HSTableViewListener<InvestmentStockModel>, DropDownButtonClicked, ItemListener, IInvetmentTotalAmount

    {
        /// <summary>
        /// Bound once to InvestmentStockModelList in processHSTable; later rebuilds change that
        /// same collection in place, so the table follows without being bound again.
        /// </summary>
        HSTableView<InvestmentStockModel, InvestmentStockDetailCell> HSTableView;
        /// <summary>
        /// Only the Buy constructor sets this, and only the Sell constructor sets
        /// PortfolioModelList; each loop reads the list that matches CurrentBasketTransactionType.
        /// </summary>
        ObservableCollection<BasketStockModel> BasketStockList;
        ObservableCollection<PortfolioDetailModel> PortfolioModelList;

        ObservableCollection<InvestmentStockModel> InvestmentStockModelList;
        IStockDataService stockDataServices;

        Button AmtBasedOnDropDownBtn;
        Button ActiveDropDownBtn;
        DropDownView DropDownListView;
        /// <summary>
        /// Index 0 (LTP) is the default chosen in ProcessDropDowns, and these strings must match
        /// the case labels in ProcessForBuyBasket and ProcessForSellBasket; any other value keeps
        /// the last trade price.
        /// </summary>
        readonly String[] AmtBasedOnArray = new String[] { "LTP", "BID", "ASK" };

        /// <summary>
        /// Sum of FinalAmount over the current rows; reset to 0 before every rebuild and every
        /// re-sum.
        /// </summary>
        private double TotalAmountValue;
        /// <summary>
        /// Buy quantities are derived from this whole number, while the exceed check parses the
        /// entry text again as a double.
        /// </summary>
        private int InvestmentAmount;
        private String SelectedAmtBasedOn;
        BasketModel CurrentBasketModel;
        ScheduleTimer ScheduleTimer;
        BasketTransactionType CurrentBasketTransactionType;
        /// <summary>
        /// Read only when the last quote response runs on the main thread, so it can be assigned
        /// after the constructor returns; when null, Buy mode waits for the user to type an amount.
        /// </summary>
        internal String DefaultInvestmentAmount;
        double? OldPercantagevalue;
        public InvestmentDetailView(BasketModel BasketModel, ObservableCollection<BasketStockModel> BasketStockList)
        {
            this.BasketStockList = BasketStockList;
            CurrentBasketModel = BasketModel;
            // Must be set before CommomInit, because PrepairScripModel uses it to choose which
            // list to request quotes for.
            CurrentBasketTransactionType = BasketTransactionType.Buy_Basket;
            CommomInit();
            BuyButton.Text = L10n.Localize("BUY");
            TotalAmtTextLbl.Text = L10n.Localize("TOTAL_INVESTMENT_AMOUNT");
        }
        public InvestmentDetailView(ObservableCollection<PortfolioDetailModel> PortfolioModelList)
        {
            this.PortfolioModelList = PortfolioModelList;
            // Sell mode leaves CurrentBasketModel unset and hides the amount entry, since
            // quantities come from the holdings rather than from an amount.
            CurrentBasketTransactionType = BasketTransactionType.Sell_Basket;
            CommomInit();
            InvestmentAmtLayout.IsVisible = false;
            BuyButton.Text = L10n.Localize("SELL");
            TotalAmtTextLbl.Text = L10n.Localize("TOTAL_SELL_AMOUNT");
            BuyButton.BackgroundColor = (Color)Application.Current.Resources["NegativeTrand"];
        }

        /// <summary>
        /// InitializeComponent must run first so the named elements exist. The table is created
        /// before quotes are requested because the responses show it, and the drop-down sets LTP
        /// before any rebuild can read it.
        /// </summary>
        private void CommomInit()
        {
            InitializeComponent();
            stockDataServices = RestClient.Instance.GetStockDataService();
            InvestmentStockModelList = new ObservableCollection<InvestmentStockModel>();
            processHSTable();
            PrepairScripModel();
            ProcessDropDowns();
            ProcessKeyboardNextClicked();
            // Calls OnEntryValueChanged with a one-second interval; both OnBackButtonPressed and
            // OpenPlaceOrderScreen stop it before leaving the screen.
            ScheduleTimer = new ScheduleTimer(TimeSpan.FromSeconds(1), OnEntryValueChanged);
            TotalLbl.Text = CurrencyConverter.FormatCurrencyValue(2, TotalAmountValue);
        }
        private void ProcessKeyboardNextClicked()
        {
            // Every text change validates and recalculates at once, so an emptied or partial entry
            // shows a toast on that keystroke.
            AmountEntry.TextChanged += (object s, TextChangedEventArgs e) =>
            {
                OnSubmitClicked();
            };
        }

        /// <summary>
        /// Buy needs a whole number of at least 1, so "", "12.5" or "0" show a toast and leave the
        /// previous rows untouched; Sell skips validation and rebuilds directly.
        /// </summary>
        private void OnSubmitClicked()
        {
            if (CurrentBasketTransactionType == BasketTransactionType.Buy_Basket)
            {
                String BuyAmount = AmountEntry.Text;
                if (String.IsNullOrWhiteSpace(BuyAmount))
                {
                    Utility.MakeToast(L10n.Localize("ENTER_INVESTMENT_AMOUNT"));
                    return;
                }
                // An out parameter is always assigned, so a failed parse leaves InvestmentAmount
                // at 0.
                if (!Int32.TryParse(BuyAmount, out InvestmentAmount) || InvestmentAmount < 1)
                {
                    Utility.MakeToast(L10n.Localize("ENTER_VALID_INVESTMENT_AMOUNT"));
                    return;
                }
                // The first valid amount reveals the table; the timer and drop-down paths rebuild
                // only once IsVisible is true.
                HSTableView.IsVisible = true;

                BuyButton.BackgroundColor = (Color)Application.Current.Resources["PositiveTrand"];
            }
            ProcessInvestmentStockModelList();
        }

        private void ProcessDropDowns()
        {
            SelectedAmtBasedOn = AmtBasedOnArray[0];
            AmtBasedOnDropDownBtnView.DropDownButtonClicked = this;
            Log.print(AmtBasedOnDropDownBtnView.dropButton.TextColor.ToString() + " : " + AmtBasedOnDropDownBtnView.iconButton.TextColor.ToString());
            AmtBasedOnDropDownBtn = AmtBasedOnDropDownBtnView.dropButton;
            AmtBasedOnDropDownBtn.Text = SelectedAmtBasedOn;
            AmtBasedOnDropDownBtnView.dropButton.BackgroundColor = (Color)Application.Current.Resources["InvestmentDetailView_DarkBGColor"];
            AmtBasedOnDropDownBtnView.MainLayout.BackgroundColor = (Color)Application.Current.Resources["InvestmentDetailView_DarkBGColor"];
            AmtBasedOnDropDownBtnView.iconButton.BackgroundColor = (Color)Application.Current.Resources["InvestmentDetailView_DarkBGColor"];
            // Created only once and reused if it already exists.
            if (DropDownListView == null)
            {
                DropDownListView = new DropDownView(ParentLayout, true);
            }
            // Makes this view receive itemSelected when a price type is picked.
            DropDownListView.listner = this;
            DropDownListView.hideDropDown();
        }

        private void PrepairScripModel()
        {
            // Hidden in ShowQuotesResponse once the pending count returns to zero.
            CustomActivityIndicatorManager.Show();
            if (CurrentBasketTransactionType == BasketTransactionType.Buy_Basket)
            {
                foreach (BasketStockModel BasketStockModel in BasketStockList)
                {
                    // Counts outstanding quote requests; incremented before each request so the
                    // count is complete before any response is handled.
                    ++counter;
                    // The exchange name is derived from the segment before the quote is requested.
                    BasketStockModel.ScripModel.ExchangeName = Utility.SegmentToExchange(BasketStockModel.ScripModel.ExchangeSegment);
                    stockDataServices.ShowQuotes(BasketStockModel.ScripModel, false, ShowQuotesResponse);
                }
            }
            else
            {
                foreach (PortfolioDetailModel portfolioDetailModel in PortfolioModelList)
                {
                    ++counter;
                    portfolioDetailModel.ScripModel.ExchangeName = Utility.SegmentToExchange(portfolioDetailModel.ScripModel.ExchangeSegment);
                    stockDataServices.ShowQuotes(portfolioDetailModel.ScripModel, false, ShowQuotesResponse);
                }
            }
            if (counter == 0)
            {
                CustomActivityIndicatorManager.Hide();
                if (CurrentBasketTransactionType == BasketTransactionType.Sell_Basket)
                {
                    HSTableView.IsVisible = true;
                    ProcessInvestmentStockModelList();
                }
            }
        }

        void processHSTable()
        {
            HSTableView = new HSTableView<InvestmentStockModel, InvestmentStockDetailCell>(ListViewCachingStrategy.RecycleElement) { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            HSTableView.listener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableView.HorizontalOptions = LayoutOptions.FillAndExpand;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            // Hidden until Buy has a valid amount or all Sell quotes have arrived.
            HSTableView.IsVisible = false;
            HSTableView.DisableRefresh();
            TableLayout.Children.Add(HSTableView);
            HSTableView.LoadData(InvestmentStockModelList);
        }
        /// <summary>
        /// Pending quote requests: raised in PrepairScripModel and lowered only on the main thread
        /// in ShowQuotesResponse.
        /// </summary>
        private int counter;
        /// <summary>
        /// Every response counts whatever its responseCode, so a failed quote still ends the wait
        /// and its missing prices read as 0 in the rebuild.
        /// </summary>
        private void ShowQuotesResponse(ScripModel sm, int responseCode, String message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The decrement runs inside the main-thread block, so the count and the UI updates
                // that depend on it happen in one order.
                --counter;
                if (counter == 0)
                {
                    CustomActivityIndicatorManager.Hide();
                    if (CurrentBasketTransactionType == BasketTransactionType.Buy_Basket)
                    {
                        // Applies the default by writing it to the entry and submitting, so it
                        // passes the same validation as typed input.
                        if (DefaultInvestmentAmount != null)
                        {
                            AmountEntry.Text = DefaultInvestmentAmount;
                            OnSubmitClicked();
                        }
                    }
                    else if (CurrentBasketTransactionType == BasketTransactionType.Sell_Basket)
                    {
                        HSTableView.IsVisible = true;
                        ProcessInvestmentStockModelList();
                    }
                }
            });
        }

        public override bool OnBackButtonPressed()
        {
            var isBack = base.OnBackButtonPressed();
            // Stops the timer so no rebuild fires after the screen is left.
            ScheduleTimer.Stop();
            return isBack;
        }

        /// <summary>
        /// Stops the timer so the list is not rebuilt after it is handed on, then passes the same
        /// collection instance and the current total.
        /// </summary>
        private void OpenPlaceOrderScreen()
        {
            ScheduleTimer.Stop();
            String BuySell = CurrentBasketTransactionType == BasketTransactionType.Buy_Basket ? Keys.BUY_K : Keys.SELL_K;
            BasketOrderWidget basketOrderWidget = new BasketOrderWidget(BuySell);
            basketOrderWidget.SetData(CurrentBasketModel, InvestmentStockModelList, TotalAmountValue);
            MainPage.ProTradeNavigation.NormalPageIcon();
            MainPage.ProTradeNavigation.OpenWidget(basketOrderWidget, L10n.Localize("PLACE_ORDER_CAPS_OFF"), DeviceInfo.Idiom == DeviceIdiom.Tablet);
        }

        /// <summary>
        /// Proceed opens the order screen anyway; Cancel leaves the screen unchanged.
        /// </summary>
        private void ShowExceedAmountAlert()
        {
            CustomAlert customAlert = new CustomAlert();
            customAlert.ShowAlert(L10n.Localize("INVESTMENT_AMOUNT_EXCEED"), (obj) =>
            {
                // The pressed button is identified by comparing the string forms of the button
                // types.
                if (obj.ToString().Equals(CustomAlertButtonType.PositiveButton.ToString()))
                {
                    OpenPlaceOrderScreen();
                }
            },
            L10n.Localize("ALERT"),
            L10n.Localize("PROCEED"),
            L10n.Localize("CANCEL_BUTTON"));
        }

        /// <summary>
        /// Compares against the entry text parsed as a double, and text that does not parse gives
        /// false. For example, an entry of 10000 with a total of 10150 gives true.
        /// </summary>
        private Boolean IsFinalAmountExceedLimit()
        {
            double? InvestmentAmountValue = Utility.ParseDouble(AmountEntry.Text);
            if (InvestmentAmountValue != null && TotalAmountValue > InvestmentAmountValue) return true;
            return false;
        }

        /// <summary>
        /// Turns the total label red only in Buy mode when the total exceeds the amount; Sell
        /// always uses the normal colour.
        /// </summary>
        private void ProcessTotalAmount()
        {
            TotalLbl.Text = CurrencyConverter.FormatCurrencyValue(2, TotalAmountValue);
            if (CurrentBasketTransactionType == BasketTransactionType.Buy_Basket)
            {
                if (IsFinalAmountExceedLimit())
                {
                    TotalAmtTextLbl.TextColor = (Color)Application.Current.Resources["NegativeTrand"];
                }
                else
                {
                    TotalAmtTextLbl.TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"];
                }
            }
            else
            {
                TotalAmtTextLbl.TextColor = (Color)Application.Current.Resources["Light_Secondary_Text"];
            }
        }

        private void OnSubmitClicked(object sender, EventArgs args)
        {
            OnSubmitClicked();
        }
        /// <summary>
        /// Stop then Start restarts the one-second interval, so the countdown begins again on each
        /// change.
        /// </summary>
        private void OnEntryValueChanged(object sender, TextChangedEventArgs e)
        {
            ScheduleTimer.Stop();
            ScheduleTimer.Start();
        }
        /// <summary>
        /// Does nothing until the table has been shown.
        /// </summary>
        void OnEntryValueChanged()
        {
            if (HSTableView.IsVisible)
            {
                ProcessInvestmentStockModelList();
            }
        }
        /// <summary>
        /// Rebuilds from scratch, discarding any per-row edits; the total is reset so only the new
        /// rows are summed.
        /// </summary>
        private void ProcessInvestmentStockModelList()
        {
            InvestmentStockModelList.Clear();
            TotalAmountValue = 0;
            if (CurrentBasketTransactionType == BasketTransactionType.Buy_Basket)
            {
                ProcessForBuyBasket();
            }
            else
            {
                ProcessForSellBasket();
            }
            ProcessTotalAmount();
        }

        private void ProcessForBuyBasket()
        {
            foreach (BasketStockModel BasketStockModel in BasketStockList)
            {
                InvestmentStockModel InvestmentStockModel = new InvestmentStockModel();
                InvestmentStockModel.BasketTransactionType = CurrentBasketTransactionType;
                // This stock's share of the entered amount, scaled by its weight.
                double stockPerncentValue = (BasketStockModel.PercentWeight / 100) * InvestmentAmount;
                // Set to the last trade price before the switch, so an unmatched price type still
                // has a price.
                double selectedAmtBasedOnType = BasketStockModel.ScripModel.LastTradePrice.GetValueOrDefault();
                switch (SelectedAmtBasedOn)
                {
                    case "LTP":
                        selectedAmtBasedOnType = BasketStockModel.ScripModel.LastTradePrice.GetValueOrDefault();
                        break;
                    case "BID":
                        selectedAmtBasedOnType = BasketStockModel.ScripModel.BestBuyPrice.GetValueOrDefault();
                        break;
                    case "ASK":
                        selectedAmtBasedOnType = BasketStockModel.ScripModel.BestSellPrice.GetValueOrDefault();
                        break;
                }

                InvestmentStockModel.listner = this;
                InvestmentStockModel.ScripModel = BasketStockModel.ScripModel;
                // For example, a share of 2500 at a price of 300 gives Math.Floor(8.33) = 8. A
                // price of 0, which includes a missing quote, gives quantity 0 instead of dividing
                // by zero.
                double CalculatedQuentity = selectedAmtBasedOnType > 0 ? Math.Floor(stockPerncentValue / selectedAmtBasedOnType) : 0;
                InvestmentStockModel.Quentity = CalculatedQuentity;
                // Keeps the unrounded share, while the quantity is rounded down.
                InvestmentStockModel.SuggestedAmount = stockPerncentValue;
                InvestmentStockModel.AmountBasedOnType = selectedAmtBasedOnType;
                InvestmentStockModel.StockModel = BasketStockModel;
                // FinalAmount is computed by the row model, so the total is the sum of whatever
                // each row reports.
                TotalAmountValue += InvestmentStockModel.FinalAmount;
                InvestmentStockModelList.Add(InvestmentStockModel);
            }
        }

        /// <summary>
        /// Sell rows take their quantity straight from the holding; no amount or weight is
        /// involved.
        /// </summary>
        private void ProcessForSellBasket()
        {
            foreach (PortfolioDetailModel portfolioModel in PortfolioModelList)
            {
                InvestmentStockModel InvestmentStockModel = new InvestmentStockModel();
                InvestmentStockModel.BasketTransactionType = CurrentBasketTransactionType;
                double selectedAmtBasedOnType = portfolioModel.ScripModel.LastTradePrice.GetValueOrDefault();
                switch (SelectedAmtBasedOn)
                {
                    case "LTP":
                        selectedAmtBasedOnType = portfolioModel.ScripModel.LastTradePrice.GetValueOrDefault();
                        break;
                    case "BID":
                        selectedAmtBasedOnType = portfolioModel.ScripModel.BestBuyPrice.GetValueOrDefault();
                        break;
                    case "ASK":
                        selectedAmtBasedOnType = portfolioModel.ScripModel.BestSellPrice.GetValueOrDefault();
                        break;
                }
                InvestmentStockModel.listner = this;
                InvestmentStockModel.StockModel = portfolioModel;
                InvestmentStockModel.ScripModel = portfolioModel.ScripModel;
                InvestmentStockModel.Quentity = portfolioModel.Quantity;
                InvestmentStockModel.AmountBasedOnType = selectedAmtBasedOnType;
                TotalAmountValue += InvestmentStockModel.FinalAmount;
                InvestmentStockModelList.Add(InvestmentStockModel);
            }
        }

        private double ProcessPercentage(double SelectedAmtBasedOnType, double PercentageValue, int TickSize)
        {
            if (PercentageValue != 0)
            {
                // Moves the price by a percentage first; for example, 100 at 2 becomes 102.
                SelectedAmtBasedOnType = SelectedAmtBasedOnType + ((PercentageValue / 100) * SelectedAmtBasedOnType);
            }

            // Tick step in price units; for example, a TickSize of 5 gives 0.05.
            double PriceValue = TickSize / 100.0;

            // Rounds to the nearest tick by adding half a step and then removing the remainder.
            // For example, 102.03 + 0.025 = 102.055, and removing 0.005 gives about 102.05.
            double tmpCurr = SelectedAmtBasedOnType + PriceValue / 2.0;
            double p = tmpCurr - tmpCurr % PriceValue;
            return p;
        }


        /// <summary>
        /// Checks run in order: table shown, rows present, Buy amount exceeded (which opens an
        /// alert), total not zero, and only then the order screen.
        /// </summary>
        private void OnProcessBasketClicked(object sender, EventArgs args)
        {
            if (HSTableView.IsVisible)
            {
                if (InvestmentStockModelList.Count > 0)
                {
                    if (CurrentBasketTransactionType == BasketTransactionType.Buy_Basket)
                    {
                        if (IsFinalAmountExceedLimit())
                        {
                            ShowExceedAmountAlert();
                            return;
                        }
                    }
                    // A zero total means every quantity rounded down to 0 or every price was 0.
                    if (TotalAmountValue == 0)
                    {
                        Utility.MakeToast(L10n.Localize("INVESTMENT_AMOUNT_LOWER"));
                        return;
                    }
                    OpenPlaceOrderScreen();
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("BASKET_STOCK_EMPTY"));
                }
            }
        }
        /// <summary>
        /// Table listener callbacks with empty bodies; row taps, retry, refresh and scrolling do
        /// nothing on this screen.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, InvestmentStockModel item)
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
        /// When isHidden reports true and the clicked view is the price-type button, it records that
        /// button as active and shows the three price types; otherwise it hides the list.
        /// </summary>
        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (DropDownListView.isHidden())
            {
                if (dropDownButtonView == AmtBasedOnDropDownBtnView)
                {
                    ActiveDropDownBtn = AmtBasedOnDropDownBtn;

                    DropDownListView.showDropDown(AmtBasedOnDropDownBtnView, AmtBasedOnArray, null, null);
                }
            }
            else
            {
                DropDownListView.hideDropDown();
            }
        }

        /// <summary>
        /// Acts only when the price-type button is active and the pick differs from the current
        /// one; it then rebuilds only if the table is already shown.
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            DropDownListView.hideDropDown();
            if (ActiveDropDownBtn == AmtBasedOnDropDownBtn && SelectedAmtBasedOn != dropDownDataModel.topLblString)
            {
                SelectedAmtBasedOn = dropDownDataModel.topLblString;
                AmtBasedOnDropDownBtn.Text = SelectedAmtBasedOn;
                if (HSTableView.IsVisible)
                {
                    ProcessInvestmentStockModelList();
                }
            }
        }

        /// <summary>
        /// Row models call this through their listner reference after an edit. It re-sums
        /// FinalAmount over the existing rows, so edited quantities are kept rather than rebuilt.
        /// </summary>
        public void AmountValueChange()
        {
            TotalAmountValue = 0;
            foreach (InvestmentStockModel investmentStockModel in InvestmentStockModelList)
            {
                TotalAmountValue += investmentStockModel.FinalAmount;
            }
            ProcessTotalAmount();
        }
    }
}
