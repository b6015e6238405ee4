/*
 * One hit of a symbol search. btnFont holds the glyph of the row's add button (empty when the
 * row has none) and AddToWatchlistCallback is what that button calls.
 */
using System;
using System.ComponentModel;

namespace ProTrade
{
    public class StockSearchModel : INotifyPropertyChanged
    {
        private string _btnFont;

        public event PropertyChangedEventHandler PropertyChanged;

        public string company_name { get; set; }

        public string tradeSymbol { get; set; }

        public string symbol_description { get; set; }

        public string token { get; set; }

        /// <summary>
        /// The exchange segment of the hit, e.g. "nse_cm".
        /// </summary>
        public string exchange { get; set; }

        public string option_type { get; set; }

        public string expiry_date { get; set; }

        public string strike_price { get; set; }

        public string series { get; set; }

        public Action<StockSearchModel> AddToWatchlistCallback { get; set; }

        public string btnFont
        {
            get
            {
                return _btnFont;
            }
            set
            {
                _btnFont = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(btnFont)));
            }
        }

        public string DisplaySymbol
        {
            get { return tradeSymbol; }
        }

        public string ExchangeData
        {
            get { return exchange; }
        }

        /// <summary>
        /// Symbol and company name in upper case, the text a local search matches against.
        /// </summary>
        public string ScripName
        {
            get { return string.Concat(tradeSymbol, " ", company_name).ToUpper(); }
        }
    }
}
