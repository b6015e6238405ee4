/*
 * Passes the FilterDataModel that a user applied to an order-filter listener.
 */
namespace ProTrade
{
    public interface IOrderFilterDelegate
    {
        void OnFilterApplied(FilterDataModel filter);
    }
}
