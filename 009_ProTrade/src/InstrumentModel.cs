namespace ProTrade
{
    /// <summary>
    /// Quote and fundamentals of an instrument from the data server, opened from a news item.
    /// </summary>
    public class InstrumentModel
    {
        public double close_price { get; set; }
        public double high_price { get; set; }
        public double last_price { get; set; }
        public double low_price { get; set; }
        public double open_price { get; set; }
        public double? ask { get; set; }
        public double? askSize { get; set; }
        public double? bid { get; set; }
        public double? bidSize { get; set; }
        public string ClosePriceString { get; set; }
        public string company_name { get; set; }
        public string country { get; set; }
        public double dividend { get; set; }
        public double earnings { get; set; }
        public double highestClose { get; set; }
        public string HighPriceString { get; set; }
        public string id { get; set; }
        public string instrument_type { get; set; }
        public string LastPriceString { get; set; }
        public string LowPriceString { get; set; }
        public double netChange { get; set; }
        public string OpenPriceString { get; set; }
        public double peRatio { get; set; }
        public double perChange { get; set; }
        public double turnover { get; set; }
        public string update_time { get; set; }
        public double? volume { get; set; }
        public double yearHigh { get; set; }
        public double yearLow { get; set; }
        public double? yield { get; set; }
    }
}
