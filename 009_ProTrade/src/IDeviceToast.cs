/*
 * Displays the given message text as a device toast notification.
 */
namespace ProTrade
{
    public interface IDeviceToast
    {
        void ShowToast(string message);
    }
}
