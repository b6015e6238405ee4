/*
 * The options of a movers row's context menu by position.
 */
namespace ProTrade
{
    public enum ContextMenuAction
    {
        Buy,
        Sell,
        StockdetailView
    }
}
