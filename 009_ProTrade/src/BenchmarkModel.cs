/*
 * Holds one time-interval row comparing this basket's change with another's, and derives the arrow
 * and colour from OwnBasketChange alone.
 */
using Newtonsoft.Json;

namespace ProTrade
{
    public class BenchmarkModel : BaseViewModel
    {
        [JsonProperty("TimeInterval")]
        public string TimeInterval { get; set; }
        [JsonProperty("OwnBasketChange")]
        public double OwnBasketChange { get; set; }
        [JsonProperty("OtherBasketChange")]
        public double OtherBasketChange { get; set; }
        public string Sign
        {
            get
            {
                // OtherBasketChange plays no part here, and an OwnBasketChange of 0 gives the up
                // arrow.
                if (OwnBasketChange < 0)
                    return FontIcon.DOWN_ARROW;
                return FontIcon.UP_ARROW;
            }
        }
        public Xamarin.Forms.Color SignColor
        {
            get
            {
                // Three-way split: below zero is negative, above zero positive, and exactly zero
                // neutral, so 1.2 gives PositiveTrand.
                if (OwnBasketChange < 0)
                    return (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["NegativeTrand"];
                else if (OwnBasketChange > 0)
                    return (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["PositiveTrand"];
                return (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["NeutralTrand"];
            }
        }
    }
}
