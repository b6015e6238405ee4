/*
 * Asks an implementer to close the landscape trading view, flagging whether the back button caused
 * it.
 */
namespace ProTrade
{
   public interface ICloseTradingViewLandscape
    {
        void CloseTradingViewLandscape(bool isBackButtonPressed);
    }
}
