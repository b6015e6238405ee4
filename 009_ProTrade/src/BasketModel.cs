/*
 * Holds one basket as read from JSON and derives display values from its two percentage changes.
 * PerChange drives Sign and SignColor, YearPercentChange drives YearSign and YearSignColor, and
 * both pairs use the same thresholds. Arrows split at zero into two cases while colours split into
 * three, so a zero change shows the up arrow with a transparent colour.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ProTrade
{
    public class BasketModel : BaseViewModel
    {
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("Image")]
        public string Image { get; set; }
        [JsonProperty("Category")]
        public string Category { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("CreationTime")]
        public string CreationTime { get; set; }
        [JsonProperty("UpdateTime")]
        public string UpdateTime { get; set; }
        [JsonProperty("MinimumInvestment")]
        public string MinimumInvestment { get; set; }
        [JsonProperty("PerChange")]
        public double PerChange { get; set; }
        [JsonProperty("YearPercentChange")]
        public double YearPercentChange { get; set; }
        [JsonProperty("Rational")]
        public string Rational { get; set; }
        /// <summary>
        /// Zero and positive values both give the up arrow; only a strictly negative PerChange,
        /// such as -0.4, gives the down arrow.
        /// </summary>
        public string Sign
        {
            get
            {
                if (PerChange < 0)
                    return FontIcon.DOWN_ARROW;
                return FontIcon.UP_ARROW;
            }
        }
        public Color SignColor
        {
            get
            {
                // Colours come from the application resource dictionary, so Application.Current
                // must hold Color values under these keys when the getter runs.
                if (PerChange < 0)
                    return (Color)Application.Current.Resources["NegativeTrand"];
                else if (PerChange > 0)
                    return (Color)Application.Current.Resources["PositiveTrand"];
                // Reached only when PerChange is exactly 0, or NaN, since NaN fails both
                // comparisons.
                return Color.Transparent;
            }
        }
        public string YearSign
        {
            get
            {
                if (YearPercentChange < 0)
                    return FontIcon.DOWN_ARROW;
                return FontIcon.UP_ARROW;
            }
        }
        public Color YearSignColor
        {
            get
            {
                if (YearPercentChange < 0)
                    return (Color)Application.Current.Resources["NegativeTrand"];
                else if (YearPercentChange > 0)
                    return (Color)Application.Current.Resources["PositiveTrand"];
                return Color.Transparent;
            }
        }
    }   
}
