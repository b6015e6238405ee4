/*
 * The order book's filter popup: the trade filter's exchange, product and side choices, handed to
 * the order view.
 */
namespace ProTrade
{
    public class OrderFilterView : TradeFilterView, ITradeFilterDelegate
    {
        public IOrderFilterDelegate OrderFilterListener;

        public OrderFilterView()
        {
            TradeFilterListener = this;
        }

        public void OnFilterApplied(FilterDataModel filter)
        {
            OrderFilterListener.OnFilterApplied(filter);
        }
    }
}
