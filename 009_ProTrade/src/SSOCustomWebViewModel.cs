using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Opens one of the broker's single-sign-on pages: it asks for a one-time session token and
    /// hands the page address with the login id, account and token to LoadDataHandler.
    /// </summary>
    public class SSOCustomWebViewModel : BaseViewModel
    {
        public delegate void LoadDataEvent(string URL);

        public event LoadDataEvent LoadDataHandler;

        private readonly string preferedUrl;

        public SSOCustomWebViewModel(string preferedUrl)
        {
            this.preferedUrl = preferedUrl;
            GetWebViewCommand = new Command(GetWebView);
        }

        public ICommand GetWebViewCommand { get; }

        private void GetWebView()
        {
            RestClient.Instance.GetUserDetailService().GetOMSessionToken((token, code, message) =>
            {
                if (code != 1)
                {
                    Utility.MakeToast(message);
                    return;
                }
                string url = preferedUrl + (preferedUrl.Contains("?") ? "&" : "?")
                    + "sLoginId=" + Uri.EscapeDataString(RestClient.Instance.LoginParameter.getUserId() ?? "")
                    + "&sAccountId=" + Uri.EscapeDataString(RestClient.Instance.UserParameter.getAccountId() ?? "")
                    + "&token=" + Uri.EscapeDataString(token ?? "");
                Device.BeginInvokeOnMainThread(() => LoadDataHandler?.Invoke(url));
            });
        }
    }
}
