using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// A scrip or index as the pre-login market screens show it, from the public data feeds.
    /// </summary>
    public class PLScripModel : ObservableModel
    {
        public string ScripToken { get; set; }
        public string ExpandableCellId { get; set; }
        public string TradingSymbol { get; set; }
        public string ExchangeName { get; set; }
        public string CompName { get; set; }

        /// <summary>
        /// The key the market overview service knows the index by.
        /// </summary>
        public string KeySymbol { get; set; }

        public double? LastTradePrice { get; set; }
        public double? Change { get; set; }
        public double? NetChange { get; set; }
        public double? PerChange { get; set; }
        public double? Open { get; set; }
        public double? High { get; set; }
        public double? Low { get; set; }
        public double? Close { get; set; }
        public string TradeVolume { get; set; }

        public string PriceToDisplay
        {
            get { return Format(LastTradePrice); }
        }

        public string VolumeToDisplay
        {
            get { return string.IsNullOrEmpty(TradeVolume) ? "-" : TradeVolume; }
        }

        public string ChangeString
        {
            get { return Format(Change); }
        }

        public string NetChangeString
        {
            get { return Format(NetChange); }
        }

        public string PerChangeString
        {
            get { return Format(PerChange) + "%"; }
        }

        public Color SignalColor
        {
            get { return TrendColor(NetChange ?? Change); }
        }

        private bool isCheckedOn;
        public bool IsCheckedOn
        {
            get { return isCheckedOn; }
            set { Set(ref isCheckedOn, value); }
        }

        private bool isCheckedOff;
        public bool IsCheckedOff
        {
            get { return isCheckedOff; }
            set { Set(ref isCheckedOff, value); }
        }

        private bool isEditEnabled;
        public bool IsEditEnabled
        {
            get { return isEditEnabled; }
            set { Set(ref isEditEnabled, value); }
        }

        private bool isDragLayout;
        public bool IsDragLayout
        {
            get { return isDragLayout; }
            set { Set(ref isDragLayout, value); }
        }

        private bool isCheckLayout;
        public bool IsCheckLayout
        {
            get { return isCheckLayout; }
            set { Set(ref isCheckLayout, value); }
        }

        private bool secondColumnVisiblity;
        public bool SecondColumnVisiblity
        {
            get { return secondColumnVisiblity; }
            set { Set(ref secondColumnVisiblity, value); }
        }

        private bool thirdColumnVisiblity;
        public bool ThirdColumnVisiblity
        {
            get { return thirdColumnVisiblity; }
            set { Set(ref thirdColumnVisiblity, value); }
        }

        private GridLength secondColumnWidth;
        public GridLength SecondColumnWidth
        {
            get { return secondColumnWidth; }
            set { Set(ref secondColumnWidth, value); }
        }

        private GridLength thirdColumnWidth;
        public GridLength ThirdColumnWidth
        {
            get { return thirdColumnWidth; }
            set { Set(ref thirdColumnWidth, value); }
        }

        private static string Format(double? value)
        {
            return value == null ? "-" : value.Value.ToString("N2", CultureInfo.InvariantCulture);
        }
    }
}
