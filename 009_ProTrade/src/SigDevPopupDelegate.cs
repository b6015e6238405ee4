/*
 * Popup contract: the implementer fills three passed Labels and an ActivityIndicator, and also
 * handles the close action.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public interface SigDevPopupDelegate
    {
        void setDataInPopUp(Label dateLbl, Label headingLbl, Label company, ActivityIndicator activityIndicator);

        void closePopUpPressed();
    }
}
