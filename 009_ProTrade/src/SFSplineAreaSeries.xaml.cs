/*
 * Plots two line series over time from a view model that the chart creates for itself in its
 * markup. LoadGraph sets that view model's AreaData and AreaData1, which the two series bind to,
 * so the data takes effect only after construction. LoadName sets each series' legend label, and
 * the two axis handlers format dates and add percent signs.
 */
using System.Collections.ObjectModel;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;


namespace ProTrade
{
    /// <summary>
    /// Spline Area Series in Syncfusion.
    /// Here just desing and load the graph
    /// </summary>

    public partial class SFSplineAreaSeries : ContentView
    {
        public SFSplineAreaSeries()
        {
            // Builds the chart, its view model and both named series, which the other methods use.
            InitializeComponent();
        }

        /// <summary>
        /// Load the Graph Marker
        /// </summary>
        /// <param name="graph">Portfolio List or Currency List</param>
        public void LoadGraph(ObservableCollection<SplineAreaSeriesModel> graph)
        {
            // Relies on the chart still holding the view model created in markup.
            SplineAreaSeriesViewModel viewmodel = chart.BindingContext as SplineAreaSeriesViewModel;
            viewmodel.AreaData = graph;

        }
        /// <summary>
        /// Load the Graph Marker
        /// </summary>
        /// <param name="graph1">TrendsBackTest_PortfolioList or Currency List</param>
        /// <param name="graph2">TrendsBackTest_CompareList or null</param>
        public void LoadGraph(ObservableCollection<SplineAreaSeriesModel> graph1, ObservableCollection<SplineAreaSeriesModel> graph2)
        {
            SplineAreaSeriesViewModel viewmodel = chart.BindingContext as SplineAreaSeriesViewModel;
            viewmodel.AreaData = graph1;
            // A null graph2 leaves the comparison series with no items to draw.
            viewmodel.AreaData1 = graph2;
        }
        /// <summary>
        /// Load Name for the Portfolio and Compare
        /// </summary>
        public void LoadName(string PortfolioName, string CompareName)
        {
            // Each label is the series' legend text.
            Basket.Label = PortfolioName;
            CompareBasket.Label = CompareName;
        }


        /// <summary>
        /// LabelCreated for DateTimeCaption of DateTimeValue Axis
        /// </summary>
        /// <param name="sender"> object</param>
        /// <param name="e">ChartAxisLabelEventArgs</param>
        private void DateTimeAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            ChartAxisLabelStyle style = new ChartAxisLabelStyle();
            // Gives an abbreviated month and a two-digit day, such as "Mar-05".
            style.LabelFormat = "MMM-dd";
            e.LabelStyle = style;
        }


        /// <summary>
        /// LabelCreated for Number of NumericalAxis Caption
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">ChartAxisLabelEventArgs</param>
        private void NumericalAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            // With the axis interval of 5, a label "10" becomes "10%".
            e.LabelContent = e.LabelContent + "%";
        }
    }
}
