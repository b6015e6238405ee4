/*
 * Collects a new T-PIN of at most four characters, entered twice, and requests an OTP before
 * opening the OTP validation widget. The constructor asks for the user profile, and
 * AccDetailResponse fills the masked account labels and, on Android only, wires the keyboard Next
 * key to move focus and then submit. The generate button and that Next path both reach NextClick,
 * which checks the entries before calling the T-PIN service. GenerateOtpResponse hides the busy
 * indicator and opens the OTP widget with the entered PIN only when the message is "OK".
 */
#pragma warning disable 1591

using System;
using Xamarin.Forms;

namespace ProTrade {
    public partial class TPinLandingView : WidgetView {
        
        private ITpinService TpinService;
        
        private IUserDetailService UserDetail;
        
        public TPinLandingView() {
            this.InitializeComponent();
            UserDetail = RestClient.Instance.GetUserDetailService();
            // The Android Next-key handlers are attached inside this callback, so they take effect
            // only after the profile response arrives.
            UserDetail.GetUserProfile(AccDetailResponse);

            TpinService = RestClient.Instance.GetTpinService();
        }

        private void AccDetailResponse(object data)
        {
            var response = (Newtonsoft.Json.Linq.JObject)data;

            Newtonsoft.Json.Linq.JObject userData = (Newtonsoft.Json.Linq.JObject)response["data"];
            // A missing or empty field shows "-" instead of a blank label.
            clientCodeLabel.Text = userData["accountId"] == null || userData["accountId"].ToString() == "" ? "-" : userData["accountId"].ToString();
            clientNameLabel.Text = userData["accountName"] == null || userData["accountName"].ToString() == "" ? "-" : userData["accountName"].ToString();
            // The contact number and DP account number pass through MaskUserInfo with 3, while the
            // client code and name are shown as received.
            contactLabel.Text = Utility.MaskUserInfo(userData["cellAddr"] == null || userData["cellAddr"].ToString() == "" ? "-" : userData["cellAddr"].ToString(), 3); 
            accountLabel.Text = Utility.MaskUserInfo(userData["dpAccountNumber"] == null || userData["dpAccountNumber"].ToString() == "" ? "-" : userData["dpAccountNumber"].ToString(), 3);

            if(Device.RuntimePlatform == Device.Android)
            {
                enterTPinEntry.NextPressed += delegate {
                    reEnterTPinEntry.Focus();
                };

                reEnterTPinEntry.NextPressed += delegate {
                    NextClick();
                };
            }

        }

        public void OnGenerateClick(object sender, EventArgs e)
        {
            NextClick();
        }

        private void GenerateOtpResponse(int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            if (message.Equals("OK"))
            {
                // The first entry's text is passed on, and it equals the second because NextClick
                // refused to proceed otherwise.
                MainPage.ProTradeNavigation.OpenWidget(new TPinGenerationView(enterTPinEntry.Text), "Validate OTP");
            }
            else
            {
                Utility.MakeToast("Fail to generate OTP.");
            }
        }

        private void enterTPinEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            string newValue = e.NewTextValue;
            // Pasting "123456" leaves "1234". Writing the trimmed text back raises TextChanged
            // again, but four characters pass unchanged.
            if (newValue.Length > 4)
            {
                newValue = newValue.Substring(0, 4);
            }
            ((Entry)sender).Text = newValue;
        }

        private void reEnterTPinEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            string newValue = e.NewTextValue;
            if (newValue.Length > 4)
            {
                newValue = newValue.Substring(0, 4);
            }
            ((Entry)sender).Text = newValue;
        }

        public override void onAppearing()
        {
            // Both entries are cleared whenever the view appears, so a returning user starts over.
            enterTPinEntry.Text = "";
            reEnterTPinEntry.Text = "";
        }

        void NextClick()
        {
            // Blank fields are checked first, so the mismatch alert never shows for an empty
            // entry.
            if (String.IsNullOrEmpty(enterTPinEntry.Text) || String.IsNullOrEmpty(reEnterTPinEntry.Text))
            {
                Device.BeginInvokeOnMainThread(delegate {
                    CustomAlert pageAlert = new CustomAlert();
                    pageAlert.ShowAlert(L10n.Localize("EMPTY_FIELD_MESSAGE", ""), delegate (CustomAlertButtonType objs) {
                        }, "Alert", "OK");
                });
                return;
            }

            if (enterTPinEntry.Text != reEnterTPinEntry.Text)
            {
                Device.BeginInvokeOnMainThread(delegate {
                    CustomAlert pageAlert = new CustomAlert();
                    pageAlert.ShowAlert(L10n.Localize("SAME_FIELD", ""), delegate (CustomAlertButtonType objs) {
                        }, "Alert", "OK");
                });
                return;
            }
            // The indicator stays up until GenerateOtpResponse hides it on success or failure.
            CustomActivityIndicatorManager.Show();
            TpinService.GenerateOtp("generate", GenerateOtpResponse);
        }
    }
}
#pragma warning restore 1591
