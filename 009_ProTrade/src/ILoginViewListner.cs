/*
 * Raised when remove is clicked for a DeviceModel entry, passing that model to the listener.
 */
namespace ProTrade
{
    public interface ILoginViewListner
    {
        void OnRemoveClick(DeviceModel model);
    }
}
