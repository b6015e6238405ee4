/*
 * IPopupClose reports that a popup closed, and IPopupCloseExtension adds a separate callback for
 * manual closes.
 */
namespace ProTrade
{
    public interface IPopupClose
    {
        void OnPopupClose();
    }

    public interface IPopupCloseExtension : IPopupClose
    {
        void OnManuallyPopupClose();
    }

}
