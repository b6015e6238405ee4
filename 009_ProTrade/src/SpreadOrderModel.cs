using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// One spread order (two to four legs) of the spread order book.
    /// </summary>
    public class SpreadOrderModel
    {
        public OrderLeg leg1 { get; set; }
        public OrderLeg leg3 { get; set; }
        public OrderLeg leg4 { get; set; }
        public OrderLeg leg2 { get; set; }
        public string priceType { get; set; }
        public string status { get; set; }
        public string text { get; set; }
        public string nestOrderNumber { get; set; }
        public string nestOrderReqid { get; set; }
        public Color statusColor { get; set; }
        public string exchange { get; set; }
        public string exchSeg { get; set; }
        public bool l3 { get; set; }
        public bool l4 { get; set; }
        public string orderDuration { get; set; }
        public string orderStatusWithReason { get; set; }
        public string symbol { get; set; }
        public string accountId { get; set; }
        public string clippedStatus { get; set; }
        public string confirmedDate { get; set; }
        public string customerFirm { get; set; }
        public string exchangeSymbol { get; set; }
        public string exchOrderUpdateTime { get; set; }
        public string locationId { get; set; }
        public string orderGenerationType { get; set; }
        public string orderInitialStatus { get; set; }
        public string orderSource { get; set; }
        public string product { get; set; }
        public string secondsSinceBoe { get; set; }
        public string user { get; set; }
    }
}
