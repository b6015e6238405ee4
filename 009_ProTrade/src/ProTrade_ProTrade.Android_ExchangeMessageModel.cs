/*
 * Holds one exchange message with its exchange and date, the date kept as text.
 */
using System;

namespace ProTrade
{
   public class ExchangeMessageModel
    {
        public string Message { get; set; }
        public string Exchange { get; set; }
        public string DateTime { get; set; }
    }
}
