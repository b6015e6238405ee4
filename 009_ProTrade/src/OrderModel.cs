using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// One order of the order book; the feed keeps one model per order number and updates status, quantities and prices as they change.
    /// </summary>
    public class OrderModel : ObservableModel
    {
        public string ProductCode { get; set; }
        public string Id { get; set; }
        public string SyomOrderId { get; set; }
        public int? Decprec { get; set; }
        public string Exchange { get; set; }
        public string Exseg { get; set; }
        public string Token { get; set; }
        private string _action;
        public string Action
        {
            get { return _action; }
            set { Set(ref _action, value); }
        }

        public string DisplaySymbol { get; set; }
        private int? _filledShares;
        public int? FilledShares
        {
            get { return _filledShares; }
            set { Set(ref _filledShares, value); }
        }

        private string _orderType;
        public string OrderType
        {
            get { return _orderType; }
            set { Set(ref _orderType, value); }
        }

        private double? _price;
        public double? Price
        {
            get { return _price; }
            set { Set(ref _price, value); }
        }

        public string TradeSymbol { get; set; }
        public string Validity { get; set; }
        private int? _discQty;
        public int? DiscQty
        {
            get { return _discQty; }
            set { Set(ref _discQty, value); }
        }

        public string InstName { get; set; }
        private string _ordergenerationtype;
        public string ordergenerationtype
        {
            get { return _ordergenerationtype; }
            set { Set(ref _ordergenerationtype, value); }
        }

        public string RejectionReason { get; set; }
        public string ScripName { get; set; }
        public string SymbolName { get; set; }
        private double? _triggerPrice;
        public double? TriggerPrice
        {
            get { return _triggerPrice; }
            set { Set(ref _triggerPrice, value); }
        }

        public string UserRemark { get; set; }
        public string ExchangeOrderNo { get; set; }
        public string MarketProtectionPercentage { get; set; }
        public string OrderValidityDate { get; set; }
        public double? RefLmtPrice { get; set; }
        public string RequestID { get; set; }
        public string SymbolDetail { get; set; }
        private int? _totalQty;
        public int? TotalQty
        {
            get { return _totalQty; }
            set { Set(ref _totalQty, value, nameof(TotalQty), nameof(PendingTotalQty)); }
        }

        private string _exchangeTimeStamp;
        public string ExchangeTimeStamp
        {
            get { return _exchangeTimeStamp; }
            set { Set(ref _exchangeTimeStamp, value); }
        }

        public string ExpDate { get; set; }
        public string ExpSsbDate { get; set; }
        private string _modifiedBy;
        public string ModifiedBy
        {
            get { return _modifiedBy; }
            set { Set(ref _modifiedBy, value); }
        }

        public double? Multiplier { get; set; }
        public string optionType { get; set; }
        public string series { get; set; }
        public string strikePrice { get; set; }
        public int? Ticksize { get; set; }
        public string AccountId { get; set; }
        public string ActionDisplay { get; set; }
        public double? AvgPrice { get; set; }
        public int? Bqty { get; set; }
        public string BrokerClient { get; set; }
        public int? CanceledQty { get; set; }
        public double COPercentage { get; set; }
        public string CurrencyIcon { get; set; }
        public double? Defmktproval { get; set; }
        public double? DiscQtyPerc { get; set; }
        public string GeneralDenomenator { get; set; }
        public string GeneralNumerator { get; set; }
        public int? MarketProtectionFlag { get; set; }
        public int? Minqty { get; set; }
        public double? NoMktPro { get; set; }
        public string orderentrytime { get; set; }
        public string OrderTypeDisplay { get; set; }
        public string PriceDenomenator { get; set; }
        public string PriceNumerator { get; set; }
        public string ProductCodeDisplay { get; set; }
        public string sipindicator { get; set; }
        public string Stat { get; set; }
        public double TicksizeToDisplay { get; set; }
        public string User { get; set; }

        private string status;
        public string Status
        {
            get { return status; }
            set { Set(ref status, value, nameof(Status), nameof(StatusToDisplay), nameof(ClippedStatus), nameof(StatusColor)); }
        }

        public string StatusToDisplay
        {
            get { return Status?.ToUpper(); }
        }

        public string ClippedStatus
        {
            get { return Utility.GetClippedInstrumentStatus(StatusToDisplay); }
        }

        public Color StatusColor
        {
            get { return Utility.GetStatusColor(StatusToDisplay); }
        }

        private int? pendingQty;
        public int? PendingQty
        {
            get { return pendingQty; }
            set { Set(ref pendingQty, value, nameof(PendingQty), nameof(PendingTotalQty)); }
        }

        /// <summary>
        /// Pending and total quantity as "pending/total".
        /// </summary>
        public string PendingTotalQty
        {
            get { return PendingQty.GetValueOrDefault() + "/" + TotalQty.GetValueOrDefault(); }
        }
    }
}
