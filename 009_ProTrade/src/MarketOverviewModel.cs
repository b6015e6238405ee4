using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// A row of the market overview: an index with its advance/decline split, or a constituent
    /// scrip of an index.
    /// </summary>
    public class MarketOverviewModel
    {
        public string KeySymbol { get; set; }
        public string Symbol { get; set; }
        public string displayName { get; set; }
        public string tSymbol { get; set; }
        public string scripToken { get; set; }
        public string exchange { get; set; }
        public string exchangeSegment { get; set; }
        public double? last { get; set; }
        public double netChange { get; set; }
        public double percentChange { get; set; }
        public double volume { get; set; }
        public Color changeColor { get; set; }

        /// <summary>
        /// Shares of advancing, declining and unchanged constituents ("45.00 %"), and the bar
        /// drawn from them.
        /// </summary>
        public string advancePercent { get; set; }
        public string declinePercent { get; set; }
        public string neutralPercent { get; set; }
        public string progressData { get; set; }

        public string lastTradePrice
        {
            get { return last == null ? "-" : last.Value.ToString("N2", CultureInfo.InvariantCulture); }
        }

        public string formatedNetChange
        {
            get { return netChange.ToString("N2", CultureInfo.InvariantCulture); }
        }

        public string formatedPerChange
        {
            get { return percentChange.ToString("N2", CultureInfo.InvariantCulture) + "%"; }
        }

        public string formatedVolume
        {
            get { return volume.ToString("N0", CultureInfo.InvariantCulture); }
        }
    }
}
