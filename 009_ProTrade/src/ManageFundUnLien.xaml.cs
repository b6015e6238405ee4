/*
 * Prepares the shared fund-management view for unlien requests, acting as its own fund-info
 * delegate. A "UL" payment validation goes through ManageFundService, and its callback turns the
 * validity flag into an alert.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public class ManageFundUnLien : ManageFundView, FundInfoDelegate
    {
        public ManageFundUnLien()
        {
            PageTitle = "UnLien Amount";
            // Keep this in step with the "UL" code used in FundValidationDetail.
            RequestSegment = "UL";
            fundInfoDelegate = this;
        }
        public override void onAppearing()
        {
            base.onAppearing();
        }

        public void FundValidationResponse(bool IsValidate, int code, string message)
        {
            // The alert is queued onto the main thread because it changes the UI.
            Device.BeginInvokeOnMainThread(() => {
                ShowAlert("Fund UnLien", IsValidate);

            });
        }

        public void FundValidationDetail()
        {
            ManageFundService.FundValidatePayment("UL", FundValidationResponse);
        }
    }
}
