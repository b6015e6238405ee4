/*
 * The page a third-party sign-in ends on. The statics are set before it is built: the user id, the
 * session token and CM the third party's answer carried. When it appears it has the server verify
 * them (LoginRest.SSOLoginVerify, sent as the answer named them) and, once accepted, signs the user
 * in as the other login pages do (LoginManager.DefaultLogin). A refusal is shown and leads back to
 * the sign-in page the user came from.
 */
using System;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class SSOLoginPage : ContentPage
    {
        public static string UserId;
        public static string SSOToken;
        public static string CM;
        public static bool ISThirdPartyLogin;

        public SSOLoginPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CustomActivityIndicatorManager.Show();
            JObject json = new JObject();
            json.Add("encUcc", UserId);
            json.Add("encSessionId", SSOToken);
            json.Add("encCM", CM);
            new LoginRest().SSOLoginVerify(json, VerifyResponse);
        }

        private void VerifyResponse(object data)
        {
            JObject response = (JObject)data;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Convert.ToInt32(response["status"].ToString()) == 1)
                {
                    new LoginManager(UserId, false, this).DefaultLogin();
                    return;
                }
                CustomActivityIndicatorManager.Hide();
                CustomAlert alert = new CustomAlert();
                alert.ShowAlert(response["error_message"]?.ToString(), (obj) =>
                {
                    Page back = ISThirdPartyLogin ? (Page)new ThirdPartyLogin() : new LoginPage();
                    Application.Current.MainPage = Utility.GetNavigationPage(back);
                }, L10n.Localize("Error", ""), L10n.Localize("Ok", ""));
            });
        }
    }
}
