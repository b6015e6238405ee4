namespace ProTrade
{
    /// <summary>
    /// The filters chosen on a book screen (exchange, product, side, status, outcome); "ALL" lets everything through.
    /// </summary>
    public class FilterDataModel
    {
        public string Exchange { get; set; }
        public string ProductType { get; set; }
        public string Action { get; set; }
        public string Outcome { get; set; }
        public string Status { get; set; }
    }
}
