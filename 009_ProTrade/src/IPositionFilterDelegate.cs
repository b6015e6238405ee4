/*
 * Passes an applied FilterDataModel; same shape as IOrderFilterDelegate, but a separate type.
 */
namespace ProTrade
{
    public interface IPositionFilterDelegate
    {
        void OnFilterApplied(FilterDataModel filter);
    }

}
