/*
 * Runs once the user accepts the agreement: it saves the acceptance and a timestamp in platform
 * preferences and sets the session query parameter. It then replays a stored default login and
 * shows the relogin page, or shows the login page when no login data is stored.
 */
using System;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Auth;

namespace ProTrade
{
    public partial class App : UserAgreementDelegate
    {
        public void Accepted()
        {
            PerformAfterAgreement();
        }

        void PerformAfterAgreement()
        {
            IPlatformPreferences preferences = DependencyService.Get<IPlatformPreferences>();

            // The key name is stored as its own value.
            preferences.GetInstance().SaveData(Keys.AgreementAccepted, Keys.AgreementAccepted); // mark agreement as accepted
            // Local time as 18 digits, down to ten-thousandths of a second.
            preferences.GetInstance().SaveData(Keys.AgreementTimeStamp, DateTime.Now.ToString("yyyyMMddHHmmssffff")); // set current timestamp as agreement accepted timestamp

            string loginParameter = preferences.GetInstance().GetData(Keys.DefaultLoginData);

            string tomcatName = preferences.GetInstance().GetData(Keys.TomcatName);
            Crypto crypto = new Crypto();
            crypto.setTomcatName(tomcatName);

            byte[] toEncodeAsBytes = System.Text.ASCIIEncoding.UTF8.GetBytes("MOBILE");
            string returnValue = Convert.ToBase64String(toEncodeAsBytes);
            // The jsessionid is the Base64 of "MOBILE", then a dot and the stored tomcat name. It
            // is set before the login below starts.
            NetworkManager.QueryParameter = "jsessionid=" + returnValue + "." + tomcatName;

            if (!string.IsNullOrEmpty(loginParameter))
            {
                JObject json = JObject.Parse(loginParameter.ToString());

                // Uses the stored user ID when the saved JSON has no loginid.
                string userId = json["loginid"] != null ? json["loginid"].ToString() : preferences.GetInstance().GetData(Keys.UserID);

                RestClient.Instance.LoginParameter.SetLoginParameter(json);
                RestClient.Instance.LoginParameter.setUserId(userId);

                LoginManager loginManager = new LoginManager(userId, false);
                loginManager.DefaultLogin();

                MainPage = new ReloginPage();
            }
            else
            {
                // No saved login data, so the user signs in manually through a navigation page.
                MainPage = Utility.GetNavigationPage(new LoginPage());
            }
        }
    }
}
