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

        private bool isNoDataVisible, isWebViewVisible;

        /// <summary>
        /// The page's retry button and web view; the token reply shows one of them.
        /// </summary>
        public bool IsNoDataVisible
        {
            get { return isNoDataVisible; }
            set { isNoDataVisible = value; OnPropertyChanged("IsNoDataVisible"); }
        }

        public bool IsWebViewVisible
        {
            get { return isWebViewVisible; }
            set { isWebViewVisible = value; OnPropertyChanged("IsWebViewVisible"); }
        }

        private void GetWebView()
        {
            RestClient.Instance.GetUserDetailService().GetOMSessionToken((token, code, message) =>
            {
                IsNoDataVisible = code != 1;
                IsWebViewVisible = code == 1;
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
