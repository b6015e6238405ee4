/*
 * Configures the shared fund-management view for fund transfers and registers this page as its
 * fund-info delegate. FundValidationDetail asks ManageFundService to validate an "FT" payment, and
 * FundValidationResponse shows the outcome in an alert.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public class ManageFundTransferView : ManageFundView, FundInfoDelegate
    {
        public ManageFundTransferView()
        {
            PageTitle = "Fund Transfer";
            // Must match the "FT" literal that FundValidationDetail sends for validation.
            RequestSegment = "FT";
            fundInfoDelegate = this;

        }
        public override void onAppearing() {
            base.onAppearing();
        }

        public void FundValidationResponse(bool IsValidate, int code, string message)
        {
            // The UI alert is posted to the main thread rather than shown from the calling thread.
            Device.BeginInvokeOnMainThread(() => {
            ShowAlert("Fund Transfer", IsValidate);

            });
        }

        public void FundValidationDetail()
        {
            ManageFundService.FundValidatePayment("FT", FundValidationResponse);
        }
    }
}
