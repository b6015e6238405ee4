namespace ProTrade
{
    /// <summary>
    /// Market depth of a scrip: the best five bids and offers with their quantities and order
    /// counts, level by level.
    /// </summary>
    public class ScripMarketPictureModel
    {
        public string Symbol { get; set; }
        public string[] BestBuyPrice { get; set; } = new string[5];
        public string[] BestBuyQuantity { get; set; } = new string[5];
        public string[] BestBuyOrders { get; set; } = new string[5];
        public string[] BestSellPrice { get; set; } = new string[5];
        public string[] BestSellQuantity { get; set; } = new string[5];
        public string[] BestSellOrder { get; set; } = new string[5];
    }
}
