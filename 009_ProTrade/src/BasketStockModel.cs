/*
 * Holds one stock within a basket as deserialized from JSON, plus an attached ScripModel. Sign and
 * SignColor follow PerChange, while ChangeTextColor follows the price difference Change. Unlike
 * the basket model, a zero value here takes the NeutralTrand colour rather than transparent.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ProTrade
{
    public class BasketStockModel : BaseViewModel
    {
        [JsonProperty("InstrumentId")]
        public string InstrumentId { get; set; }
        [JsonProperty("CompanyName")]
        public string CompanyName { get; set; }
        [JsonProperty("LastPrice")]
        public double LastPrice { get; set; }
        [JsonProperty("ClosePrice")]
        public double ClosePrice { get; set; }
        [JsonProperty("Change")]
        public double Change { get; set; }
        [JsonProperty("PercentWeight")]
        public double PercentWeight { get; set; }
        [JsonProperty("PerChange")]
        public double PerChange { get; set; }
        [JsonProperty("OmnisysCode")]
        public string OmnisysCode { get; set; }
        [JsonProperty("Exchange")]
        public string Exchange { get; set; }
        [JsonProperty("ExchangeSegment")]
        public string ExchangeSegment { get; set; }
        [JsonProperty("Quantity")]
        public int Quantity { get; set; }
        [JsonProperty("TransactionType")]
        public string TransactionType { get; set; }
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft matches it by its property name if the JSON
        /// has such a member.
        /// </summary>
        public ScripModel ScripModel { get; set; }
        public string Sign
        {
            get
            {
                // A PerChange of 0 still yields the up arrow; only negative values flip it.
                if (PerChange < 0)
                    return FontIcon.DOWN_ARROW;
                return FontIcon.UP_ARROW;
            }
        }
        public Color SignColor
        {
            get
            {
                if (PerChange < 0)
                    return (Color)Application.Current.Resources["NegativeTrand"];
                else if (PerChange > 0)
                    return (Color)Application.Current.Resources["PositiveTrand"];
                // Zero, or NaN, which fails both tests, falls through to the neutral colour; all
                // three keys must exist as Color resources or the lookup or cast fails.
                return (Color)Application.Current.Resources["NeutralTrand"];
            }
        }
        public Color ChangeTextColor
        {
            get
            {
                // Keyed on Change rather than PerChange, so a Change of -2.5 gives the negative
                // colour whatever PerChange holds.
                if (Change < 0)
                    return (Color)Application.Current.Resources["NegativeTrand"];
                else if (Change > 0)
                    return (Color)Application.Current.Resources["PositiveTrand"];
                return (Color)Application.Current.Resources["NeutralTrand"];
            }
        }
    }
}
