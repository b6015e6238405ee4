/*
 * The tab StockDetailLazyLoadPage opens on: its carousel starts with QUOTE, then DEPTH.
 */
namespace ProTrade
{
    public static class StockPageSelectedTab
    {
        public const int Detail = 0;
        public const int Depth = 1;
    }
}
