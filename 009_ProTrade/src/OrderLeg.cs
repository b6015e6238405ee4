namespace ProTrade
{
    /// <summary>
    /// One leg of a spread order.
    /// </summary>
    public class OrderLeg
    {
        public string tradingSymbol { get; set; }
        public string transactionType { get; set; }
        public string expiryDate { get; set; }
        public string priceToFill { get; set; }
        public string quantityToFill { get; set; }
        public string filledShares { get; set; }
        public string unfilledSize { get; set; }
        public string avgPrice { get; set; }
        public string exchOrdId { get; set; }
        public string SymbolName { get; set; }
        public string DisplaySymbol { get; set; }
        public string SymbolDetail { get; set; }
        public string CompanyName { get; set; }
        public string Series { get; set; }
        public string OptionType { get; set; }
        public string StrikePrice { get; set; }
    }
}
