/*
 * Drives the recovery screens for forgot password, forgot username and user unblock, choosing the
 * mode from the localized text passed to the constructor. In forgot-username mode the UID field is
 * hidden and a Mobile/Email radio group decides whether the shared contact entry takes a phone
 * number or an email, tracked in SelectedOption. A submit runs one of the validation overloads,
 * builds the request and calls the login service with a callback. Each callback hides the activity
 * indicator, reads the JObject's status, data.stat and message fields, and shows a CustomAlert on
 * the main thread. Only the success alerts send the user back to login. The TextChanged handlers
 * shape input as it is typed, and the WidgetView lifecycle overrides do nothing.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Http;
using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Localization;

namespace ProTrade
{
    public partial class UserActionsPage : WidgetView , ICustomRadioGropupListner
    {

        /// <summary>
        /// Email pattern used by both validation overloads, always matched case-insensitively with
        /// a 250 ms timeout so a pathological input cannot stall the UI.
        /// </summary>
        const string emailRegex = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
           @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";



        /// <summary>
        /// Full PAN format of five letters, four digits and one letter, for example "ABCDE1234F".
        /// It is applied at submit and when the entry reaches 10 characters.
        /// </summary>
        const string PanNoRegex = @"^[A-Za-z]{5}\d{4}[A-Za-z]{1}$";
        /// <summary>
        /// Per-keystroke filter that rejects any character other than an ASCII letter or digit
        /// before the positional PAN checks run.
        /// </summary>
        const string PanEntryRegex = @"^[a-zA-Z0-9]+$";
        ILoginService Login;
        /// <summary>
        /// The two mode flags are set only by the constructor. When both stay false the page is in
        /// unblock mode, and forgotPasswordKeyBoard calls UnblockUser.
        /// </summary>
        bool isForgotUsername = false;
        bool isForgotPassword = false;

        private CustomRadioButton MobileRadioOptions;
        private CustomRadioButton EmailRadioOptions;
        /// <summary>
        /// Holds "CELL" or "EMAIL" and is set only in forgot-username mode. It is sent as the first
        /// argument to ForgotUsername and picks the toast and success text.
        /// </summary>
        private string SelectedOption;

        /// <summary>
        /// One alert instance is shared by every response callback.
        /// </summary>
        CustomAlert customAlert = new CustomAlert();


        /// <summary>
        /// comingFrom is compared with localized strings, so it must be produced with the same L10n
        /// keys. Any other value leaves the page in unblock mode.
        /// </summary>
        public UserActionsPage(String comingFrom)
        {
            InitializeComponent();

            Login = RestClient.Instance.GetLoginService();

            if (comingFrom.Equals(L10n.Localize("FORGOT_PASSOWRD", "")))
            {
                isForgotPassword = true;
            }
            else if (comingFrom.Equals(L10n.Localize("FORGOT_USERNAME", "")))
            {
                UIDEntry.IsVisible = false;
                RadioInfoLabel.IsVisible = true;
                OptionRadioGroup.IsVisible = true;
                // In forgot-username mode EmailIDEntry doubles as the mobile field, so it starts
                // with a telephone keyboard to match the preselected Mobile option.
                EmailIDEntry.Keyboard = Keyboard.Telephone;

                SelectedOption = "CELL";
                // Caps the contact entry at 10 characters while Mobile is selected.
                // OnRadioButtonSelected detaches this handler for Email.
                EmailIDEntry.TextChanged += Contact_Handle_TextChanged;
                isForgotUsername = true;

                // Registering the page as listener routes radio taps to OnRadioButtonSelected.
                OptionRadioGroup.listner = this;
                OptionRadioGroup.IsOrientationHorizontal(true);
                MobileRadioOptions = new CustomRadioButton();
                MobileRadioOptions.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                MobileRadioOptions.RadioButtonLabelText = "Mobile";
                MobileRadioOptions.ClassId = "Mobile";

                EmailRadioOptions = new CustomRadioButton();
                EmailRadioOptions.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                EmailRadioOptions.RadioButtonLabelText = "Email";
                EmailRadioOptions.ClassId = "Email";

                OptionRadioGroup.AddRadioButton(MobileRadioOptions);
                OptionRadioGroup.AddRadioButton(EmailRadioOptions);
                OptionRadioGroup.SetSelectedButton(MobileRadioOptions);
                EmailIDEntry.Placeholder = "Mobile";
            }
            // Both branches wire the same focus chain, UID to contact to PAN to submit. Android
            // uses NextPressed and other platforms use Completed.
            if (Device.OS == TargetPlatform.Android)
            {
                UIDEntry.NextPressed += (s, e) =>
                {
                    EmailIDEntry.Focus();
                };
                EmailIDEntry.NextPressed += (s, e) =>
                {
                    PANEntry.Focus();
                };
                PANEntry.NextPressed += (s, e) =>
                {
                    forgotPasswordKeyBoard();
                };
            }
            else
            {
                UIDEntry.Completed += (s, e) =>
                {
                    EmailIDEntry.Focus();
                };
                EmailIDEntry.Completed += (s, e) =>
                {
                    PANEntry.Focus();
                };
                PANEntry.Completed += (s, e) =>
                {
                    forgotPasswordKeyBoard();
                };
            }

        }

        /// <summary>
        /// Checks run in a fixed order: UID, PAN and email must be present, then the email format,
        /// then the PAN format. The first failure shows its toast and returns false, so the user
        /// sees only one message at a time.
        /// </summary>
        private bool validation()
        {
            string UID = this.UIDEntry.Text;
            string PAN = this.PANEntry.Text;
            string Email = this.EmailIDEntry.Text;

            if (UID == null || UID.Trim().Length == 0)
            {
                Utility.MakeToast(L10n.Localize("EnterUID", ""));
                return false;
            }
            if (PAN == null || PAN.Trim().Length == 0)
            {
                Utility.MakeToast(L10n.Localize("EnterPAN", ""));
                return false;
            }
            if (Email == null || Email.Trim().Length == 0)
            {
                Utility.MakeToast(L10n.Localize("EnterEmail", ""));
                return false;
            }
            bool isMatch = Regex.IsMatch(Email, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            if (!isMatch)
            {
                Utility.MakeToast(L10n.Localize("EnterValidEmail", ""));
                return isMatch;
            }

            bool isPanNoMatch = Regex.IsMatch(PAN, PanNoRegex);
            if (!isPanNoMatch)
            {
                Utility.MakeToast(L10n.Localize("PAN_VALIDATION", ""));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Forgot-username checks, in order: contact present, email format only when EMAIL is
        /// selected, PAN present, PAN format. A mobile number is only required to be non-empty
        /// here; its length is limited while typing.
        /// </summary>
        private bool validation(bool IsForgetUserName)
        {
            string PAN = this.PANEntry.Text;
            string AdhaarEntry = this.EmailIDEntry.Text;

            if (AdhaarEntry == null || AdhaarEntry.Trim().Length == 0)
            {
                Utility.MakeToast(SelectedOption.Equals("CELL") ? L10n.Localize("EnterContact", "") : L10n.Localize("EnterEmail", ""));
                return false;
            }
            // The email regex is evaluated even for a mobile number, but its result matters only
            // when isEmailSelected is true.
            bool isMatch = Regex.IsMatch(AdhaarEntry, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            bool isEmailSelected = SelectedOption.Equals("EMAIL");

            if (isEmailSelected == true && isMatch == false)
            {
                Utility.MakeToast(L10n.Localize("EnterValidEmail", ""));
                return isMatch;
            }

            if (PAN == null || PAN.Trim().Length == 0)
            {
                Utility.MakeToast(L10n.Localize("EnterPAN", ""));
                return false;
            }
            bool isPanNoMatch = Regex.IsMatch(PAN, PanNoRegex);
            if (!isPanNoMatch)
            {
                Utility.MakeToast(L10n.Localize("PAN_VALIDATION", ""));
                return false;
            }
            return true;
        }

        /// <summary>
        /// On phones the page was pushed onto the navigation stack, so it pops back to the login
        /// root. On desktop or tablet it was shown as a popup, so one popup is popped.
        /// </summary>
        private async void OnCancelClick(object Sender, EventArgs e)
        {
            if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {
                Utility.PopToLoginRoot(this.Navigation);
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// Same exit as cancel, except that desktop and tablet pop two popup levels with a 500 ms
        /// pause between them. Awaiting Task.Run on Task.Delay unwraps the inner task, so the pause
        /// really is waited.
        /// </summary>
        private async void RedirectToLoginPage()
        {
            if (DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {
                Utility.PopToLoginRoot(this.Navigation);
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                await Task.Run(() => Task.Delay(500));
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }


        }
        /// <summary>
        /// Submit handler. Forgot-username mode validates and calls ForgotUsername directly,
        /// without the internet check or activity indicator. The other modes go through
        /// forgotPasswordKeyBoard.
        /// </summary>
        private void OnClickForgotPassword(Object sender, EventArgs e)
        {
            if (isForgotUsername == true)
            {
                if (validation(isForgotUsername))
                {
                    // The PAN is lowercased before sending, while the contact text goes as typed.
                    this.Login.ForgotUsername(SelectedOption, PANEntry.Text.ToLower(), EmailIDEntry.Text, ForgotUsernameResponse);
                }
            }
            else
            {
                forgotPasswordKeyBoard();
            }
        }

        /// <summary>
        /// Shared by the submit button and the PAN keyboard action. The PAN is unfocused, internet
        /// availability is checked before validation, and the indicator shown here is hidden in the
        /// response callback.
        /// </summary>
        private void forgotPasswordKeyBoard()
        {
            PANEntry.Unfocus();
            if (Utility.IsInternetAvailable())
            {
                if (validation())
                {

                    CustomActivityIndicatorManager.Show();
                    // The request body has the keys uid, email and dobOrpan, and the PAN is
                    // lowercased as in the username request.
                    JObject UserData = new JObject();
                    UserData.Add("uid", UIDEntry.Text);
                    UserData.Add("email", EmailIDEntry.Text);
                    UserData.Add("dobOrpan", PANEntry.Text.ToLower());
                    if (isForgotPassword)
                    {
                        this.Login.ForgotPassword(UserData, ForgotPasswordResponse);
                    }
                    else
                        this.Login.UnblockUser(UserData, UnBlockUserResponse);
                }

            }
            else
            {

                Utility.MakeToast(L10n.Localize("CheckInternet", ""));
            }
        }


        /// <summary>
        /// status 1 with data.stat "Ok" shows data.Result and redirects to login on dismissal. Any
        /// other stat shows the localized INVALID_DETAILS. A status other than 1 shows
        /// error_message. The alerts are queued with BeginInvokeOnMainThread because they touch the
        /// UI.
        /// </summary>
        private void UnBlockUserResponse(object data)
        {

            CustomActivityIndicatorManager.Hide(false);
            JObject Response = (JObject)data;
            if (Convert.ToInt32(Response["status"].ToString()) == 1)
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Response["data"]["stat"].ToString().Equals("Ok"))
                    {
                        customAlert.ShowAlert(Response["data"]["Result"].ToString(), async (obj) =>
                        {
                            RedirectToLoginPage();
                        }, L10n.Localize("INFO_CAPS_OFF", ""), L10n.Localize("Ok", ""), null, null, false, false, true);
                    }
                    else
                    {
                        customAlert.ShowAlert(L10n.Localize("INVALID_DETAILS", ""), (obj) =>
                        {
                        }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""), null, null, false, false, false);

                    }
                });
            }
            else
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlert(Response["error_message"].ToString(), (obj) =>
                    {
                    }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""), null, null, false, false, false);
                });

            }
        }

        /// <summary>
        /// Same status and stat branching as unblock. A data.Result of exactly "OK" is replaced by
        /// the localized CheckEmail text and is the only case that redirects. Any other Result text
        /// is shown as is and leaves the user on the page. A failed stat shows data.Emsg.
        /// </summary>
        private void ForgotPasswordResponse(object data)
        {

            JObject Response = (JObject)data;

            Log.print("ForgotPasswordResponse: " + Response);

            CustomActivityIndicatorManager.Hide(false);
            if (Convert.ToInt32(Response["status"].ToString()) == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Response["data"]["stat"].ToString().Equals("Ok"))
                    {

                        String msg = Response["data"]["Result"].ToString();
                        if (msg != null && msg.Equals("OK"))
                        {
                            msg = L10n.Localize("CheckEmail", "");
                        }

                        customAlert.ShowAlert(msg, async (obj) =>
                        {
                            // The check reads the raw Response value rather than msg, because msg
                            // has already been replaced by the localized text.
                            if (Response["data"]["Result"].ToString().Equals("OK"))
                            {
                                RedirectToLoginPage();
                            }
                        }, L10n.Localize("INFO_CAPS_OFF", ""), L10n.Localize("Ok", ""), null, null, false, false, true);

                    }
                    else
                    {
                        customAlert.ShowAlert(Response["data"]["Emsg"].ToString(), (obj) =>
                        {
                        }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""), null, null, false, false, false);

                    }
                });

            }
            else
            {
                Log.print("Error message " + Response["error_message"]);
                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlert(Response["error_message"].ToString(), (obj) =>
                    {

                    }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""), null, null, false, false, false);
                });

            }
        }

        /// <summary>
        /// When data.msg is "SUCCESS" it is replaced with CHECK_MOBILE or CHECK_EMAIL according to
        /// SelectedOption. The dismiss action redirects when msg equals either localized string, so
        /// a server message that happens to equal one of them also redirects.
        /// </summary>
        private void ForgotUsernameResponse(object data)
        {
            JObject Response = (JObject)data;
            CustomActivityIndicatorManager.Hide(false);
            if (Convert.ToInt32(Response["status"].ToString()) == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Response["data"]["stat"].ToString().Equals("Ok"))
                    {

                        String msg = Response["data"]["msg"].ToString();
                        if (msg != null && msg.Equals("SUCCESS"))
                        {
                            if (SelectedOption.Equals("CELL"))
                            {
                                msg = L10n.Localize("CHECK_MOBILE", "");
                            }
                            else
                            {
                                msg = L10n.Localize("CHECK_EMAIL", "");
                            }
                        }

                        customAlert.ShowAlert(msg, async (obj) =>
                        {
                            if (msg.Equals(L10n.Localize("CHECK_EMAIL", "")) || msg.Equals(L10n.Localize("CHECK_MOBILE", "")))
                            {
                                RedirectToLoginPage();
                            }
                        }, L10n.Localize("INFO_CAPS_OFF", ""), L10n.Localize("Ok", ""), null, null, false, false, true);

                    }
                    else
                    {
                        customAlert.ShowAlert(Response["data"]["Emsg"].ToString(), (obj) =>
                        {
                        }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""), null, null, false, false, false);
                    }
                });

            }
            else
            {
                Log.print("Error message " + Response["error_message"]);
                Device.BeginInvokeOnMainThread(() =>
                {
                    customAlert.ShowAlert(Response["error_message"].ToString(), (obj) =>
                    {

                    }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""), null, null, false, false, false);
                });


            }
        }

        /// <summary>
        /// Upper-cases and trims non-blank UID input as it is typed. Blank input is left untouched.
        /// </summary>
        private void UID_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = e.NewTextValue;
            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.ToUpper().Trim();
                UIDEntry.Text = text;
            }
        }

        /// <summary>
        /// If the text goes over 10 characters, the last character is removed on the main thread. A
        /// 12-character paste drops to 11, which fires the handler again and ends at 10.
        /// </summary>
        private void Contact_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = e.NewTextValue;
            if (text.Length > 10)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    text = text.Remove(text.Length - 1);
                    EmailIDEntry.Text = text;
                });
            }
        }

        /// <summary>
        /// Builds the PAN position by position. Any non-alphanumeric change reverts to
        /// OldTextValue. Up to 5 characters only letters are allowed, upper-cased, and the keyboard
        /// switches to numeric at exactly 5. Lengths 6 to 9 are upper-cased with no digit check;
        /// for example "abcde1" becomes "ABCDE1", and the keyboard turns plain at 9 for the final
        /// letter.
        /// </summary>
        private void PAN_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = e.NewTextValue;
            if (!string.IsNullOrWhiteSpace(text))
            {
                if (!Regex.IsMatch(text, PanEntryRegex))
                {
                    PANEntry.Text = e.OldTextValue;
                    return;
                }

                if (text.Length < 6)
                {
                    if (!text.All(char.IsLetter))
                    {
                        PANEntry.Text = e.OldTextValue;
                        return;
                    }
                    else
                    {
                        text = text.ToUpper().Trim();
                        PANEntry.Text = text;
                        PANEntry.Keyboard = PANEntry.Text.Length == 5 ? Keyboard.Numeric : Keyboard.Text;
                    }
                }
                if (text.Length > 5 && text.Length < 10)
                {
                    text = text.ToUpper().Trim();
                    PANEntry.Text = text;
                    PANEntry.Keyboard = PANEntry.Text.Length >= 9 ? Keyboard.Plain : Keyboard.Numeric;
                    return;
                }
                // At 10 characters the full pattern decides: "ABCDE1234F" is accepted, while
                // "ABCDE12345" fails because its last character is a digit and reverts to
                // "ABCDE1234".
                if (text.Length == 10)
                {
                    bool isMatch = Regex.IsMatch(text, PanNoRegex);
                    if (isMatch)
                    {
                        text = text.ToUpper().Trim();
                        PANEntry.Text = text;
                        PANEntry.Keyboard = Keyboard.Default;
                    }
                    else
                    {
                        // When the previous text was already longer than 10, as after a paste, the
                        // entry is cleared instead of restoring an oversized value.
                        PANEntry.Text = (e.OldTextValue != null && e.OldTextValue.Length > 10) ? string.Empty : e.OldTextValue;
                    }
                    return;
                }
                // Over 10 characters only the last character is removed per pass, deferred to the
                // main thread. Each reassignment re-enters this handler until the 10-character
                // rule applies.
                if (text.Length > 10)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        text = text.Remove(text.Length - 1);
                        PANEntry.Text = text;
                    });
                }

            }
        }

        /// <summary>
        /// Clears the shared entry so a number cannot carry over into email mode or the reverse.
        /// The button is matched by a ClassId substring. Mobile sets the telephone keyboard, the
        /// 10-character cap and "CELL"; Email removes the cap and sets "EMAIL".
        /// </summary>
        public void OnRadioButtonSelected(int selectedIndex, CustomRadioButton radioButton)
        {
            EmailIDEntry.Text = "";
            if (radioButton.ClassId.Contains("Mobile"))
            {
                OptionRadioGroup.SetSelectedButton(radioButton);

                EmailIDEntry.Placeholder = "Mobile";
                EmailIDEntry.Keyboard = Keyboard.Telephone;
                EmailIDEntry.TextChanged += Contact_Handle_TextChanged;
                SelectedOption = "CELL";
            }
            else if (radioButton.ClassId.Contains("Email"))
            {
                EmailIDEntry.TextChanged -= Contact_Handle_TextChanged;
                OptionRadioGroup.SetSelectedButton(radioButton);

                EmailIDEntry.Placeholder = "Email";
                EmailIDEntry.Keyboard = Keyboard.Email;
                SelectedOption = "EMAIL";
            }

            EmailIDEntry.Focus();

        }

        /// <summary>
        /// The WidgetView lifecycle hooks from here down do nothing on this page.
        /// </summary>
        public override void onAdd()
        {
        }

        public override void onMaximize()
        {
        }

        public override void onMinimize()
        {
        }

        public override void onPause()
        {
        }

        public override void onRemove()
        {
        }

        public override void onResize()
        {
        }

        public override void onResume()
        {
        }

        public override void onLandscapeChange()
        {
        }

        public override void onPotraitChange()
        {
        }

        public override void onAppearing()
        {
        }

        public override void onDisappearing()
        {
        }
    }
}
