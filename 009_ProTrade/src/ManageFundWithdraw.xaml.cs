/*
 * Configures the shared fund-management view for withdrawals and makes this page its fund-info
 * delegate. FundValidationDetail has ManageFundService validate an "FW" payment, and the callback
 * shows an alert based on the result.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public class ManageFundWithdraw : ManageFundView, FundInfoDelegate
    {
        public ManageFundWithdraw()
        {
            PageTitle = "Fund Withdraw";
            // Matches the "FW" code passed to FundValidatePayment below, so change both together.
            RequestSegment = "FW";
            fundInfoDelegate = this;
        }
        public override void onAppearing()
        {
            base.onAppearing();
        }

        public void FundValidationResponse(bool IsValidate, int code, string message)
        {
            // The alert is dispatched to the main thread since it updates the UI.
            Device.BeginInvokeOnMainThread(() => {
                ShowAlert("Fund Withdraw", IsValidate);

            });
        }

        public void FundValidationDetail()
        {
            ManageFundService.FundValidatePayment("FW", FundValidationResponse);
        }

    }

}
