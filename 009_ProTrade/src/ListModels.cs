using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// A security question with the user's answer.
    /// </summary>
    public class QuestionModel
    {
        public string Index { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
    }

    /// <summary>
    /// An exchange with its lot/weight choice ("L" or "W").
    /// </summary>
    public class LotsWeightsModel
    {
        public string Name { get; set; }
        public string LotValue { get; set; }
    }

    /// <summary>
    /// One scrip a scanner found.
    /// </summary>
    public class ScannersDetailModel
    {
        public string tSymbol { get; set; }
        public string description { get; set; }
        public string typeOFScanner { get; set; }
        public string last { get; set; }
        public string change { get; set; }
        public string perChange { get; set; }
        public string volume { get; set; }
        public bool threeline { get; set; }
        public Color lastTextColor { get; set; }
    }

    /// <summary>
    /// A research call of the trading server.
    /// </summary>
    public class OmneResearchCallModel
    {
        public string subject { get; set; }
        public string description { get; set; }
        public string transactionType { get; set; }
        public string time { get; set; }
        public string defaultDateValidity { get; set; }
        public bool? IsTrade { get; set; }
    }

    /// <summary>
    /// A field of the custom stock screener with its unit and value.
    /// </summary>
    public class CustomScannerDataModel
    {
        public string DisplayName { get; set; }
        public string Unit { get; set; }
        public string Value { get; set; }
        public string DataType { get; set; }
        public bool IsCustom { get; set; }
    }

    /// <summary>
    /// One point of a basket's value history.
    /// </summary>
    public class BasketGraphModel
    {
        public string date { get; set; }
        public double value { get; set; }
    }

    /// <summary>
    /// The slices and colours of a pie chart.
    /// </summary>
    public class PieChartModel
    {
        public ObservableCollection<PieChartData> PieChartDataModelList { get; set; }
        public List<Color> Colors { get; set; }
    }

    /// <summary>
    /// A stock found by the stock screener.
    /// </summary>
    public class Temp
    {
        public string id { get; set; }
        public string StockName { get; set; }
        public string volume { get; set; }
        public string exchange_segment { get; set; }
        public string Icon { get; set; }
    }
}
