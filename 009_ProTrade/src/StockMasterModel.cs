/*
 * Describes one instrument in the master list as strings, with three read-only properties that
 * simply return tradeSymbol, exchange and company_name under display names.
 */
using System;

namespace ProTrade
{
    public class StockMasterModel
    {
        public String company_name { get; set; }
        public String tradeSymbol { get; set; }
        public String sector { get; set; }
        public String exchange { get; set; }
        public String stock_type { get; set; }
        public String series { get; set; }
      
       
        public String expiry_date { get; set; }
        public String strike_price { get; set; }

        public String option_type { get; set; }
        public String token { get; set; }
        /// <summary>
        /// The only numeric field; it stays 0 when never assigned.
        /// </summary>
        public int sort_weight { get; set; }

        /// <summary>
        /// Has no setter, so the shown symbol changes only by assigning tradeSymbol.
        /// </summary>
        public String DisplaySymbol
        {
            get
            {
                return tradeSymbol;
            }
        }

      
        public String ExchangeData
        {
            get
            {
                return exchange;
            }
        }

        /// <summary>
        /// Returns company_name unchanged, null if it was never set.
        /// </summary>
        public String ScripName
        {
            get
            {
                return company_name;
            }
        }



    }
}
