/// ChangePasswordPage.cs: Change Password Screen
using System;
using System.Diagnostics.Tracing;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : WidgetView
    {
        //consume API Services
        ILoginService Login;
        /// <summary>
        /// User ID sent with the change request and shown in TradingIDLabel; it comes from the
        /// login session or from the caller, depending on the constructor.
        /// </summary>
        string tradingUserID = "";
        /// <summary>
        /// Routing key for this page: "Profile" means close the page after success or cancel; any
        /// other value is treated as the forced change at login, which logs in again or returns to
        /// the login root.
        /// </summary>
        string calledFrom = "";
        /// <summary>
        /// Lookaheads anchored at the start require at least one lowercase letter, one digit and
        /// one listed special character, in any order; there is no length check. For example,
        /// "abc1!" matches and "abc12" does not.
        /// </summary>
        private const string AlphaNumericRegex = "^(?=.*?[a-z])(?=.*?\\d)(?=.*?[!@#$%\\^&*\\(\\)\\-_+=;:'\"\\/\\[\\]{},.<>|`])";
        /// <summary>
        /// Starts false and is set to true only when the session reports the MCXSX exchange,
        /// together with the seventh policy line.
        /// </summary>
        bool IsMCXSXEnabled;
        /// <summary>
        /// Profile entry point: the user is already logged in, so the ID comes from the session and
        /// Cancel is hidden, leaving the hardware back key as the way out.
        /// </summary>
        public ChangePasswordPage()
        {
            InitializeComponent();
            calledFrom = "Profile";
            Login = RestClient.Instance.GetLoginService();
            tradingUserID = RestClient.Instance.LoginParameter.getUserId();
            // The extra policy line is shown only for users with the MCXSX exchange available.
            if (RestClient.Instance.UserParameter.isExchangeAvailable("MCXSX"))
            {
                SenventhPolicyLabel.IsVisible = true;
                IsMCXSXEnabled = true;
            }
            TradingIDLabel.Text = tradingUserID;
            CancelButton.IsVisible = false;
            CurrentPasswordEntry.Focus();
            KeyBoardAction();
            
            Utility.ShowGuideLines(Keys.ChangePasswordGuideLines);
        }

        /// <summary>
        /// Chains the keyboard return key from current to new to confirm password, and submits from
        /// the last field. Android listens to NextPressed and every other platform to Completed, so
        /// each entry gets exactly one handler.
        /// </summary>
        void KeyBoardAction()
        {
            //For Android Entry Return Key Action
            if (Device.RuntimePlatform == Device.Android)
            {
                CurrentPasswordEntry.NextPressed += (s, e) =>
                {
                    CurrentPasswordEntry.Unfocus();
                    NewPasswordEntry.Focus();
                };

                NewPasswordEntry.NextPressed += (s, e) =>
                {
                    NewPasswordEntry.Unfocus();
                    ConfirmPasswordEntry.Focus();
                };

                ConfirmPasswordEntry.NextPressed += (s, e) =>
                {
                    //Submit Button
                    OnSubmitClickByNextButton();
                };
            }
            //For iOS Entry Return Key Action
            else
            {
                CurrentPasswordEntry.Completed += (s, e) =>
                {
                    CurrentPasswordEntry.Unfocus();
                    NewPasswordEntry.Focus();
                };

                NewPasswordEntry.Completed += (s, e) =>
                {
                    NewPasswordEntry.Unfocus();
                    ConfirmPasswordEntry.Focus();
                };

                ConfirmPasswordEntry.Completed += (s, e) =>
                {
                    //Submit Button
                    OnSubmitClickByNextButton();
                };
            }

        }

        /// <summary>
        /// Hides any activity indicator left showing by the screen that opened this one.
        /// </summary>
        public override void onAppearing()
        {
            base.onAppearing();

            if (calledFrom.Equals("Profile"))
            {
                MainPage.MenuItems.NormalPageIcon();
            }

            CustomActivityIndicatorManager.Hide();
        }

        /// <summary>
        /// Login-time entry point for an expired password: hides the navigation bar, shows Cancel,
        /// and alerts the user at once that the password must be changed; the alert's callback does
        /// nothing.
        /// </summary>
        public ChangePasswordPage(string tradingUserID, string calledFrom)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            Login = RestClient.Instance.GetLoginService();
            this.tradingUserID = tradingUserID;
            TradingIDLabel.Text = tradingUserID;
            CancelButton.IsVisible = true;
            this.calledFrom = calledFrom;
            CurrentPasswordEntry.Focus();

            CustomAlert customAlert = new CustomAlert();
            customAlert.ShowAlert(L10n.Localize("FTL_PWD_EXPIRED_CHANGE_PASSWORD"), (CustomAlertButtonType obj) =>
            {
            }, L10n.Localize("Alert"), L10n.Localize("CONTINUE_SMALL"));

            KeyBoardAction();
        }

        void OnSubmitClick(object sender,EventArgs args)
        {
            OnSubmitClickByNextButton();
        }

        //Click Submit
        void OnSubmitClickByNextButton()
        {
            // Without a connection the form is left as entered and only a toast is shown.
            if (Utility.IsInternetAvailable())
            {
                validation();
            }
            else
            {
                Utility.MakeToast(L10n.Localize("CheckInternet"));
            }
        }

        /// <summary>
        /// All three fields must be filled, the new password typed twice alike and matching the
        /// password policy; the first rule broken is shown and nothing is sent.
        /// </summary>
        void validation()
        {
            string oldpwd = CurrentPasswordEntry.Text, newpwd = NewPasswordEntry.Text, confirmpwd = ConfirmPasswordEntry.Text;
            string message = null;
            if (string.IsNullOrWhiteSpace(oldpwd) || string.IsNullOrWhiteSpace(newpwd) || string.IsNullOrWhiteSpace(confirmpwd))
            {
                message = L10n.Localize("EMPTY_FIELD_MESSAGE");
            }
            else if (!newpwd.Equals(confirmpwd))
            {
                message = L10n.Localize("PASSWORD_NOT_MATCH");
            }
            else if (!Regex.IsMatch(newpwd, AlphaNumericRegex))
            {
                message = L10n.Localize("PASSWORD_POLICY_NOT_MET");
            }
            if (message != null)
            {
                new CustomAlert().ShowAlert(message, (CustomAlertButtonType obj) => { }, L10n.Localize("Alert"), L10n.Localize("Ok"));
                return;
            }
            CustomActivityIndicatorManager.Show();
            ChangePasswordProcess(oldpwd, newpwd);
        }

        /// <summary>
        /// Builds the request JSON with the trading ID and both passwords; the transaction-password
        /// fields are sent blank with sTxFlag "NO". ChangePasswordResponse receives the reply.
        /// </summary>
        private void ChangePasswordProcess(string oldpwd, string newpwd)
        {
            Log.print("------------ChangePasswordProcess");
            JObject passwordRequest = new JObject();
            passwordRequest.Add(Keys.UserID, tradingUserID);
            passwordRequest.Add("sOldPwd", oldpwd);
            passwordRequest.Add("sNewPwd", newpwd);
            passwordRequest.Add("sOldTPwd", "");
            passwordRequest.Add("sNewTPwd", "");
            passwordRequest.Add("sTxFlag", "NO");
            Login.ChangePassword(passwordRequest, ChangePasswordResponse);
        }

        /// <summary>
        /// Expects the reply shaped as {"data": {"stat": ..., "Result" or "Emsg": ...}}. The UI
        /// work is posted to the main thread.
        /// </summary>
        private void ChangePasswordResponse(object data)
        {
            var details = (JObject)data;
            JObject PasswordResult = (JObject)details["data"];
            CustomActivityIndicatorManager.Hide();

            // Only an exact, case-sensitive "Ok" counts as success; every other stat goes to the
            // error branch.
            if (PasswordResult["stat"].ToString() == "Ok")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The new and confirm fields are cleared but the current password is kept, so
                    // the user can retry.
                    NewPasswordEntry.Text = "";
                    ConfirmPasswordEntry.Text = "";

                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(PasswordResult["Result"].ToString(), async (CustomAlertButtonType obj) =>
                    {
                        // After OK is pressed, the profile flow closes the page: all popups on a
                        // tablet or desktop, one navigation page otherwise. The login flow logs in
                        // again with the same ID.
                        if (calledFrom.Equals("Profile"))
                        {
                            if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                            {
                                await PopupNavigation.PopAllAsync();
                            }
                            else
                            {
                                await Navigation.PopAsync();
                            }
                        }
                        else
                        {
                            CustomActivityIndicatorManager.Show();
                            LoginManager loginManager = new LoginManager(tradingUserID, false);
                            loginManager.DefaultLogin();
                        }
                    }, L10n.Localize("Alert"), L10n.Localize("Ok"));
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    NewPasswordEntry.Text = "";
                    ConfirmPasswordEntry.Text = "";
                    string message = "";
                    CustomAlert customAlert = new CustomAlert();
                    // Detection relies on this exact English text inside Emsg. When it matches,
                    // the localized message replaces it; otherwise the server's text is shown as
                    // is.
                    if (PasswordResult["Emsg"].ToString().Contains("Password entered was among previous passwords."))
                    {
                        message = L10n.Localize("PASSWORD_SAME_AS_PREVIOUS");
                    }
                    else
                    {
                        message = PasswordResult["Emsg"].ToString();
                    }
                    customAlert.ShowAlert(message, (CustomAlertButtonType obj) =>
                    {

                    }, L10n.Localize("Alert"), L10n.Localize("Ok"));
                });
            }
        }

        void GoToLogin()
        {
            Utility.Logout();
        }

        void OnCancelClick(Object Sender, EventArgs e)
        {
            BackEvent();
        }

        /// <summary>
        /// Cancel and hardware back share this routing: in the profile flow one popup or page is
        /// popped, and in the login flow the stack returns to the login root.
        /// </summary>
        async void BackEvent()
        {
            if (calledFrom.Equals("Profile"))
            {
                if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    await PopupNavigation.PopAsync();
                }
                else
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                Utility.PopToLoginRoot(Navigation);
            }
        }

        public override bool OnBackButtonPressed()
        {
            BackEvent();
            // Returning true stops the default back navigation, so BackEvent alone decides where
            // the user goes.
            return true;
        }
    }
}
