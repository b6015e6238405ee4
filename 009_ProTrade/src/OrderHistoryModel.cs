namespace ProTrade
{
    /// <summary>
    /// One state change of an order, as its history lists it.
    /// </summary>
    public class OrderHistoryModel
    {
        public int DecPrec { get; set; }
        public string RejectionReason { get; set; }
        public string Action { get; set; }
        public int? FilledSharesQuantity { get; set; }
        public int? PendingQuantity { get; set; }
        public double? Price { get; set; }
        public int? Quantity { get; set; }
        public string Status { get; set; }
        public string TimeStamp { get; set; }
        public string TradingSymbol { get; set; }
        public string Type { get; set; }
    }
}
