using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// One research call: the scrip (as "symbol-exchange"), side, entry, target and stop-loss
    /// prices, the expected return and the target date.
    /// </summary>
    public class ResearchModel
    {
        public string category { get; set; }
        public string symbol { get; set; }
        public string transaction_type { get; set; }
        public double? price { get; set; }
        public double? target_price { get; set; }
        public double? stoploss { get; set; }
        public double? expected_result_per { get; set; }
        public string target_date { get; set; }

        /// <summary>
        /// The scrip, once the search has found it for an order.
        /// </summary>
        public ScripModel ScripModel { get; set; }

        public string TargetDate
        {
            get { return string.IsNullOrEmpty(target_date) ? "-" : Utility.FormatDateTime(target_date, Utility.DateType.RESEARCHDATE); }
        }

        public Color TransactionTypeColor
        {
            get { return (Color)Application.Current.Resources[transaction_type == "SELL" ? "NegativeTrand" : "PositiveTrand"]; }
        }
    }
}
