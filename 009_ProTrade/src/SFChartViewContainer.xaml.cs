/*
 * The tablet price chart: a close-price line over time with the range buttons (a day, a week, a
 * month, six months, a year) that ask SFChartViewInterface for the data, which comes back through
 * SetChartData and DrawChart. In landscape a back button leaves the full chart; in portrait the
 * full-screen button asks ChartOrientationHandler to turn it.
 */
using System;
using System.Collections.ObjectModel;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class SFChartViewContainer : ContentView
    {
        public static bool TechnicalIndicatorPopupPageFlag { get; set; }

        private readonly FastLineSeries series = new FastLineSeries { XBindingPath = "Date", YBindingPath = "Close" };
        private ObservableCollection<ChartData> chartData;
        private GRAPH_MODE graphMode;
        private Button selectedRange;
        private bool checkIconWhite;

        public SFChartViewInterface SFChartViewInterface { get; set; }

        public ChartOrientationHandler ChartOrientationHandler { get; set; }

        public SFChartViewContainer()
        {
            InitializeComponent();
            chart.Series.Add(series);
            FontIcon.getInstance().setIcon(backButton, FontIcon.BACK_BOLD);
            FontIcon.getInstance().setIcon(fullScreenButton, FontIcon.FULL_SCREEN);
        }

        public Label noDataLbl
        {
            get { return noDataLabel; }
        }

        public void setHeader(string symbolName)
        {
            headerLabel.Text = symbolName;
        }

        public void setHeader(string symbolName, string fullName, string exchangeName)
        {
            headerLabel.Text = symbolName;
            subHeaderLabel.Text = fullName + " " + exchangeName;
            subHeaderLabel.IsVisible = true;
        }

        public void SetGraphMode(GRAPH_MODE graphMode)
        {
            this.graphMode = graphMode;
        }

        public void SetCheckIconWhite(bool isWhite)
        {
            checkIconWhite = isWhite;
        }

        public void SetGraphOrientation(GRAPH_ORIENTATION orientation)
        {
            backButton.IsVisible = orientation == GRAPH_ORIENTATION.LANDSCAPE;
            fullScreenButton.IsVisible = orientation == GRAPH_ORIENTATION.PORTRAIT;
        }

        /// <summary>
        /// Loads the range picked last, or the first one of the graph mode: a day for intraday,
        /// a month for history.
        /// </summary>
        public void DrawChartFT()
        {
            if (selectedRange == null)
            {
                Select(rangeLayout.Children[graphMode == GRAPH_MODE.INTRADAY ? 0 : 2] as Button);
            }
            Fetch(selectedRange.Text);
        }

        void RangeClicked(object sender, EventArgs e)
        {
            Select((Button)sender);
            Fetch(selectedRange.Text);
        }

        private void Select(Button range)
        {
            if (selectedRange != null)
            {
                selectedRange.TextColor = (Color)Application.Current.Resources["Primary_text"];
            }
            selectedRange = range;
            selectedRange.TextColor = checkIconWhite ? Color.White : (Color)Application.Current.Resources["Primary"];
        }

        private void Fetch(string range)
        {
            switch (range)
            {
                case "1D":
                    SFChartViewInterface?.GetDayChartData();
                    break;
                case "1W":
                    SFChartViewInterface?.GetWeekChartData();
                    break;
                case "1M":
                    SFChartViewInterface?.GetHistoricalChartData("30");
                    break;
                case "6M":
                    SFChartViewInterface?.GetHistoricalChartData("180");
                    break;
                case "1Y":
                    SFChartViewInterface?.GetHistoricalChartData("365");
                    break;
            }
        }

        public void SetChartData(ObservableCollection<ChartData> chartData, CHARTDAYS chartDays)
        {
            this.chartData = chartData;
        }

        public void DrawChart()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                series.ItemsSource = chartData;
                chart.IsVisible = true;
                noDataLabel.IsVisible = false;
            });
        }

        public void EnableNoData()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                chart.IsVisible = false;
                noDataLabel.IsVisible = true;
            });
        }

        public void ClearChartsForPotrait()
        {
            series.ItemsSource = null;
        }

        public void onMaximize()
        {
            rangeLayout.IsVisible = true;
        }

        public void onMinimize()
        {
            rangeLayout.IsVisible = false;
        }

        void BackButtonClicked(object sender, EventArgs e)
        {
            SFChartViewInterface?.GraphBackBtnClicked();
        }

        void FullScreenClicked(object sender, EventArgs e)
        {
            ChartOrientationHandler?.ChartOrientationHandler();
        }
    }
}
