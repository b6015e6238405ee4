/*
 * Signs a user in by posting the user id and device GUID, then on an "Ok" reply stores the user
 * parameters, builds order maps, registers for push messages and installs the main page. Each step
 * starts from the callback of the one before: DefaultLogin, defaultLoginResponse, FCMRegistration,
 * GetFCMResponse, OpenMainPage. Network or server failures offer a retry that restarts from
 * DefaultLogin, and other failures show an error alert. When the change-password flag is set, a
 * change-password page is pushed instead. RegisterDevice and SetIMEIResponseCallback form a
 * separate path that sends stored device data before opening the main page.
 */
using System;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Auth;
using Xamarin.Forms;
namespace ProTrade
{
	public class LoginManager
	{
		private ILoginService Login;
		private IDeviceService DeviceRest;
		/// <summary>
		/// Resolved when the field is initialised, which happens before either constructor body, so
		/// the constructors can read the login mode from it.
		/// </summary>
		private IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
		private string loginId;
		private bool changePasswordFlag;
		/// <summary>
		/// Read from preferences at construction and handed to the change-password page.
		/// </summary>
		private string loginMode = "";
		/// <summary>
		/// Must be a ContentPage wherever it is cast. The first constructor leaves it null, so the
		/// change-password path and the pop back to login need the second constructor.
		/// </summary>
		private object objectForNavigation;
		public LoginManager(string loginId,bool changePasswordFlag)
		{
			loginMode = prefs.GetInstance().GetData(Keys.LoginMode);
			this.loginId = loginId;
			this.changePasswordFlag = changePasswordFlag;
			Login = new LoginRest();
			DeviceRest = new DeviceRest();
		}
		public LoginManager(string loginId, bool changePasswordFlag,object objectForNavigation)
		{
			loginMode = prefs.GetInstance().GetData(Keys.LoginMode);
			this.loginId = loginId;
			this.changePasswordFlag = changePasswordFlag;
			this.objectForNavigation = objectForNavigation;
			Login = new LoginRest();
			DeviceRest = new DeviceRest();
		}
		/// <summary>
		/// With the flag set, no login request is sent. Otherwise the request carries "uid" and
		/// "imei" (the device GUID), and its reply goes to defaultLoginResponse.
		/// </summary>
		public void DefaultLogin(){

			if(changePasswordFlag){
				OpenChangePasswordPage();

			}
			else{
				// Seeds the real-time update setting only when it has never been stored, so a
				// value the user saved earlier is kept.
				if(prefs.GetInstance().GetData(Keys.DefaultIsRealTimeUpdateOn) == null)
                {
					prefs.GetInstance().SaveData(Keys.DefaultIsRealTimeUpdateOn, "True");
				}
				JObject json = new JObject();
				json.Add("uid", loginId);
				String guid = DependencyService.Get<IDeviceVersion>().GetGUID();
				json.Add("imei",guid);
				Log.print(json.ToString());
				Login.DefaultLogin(json, defaultLoginResponse);
			}
		}
		/// <summary>
		/// Pushes the page onto the caller's navigation stack and hides the activity indicator only
		/// after the push completes.
		/// </summary>
		async void OpenChangePasswordPage()
		{
			WidgetPage page = new WidgetPage(new ChangePasswordPage(loginId, loginMode), true, true);
			NavigationPage.SetHasNavigationBar(page, false);
			await ((ContentPage)objectForNavigation).Navigation.PushAsync(page);
			CustomActivityIndicatorManager.Hide();
		}
		void defaultLoginResponse(object data){
			var Response = (JObject)data;
			// Status 1 only means the request came back. Whether the login succeeded is decided by
			// the "stat" field inside "data".
			if(Convert.ToInt32(Response["status"].ToString()) == 1){
				var dataObject = (JObject)Response["data"];
				if(dataObject["stat"].ToString().Equals("Ok"))
				{
					// User parameters are stored before the order maps are built and before push
					// registration starts.
					RestClient.Instance.UserParameter.SetUserParameter(dataObject);//Set user Parameters.
					Utility.PrepareOrderData();//Generate Order Maps.
					FCMRegistration();
					IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
					// The user id is saved right after FCMRegistration returns, which may be
					// before its background token fetch has finished.
					prefs.GetInstance().SaveData(Keys.UserID, loginId);
				}
				else{
					Device.BeginInvokeOnMainThread(() => {
						CustomActivityIndicatorManager.Hide();
						CustomAlert alert = new CustomAlert();
						alert.ShowAlert(dataObject["Emsg"].ToString(), (callback) =>
							{

							}, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
					});
				}
			}else if(Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.NoInternet || Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.ServerIssue){
				// For NoInternet or ServerIssue statuses the alert offers a retry, which runs the
				// whole login again.
				Device.BeginInvokeOnMainThread(() => {
					CustomActivityIndicatorManager.Hide();
					CustomAlert alert = new CustomAlert();
					alert.ShowAlertNoInternet((obj) =>
					    {
					        DefaultLogin();

					    }, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString(), false);
				});
			}else{
				Device.BeginInvokeOnMainThread(() => {
					CustomActivityIndicatorManager.Hide();
					CustomAlert alert = new CustomAlert();
					alert.ShowAlert(Response["error_message"].ToString(), (obj) =>
					    {
					    }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
				});
			}
		}
		void FCMRegistration()
		{
			// A local that hides the field of the same name, resolving the same preferences
			// service.
			IPlatformPreferences prefs = DependencyService.Get<IPlatformPreferences>();
			String FCMToken = prefs.GetInstance().GetData(Keys.FCMToken);
			IDeviceVersion device = DependencyService.Get<IDeviceVersion>();
			JObject sendJson = new JObject();
		    sendJson.Add("user", loginId);
			sendJson.Add("imei", device.GetGUID());
			sendJson.Add("device", device.GetDeviceInfo());
			// A null or empty cached token counts as missing.
			if(FCMToken == null || FCMToken.Length == 0){
				if(Device.OS == TargetPlatform.Android){
					   var senderDefaultId = Constants.SenderDefaultID;
					   // FirebaseInstanceId.GetToken blocks, so it runs on a background task. The
					   // token is cached, so later logins take the cached-token branch.
					   System.Threading.Tasks.Task.Run(() => {
							try {
								Firebase.Iid.FirebaseInstanceId instance = Firebase.Iid.FirebaseInstanceId.Instance;
								FCMToken = instance.GetToken(senderDefaultId, "FCM");
								prefs.GetInstance().SaveData(Keys.FCMToken, FCMToken);
								
								sendJson.Add("registrationId", FCMToken);
							} catch (Exception) {
								// Without a token the request is sent without a "registrationId" field.
							}
							Login.FCMRegistration(sendJson, GetFCMResponse);
						});
				}else{
					// On other platforms with no cached token, the request is sent without a
					// "registrationId" field.
					Login.FCMRegistration(sendJson, GetFCMResponse);
				}
			}else{
				sendJson.Add("registrationId", FCMToken);
				Login.FCMRegistration(sendJson, GetFCMResponse);
			}
		}
		/// <summary>
		/// Hides the indicator first, so every branch below leaves it hidden.
		/// </summary>
		void GetFCMResponse(object data){
			CustomActivityIndicatorManager.Hide();
			var Response = (JObject)data;
			Log.print("JSON Response "+ Response?.ToString());
			if(Convert.ToInt32(Response["status"].ToString()) == 1){
				var dataObject = (JObject)Response["data"];
				if(dataObject["stat"].ToString().Equals("Ok"))
				{
					// Only an "Ok" reply marks the device as registered. The main page still opens
					// for any status-1 reply.
					prefs.GetInstance().SaveData(Keys.IsFCMRegister, "Register");
				}
				Device.BeginInvokeOnMainThread(() => {
					OpenMainPage();
				});

			}else if(Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.NoInternet || Convert.ToInt32(Response["status"].ToString()) == HttpClientRest.ServerIssue){
				// The retry calls DefaultLogin, so the login request is repeated, not just the
				// push registration.
				Device.BeginInvokeOnMainThread(() => {
					CustomAlert alert = new CustomAlert();
					alert.ShowAlertNoInternet((obj) =>
					    {
					        DefaultLogin();
					    }, Convert.ToInt32(Response["status"].ToString()), Response["error_message"].ToString(), false);
				});
			}else{
				Device.BeginInvokeOnMainThread(() => {
					CustomAlert alert = new CustomAlert();
					alert.ShowAlert(Response["error_message"].ToString(), (obj) =>
					    {

					    }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
				});
			}
		}

        /// <summary>
        /// With no stored device data the device call is skipped and the main page opens directly.
        /// </summary>
        void RegisterDevice()
        {
            if (DalvoVio.DeviceRest.DeviceData != null)
            {
                CustomActivityIndicatorManager.Show();
                DeviceRest.SetDeviceIMEI(DalvoVio.DeviceRest.DeviceData, SetIMEIResponseCallback);
            }
            else
            {
                OpenMainPage();
            }
        }
        /// <summary>
        /// Success is judged by the separate statusCode argument (1), then by "stat" in "data".
        /// Both failure branches show the same retry alert.
        /// </summary>
        void SetIMEIResponseCallback(object data, int statusCode, String message)
        {
            JObject jsonObject = (JObject)data;

            if (statusCode == 1)
            {

                var dataObject = (JObject)jsonObject["data"];

                if (dataObject["stat"].ToString() == "Ok")
                {
                    OpenMainPage();
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CustomAlert alert = new CustomAlert();
                        alert.ShowAlert(L10n.Localize("ErrorMessage", ""), (obj) =>
                        {
                            // The positive button resends the same device data to this callback.
                            // Any other button returns to the login root, but only when a page was
                            // supplied.
                            if (obj.Equals(CustomAlertButtonType.PositiveButton))
                            {
                                DeviceRest.SetDeviceIMEI(DalvoVio.DeviceRest.DeviceData, SetIMEIResponseCallback);
                            }
                            else if (objectForNavigation != null)
                            {

                                Utility.PopToLoginRoot(((ContentPage)objectForNavigation).Navigation);

                            }
                        }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""), L10n.Localize("Cancel", ""));
                    });
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomAlert alert = new CustomAlert();
                    alert.ShowAlert(L10n.Localize("ErrorMessage", ""), (obj) =>
                        {
                            if (obj.Equals(CustomAlertButtonType.PositiveButton))
                            {
                                DeviceRest.SetDeviceIMEI(DalvoVio.DeviceRest.DeviceData, SetIMEIResponseCallback);
                            }
                            else if (objectForNavigation != null)
                            {
                                Utility.PopToLoginRoot(((ContentPage)objectForNavigation).Navigation);
                            }

                        }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""), L10n.Localize("Cancel", ""));
                });
            }
            // Runs as soon as the alert is queued, not after the user answers it.
            CustomActivityIndicatorManager.Hide();
        }

        /// <summary>
        /// Connects the market feed socket before replacing the application's root page, which
        /// discards the current navigation stack.
        /// </summary>
        async void OpenMainPage()
        {
            RestClient.Instance.OmneFeeder.ConnectWS();
            MainPage mainpageObj = new MainPage();
            App.Current.MainPage = mainpageObj;
         
        }
	}
}
