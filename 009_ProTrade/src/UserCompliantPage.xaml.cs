/*
 * Shows a web page inside a custom web view, passes it the user id and session token as query
 * parameters, and reacts to messages the page sends back through InvokeAction. The constructor
 * builds the address before SetWebPage loads it. A Close event pops the modal and resumes login
 * through the delegate. A Logout event clears the stored login data and pops the modal. With no
 * connection, a retry button replaces the web view and reloads when clicked.
 */
using System;
using Xamarin.Forms;
using System.Text.RegularExpressions;

namespace ProTrade
{
    public partial class UserCompliantPage : WidgetView, CustomWebViewInterface

    {
        #region Public variables.
        /// <summary>
        /// The caller must set this before the page sends Close, or Close does nothing and the
        /// modal stays open.
        /// </summary>
        public UserCompliantDelegate userCompliantDelegate;
        #endregion
        #region Private variables.
        private string SessionToken;
        private string UserComliantURL;
        #endregion

        #region Constructor.
        public UserCompliantPage(string sessionToken, string userComliantURL)
        {
            InitializeComponent();
            SessionToken = sessionToken;
            // SessionToken is assigned first because PrepareURL reads it.
            UserComliantURL = PrepareURL(userComliantURL);
            complaintView.listner = this;
            SetWebPage();
        }
        private string PrepareURL(string URL)
        {
            // Chooses the separator: an address with no query gets "?sLoginId=…&token=…", and one
            // that already has "?" gets "&sLoginId=…" instead.
            if (URL.Contains("?"))
            {
                URL = URL + "&sLoginId=" + RestClient.Instance.LoginParameter.getUserId() + "&token=" + SessionToken;
            }
            else
            {
                URL = URL + "?sLoginId=" + RestClient.Instance.LoginParameter.getUserId() + "&token=" + SessionToken;
            }
            return URL;
        }
        #endregion
        #region Private Methods.
        private void SetWebPage()
        {
            // Hides the activity indicator on the main thread, because SetWebPage runs from both
            // the constructor and the retry handler.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide(false);
            });
            if (Utility.IsInternetAvailable())
            {
                complaintView.IsVisible = true;
                retry.IsVisible = false;
                complaintView.InitGraph("ComplaintPage", UserComliantURL, "URL");
            }
            else
            {
                complaintView.IsVisible = false;
                retry.IsVisible = true;
            }
        }
        #endregion
        #region Public Methods.
        public void callJs(string method, object data)
        {
            Log.Println("callJs called", null);
            complaintView.CallJS(method, data);

        }
        public void InvokeAction(string data)
        {
            // Messages look like "Event#~#Close". The second field is compared ignoring case, and
            // shorter or unknown messages are ignored.
            if (data.StartsWith("Event", StringComparison.Ordinal)) 
            {
                var vals = Regex.Split(data, "#~#");
                if (vals.Length < 2)
                {
                    return;
                }
                if (vals[1].Equals("Close", StringComparison.OrdinalIgnoreCase))
                {
                    WebCloseButtonClicked();
                }
                else if (vals[1].Equals("Logout", StringComparison.OrdinalIgnoreCase))
                {
                    WebLogoutButtonClicked();
                }
            }
        }
        private async void WebCloseButtonClicked()
        {
            if (userCompliantDelegate != null)
            {
                // The modal is popped before LoginProcessCall, so sign-in resumes only after this
                // page is gone.
                await Navigation.PopModalAsync();
                userCompliantDelegate.LoginProcessCall();
            }
        }
        private async void WebLogoutButtonClicked()
        {
            RestClient.Instance.LoginParameter.ClearLoginParameter();
            RestClient.Instance.LoginParameter.setUserId(null);
            await Navigation.PopModalAsync();
        }
        public void OnWebViewLoad()
        {
        }
        public void OnLoadRequestFailed()
        {

        }
        #endregion
        #region Private Methods Event.
        private void retryGraphDataClicked(object Sender, EventArgs e)
        {
            SetWebPage();
        }
        #endregion
        /// <summary>
        /// Returning true swallows the hardware back key, so the page can be left only through
        /// Close or Logout.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
