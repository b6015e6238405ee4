/*
 * Runs the sign-in screen. The constructor prepares the layout, records the login mode in platform
 * preferences and asks the server for the unblock flag. The login button or the keyboard's
 * next/done key then runs validation and the password request. Responses come back through
 * callbacks on the login service, which hide the loading indicator, alert on failure and, on
 * success, push an OTP, question-registration or question page. A quick-login response stores
 * session data and either opens the compliance page, whose close returns through LoginProcessCall,
 * or hands over to LoginManager.
 */
using Newtonsoft.Json.Linq;
using Plugin.Messaging;
using System;
using System.Collections.Generic;
using Plugin.Connectivity;

using Xamarin.Forms;
using Xamarin.Essentials;

namespace ProTrade
{
    public partial class LoginPage : ContentPage, IPopupClose, UserCompliantDelegate, ICheckBoxClicked, UnderMaintenanceDelegate
    {
        /// <summary>
        /// Login service from RestClient; every server call on this page goes through it and comes
        /// back through a callback that takes the parsed response object.
        /// </summary>
        private ILoginService Login;
        /// <summary>
        /// Set on the first -1 status in LoginModeResponse and never cleared, so that method
        /// retries automatically at most once per page instance.
        /// </summary>
        private bool Retry;
        private bool isChecked = false;
        private JObject jsonObj;
        private JObject LoginResult;
        private Thickness LoginImageMargin;
        private string loginId = "";
        /// <summary>
        /// Mode string kept in preferences under Keys.LoginMode. The constructor writes "2" and
        /// then "3", and LoginModeResponse overwrites it with the server's value.
        /// PasswordAuthenticationResponse reads the mode back from preferences, not from this
        /// field.
        /// </summary>
        private string loginMode = "2";
        /// <summary>
        /// Holds the last submitted text. It survives a failed request so the no-internet retry in
        /// PasswordAuthenticationResponse can resend it, and it is cleared after a successful quick
        /// login.
        /// </summary>
        private String Password = "";
        private String PANorDOB = "";
        /// <summary>
        /// Set from the quick-login response before the session-token request, and read when that
        /// token arrives to open the compliance page.
        /// </summary>
        private String UserComliantURL = "";
        /// <summary>
        /// Five letters, four digits, one letter; for example "ABCDE1234F" matches.
        /// </summary>
        private const string PanNoRegex = @"^[A-Za-z]{5}\d{4}[A-Za-z]{1}$";
        /// <summary>
        /// Day, month and four-digit year separated by slashes, with leading zeros optional, so
        /// "5/1/1990" and "05/01/1990" both match. Day and month ranges are checked separately, not
        /// against each other.
        /// </summary>
        private const string DOBRegex = @"^([0]?[1-9]|[1|2][0-9]|[3][0|1])[/]([0]?[1-9]|[1][0-2])[/]([0-9]{4})$";
        private LoginManager loginManager = null;
        private Dictionary<string, string> MaintenanceDict;
        private bool isNoData;
        private JObject QuickLoginMessageMap;
        CustomAlert customAlert = new CustomAlert();
        Crypto Crypto;
        /// <summary>
        /// Resolved once when the page is built; every preference read and write on this page goes
        /// through GetInstance on it.
        /// </summary>
        private IPlatformPreferences prefs =  DependencyService.Get<IPlatformPreferences>();

        public LoginPage()
        {
            InitializeComponent();
            Crypto = new Crypto();

            // Notched devices get the bottom padding from the app resource dictionary.
            if (Utility.HasNotch)
            {
                Padding = (Thickness)(OnPlatform<Thickness>)Application.Current.Resources["App_BottomPadding"];
            }
            
            NavigationPage.SetHasNavigationBar(this, false);
            
            LogoImage.Source = Theme.Icon_AppLogoWithName;

            Login = RestClient.Instance.GetLoginService();
            HttpClientRest.isSessionExpire = false;

            // "2" is saved before the unblock request and replaced by "3" right after the request
            // is sent. Preferences therefore hold "3" when a login response is read, unless
            // LoginModeResponse stores another mode.
            prefs.GetInstance().SaveData(Keys.LoginMode, loginMode);
            // Shown here and hidden in UnblockFlagResponse.
            CustomActivityIndicatorManager.Show();
            JObject reqObj = new JObject();
            Login.UnblockFlag(reqObj, UnblockFlagResponse);

            
            
            loginMode = "3";

            prefs.GetInstance().SaveData(Keys.LoginMode, loginMode);
            PasswordLayout.IsVisible = true;

            MainLayout.IsVisible = true;
            VersionLayout.IsVisible = true;

            FontIcon fonticon = FontIcon.getInstance();
            
            fonticon.setIcon(forgotPasswordIcon, FontIcon.FORGOT_PASSWORD);
            fonticon.setIcon(forgotUserNameIcon, FontIcon.FORGOT_USER_NAME);
            fonticon.setIcon(userBlockedIcon, FontIcon.USER_BLOCKED);
            fonticon.setIcon(sebiFontIcon, FontIcon.SEBI_INFOMATION);

            List<string> versionArray = new List<string>();
            string[] sList = Constants.AppDisplayVersion.Split('.');

            for (int i = 0; i < sList.Length - 1; i++)
            {
                versionArray.Add(sList[i]);
            }
            string appDisplayVersion = string.Join(".", versionArray);
            VersionLabel.Text = "VERSION " + appDisplayVersion;

            // Prefills the ID saved under Keys.UserID, with null as the fallback when none was
            // saved.
            loginIDEntry.Text = prefs.GetInstance().GetData(Keys.UserID,null);

            loginIDEntry.Keyboard = Keyboard.Plain;

            TapGestures();

            // Android uses the entries' NextPressed event and other platforms the Completed event.
            // In both cases the ID field moves focus to the password, and the password field
            // starts the same validation as the login button without disabling the button first.
            if (Device.RuntimePlatform == Device.Android)
            {
                loginIDEntry.NextPressed += (s, e) => { passwordEntry.Focus(); };
                passwordEntry.NextPressed += (s, e) => { OnLoginByNextButton(); };
            }
            else
            {
                loginIDEntry.Completed += (s, e) => { passwordEntry.Focus(); };
                passwordEntry.Completed += (s, e) => { OnLoginByNextButton(); };
            }

            OpenAccountBtn.IsVisible = false;
            OpenGuestBtn.IsVisible = false;

            // Captured after layout setup so HandleUI can restore the logo margin when the ID
            // field loses focus.
            LoginImageMargin = LogoImage.Margin;
        }

        /// <summary>
        /// The server's unblock flag "Y" offers the user-blocked link; the indicator shown before
        /// the request is hidden here.
        /// </summary>
        private void UnblockFlagResponse(Object data)
        {
            JObject Response = (JObject)data;
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                // Only status 1 is inspected; any other status leaves the link's visibility
                // unchanged.
                if (Convert.ToInt32(Response["status"].ToString()) == 1)
                {
                    JObject result = (JObject)Response["data"];
                    UserBlockedLayout.IsVisible = result["stat"].ToString().Equals("Ok") && "Y".Equals(result["unblockFlag"]?.ToString());
                }
            });
        }

        /// <summary>
        /// Alert whose positive button opens ClientConstants.ProAppLinkAndroid; the cancel button
        /// does nothing. It is marshalled to the main thread, so it can be called from a response
        /// callback.
        /// </summary>
        void ShowBrabeVikPopup()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomAlert alert = new CustomAlert();
                alert.ShowAlert(L10n.Localize("BRABEVIK_POPUP"),
                                (obj) =>
                                {
                                    if (obj.Equals(CustomAlertButtonType.PositiveButton))
                                    {
                                        Utility.OpenURL(ClientConstants.ProAppLinkAndroid);
                                    }
                                },
                                L10n.Localize("Alert"),
                                L10n.Localize("Download"),
                                L10n.Localize("Cancel"),
                                null,
                                false,false,false);
            });
        }
        /// <summary>
        /// Focusing the ID field moves the logo to ImageTopMargin and hides the bottom layout;
        /// losing focus restores the margin captured in the constructor. Each call adds another
        /// pair of handlers, so after two calls both pairs run.
        /// </summary>
        private void HandleUI(double ImageTopMargin)
        {
            loginIDEntry.Unfocused += (sender, e) =>
            {
                LogoImage.Margin = LoginImageMargin;
                BottomLayout.IsVisible = true;
            };

            loginIDEntry.Focused += (sender, e) =>
            {
                LogoImage.Margin = new Thickness(LoginImageMargin.Left,
                                                    ImageTopMargin,
                                                    LoginImageMargin.Right,
                                                    LoginImageMargin.Bottom);
                BottomLayout.IsVisible = false;
            };
        }


        /// <summary>
        /// Expects "status" in the response. 1 with stat "Ok" stores the server's mode, -1 retries
        /// once, no-internet or server-issue offers a manual retry, and anything else shows
        /// "error_message". The loading indicator is hidden at the end for every branch except the
        /// automatic retry, whose own response hides it.
        /// </summary>
        private void LoginModeResponse(Object data)
        {
            JObject Response = (JObject)data;
            if (Convert.ToInt32(Response["status"].ToString()) == 1)
            {
                // This local shadows the LoginResult field; the field is not changed here.
                JObject LoginResult = (JObject)Response["data"];
                if (LoginResult["stat"].ToString().Equals("Ok"))
                {
                    loginMode = LoginResult["mode"].ToString();

                    prefs.GetInstance().SaveData(Keys.LoginMode, loginMode);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Modes "1" and "3" show the password field; other modes leave its
                        // visibility unchanged.
                        if (loginMode.Equals("1") || loginMode.Equals("3"))
                        {
                            PasswordLayout.IsVisible = true;
                        }

                        MainLayout.IsVisible = true;
                        VersionLayout.IsVisible = true;
                    });
                }
            }
            else if (Convert.ToInt32(Response["status"].ToString()) == -1)
            {
                // A second -1 falls through to the Hide at the end, with no alert shown.
                if (!Retry)
                {
                    Retry = true;
                    CustomActivityIndicatorManager.Show();
                    JObject reqObj = new JObject();
                    // Returns before Hide so the indicator stays visible for the retried request.
                    Login.LoginMode(reqObj, LoginModeResponse);
                    return;
                }
            }
            else if (Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.NoInternet ||
                    Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The alert callback resends the mode request and shows the indicator again;
                    // meanwhile the Hide at the end of this method has already run.
                    customAlert.ShowAlertNoInternet((obj) => {
                        CustomActivityIndicatorManager.Show();
                        JObject reqObj = new JObject();
                        Login.LoginMode(reqObj, LoginModeResponse);
                    }, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString(), false);
                });
            }
            else
            {
                // Unlike the other branches, this alert is shown without switching to the main
                // thread.
                CustomAlert alert = new CustomAlert();
                alert.ShowAlert(Response["error_message"].ToString(),
                                (obj) =>
                                {
                                },
                                L10n.Localize("Alert"),
                                L10n.Localize("Ok"),
                                null,
                                 null, false, false, false);
            }

            CustomActivityIndicatorManager.Hide();
        }

        void OnClickOpenGuestPage(Object Sender, EventArgs e)
        {
            // Replaces the app's root page with a navigation page around GuestLoginPage instead of
            // pushing onto the current stack.
            Application.Current.MainPage = Utility.GetNavigationPage(new GuestLoginPage());
        }
        async void OpenHomePage(Object Sender, EventArgs e)
        {
            // Pre-login parameters are cleared before this page is popped.
            PreLoginParameter.ClearPreLoginParameter();
            await Navigation.PopAsync();
        }
        /// <summary>
        /// Builds the password request from loginId and Password as captured by
        /// OnLoginByNextButton. The password is sent as the value returned by Crypto.password,
        /// along with the app version, a device GUID from the platform service and the platform
        /// name. The reply goes to PasswordAuthenticationResponse, which hides the indicator shown
        /// here.
        /// </summary>
        void LoginProcess()
        {
            CustomActivityIndicatorManager.Show();
            string encPass = "";
            encPass = Crypto.password(Password);

            JObject json = new JObject();
            json.Add("uid", loginId);
            json.Add("pwd", encPass);
            json.Add("ftl", "N");
            json.Add("apk", Constants.AppDisplayVersion);

            string guid = DependencyService.Get<IDeviceVersion>().GetGUID();

            json.Add("Imei", guid);

            // Any platform other than iOS or Android is reported as "windows".
            if (Device.OS == TargetPlatform.iOS)
            {
                json.Add("loginDevice", "ios");
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                json.Add("loginDevice", "android");
            }
            else
            {
                json.Add("loginDevice", "windows");
            }

            json.Add("Source", "MOB");

            Login.PasswordAuthentication(json, PasswordAuthenticationResponse);
        }
        private void QuickLoginResponse(Object data)
        {
            JObject Response = (JObject)data;

            if (Convert.ToInt32(Response["status"].ToString()) == 1)
            {
                JObject dataObject = (JObject)Response["data"];
                if (dataObject["stat"].ToString().Equals("Ok"))
                {
                    // Accepts either key spelling: a lower-camel "userSessionId" is renamed to
                    // "UserSessionID" before the object is stored as login parameters.
                    if (!dataObject.ContainsKey("UserSessionID"))
                    {
                        var value = dataObject["userSessionId"].ToString();
                        dataObject.Remove("userSessionId");
                        dataObject.Add("UserSessionID", value);
                    }

                    RestClient.Instance.LoginParameter.SetLoginParameter(dataObject);
                    RestClient.Instance.LoginParameter.setUserId(loginId);
                    // A case-insensitive "Y" sends the user through the compliance page first. The
                    // session-token request answers in ThirdPartySessionResponse, so
                    // UserComliantURL is set before that call.
                    if (dataObject["userCompliant"] != null && dataObject["userCompliant"].ToString().Equals("Y", StringComparison.CurrentCultureIgnoreCase))
                    {
                    
                        IUserDetailService UserDetailService = RestClient.Instance.GetUserDetailService();
                        UserComliantURL = dataObject["userCompliantURL"].ToString();
                        UserDetailService.GetOMSessionToken(ThirdPartySessionResponse);
                    }
                    else
                    {
                        bool isSebiPasswordChange = false;

                        // Only an exact "Y" marks a SEBI password change for LoginManager.
                        if (dataObject["sPasswordReset"] != null && dataObject["sPasswordReset"].ToString() == "Y")
                        {
                            isSebiPasswordChange = true;
                        }

                        // Credentials are cleared before handing over to LoginManager, which
                        // receives only the ID.
                        Password = "";
                        PANorDOB = "";
                        loginManager = new LoginManager(loginId, isSebiPasswordChange, this);
                        loginManager.DefaultLogin();

                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CustomActivityIndicatorManager.Hide();
                        CustomAlert customAlert = new CustomAlert();
                        // "Emsg" is preferred and "emsg" is the fallback. The server text is then
                        // used as a key into QuickLoginMessageMap, and only a mapped message is
                        // shown; otherwise the generic localized quick-login error appears.
                        string Emsg = dataObject["Emsg"] != null ? dataObject["Emsg"].ToString() : dataObject["emsg"].ToString();
                        Emsg = QuickLoginMessageMap.ContainsKey(Emsg) ? QuickLoginMessageMap[Emsg].ToString() : L10n.Localize("QUICK_LOGIN_ERROR_MESSAGE");
                        customAlert.ShowAlert(Emsg,
                                              (obj) =>
                                              {
                                              },
                                L10n.Localize("Alert"),
                                L10n.Localize("Ok"),
                                null,
                                 null, false, false, false);
                    });
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide();
                    CustomAlert customAlert = new CustomAlert();

                    customAlert.ShowAlert(Response["error_message"].ToString(),
                                            (obj) =>
                                            {
                                            },
                                       L10n.Localize("Alert"),
                                       L10n.Localize("Ok"),
                                       null,
                                       null, false, false, false);
                });
            }

            // Runs after every branch, so the entry fields are emptied and the button re-enabled
            // whether or not the quick login succeeded.
            Device.BeginInvokeOnMainThread(() => {
                passwordEntry.Text = "";
                panOrdobEntry.Text = "";
                LoginButton.IsEnabled = true;
            });
        }

        private void ThirdPartySessionResponse(string token, int code, string message)
        {
            // Code 1 opens UserCompliantPage modally with the token and the stored URL. Setting
            // this page as its delegate is what later triggers LoginProcessCall.
            if (code == 1)
            {              
                var userCompliantPage = new UserCompliantPage(token, UserComliantURL);
                userCompliantPage.userCompliantDelegate = this;               
                ProTradeNavigation.OpenWidgetInModel(userCompliantPage, "Complain", false,null,false);
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide();
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(message,
                                        (obj) =>
                                        {

                                        },
                                       L10n.Localize("Alert"),
                                       L10n.Localize("Ok"),
                                       null,
                                       null, false, false, false);
                });
            }
        }

        /// <summary>
        /// Asks for the device identifier registered to loginId; GetImeiResponse hides the
        /// indicator and alerts only when status is not 1.
        /// </summary>
        void LoadDeviceImei()
        {
            JObject reqObj = new JObject();
            reqObj.Add("user", loginId);

            Login.GetDeviceIMEI(reqObj, GetImeiResponse);
        }

        private void GetImeiResponse(Object data)
        {
            JObject Response = (JObject)data;
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                if (Convert.ToInt32(Response["status"].ToString()) != 1)
                {
                    customAlert.ShowAlert(Response["error_message"].ToString(), (obj) => { }, L10n.Localize("Alert"), L10n.Localize("Ok"), null, null, false, false, false);
                }
            });
        }

        /// <summary>
        /// Seven tap handlers: the first three pass localized text to PerformActionFor, the next
        /// three pass fixed keys, and the terms label opens ClientConstants.ClientTnC directly.
        /// </summary>
        void TapGestures()
        {
            CustomTapGestureRecognizer forgotPasswordTap = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer forgotUsernameTap = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer userBlockedTap = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer sebiInfoTap = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer aboutTap = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer contactusTap = new CustomTapGestureRecognizer();
            CustomTapGestureRecognizer tcTap = new CustomTapGestureRecognizer();
   
            forgotPasswordTap.Tapped += (s, e) =>
            {
                // These three pass localized text, which reaches the last branch of
                // PerformActionFor unless it happens to equal one of the fixed keys.
                PerformActionFor(L10n.Localize("FORGOT_PASSOWRD"));
            };
            forgotUsernameTap.Tapped += (s, e) =>
            {
                PerformActionFor(L10n.Localize("FORGOT_USERNAME"));
            };
            userBlockedTap.Tapped += (s, e) =>
            {
                PerformActionFor(L10n.Localize("USER_BLOCKED"));

            };
            sebiInfoTap.Tapped += (s, e) =>
            {
                PerformActionFor("SEBI_INFO");
            };

            aboutTap.Tapped += (s,e) => {
                PerformActionFor("ABOUT_US");
            };
            contactusTap.Tapped += (s, e) =>
            {
                PerformActionFor("CONTACT_US_TITLE");
            };

            tcTap.Tapped += (s, e) =>
            {
                Utility.OpenURL(ClientConstants.ClientTnC);
            };

            ForgotPasswordLayout.GestureRecognizers.Add(forgotPasswordTap.TapGestureRecognizer);
            ForgotUsernameLayout.GestureRecognizers.Add(forgotUsernameTap.TapGestureRecognizer);
            UserBlockedLayout.GestureRecognizers.Add(userBlockedTap.TapGestureRecognizer);
            SEBIInfoLayout.GestureRecognizers.Add(sebiInfoTap.TapGestureRecognizer);
            AboutLbl.GestureRecognizers.Add(aboutTap.TapGestureRecognizer);
            ContactUsLbl.GestureRecognizers.Add(contactusTap.TapGestureRecognizer);
            TcLabel.GestureRecognizers.Add(tcTap.TapGestureRecognizer);

        }
   
        /// <summary>
        /// Fixed keys pick a specific page. Any other string opens UserActionsPage with the string
        /// as given, titled by localizing that string again; for example, the user-blocked tap
        /// passes L10n.Localize("USER_BLOCKED"), and the title is L10n.Localize of that text.
        /// </summary>
        void PerformActionFor(string openFor)
        {

            if (openFor.Equals("SEBI_INFO"))
            {
                ExchangeInfoPage exchangeInfoPage = new ExchangeInfoPage();
                ProTradeNavigation.OpenWidget(exchangeInfoPage, L10n.Localize("SEBI_EXCHANGE_INFO"), false, null, false);
            }
            else if (openFor.Equals("ABOUT_US"))
            {             
                AboutUsView aboutUsView = new AboutUsView();
                ProTradeNavigation.OpenWidget(aboutUsView, L10n.Localize(openFor), false, null, false);
            }
            else if (openFor.Equals("CONTACT_US_TITLE"))
            {               
                ContactUsPage aboutUsView = new ContactUsPage();
                ProTradeNavigation.OpenWidget(aboutUsView, L10n.Localize(openFor), false, null, false);
            }
            else
            {               
                UserActionsPage userActionsPage = new UserActionsPage(openFor);            
                ProTradeNavigation.OpenWidget(userActionsPage, L10n.Localize(openFor), false, null, false);
            }
        }

        /// <summary>
        /// Hides the indicator shown by LoginProcess before branching on status. Status 1 with stat
        /// "Ok" chooses the next page, a failed stat shows "Emsg", no-internet or server-issue
        /// offers a retry, and anything else shows "error_message".
        /// </summary>
        private async void PasswordAuthenticationResponse(Object data)
        {
            JObject Response = (JObject)data;

            CustomActivityIndicatorManager.Hide();

            if (Convert.ToInt32(Response["status"].ToString()) == 1)
            {
                LoginResult = (JObject)Response["data"];

                if (LoginResult["stat"].ToString() == "Ok")
                {
                    // With mode "3" in preferences, every successful password step goes to the OTP
                    // page whatever tdata says; with other modes, tdata chooses the page.
                    if (LoginResult["tdata"].ToString().Equals("OneTimePassword") || prefs.GetInstance().GetData(Keys.LoginMode, null).Equals("3"))
                    {
                        await Navigation.PushAsync(new OTPSignInPage(loginId));
                    }
                    else if (LoginResult["tdata"].ToString().Equals("Please Register the Questions"))
                    {
                        // The question-registration page is wrapped in a WidgetPage before being
                        // pushed.
                        LoginQuestionPage loginQuestionPage = new LoginQuestionPage(loginId, LoginResult, "Password");

                        WidgetPage widgetPage = new WidgetPage(loginQuestionPage, false, true,null);

                        await Navigation.PushAsync(widgetPage);
                    }
                    else
                    {
                        await Navigation.PushAsync(new QuestionPage(loginId, LoginResult));
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        customAlert.ShowAlert(LoginResult["Emsg"].ToString(),
                                              (obj) =>
                                              {
                                              },
                                              L10n.Localize("Error"),
                                  L10n.Localize("Ok"),
                                  null,
                                  null, false, false, false);
                    });
                }
            }
            else if (Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.NoInternet ||
                     Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.ServerIssue)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Retry calls LoginProcess again with loginId and Password still holding the
                    // values from the failed attempt.
                    customAlert.ShowAlertNoInternet((obj) => {
                        LoginProcess();
                    }, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString(), false);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlert(Response["error_message"].ToString(),
                              (obj) =>
                              {
                              },
                              L10n.Localize("Error"),
                              L10n.Localize("Ok"),
                              null,
                              null, false, false, false);
                });
            }

            // Runs after any pushed page has been awaited; it clears only the password entry and
            // re-enables the button.
            Device.BeginInvokeOnMainThread(() =>
            {
                passwordEntry.Text = "";
                LoginButton.IsEnabled = true;
            });
        }
        /// <summary>
        /// The button is disabled before validation and re-enabled later, either by an early return
        /// in OnLoginByNextButton or by a response handler. The Unfocus and Focus calls on the ID
        /// entry raise its Unfocused and Focused events in that order.
        /// </summary>
        void OnLoginClick(System.Object Sender, System.EventArgs e)
        {
            LoginButton.IsEnabled = false;
            OnLoginByNextButton();
            loginIDEntry.Unfocus();
            loginIDEntry.Focus();
        }

        /// <summary>
        /// Both fields must hold more than blanks before the password step starts; without a
        /// network only a toast shows. Every early return re-enables the login button.
        /// </summary>
        void OnLoginByNextButton()
        {
            if (!Utility.IsInternetAvailable())
            {
                Utility.MakeToast(L10n.Localize("CheckInternet"));
                LoginButton.IsEnabled = true;
                return;
            }
            loginId = loginIDEntry.Text;
            Password = passwordEntry.Text;
            // Picks the first missing field as a localization key: an ID of "  " gives "EnterID",
            // ID "abc" with an empty password gives "EnterPassword", and both filled gives null.
            string missing = loginId == null || loginId.Trim().Length <= 0 ? "EnterID" : Password == null || Password.Trim().Length <= 0 ? "EnterPassword" : null;
            if (missing != null)
            {
                // Here the button is re-enabled from the alert callback, not immediately.
                customAlert.ShowAlert(L10n.Localize(missing), (obj) => { LoginButton.IsEnabled = true; }, L10n.Localize("Error"), L10n.Localize("Ok"), null, null, false, false, false);
                return;
            }
            LoginProcess();
        }

        void OnOpenAccountClicked(object sender, EventArgs args)
        {
        }

        public void OnPopupClose()
        {
        }

        /// <summary>
        /// The compliance page calls this once the user has closed it; sign-in then goes on as
        /// after a quick login.
        /// </summary>
        public void LoginProcessCall()
        {
            // Passes false for the password-change flag, unlike the quick-login path, which reads
            // sPasswordReset.
            loginManager = new LoginManager(loginId, false, this);
            loginManager.DefaultLogin();
        }

        public void checkBoxSelected(bool isChecked, CustomCheckBoxView customCheckBoxView)
        {
            this.isChecked = isChecked;
        }

        public void UnderMaintenance(Dictionary<string, string> MaintenanceDict, bool isNoData)
        {
            this.MaintenanceDict = MaintenanceDict;
            this.isNoData = isNoData;
        }
    }
}
