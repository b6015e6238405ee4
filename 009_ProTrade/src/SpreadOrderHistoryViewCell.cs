/*
 * A spread order history row: status and time, then each leg's price, filled quantity and
 * average price.
 */
namespace ProTrade
{
    public class SpreadOrderHistoryViewCell : SpreadOrderBookViewCell
    {
        public SpreadOrderHistoryViewCell() : base(new[] { "Status", "ExchOrderUpdateTime" },
                                                   new[] { "Price1", "Price2", "Price3", "Price4" },
                                                   new[] { "FillQtypStr1", "FillQtypStr2", "FillQtypStr3", "FillQtypStr4" },
                                                   new[] { "AvgPrice1", "AvgPrice2", "AvgPrice3", "AvgPrice4" })
        {
        }
    }
}
