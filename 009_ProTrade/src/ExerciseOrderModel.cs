/*
 * One exercise or delivery order of the book (DelOrExBook), under the server's key names.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ProTrade
{
    public class ExerciseOrderModel
    {
        [JsonProperty("ExOrdNo")]
        public string ExerciseDelNumber { get; set; }
        public string Type { get; set; }
        public string Exchange { get; set; }
        public string ExchSeg { get; set; }
        [JsonProperty("Token")]
        public string Symbol { get; set; }
        [JsonProperty("Tsym")]
        public string TradingSymbol { get; set; }
        public string Qty { get; set; }
        public string Pcode { get; set; }
        public string Status { get; set; }
        public string Time { get; set; }
        [JsonProperty("Transtype")]
        public string TransactionType { get; set; } = Keys.SELL_K;

        public string DisplaySymbol { get { return TradingSymbol; } }
        public string SymbolDetail { get { return Type; } }
        public string Ordertime { get { return Time; } }
        public string OrderEntryTime { get { return Time; } }
        public string QtyToFill { get { return Qty; } }

        public Color TransTypeColor
        {
            get { return (Color)Application.Current.Resources[TransactionType == Keys.BUY_K ? "PositiveTrand" : "NegativeTrand"]; }
        }
    }
}
