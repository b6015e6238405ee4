/*
 * Sets up the shared fund-management view for lien requests, with this page as its own fund-info
 * delegate. FundValidationDetail asks ManageFundService to validate an "LN" payment, and the
 * callback reports the result in an alert.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{ 
    public class ManageFundLien : ManageFundView, FundInfoDelegate
    {
        public ManageFundLien()
        {
            PageTitle = "Lien Amount";
            // The same code is passed to FundValidatePayment below, so keep the two in step.
            RequestSegment = "LN";
            fundInfoDelegate = this;

        }
        public override void onAppearing()
        {
            base.onAppearing();
        }

        public void FundValidationResponse(bool IsValidate, int code, string message)
        {
            // The alert is marshalled onto the main thread because it touches the UI.
            Device.BeginInvokeOnMainThread(() => {
                ShowAlert("Fund Lien", IsValidate);

            });
        }

        public void FundValidationDetail()
        {
            ManageFundService.FundValidatePayment("LN", FundValidationResponse);
        }
    }

}
