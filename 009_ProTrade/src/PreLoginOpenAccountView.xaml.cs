/*
 * Collects a name, email and mobile number, checks them locally, and sends them as a JSON request
 * through the login service's OpenAnAccount call, with getResponse as the callback. On Android the
 * NextPressed handlers, and on other platforms the Completed handlers, move focus from name to
 * email to contact, and finishing the contact field submits just as the submit button does.
 * getResponse hides the activity indicator shown before the request and then branches on the
 * numeric "status": 1 shows a success alert and pops the page, and -1 resubmits once using the
 * Retry flag. Network or server codes offer a retry alert, and any other status shows the server's
 * error message.
 */
using System;

using Xamarin.Forms;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class PreLoginOpenAccountView : WidgetView
    {
        private const string EmailRegex = @"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$";
        /// <summary>
        /// Exactly ten digits and nothing else, so a leading "+", spaces or dashes are rejected.
        /// </summary>
        private const string PhoneRegex = @"^[0-9]{10}$";

        /// <summary>
        /// Set on the first -1 status so that status causes only one automatic resubmission;
        /// nothing in this class resets it.
        /// </summary>
        private bool Retry;

        public PreLoginOpenAccountView()
        {
            InitializeComponent();

            FormattedString FS = new FormattedString();
            // The colors are read from application resources and cast to Color.
            FS.Spans.Add(new Span { Text = "Get a ", ForegroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"] });
            FS.Spans.Add(new Span { Text = "FREE ", ForegroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary"] });
            FS.Spans.Add(new Span { Text = "Trading Account", ForegroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Primary_text"] });

            MsgLabel.FormattedText = FS;

            KeyBoardAction();
        }

        private void KeyBoardAction()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                NameEntry.NextPressed += (s, e) => {
                    NameEntry.Unfocus();
                    EmailEntry.Focus();
                };
                EmailEntry.NextPressed += (s, e) => {
                    EmailEntry.Unfocus();
                    ContactEntry.Focus();
                };
                ContactEntry.NextPressed += (s, e) => {
                    ProcessOpenAccount();
                };
            }
            else
            {
                NameEntry.Completed += (s, e) => {
                    NameEntry.Unfocus();
                    EmailEntry.Focus();
                };
                EmailEntry.Completed += (s, e) => {
                    EmailEntry.Unfocus();
                    ContactEntry.Focus();
                };
                ContactEntry.Completed += (s, e) => {
                    ProcessOpenAccount();
                };
            }
        }

        void OnSubmitClick(object sender, EventArgs args)
        {
            ProcessOpenAccount();
        }

        private void ProcessOpenAccount()
        {
            var LService = RestClient.Instance.GetLoginService();
            // The checks run in order and stop at the first failure, each showing a single toast.
            if (string.IsNullOrWhiteSpace(NameEntry.Text) || string.IsNullOrWhiteSpace(EmailEntry.Text) || string.IsNullOrWhiteSpace(ContactEntry.Text))
            {
                Utility.MakeToast(L10n.Localize("FieldsEmpty"));
                return;
            }

            if(!Regex.IsMatch(EmailEntry.Text, EmailRegex))
            {
                Utility.MakeToast(L10n.Localize("EnterValidEmail"));
                return;
            }

            if (!Regex.IsMatch(ContactEntry.Text, PhoneRegex))
            {
                Utility.MakeToast(L10n.Localize("EnterValidPhone"));
                return;
            }

            JObject Request = new JObject();
            Request.Add("name", NameEntry.Text);
            Request.Add("mobile", ContactEntry.Text);
            Request.Add("email", EmailEntry.Text);

            // The indicator stays visible until getResponse hides it.
            CustomActivityIndicatorManager.Show();
            
            LService.OpenAnAccount(Request, getResponse);

        }

        void getResponse(object data)
        {
            CustomActivityIndicatorManager.Hide();

            JObject Response = (JObject)data;
            // The status is read as text and then converted to an int; a missing or non-numeric
            // value would throw here.
            if(Convert.ToInt32(Response["status"].ToString()) == 1)
            {

                CustomAlert Alert = new CustomAlert();
                Alert.ShowAlert(L10n.Localize("Open_AC_Success_Msg"), (_) => {
                    Navigation.PopAsync();
                }, L10n.Localize("Alert"), L10n.Localize("Ok"));

                return;
            }

            if (Convert.ToInt32(Response["status"].ToString()) == -1)
            {
                // A second -1 matches none of the other branches, so no alert is shown.
                if (!Retry)
                {
                    Retry = true;
                    ProcessOpenAccount();
                    return;
                }
            }
            else if (Convert.ToInt32(Response["status"].ToString()) == (int)HttpClientRest.NoInternet || Convert.ToInt32(Response["status"].ToString()) == (int)HttpClientRest.ServerIssue)
            {
                // The alert is created on the main thread; its retry calls ProcessOpenAccount
                // again, which revalidates the current field values.
                Device.BeginInvokeOnMainThread(()=> {
                    CustomAlert Alert = new CustomAlert();
                    Alert.ShowAlertNoInternet((_) => {
                        ProcessOpenAccount();
                    }, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString());
                });
            }
            else
            {
                CustomAlert Alert = new CustomAlert();
                // The callback is empty, so dismissing this alert leaves the user on the form.
                Alert.ShowAlert(Response["error_message"].ToString(), (_) => {

                }, L10n.Localize("Alert"), L10n.Localize("Ok"));
            }

        }

        public void OpenUrl()
        {
            bool Opened = Utility.OpenURL(ServerUrl.AddAccountURL);
            // A toast is shown only when the link could not be opened.
            if (!Opened)
            {
                Utility.MakeToast(L10n.Localize("UNABLE_TO_OPEN_LINK"));
            }
        }

    }
}
