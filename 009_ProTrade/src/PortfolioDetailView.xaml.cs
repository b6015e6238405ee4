/*
 * Shows one portfolio's details: a header bound to the model, an image and description from
 * totalDataJObject, a table of its stocks, and a segment that switches to a benchmark comparison
 * table. The comparison table is built only on first use; picking another basket in the dropdown
 * fetches new compare values and rebuilds its four rows. When the portfolio is flagged, a banner
 * offers a rebalance. Accepting it calls AdjustBasket, looks up and quotes every returned stock,
 * and opens a rebalancing order widget once the last quote arrives. Declining it, after
 * confirmation, clears the flag on the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortfolioDetailView : WidgetView, HSTableViewListener<PortfolioDetailModel>, HSTableViewListener<PortfolioBenchmarkModel>, DropDownButtonClicked, ItemListener, IPortfolioDetailModelListner, IInvetmentTotalAmount
    {
        /// <summary>
        /// Starts at 0, so the basket stocks segment is selected when the view opens.
        /// </summary>
        int _CurrenSelectedSegmentIndex;
        HSTableView<PortfolioDetailModel, PortfolioDetailCell> basketHSTable;
        HSTableView<PortfolioBenchmarkModel, PortfolioBenchmarkCell> PortfolioBenchmarkTable;
        JObject compiarDataObj;
        public ObservableCollection<PortfolioDetailModel> portfolioDetailList;
        ObservableCollection<PortfolioBenchmarkModel> portfolioBenchmarkModelList;
        JObject totalDataJObject;
        JObject actualbasketObject;
        /// <summary>
        /// Stocks returned by AdjustBasket; ProcessForBasket turns these into order lines.
        /// </summary>
        ObservableCollection<BasketStockModel> AdjustBasketModel;
        ObservableCollection<InvestmentStockModel> InvestmentStockModelList; 
        /// <summary>
        /// Total amount from the AdjustBasket response; each stock's share of it follows from its
        /// percent weight.
        /// </summary>
        double InvestmentAmount;
        DropDownView NiftyDropdownView;
        Button NiftyButton;
        IThemeTradeService ThemeTradeRestObject;
        /// <summary>
        /// Baskets offered for comparison; stays null until the rest object has a cached list or
        /// GetDataForCompare answers, and the dropdown refuses to open while it is null or empty.
        /// </summary>
        List<CompareBasketModel> CompareBasketModelList;
        string SelectedCompareBasketName;
        PortfolioModel portfolioModel;
        BasketTransactionType CurrentBasketTransactionType;
        IStockDataService sdr;
        /// <summary>
        /// Number of quote responses still pending after a rebalance; the order widget opens when
        /// it reaches zero.
        /// </summary>
        int stockcount;

        /// <summary>
        /// Order matters: the detail list must be assigned and its rows wired before InitializeView
        /// loads it into the table, and totalDataJObject must be set before InitializeView reads
        /// the image and description from it.
        /// </summary>
        public PortfolioDetailView(PortfolioModel model, ObservableCollection<PortfolioDetailModel> portfolioDetailList, JObject compiarDataObj, JObject totalDataJObject)
        {
            InitializeComponent();
            CurrentBasketTransactionType = BasketTransactionType.Buy_Basket;
            InvestmentStockModelList = new ObservableCollection<InvestmentStockModel>();
            portfolioModel = model;
            sdr = RestClient.Instance.GetStockDataService();
            ThemeTradeRestObject = ThemeTradeRest.GetInstance();
            this.portfolioDetailList = portfolioDetailList;
            ProcessPortfolioDetailList();
            PortfolioLayout.BindingContext = model;
            this.compiarDataObj = compiarDataObj;
            this.totalDataJObject = totalDataJObject;
            InitializeView();
            ProcessSegment();
            ProcessDropDown();
        }

        /// <summary>
        /// Sets each row model's listener to this view so rows can call back into it, for example
        /// to sell a single stock through SellBasket.
        /// </summary>
        void ProcessPortfolioDetailList()
        {
            foreach (PortfolioDetailModel model in portfolioDetailList)
            {
                model.listner = this;
            }
        }

        /// <summary>
        /// Creates the dropdown only once, keeps it hidden until the button is pressed, and gives
        /// the button its default NIFTY caption.
        /// </summary>
        void ProcessDropDown()
        {
            if (NiftyDropdownView == null)
            {
                NiftyDropdownView = new DropDownView(parentLayout, true);
            }

            NiftyDropdownView.listner = this;
            NiftyDropdownView.hideDropDown();
            NiftyDropdownButtonView.DropDownButtonClicked = this;
            NiftyButton = NiftyDropdownButtonView.dropButton;
            NiftyButton.Text = L10n.Localize("NIFTY", "");
        }

        void InitializeView()
        {

            // An isError value of 1 shows the rebalance banner; any other value keeps it hidden.
            if (portfolioModel.isError == 1)
            {
                ErrorLayout.IsVisible = true;
                ErrorInfoLabel.Text = "Your basket " + portfolioModel.PortfolioName + " with Transaction no.: " + portfolioModel.TransactionID + " has been rebalanced. Would you like to rebalance?";
            }

            CustomTapGestureRecognizer yesTap = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer noTap = new CustomTapGestureRecognizer();

            yesTap.Tapped += (s, e) =>
            {
                // Parentheses in the transaction id become spaces and are trimmed off, so "(123)"
                // is sent as "123".
                ThemeTradeRestObject.AdjustBasket(portfolioModel.TransactionID.Replace("(", " ").Replace(")", " ").Trim(), portfolioModel.BasketId, portfolioModel.CurrentCost.ToString(), AdjustBasketResponse);
            };

            noTap.Tapped += (s, e) =>
            {
                CustomAlert customAlert = new CustomAlert();
                // Only the positive button of the confirmation alert sends DoNotAdjustBasket;
                // choosing No leaves the banner and server state unchanged.
                customAlert.ShowAlert(L10n.Localize("NO_REBALANCE_MSG", ""), (obj) =>
                {
                    if (obj == CustomAlertButtonType.PositiveButton)
                    {
                        ThemeTradeRestObject.DoNotAdjustBasket(portfolioModel.TransactionID.Replace("(", " ").Replace(")", " ").Trim(), DoNotAdjustBasketResponse);
                    }
                }, L10n.Localize("Alert", ""), L10n.Localize("Yes", ""), L10n.Localize("No", ""), null);
            };

            YesLabel.GestureRecognizers.Add(yesTap.TapGestureRecognizer);
            NoLabel.GestureRecognizers.Add(noTap.TapGestureRecognizer);

            basketHSTable = new HSTableView<PortfolioDetailModel, PortfolioDetailCell>(ListViewCachingStrategy.RecycleElement)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            basketHSTable.SetSeparatorVisibility(SeparatorVisibility.None);
            basketHSTable.SetBackGroundColor(Color.Transparent);
            basketHSTable.SetHasUnevenRows(true);
            basketHSTable.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            basketHSTable.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            basketHSTable.SetRetryButtonText("Try Again");
            basketHSTable.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            basketHSTable.DisableRefresh();
            basketHSTable.listener = this;
            basketHSTable.LoadData(portfolioDetailList);
            BasketListLayout.Children.Add(basketHSTable);
            // Expects totalDataJObject to carry ImageURL and Description; the downloaded image is
            // cached for five days.
            DisplayImage.Source = new UriImageSource { Uri = new Uri(totalDataJObject["ImageURL"].ToString()), CachingEnabled = true, CacheValidity = new TimeSpan(5, 0, 0, 0) };
            Description.Text = totalDataJObject["Description"].ToString();
            bottom_value_layout.BindingContext = portfolioModel;
        }

        /// <summary>
        /// A 200 code hides the banner; any other code leaves it visible and shows a toast.
        /// </summary>
        void DoNotAdjustBasketResponse(int code, string message)
        {
            if (code == 200)
            {
                ErrorLayout.IsVisible = false;
            }
            else
            {
                Utility.MakeToast(L10n.Localize("COULD_NOT_CHANGE_STATUS", ""));
            }
        }

        /// <summary>
        /// Starts one scrip search per returned stock; the searches run in parallel and stockcount
        /// tracks how many quotes are still due. An empty list sets the count to zero and starts no
        /// search, so the order widget is not opened.
        /// </summary>
        void AdjustBasketResponse(ObservableCollection<BasketStockModel> adjustBasketList, double totalAmmount, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            AdjustBasketModel = adjustBasketList;
            InvestmentAmount = totalAmmount;
            stockcount = adjustBasketList.Count;
            for (int i = 0; i < AdjustBasketModel.Count; i++)
            {
                RestClient.Instance.GetSearchService().EquityScripSearchForThemeTrading(AdjustBasketModel[i], stocsearchkresponse);
            }
        }

        /// <summary>
        /// Requests quotes for the found scrip; the search response code is not checked before the
        /// quote request.
        /// </summary>
        void stocsearchkresponse(ScripModel sm, int code, String msg)
        {
            sdr.ShowQuotes(sm, false, stockresponse);

        }
        void stockresponse(ScripModel sm, int code, String msg)
        {
            // Each quote response counts down once; the response that brings the count to zero
            // builds the orders, so every stock has been quoted first. Example: three stocks give
            // 3, 2, 1, 0 and ProcessForBasket(1) runs on the third.
            stockcount--;
            if (stockcount == 0)
            {
                ProcessForBasket(1);
            }

        }
        /// <summary>
        /// Builds one buy line per rebalanced stock and opens the order widget in rebalancing mode.
        /// InvestmentStockModelList is replaced on each run, so running this a second time on the
        /// same view starts from an empty list.
        /// </summary>
        void ProcessForBasket(double PercentageValue)
        {
            double totalAmt = 0;
            InvestmentStockModelList = new ObservableCollection<InvestmentStockModel>();
            foreach (BasketStockModel basketModel in AdjustBasketModel)
            {
                InvestmentStockModel investmentModel = new InvestmentStockModel();
                investmentModel.ScripModel = basketModel.ScripModel;
                investmentModel.BasketTransactionType = CurrentBasketTransactionType;

                // Example: a 20 percent weight of a 50000 investment gives 10000.
                double suggestedAmt = (basketModel.PercentWeight / 100d) * InvestmentAmount;

                // GetValueOrDefault supplies zero for a missing last trade price.
                double amtBasedOnType = basketModel.ScripModel.LastTradePrice.GetValueOrDefault();
                amtBasedOnType = basketModel.ScripModel.LastTradePrice.GetValueOrDefault();
                investmentModel.listner = this;

                // Raises the price by PercentageValue percent and rounds it to the tick;
                // ProcessForBasket is called with 1, so prices go up by 1 percent.
                amtBasedOnType = ProcessPercentage(amtBasedOnType, PercentageValue, basketModel.ScripModel.TickSize.Value);

                // Whole shares only, and a zero or negative price gives zero shares. Example:
                // 10000 at 102.25 is 97.8, floored to 97.
                double quantity = (amtBasedOnType > 0 ? Math.Floor(suggestedAmt / amtBasedOnType) : 0);

                investmentModel.Quentity = quantity;

                investmentModel.SuggestedAmount = suggestedAmt;

                investmentModel.AmountBasedOnType = amtBasedOnType;
                investmentModel.StockModel = basketModel;

                // The widget receives the sum of the FinalAmount values of all lines as its total.
                totalAmt = totalAmt + investmentModel.FinalAmount;

                InvestmentStockModelList.Add(investmentModel);
            }

            BasketModel basModel = new BasketModel();
            BasketOrderWidget bow = new BasketOrderWidget("BS");
            bow.isRebalancing = true;
            // The widget gets the same cleaned transaction id the AdjustBasket call used, along
            // with the basket id.
            bow.TransactionIdFromRebalance = portfolioModel.TransactionID.Replace("(", " ").Replace(")", " ").Trim();
            bow.BasketIdFromRebalance = portfolioModel.BasketId;
            bow.SetData(basModel, InvestmentStockModelList, totalAmt);
            MainPage.ProTradeNavigation.NormalPageIcon();
            MainPage.ProTradeNavigation.OpenWidget(bow, L10n.Localize("PLACE_ORDER_CAPS_OFF", ""), (DeviceInfo.Idiom == DeviceIdiom.Tablet), null, false, true);
        }

        /// <summary>
        /// Adds PercentageValue percent to the price, then rounds to the nearest tick: half a tick
        /// is added and the remainder modulo the tick is cut off. TickSize is given in hundredths.
        /// Example: price 101.23, 1 percent and TickSize 5 give 102.2423, a tick of 0.05, then
        /// 102.2673 minus about 0.0173, about 102.25.
        /// </summary>
        double ProcessPercentage(double SelectedAmtBasedOnType, double PercentageValue, int TickSize)
        {
            double suggestedAmount = PercentageValue / 100;
            SelectedAmtBasedOnType = SelectedAmtBasedOnType + (suggestedAmount * SelectedAmtBasedOnType);
            double tickSizeFormat = TickSize / 100d;
            double amt = SelectedAmtBasedOnType + (tickSizeFormat / 2);
            amt = amt - amt % tickSizeFormat;
            return amt;
        }

        void ProcessSegment()
        {
            AddSegments(BasketBenchSegment, new string[] { L10n.Localize("BASKET_STOCKS", ""), L10n.Localize("COMPARISION", "") });
            // Each change of segment updates which layout is shown.
            BasketBenchSegment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                OnSegmentValueChanged();
            };
            BasketBenchSegment.SetSelectedSegment(_CurrenSelectedSegmentIndex);
        }

        /// <summary>
        /// Index 0 shows the basket stock list. Any other index shows the comparison title and
        /// list, and builds the comparison table on the first visit only, so later switches reuse
        /// it.
        /// </summary>
        void OnSegmentValueChanged()
        {
            _CurrenSelectedSegmentIndex = BasketBenchSegment.SelectedSegment;
            if (_CurrenSelectedSegmentIndex == 0)
            {
                BenchmarkTitleLayout.IsVisible = false;
                CompareListLayout.IsVisible = false;
                BasketListLayout.IsVisible = true;
            }
            else
            {
                BenchmarkTitleLayout.IsVisible = true;
                if (PortfolioBenchmarkTable == null)
                {
                    ProcessBenchmarkTable();
                }
                BasketListLayout.IsVisible = false;
                CompareListLayout.IsVisible = true;
            }
        }

        /// <summary>
        /// Uses a fixed row height from the app resources, unlike the basket table. The benchmark
        /// list comes from the rest object and is filled from compiarDataObj before it is loaded
        /// into the table. The compare basket list is fetched from the server only when the rest
        /// object has none yet.
        /// </summary>
        void ProcessBenchmarkTable()
        {
            PortfolioBenchmarkTable = new HSTableView<PortfolioBenchmarkModel, PortfolioBenchmarkCell>(ListViewCachingStrategy.RecycleElement)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            PortfolioBenchmarkTable.SetSeparatorVisibility(SeparatorVisibility.None);
            PortfolioBenchmarkTable.SetBackGroundColor(Color.Transparent);

            int oneLabelRowHeight = (int)Application.Current.Resources["App_OneLabelCellSize"];
            PortfolioBenchmarkTable.SetRowHeight(oneLabelRowHeight);
            PortfolioBenchmarkTable.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            PortfolioBenchmarkTable.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            PortfolioBenchmarkTable.SetRetryButtonText("Try Again");
            PortfolioBenchmarkTable.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            PortfolioBenchmarkTable.DisableRefresh();
            PortfolioBenchmarkTable.listener = this;
            CompareListLayout.Children.Add(PortfolioBenchmarkTable);
            portfolioBenchmarkModelList = ThemeTradeRestObject.GetPortfolioBenchmarkModelList();
            CreateCompareListData(compiarDataObj);
            PortfolioBenchmarkTable.LoadData(portfolioBenchmarkModelList);
            CompareBasketModelList = ThemeTradeRestObject.GetCompareBasketArray();
            if (CompareBasketModelList == null)
            {
                CustomActivityIndicatorManager.Show();
                ThemeTradeRestObject.GetDataForCompare(GetDataForCompareResponse);
            }
        }

        /// <summary>
        /// Rebuilds the four rows in place (1 M, 3 M, 6 M and 1 Yr, with basket keys 30, 90, 180
        /// and 360), so the table bound to this list updates. The data1 and data2 objects feed
        /// every row. When data3 is absent, the basket object from an earlier call is kept.
        /// </summary>
        void CreateCompareListData(JObject compiarObj)
        {
            portfolioBenchmarkModelList.Clear();
            if ((JObject)compiarObj["data3"] != null)
            {
                actualbasketObject = (JObject)compiarObj["data3"];
            }
            JObject niftyObj = (JObject)compiarObj["data1"];
            JObject cnxObj = (JObject)compiarObj["data2"];
            portfolioBenchmarkModelList.Add(ThemeTradeRest.GetBenchmarkTableData("1 M", "basket30", niftyObj, actualbasketObject, cnxObj));
            portfolioBenchmarkModelList.Add(ThemeTradeRest.GetBenchmarkTableData("3 M", "basket90", niftyObj, actualbasketObject, cnxObj));
            portfolioBenchmarkModelList.Add(ThemeTradeRest.GetBenchmarkTableData("6 M", "basket180", niftyObj, actualbasketObject, cnxObj));
            portfolioBenchmarkModelList.Add(ThemeTradeRest.GetBenchmarkTableData("1 Yr", "basket360", niftyObj, actualbasketObject, cnxObj));
        }

        /// <summary>
        /// Stores the compare list for the dropdown; the code and message are not checked, so a
        /// null list leaves the dropdown refusing to open.
        /// </summary>
        void GetDataForCompareResponse(List<CompareBasketModel> compareBasketModelList, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            CompareBasketModelList = compareBasketModelList;
        }

        /// <summary>
        /// Sets the segment colors from app resources, then adds one segment per name in the given
        /// order, so index 0 is the first name.
        /// </summary>
        void AddSegments(SegmentControl segment, string[] segmentNameArray)
        {
            segment.TintColor = Color.Black;
            segment._deselectBGColor = (Color)Application.Current.Resources["Accent"];
            segment._deselectTextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            segment._selectedTextColor = (Color)Application.Current.Resources["Primary"];
            foreach (string segmentString in segmentNameArray)
            {
                segment.AddSegment(segmentString);
            }
            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// Table listener callbacks required by the implemented interfaces; selecting a row, retry,
        /// refresh and scroll have no effect in this view.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, PortfolioDetailModel item)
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

        public void OnItemSelected(int selectedItemIndex, PortfolioBenchmarkModel item)
        {

        }

        /// <summary>
        /// Acts only for the benchmark button and toggles the dropdown. When opening, it lists
        /// every compare basket by name except the portfolio's own basket id.
        /// </summary>
        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (dropDownButtonView == NiftyDropdownButtonView)
            {
                // The code opens the dropdown when it is hidden and hides it otherwise.
                if (NiftyDropdownView.isHidden())
                {
                    if (CompareBasketModelList == null || CompareBasketModelList.Count < 1)
                    {

                        Utility.MakeToast(L10n.Localize("SOMETHING_WRONG", ""));
                        return;
                    }

                    List<string> listOfBenchmarkStrings = new List<string>();

                    foreach (CompareBasketModel model in CompareBasketModelList)
                    {
                        if (model.Id != portfolioModel.BasketId)
                        {
                            listOfBenchmarkStrings.Add(model.Name);
                        }
                    }
                    NiftyDropdownView.showDropDown(NiftyDropdownButtonView, listOfBenchmarkStrings.ToArray(), null, null, 1, 4);
                }
                else
                {
                    NiftyDropdownView.hideDropDown();
                }
            }
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            // Matches by display name, so when two baskets share a name the first one is used; a
            // name with no match shows an error toast.
            int index = CompareBasketModelList.FindIndex(value => value.Name == dropDownDataModel.topLblString);
            if (index >= 0)
            {
                CompareBasketModel model = CompareBasketModelList[index];
                SelectedCompareBasketName = dropDownDataModel.topLblString;
                NiftyDropdownView.hideDropDown();
                // Builds the path as compare-values base, this basket id, the chosen basket id and
                // its type, each separated by a slash.
                string URLString = string.Format("{0}/{1}/{2}/{3}", ServerUrl.GetCompareValues, portfolioModel.BasketId, model.Id, model.Type);
                CustomActivityIndicatorManager.Show();
                ThemeTradeRestObject.GetPortfolioCompareValues(URLString, GetPortfolioCompareValuesResponse);
            }
            else
            {
                Utility.MakeToast(L10n.Localize("SOMETHING_WRONG", ""));
            }
        }

        /// <summary>
        /// The rows are rebuilt from compareDataObject even when the list argument is null; only
        /// the button caption depends on that list, keeping its old text and showing a toast on
        /// failure.
        /// </summary>
        void GetPortfolioCompareValuesResponse(ObservableCollection<PortfolioBenchmarkModel> portfoliobenchmarkModellist, JObject compareDataObject, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            CreateCompareListData(compareDataObject);
            if (portfoliobenchmarkModellist != null)
            {
                NiftyButton.Text = SelectedCompareBasketName;
            }
            else
            {
                Utility.MakeToast(L10n.Localize("ERROR_TRY_AGAIN", ""));
            }
        }

        /// <summary>
        /// Opens the widget with the tablet layout flag set when the device is a tablet.
        /// </summary>
        void OpenWidget(WidgetView widgetView, string title)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, (DeviceInfo.Idiom == DeviceIdiom.Tablet), null, false, true);
        }

        /// <summary>
        /// Sells the whole basket by handing every row to the investment detail view.
        /// </summary>
        void OnSellBasketClicked(object sender, EventArgs args)
        {
            OpenWidget(new InvestmentDetailView(portfolioDetailList), L10n.Localize("INVESTMENT_DETAIL", ""));
        }

        /// <summary>
        /// Sells a single row by wrapping it in a one-item collection for the same investment
        /// detail view.
        /// </summary>
        public void SellBasket(PortfolioDetailModel model)
        {
            var modelList = new ObservableCollection<PortfolioDetailModel>();
            modelList.Add(model);
            OpenWidget(new InvestmentDetailView(modelList), L10n.Localize("INVESTMENT_DETAIL", ""));
        }

        /// <summary>
        /// Required by IInvetmentTotalAmount; order lines built in ProcessForBasket report to this
        /// view, but a change of amount has no effect here.
        /// </summary>
        public void AmountValueChange()
        {

        }

        /// <summary>
        /// Layout and control fields used by the methods above, including the containers the tables
        /// are added to and the banner labels with their tap handlers.
        /// </summary>
        private RelativeLayout parentLayout;
        private StackLayout ContainerLayout, PortfolioLayout, BasketListLayout, CompareListLayout, ErrorLayout, bottom_layout, bottom_value_layout;
        private Grid BenchmarkTitleLayout;
        private SegmentControl BasketBenchSegment;
        private DropDownButtonView NiftyDropdownButtonView;
        private CircleImage DisplayImage;
        private Label PortfolioName, Percent, bottom_cost_market, bottom_purchase_cost;
        private BaseLabel CreationTime, Description, ErrorInfoLabel, NoLabel, TransactionID, YesLabel;
        private FontLabel InfoIcon, Sign;
        private SellThemeButton bottom_percent;
    }
}
