/*
 * Lets the user enter a transaction PIN twice and sends it for validation. OnSubmitTpin checks
 * that the first entry is filled in and that both entries match, showing a localized alert and
 * stopping if either check fails. It then shows a busy indicator and passes the PIN to
 * ValidateTPin, with ValidateTpinResponse as the callback. That callback hides the indicator and
 * reports the result.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TPinValidateView : WidgetView
    {
        ITpinService TpinService;
        CustomAlert customAlert;
        public TPinValidateView()
        {
            InitializeComponent();
            TpinService = RestClient.Instance.GetTpinService();
        }

        public void OnSubmitTpin(object sender, EventArgs e)
        {     
            // Only the first field is checked here, because an empty second field already fails
            // the match check below.
            if (string.IsNullOrEmpty(tpintext.Text))
            {
                   Device.BeginInvokeOnMainThread(() =>
                   {
                        customAlert = new CustomAlert();
                        customAlert.ShowAlert(L10n.Localize("EMPTY_FIELD_MESSAGE", ""), obj =>
                                   {

                                   }, L10n.Localize("ALERT", ""), L10n.Localize("Ok", ""), null, null, false, false, false);  
                    });
                return;
            }
            if (tpintext.Text != reentertpintext.Text)
            {
                       Device.BeginInvokeOnMainThread(() =>
                        {
                            customAlert = new CustomAlert();
                            customAlert.ShowAlert(L10n.Localize("PIN_UNMATCHED", ""), obj =>
                            {

                            }, L10n.Localize("ALERT", ""), L10n.Localize("Ok", ""), null, null, false, false, false);
                        });
                return;
            }
            // The indicator stays visible until ValidateTpinResponse hides it.
            CustomActivityIndicatorManager.Show();
            string Tpin = tpintext.Text;
            TpinService.ValidateTPin(Tpin, ValidateTpinResponse);
        }
        

        void ValidateTpinResponse(String obj)
        {
            CustomActivityIndicatorManager.Hide(false);
            // Only the exact string "1" counts as success; any other reply text is shown as a
            // toast.
            if (obj.Equals("1"))
            {
                   Device.BeginInvokeOnMainThread(() =>
                    {
                        customAlert = new CustomAlert();
                        customAlert.ShowAlert(L10n.Localize("SUCCESSFULLTPIN", ""), objs =>
                         {
                             // Returning home happens inside the alert's callback, so it follows
                             // the alert rather than the reply.
                             MainPage.ProTradeNavigation.PopToHomePage();
                         }, L10n.Localize("CONGRATULATIONS", ""), L10n.Localize("Ok", ""), null, null, false, false, false);
                    });
            }
            else
            {  
                Utility.MakeToast(obj);
               
            }
        }
    }
}
