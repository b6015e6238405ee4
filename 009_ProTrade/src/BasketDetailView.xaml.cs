/*
 * Shows one basket's stocks in a table and, on a second segment, a graph that compares the
 * basket's series with an index series. The constructor binds the basket, fills the stock table
 * and builds the segment control. When the view appears it asks the view model for the basket's
 * series and listens for two result events. The first result stores the basket series and sets up
 * the index dropdown; the second stores the index series. The graph is drawn only once both series
 * are present. Opening the comparison segment or picking an index from the dropdown requests a new
 * index series.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ProTrade
{
    public partial class BasketDetailView : WidgetView, HSTableViewListener<BasketStockModel>, HSTableViewListener<BenchmarkModel>, DropDownButtonClicked, ItemListener
    {
        /// <summary>
        /// Index of the selected segment: 0 is the stock list, any other value is the comparison
        /// graph. It starts at 0, so the stock list is selected first.
        /// </summary>
        private int _CurrenSelectedSegmentIndex;

        private HSTableView<BasketStockModel, BasketStockCell> BasketStockTable;

        private HSTableView<BenchmarkModel, BenchmarkCell> BenchmarkTable;

        /// <summary>
        /// Basket series (GraphData1) and comparison index series (GraphData2); each stays null
        /// until its first non-empty successful result.
        /// </summary>
        private ObservableCollection<SplineAreaSeriesModel> GraphData1;
        private ObservableCollection<SplineAreaSeriesModel> GraphData2;

        private ObservableCollection<BasketStockModel> basketStockModel = new ObservableCollection<BasketStockModel>();
        private ObservableCollection<BasketStockModel> BasketStockList;

        private DropDownView OtherBasketDropdownView;
        private Button OtherBasketButton;
        private List<string> compareList = new List<string>();
        private string SelectedCompareBasketName;
        /// <summary>
        /// Basket given to the constructor; its Name, CreationTime and MinimumInvestment feed the
        /// graph label, the index requests and the purchase widget.
        /// </summary>
        private BasketModel CurrentBasketModel;

        private BasketViewModel basketViewModel;

        public BasketDetailView(BasketModel basketModel, ObservableCollection<BasketStockModel> BasketStockList)
        {
            InitializeComponent();

            // The view model becomes the page's binding context, while BasketLayout binds to the
            // basket model on its own.
            basketViewModel = new BasketViewModel();
            BindingContext = basketViewModel;

            CurrentBasketModel = basketModel;
            BasketLayout.BindingContext = basketModel;
            this.BasketStockList = BasketStockList;

            ProcessBasketStockTable();
            ProcessSegment();
        }

        public override void onAppearing()
        {
            base.onAppearing();

            // Requests the basket's series; the result comes back through the
            // LoadBenchmarkModelData event.
            basketViewModel.LoadBenchmarkDataCommand.Execute(CurrentBasketModel);

            // Each handler added here is removed in onDisappearing, so showing the view again does
            // not stack duplicate handlers.
            basketViewModel.LoadBenchmarkModelData += LoadBenchmarkData;
            basketViewModel.LoadBenchmarkModelDataToCompair += LoadBenchmarkToCompair;
        }

        public override void onDisappearing()
        {
            base.onDisappearing();

            basketViewModel.LoadBenchmarkModelData -= LoadBenchmarkData;
            basketViewModel.LoadBenchmarkModelDataToCompair -= LoadBenchmarkToCompair;
        }

        private void ProcessDropDown()
        {
            // A new dropdown is built on each call, and it starts hidden until the compare button
            // toggles it.
            OtherBasketDropdownView = new DropDownView(parentLayout, true);
            OtherBasketDropdownView.listner = this;
            OtherBasketDropdownView.hideDropDown();

            OtherBasketDropdownButtonView.DropDownButtonClicked = this;
            OtherBasketButton = OtherBasketDropdownButtonView.dropButton;

            // The list is filled only when empty, so repeated successful basket loads do not add
            // duplicate entries.
            if (compareList.Count == 0)
            {
                compareList.Add("Nifty");
                compareList.Add("Sensex");
            }
            // Each call resets the compare button to the first entry, "Nifty".
            SelectedCompareBasketName = compareList[0];
            OtherBasketButton.Text = SelectedCompareBasketName;
        }

        private void ProcessBasketStockTable()
        {
            BasketStockTable = new HSTableView<BasketStockModel, BasketStockCell>(ListViewCachingStrategy.RecycleElement)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            BasketStockTable.SetSeparatorVisibility(SeparatorVisibility.None);
            BasketStockTable.SetHasUnevenRows(true);
            BasketStockTable.SetBackGroundColor(Color.Transparent);

            BasketStockTable.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            BasketStockTable.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

            BasketStockTable.SetRetryButtonText("Try Again");
            BasketStockTable.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            // Pull-to-refresh is off, so OnTableRefreshSelected is not reached through a pull
            // gesture.
            BasketStockTable.DisableRefresh();

            BasketStockTable.listener = this;
            BasketListLayout.Children.Add(BasketStockTable);
            // The table shows the collection passed to the constructor and does not load its own
            // data.
            BasketStockTable.LoadData(BasketStockList);
        }

        private void ProcessBenchmarkTable()
        {
            BenchmarkTable = new HSTableView<BenchmarkModel, BenchmarkCell>(ListViewCachingStrategy.RecycleElement)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            BenchmarkTable.SetSeparatorVisibility(SeparatorVisibility.None);
            BenchmarkTable.SetBackGroundColor(Color.Transparent);
            BenchmarkTable.SetHasUnevenRows(true);

            BenchmarkTable.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            BenchmarkTable.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

            BenchmarkTable.SetRetryButtonText("Try Again");
            BenchmarkTable.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            BenchmarkTable.DisableRefresh();

            BenchmarkTable.listener = this;
        }

        void LoadBenchmarkData(int status, string message, ObservableCollection<SplineAreaSeriesModel> graphModel)
        {
            // Only status 200 is handled. Other statuses and the message leave the graph and the
            // no-data label as they are.
            if (status == 200)
            {
                // An empty series shows the no-data label and keeps the previous GraphData1 value.
                if (graphModel.Count == 0)
                {
                    GraphNoDataLabel.IsVisible = true;
                    return;
                }

                GraphData1 = graphModel;
                // The dropdown is set up here, before LoadGraph, so OtherBasketButton exists when
                // the graph label reads its text.
                ProcessDropDown();
                LoadGraph();
            }
        }

        void LoadBenchmarkToCompair(int status, string message, ObservableCollection<SplineAreaSeriesModel> graphModel)
        {
            if (status == 200)
            {
                if (graphModel.Count == 0)
                {
                    GraphNoDataLabel.IsVisible = true;
                    return;
                }

                // If this result arrives before the basket series, it is only stored.
                // LoadBenchmarkData draws the graph later, when the basket series arrives.
                GraphData2 = graphModel;
                LoadGraph();
            }
        }

        private void LoadGraph()
        {
            // Both series are needed. For example, with GraphData1 set and GraphData2 still null,
            // nothing is drawn and the no-data state is left unchanged.
            if (GraphData1 != null && GraphData2 != null)
            {
                GraphNoDataLabel.IsVisible = false;
                graph.LoadGraph(GraphData1, GraphData2);
                // The series are labelled with the basket's name and the index name currently
                // shown on the compare button, such as "Sensex".
                graph.LoadName(CurrentBasketModel.Name, OtherBasketButton.Text);
            }
        }

        private void ProcessSegment()
        {
            String[] segments = new String[]
            {
                L10n.Localize("BASKET_STOCKS", ""),
                L10n.Localize("COMPARISION", "")
            };

            AddSegments(DetailTypeSegment, segments);
            // Every selection change goes through OnDetailTypeValueChanged, which toggles the
            // layouts and may fetch index data.
            DetailTypeSegment.SelectedSegmentChanged += (object senderObj, int segmentIndex) => {
                OnDetailTypeValueChanged();
            };

            DetailTypeSegment.SetSelectedSegment(_CurrenSelectedSegmentIndex);
        }

        private void AddSegments(SegmentControl segment, string[] segmentNameArray)
        {
            segment.TintColor = Color.Black;
            // Colours are read from application resources; a missing key makes the cast or lookup
            // throw.
            segment._deselectBGColor = (Color)Application.Current.Resources["Accent"];
            segment._deselectTextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            segment._selectedTextColor = (Color)Application.Current.Resources["Primary"];

            foreach (String t in segmentNameArray)
            {
                segment.AddSegment(t);
            }

            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        void OnDetailTypeValueChanged()
        {
            // The segment control is the source of truth for the index; the field only mirrors it.
            _CurrenSelectedSegmentIndex = DetailTypeSegment.SelectedSegment;

            if (_CurrenSelectedSegmentIndex == 0)
            {
                BasketHeaderLayout.IsVisible = true;
                BenchmarkTitleLayout.IsVisible = false;
                graph.IsVisible = false;
                BasketListLayout.IsVisible = true;
            }
            else
            {
                BasketHeaderLayout.IsVisible = false;
                BenchmarkTitleLayout.IsVisible = true;
                BasketListLayout.IsVisible = false;
                graph.IsVisible = true;

                // Opening the comparison tab requests the series of the index shown on the compare
                // button, NIFTY until another entry is picked. The date sent is the basket's creation time, so the
                // index series is fetched for the same period as the basket.
                ProTradeBundle bundle = new ProTradeBundle();
                bundle.PutData("basket_id", "");
                // The button text is mapped to the request's index name: "Sensex" gives SENSEX,
                // and any other text, or no button yet, gives NIFTY.
                bundle.PutData("indexname", OtherBasketButton != null && OtherBasketButton.Text == "Sensex" ? "SENSEX" : "NIFTY");
                bundle.PutData("type", "index");
                bundle.PutData("yearlydataflag", true);
                bundle.PutData("date", CurrentBasketModel.CreationTime);
                // The result arrives through LoadBenchmarkModelDataToCompair, which replaces
                // GraphData2 and redraws the graph.
                basketViewModel.LoadBenchmarkDataToCompairCommand.Execute(bundle);
            }
        }

        void OpenWidget(WidgetView widgetView, string title)
        {
            // Passes whether the device is a tablet; the remaining arguments are fixed.
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, DeviceInfo.Idiom == DeviceIdiom.Tablet, null, false, true);
        }

        private void OnPoceedToPurchaseClicked(object sender, EventArgs args)
        {
            // The purchase widget gets the same basket and stock collection shown here.
            var InvestmentDetailWidget = new InvestmentDetailView(CurrentBasketModel, BasketStockList);
            // The investment amount starts at the basket's minimum investment.
            InvestmentDetailWidget.DefaultInvestmentAmount = CurrentBasketModel.MinimumInvestment;
            OpenWidget(InvestmentDetailWidget, L10n.Localize("INVESTMENT_DETAIL", ""));
        }

        public void OnItemSelected(int selectedItemIndex, BasketStockModel item)
        {
        }

        public void OnItemSelected(int selectedItemIndex, BenchmarkModel item)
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

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            // Reacts only to the compare dropdown button. The same reference check would ignore
            // any other button that reports to this listener.
            if (dropDownButtonView == OtherBasketDropdownButtonView)
            {
                if (OtherBasketDropdownView.isHidden() == true)
                {
                    // Lists the current compareList entries; each choice comes back through
                    // itemSelected.
                    OtherBasketDropdownView.showDropDown(OtherBasketDropdownButtonView, compareList.ToArray(), null, null, 1, 4);
                }
                else
                {
                    OtherBasketDropdownView.hideDropDown();
                }
            }
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            // The dropdown closes on any selection, even one that matches neither index.
            OtherBasketDropdownView.hideDropDown();

            // Matches on the exact display text. The button text is updated before the request, so
            // the redrawn graph labels the second series with the new index name.
            if (dropDownDataModel.topLblString == "Nifty")
            {
                OtherBasketButton.Text = dropDownDataModel.topLblString;

                ProTradeBundle bundle = new ProTradeBundle();
                bundle.PutData("basket_id", "");
                bundle.PutData("indexname", "NIFTY");
                bundle.PutData("type", "index");
                bundle.PutData("yearlydataflag", true);
                bundle.PutData("date", CurrentBasketModel.CreationTime);
                basketViewModel.LoadBenchmarkDataToCompairCommand.Execute(bundle);
            }
            else if(dropDownDataModel.topLblString == "Sensex")
            {
                OtherBasketButton.Text = dropDownDataModel.topLblString;

                // Same request as the Nifty branch, apart from the SENSEX index name.
                ProTradeBundle bundle = new ProTradeBundle();
                bundle.PutData("basket_id", "");
                bundle.PutData("indexname", "SENSEX");
                bundle.PutData("type", "index");
                bundle.PutData("yearlydataflag", true);
                bundle.PutData("date", CurrentBasketModel.CreationTime);
                basketViewModel.LoadBenchmarkDataToCompairCommand.Execute(bundle);
            }
        }
    }
}
