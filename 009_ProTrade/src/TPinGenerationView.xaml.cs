/*
 * Runs a two-step TPIN confirmation screen. The user enters an OTP, which is checked through the
 * TPIN service. Only when that check's callback reports "OK" is the TPIN given to the constructor
 * sent for validation. Each service call shows the shared activity indicator first, and each
 * callback hides it on entry. The final TPIN result either shows a success alert that returns to
 * the home page, offers a retry when the token has expired, or shows an error toast.
 */
using System;
using Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TPinGenerationView : WidgetView
    {
        /// <summary>
        /// Taken once from the RestClient singleton in the constructor and used for the OTP
        /// request, the OTP check and the TPIN check.
        /// </summary>
        ITpinService TpinService;

        /// <summary>
        /// Held unchanged until the OTP passes, then sent for validation. The same value is sent
        /// again on each retry.
        /// </summary>
        String EnterTPIN;

        /// <summary>
        /// Replaced by a new alert each time an alert is shown.
        /// </summary>
        CustomAlert CustomAlert = null;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ProTrade.TPinGenerationView"/> class.
        /// </summary>
        /// <param name="enterTPIN">Enter tpin.</param>
        public TPinGenerationView(String enterTPIN)
        {
            InitializeComponent();
            this.EnterTPIN = enterTPIN;

            this.TpinService = RestClient.Instance.GetTpinService();
        }

        /// <summary>
        /// Ons the validate click.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="e">E.</param>
        public void OnValidateClick(object obj, EventArgs e)
        {
            // A null or empty entry never reaches the service; the empty-field alert is posted to
            // the main thread instead.
            if (!string.IsNullOrEmpty(otpEntry.Text))
            {

                CustomActivityIndicatorManager.Show();
                TpinService.ValidateOtp(otpEntry.Text.ToString(), ValidateOtpResponse);
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {

                    this.CustomAlert = new CustomAlert();
                    this.CustomAlert.ShowAlert(L10n.Localize("EMPTY_FIELD_MESSAGE", ""), (objs) =>
                    {
                    }, "Alert", "OK");
                });
            }
        }

        /// <summary>
        /// Ons the resend click.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="e">E.</param>
        public void OnResendClick(object obj, EventArgs e)
        {

            CustomActivityIndicatorManager.Show();
            TpinService.GenerateOtp("resend", ResendOtpResponse);
        }


        private void ResendOtpResponse(int code, String message)
        {
            CustomActivityIndicatorManager.Hide(false);


            // Only an exact "OK" gives a toast; any other message just hides the indicator.
            if (message.Equals("OK"))
            {

                Utility.MakeToast(L10n.Localize("OTPRECEIVED", ""));
            }


        }

        private void ValidateOtpResponse(int code, String message)
        {
            CustomActivityIndicatorManager.Hide(false);

            if (message.Equals("OK"))
            {

                // The indicator was hidden when the OTP request finished, so it is shown again for
                // the TPIN request that follows.
                CustomActivityIndicatorManager.Show();
                TpinService.ValidateTPin(this.EnterTPIN, ValidateTpinResponse);
            }
            else
            {
                Utility.MakeToast("Invalid OTP");
            }

        }


        private void ValidateTpinResponse(String obj)
        {
            CustomActivityIndicatorManager.Hide(false);

            // The reply "1" is the only one treated as success.
            if (obj.Equals("1"))
            {

                Device.BeginInvokeOnMainThread(() =>
                {

                    this.CustomAlert = new CustomAlert();
                    this.CustomAlert.ShowAlert(L10n.Localize("SUCCESSFULLTPIN", ""), (objs) =>
                    {
                        // The app returns to the home page only after the user dismisses the
                        // success alert.
                        MainPage.ProTradeNavigation.PopToHomePage();
                    }, L10n.Localize("INFO_CAPS_OFF", ""), L10n.Localize("Ok", ""), null, null, false, false, true);
                });

            }
            else if (obj.Equals("Token Expired"))
            {
                this.CustomAlert = new CustomAlert();
                this.CustomAlert.ShowAlert(L10n.Localize("ErrorMessage", ""), (objs) =>
                {
                    switch (objs)
                    {
                        case CustomAlertButtonType.PositiveButton:
                            // Retry sends the same TPIN with this same method as its callback, so
                            // repeated expiry brings the alert back each time.
                            CustomActivityIndicatorManager.Show();
                            TpinService.ValidateTPin(this.EnterTPIN, ValidateTpinResponse);
                            break;
                        case CustomAlertButtonType.NegativeButton:
                            break;
                    }
                }, L10n.Localize("Alert", ""),
                           L10n.Localize("RETRY", ""),
                           L10n.Localize("Cancel", ""));

            }

            else
            {

                Utility.MakeToast(L10n.Localize("TPIN_ERROR", ""));
            }

        }

        /// <summary>
        /// Handles the text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void otpEntry_TextChanged(object sender, TextChangedEventArgs e)
        {

            var text = e.NewTextValue;

            // Caps the OTP at six characters; pasting "1234567" leaves "123456". Setting Text
            // raises this handler again, but the shorter text then passes unchanged.
            if (text.Length > 6)
            {
                text = text.Substring(0, 6);
            }

            otpEntry.Text = text;
        }




    }
}
