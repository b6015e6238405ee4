/*
 * Collects a login ID and password, checks for a network connection and non-blank fields, then
 * sends the credentials through a third-party service and handles its JSON reply on the main
 * thread. The button tap and the keyboard next/completed events all lead to OnLoginByNextButton,
 * which validates and calls LoginProcess. LoginResponse branches on the reply status: no-internet
 * and server-issue alerts can retry through LoginProcess, while a normal reply either opens a
 * question page or shows the returned message. The login button is turned off on tap and turned
 * back on where an attempt ends.
 */
using System;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Newtonsoft.Json.Linq;

namespace ProTrade
{    
    public partial class ThirdPartyLogin : ContentPage
    {
		#region Instance Variables
		private IThirdPartyService Login;

		/// <summary>
		/// Filled in OnLoginByNextButton and read by LoginProcess, so a retry from an alert resends
		/// these stored values even if the entries have since changed.
		/// </summary>
		string loginId = "";
		string password = "";

        IPlatformPreferences prefs;
		/// <summary>
		/// Preference key; the constructor stores true under it each time this page is built.
		/// </summary>
		string IsIntermidiateViewOpened = "IsIntermidiateViewOpened";
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ProTrade.ThirdPartyLogin"/> class.
        /// </summary>
        public ThirdPartyLogin()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			LogoImage.Source = Theme.Icon_AppLogoWithName;

			Login = ThirdPartyRest.GetInstance();
            prefs = DependencyService.Get<IPlatformPreferences>();
            prefs.GetInstance().SaveData(IsIntermidiateViewOpened, true);

			// Android entries use the NextPressed event and other platforms use Completed, but the
			// flow is the same: the ID field moves focus to password, and the password field
			// submits.
			if (Device.OS == TargetPlatform.Android)
			{
				loginIDEntry.NextPressed += (s, e) =>
				{
					passwordEntry.Focus();
				};

				passwordEntry.NextPressed += (s, e) =>
				{
					OnLoginByNextButton();
				};
			}
			else
			{
				loginIDEntry.Completed += (s, e) =>
				{
					passwordEntry.Focus();
				};

				passwordEntry.Completed += (s, e) =>
				{
					OnLoginByNextButton();
				};
			}
		}
        #endregion

        #region Event Handlers
        /// <summary>
        /// It executes login button click and validates UserID & Password fields which are not empty and length greater than zero and calls LoginProcess.
        /// </summary>
        /// <param name="Sender">It contains the object of click.</param>
        /// <param name="e">EventArgs parameter.</param>
        void OnLoginClick(object Sender, EventArgs e)
		{
			// Turned off before validating; each validation alert turns it back on in its
			// callback, as does the no-internet toast path.
			LoginButton.IsEnabled = false;
			OnLoginByNextButton();
			loginIDEntry.Unfocus();
		}
        #endregion

        #region Public Methods

        void OnLoginByNextButton()
        {
            if(Utility.IsInternetAvailable())
            {
                loginId = loginIDEntry.Text;
                password = passwordEntry.Text;

                // Whitespace-only input counts as empty, so "  " trims to length 0 and shows the
                // EnterID alert without calling the service.
                if (loginId == null || loginId.Trim().Length <= 0)
                {
                    CustomAlert alert = new CustomAlert();
                    alert.ShowAlert(L10n.Localize("EnterID", ""),((CustomAlertButtonType obj) =>
                    {
                        LoginButton.IsEnabled = true;
                    }), L10n.Localize("Error", ""), L10n.Localize("Ok", "")
                        , null, null, false, false, false);
                    
                    return;
                }
                else if (password == null || password.Trim().Length <= 0)
                {
                    CustomAlert alert = new CustomAlert();
                    alert.ShowAlert(L10n.Localize("EnterPassword", ""),((CustomAlertButtonType obj) =>
                    {
                        LoginButton.IsEnabled = true;
                    }), L10n.Localize("Error", ""), L10n.Localize("Ok", ""),
                    null, null, false, false, false);
                    return;
                }
                else
                {
                    LoginProcess();
                }
            }
            else
            {
                // With no connection the service is never called, so the button is turned back on
                // here directly.
                Utility.MakeToast(L10n.Localize("CheckInternet", ""));
                LoginButton.IsEnabled = true;
            }
        }

        private void LoginProcess()
		{
			CustomActivityIndicatorManager.Show();
			// LoginResponse is passed as the callback and runs all of its UI work through
			// BeginInvokeOnMainThread.
			Login.DoThirdPartyLogin(loginId, password, LoginResponse);
		}

		void LoginResponse(object data)
		{
			// The reply must be a JObject with a numeric "status"; the error branches also read
			// "error_message".
			var Response = (JObject)data;

			if (Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.NoInternet)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					CustomActivityIndicatorManager.Hide();
					CustomAlert alert = new CustomAlert();
					// Retrying from the no-internet alert keeps the button disabled while
					// LoginProcess reshows the spinner, so a second tap cannot start a parallel
					// request.
					alert.ShowAlertNoInternet((CustomAlertButtonType obj) =>
					{
						LoginButton.IsEnabled = false;
						LoginProcess();
					}, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString(), false);
				});
			}
			else if (Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.ServerIssue)
			{
				// On a server issue the spinner stays up until the alert is answered; Retry calls
				// LoginProcess again, and either button turns the login button back on.
				Device.BeginInvokeOnMainThread(() =>
				{
					CustomAlert alert = new CustomAlert();
					alert.ShowAlert(Response["error_message"].ToString(), ((CustomAlertButtonType obj) =>
					{
						CustomActivityIndicatorManager.Hide();
						LoginButton.IsEnabled = true;

						if (obj == CustomAlertButtonType.PositiveButton)
						{
							LoginProcess();
						}
					}), L10n.Localize("Alert", ""), L10n.Localize("RETRY", ""), L10n.Localize("CANCEL_BUTTON", ""),
					null, false, false, false);
				});
			}
			else
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					// Only the first element of the "data" array is read; a "success" result must
					// also carry "qusId" and "qus" for the question page.
					var result = (JArray)Response["data"];
					var qusResult = result[0]["result"].ToString();

					if (qusResult.Equals("success"))
					{
						var ID = (int)result[0]["qusId"];
						var Qus = result[0]["qus"].ToString();

						// Clearing the entries before the push means the page shows empty fields
						// when the user comes back.
						loginIDEntry.Text = "";
						passwordEntry.Text = "";

						await Navigation.PushAsync(new ThirdPartyQuestionPage(ID, Qus));
						// Runs only after PushAsync has completed.
						LoginButton.IsEnabled = true;
					}
					else
					{
						var message = result[0]["message"].ToString();
						CustomAlert alert = new CustomAlert();
						alert.ShowAlert(message, ((CustomAlertButtonType obj) =>
						{
							loginIDEntry.Text = "";
							passwordEntry.Text = "";
							LoginButton.IsEnabled = true;
						}), L10n.Localize("Error", ""),
						L10n.Localize("Ok", ""), null, null, false, false, false);
					}
					// Runs in both the success and message branches, after the push finishes or
					// the alert is shown.
					CustomActivityIndicatorManager.Hide();
				});
			}
		}

        #endregion
    }
}
