/*
 * Second login step in mode "3": the password was accepted, so a one-time password is mailed to
 * the user as soon as the page opens and can be sent again. A verified code opens the session the
 * same way accepted security answers do, and LoginManager takes the login on from there.
 */
using System;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class OTPSignInPage : ContentPage
    {
        private LoginRest Login;
        private string loginId;
        private CustomAlert customAlert = new CustomAlert();

        public OTPSignInPage(string loginId)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            LogoImage.Source = (ImageSource)Theme.Icon_AppLogoWithName;
            this.loginId = loginId;
            Login = new LoginRest();
            SendOTP();
        }

        private void SendOTP()
        {
            CustomActivityIndicatorManager.Show();
            Login.SendOTP(loginId, SendOTPResponse);
        }

        private void OnResendClick(object sender, EventArgs e)
        {
            SendOTP();
        }

        /// <summary>
        /// The server's confirmation (where the code went) stays on the page; a refusal is shown
        /// as an alert.
        /// </summary>
        private void SendOTPResponse(object data)
        {
            JObject Response = (JObject)data;
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                if (Convert.ToInt32(Response["status"].ToString()) != 1)
                {
                    ShowError(Response["error_message"].ToString());
                }
                else if (Response["data"]["stat"].ToString().Equals("Ok"))
                {
                    OTPInfoLabel.Text = Response["data"]["Result"]?.ToString();
                }
                else
                {
                    ShowError(Response["data"]["Emsg"].ToString());
                }
            });
        }

        private void OnSigninClick(object sender, EventArgs e)
        {
            if (!Utility.IsInternetAvailable())
            {
                Utility.MakeToast(L10n.Localize("CheckInternet", ""));
                return;
            }
            if (OTPEntry.Text == null || OTPEntry.Text.Trim().Length == 0)
            {
                ShowError(L10n.Localize("OTPRECEIVED", ""));
                return;
            }
            CustomActivityIndicatorManager.Show();
            Login.VerifyOTP(loginId, OTPEntry.Text.Trim(), VerifyOTPResponse);
        }

        /// <summary>
        /// The reply comes decrypted from VerifyOTP. An accepted code is kept as the default login
        /// data for the next start, and the session it carries is handed to LoginManager.
        /// </summary>
        private void VerifyOTPResponse(object data)
        {
            JObject Response = (JObject)data;
            if (Convert.ToInt32(Response["status"].ToString()) == 1 && Response["data"]["stat"].ToString().Equals("Ok"))
            {
                JObject session = (JObject)Response["data"];
                IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
                prefs.GetInstance().SaveData(Keys.DefaultLoginData, session.ToString(), null);
                prefs.GetInstance().SaveData(Keys.TomcatName, new Crypto().getTomcatName(), null);
                RestClient.Instance.LoginParameter.SetLoginParameter(session);
                RestClient.Instance.LoginParameter.setUserId(loginId);
                new LoginManager(loginId, "Y".Equals(session["sPasswordReset"]?.ToString()), this).DefaultLogin();
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                OTPEntry.Text = "";
                if (Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.NoInternet || Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.ServerIssue)
                {
                    customAlert.ShowAlertNoInternet(obj => { }, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString());
                }
                else if (Convert.ToInt32(Response["status"].ToString()) != 1)
                {
                    ShowError(Response["error_message"].ToString());
                }
                else
                {
                    // A blocked user cannot go on, so the page returns to the login screen.
                    string message = Response["data"]["Emsg"].ToString();
                    customAlert.ShowAlert(message, obj => { if (message.Contains("User Blocked")) { Utility.PopToLoginRoot(Navigation); } }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
                }
            });
        }

        private void ShowError(string message)
        {
            customAlert.ShowAlert(message, obj => { }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            Utility.PopToLoginRoot(Navigation);
        }

        protected override bool OnBackButtonPressed()
        {
            Utility.PopToLoginRoot(Navigation);
            return true;
        }
    }
}
