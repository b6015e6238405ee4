using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// One market index; the feed keeps one model per index and segment and updates its value,
    /// change and percentage change as they arrive.
    /// </summary>
    public class IndexModel : ObservableModel
    {
        public string Token { get; set; }
        public string Exchange { get; set; }
        public string ExchangeSegment { get; set; }

        private string name;
        public string Name
        {
            get { return name; }
            set { Set(ref name, value, nameof(Name), nameof(DisplayName)); }
        }

        public string DisplayName
        {
            get { return Name; }
        }

        /// <summary>
        /// Previous close, from which the feed works out change and percentage change.
        /// </summary>
        public double? IndxCloseValue { get; set; }

        private double? indexValue;
        public double? IndexValue
        {
            get { return indexValue; }
            set { Set(ref indexValue, value); }
        }

        private double? change;
        public double? Change
        {
            get { return change; }
            set { Set(ref change, value, nameof(Change), nameof(IndexValueColor), nameof(Signal), nameof(signColor)); }
        }

        private double perCng;
        public double PerCng
        {
            get { return perCng; }
            set { Set(ref perCng, value, nameof(PerCng), nameof(PerCngStr)); }
        }

        public string PerCngStr
        {
            get { return "(" + PerCng.ToString("0.00", CultureInfo.InvariantCulture) + "%)"; }
        }

        public Color IndexValueColor
        {
            get { return TrendColor(Change); }
        }

        public string Signal
        {
            get { return Change < 0 ? FontIcon.DOWN_ARROW : FontIcon.UP_ARROW; }
        }

        public Color signColor
        {
            get { return IndexValueColor; }
        }

        private string flashIcon;
        public string FlashIcon
        {
            get { return flashIcon; }
            set { Set(ref flashIcon, value); }
        }

        private Color flashIconColor;
        public Color FlashIconColor
        {
            get { return flashIconColor; }
            set { Set(ref flashIconColor, value); }
        }

        private string updTime;
        public string UpdTime
        {
            get { return updTime; }
            set { Set(ref updTime, value); }
        }
    }
}
