/*
 * Shows the user's web links in a table view and opens the tapped one in the browser. The view
 * registers itself as the table's listener, so row taps, retry and refresh all come back into it.
 * A plain link opens at once. A secure link first requests a session token. The token callback
 * then reads the URL stored in SelectedURL when the row was tapped, so that field carries state
 * between the tap and the asynchronous response. Every load reads the links again from the current
 * user parameters.
 */
using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace ProTrade
{
    public partial class ExternalLinksView : WidgetView, HSTableViewListener<WebLinkModel>
    {
        HSTableView<WebLinkModel, ExternalLinkViewCell> HSTableView;
        CustomAlert customAlert = new CustomAlert();
        private ObservableCollection<WebLinkModel> list;
        IUserDetailService userService;
        string SelectedURL;

        public ExternalLinksView()
        {
            InitializeComponent();
            // The table must exist before loadlinks runs, because loadlinks pushes the list
            // straight into it.
            HSTableView = new HSTableView<WebLinkModel, ExternalLinkViewCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableView.SetHasUnevenRows(true);
            Content = HSTableView;

            userService = RestClient.Instance.GetUserDetailService();
            loadlinks();
        }
        private void ResponseOMSessionToken(string token, int code, string message)
        {
            // The token callback may arrive off the UI thread, and hiding the indicator and
            // showing toasts are UI work that must run on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                // Only code 1 builds the link; any other code just shows the failure toast.
                if (code == 1)
                {
                    LoginParameter loginParameter = RestClient.Instance.LoginParameter;
                    UserParameter userParameter = RestClient.Instance.UserParameter;
                    string username = loginParameter.getUserId();
                    string omAccountId = userParameter.getAccountId();

                    SelectedURL = string.Format("{0}?sLoginId={1}&sAccountId={2}&token={3}", SelectedURL, username, omAccountId, token);
                    bool isWorked = Utility.OpenURL(SelectedURL);
                    if (!isWorked)
                    {
                        Utility.MakeToast(L10n.Localize("UNABLE_TO_OPEN_LINK", "Unable to open this link"));
                    }
                }
                else
                    Utility.MakeToast(L10n.Localize("UNABLE_TO_OPEN_LINK", "Unable to open this link"));
            });
        }

        void LoadExternalLinksData()
        {
            // Show and Hide run around a synchronous call, so the indicator covers only the time
            // loadlinks takes.
            CustomActivityIndicatorManager.Show();
            loadlinks();
            CustomActivityIndicatorManager.Hide();
        }

        private void loadlinks()
        {
            list = RestClient.Instance.UserParameter.GetExternalLinks();
            HSTableView.LoadData(list);
        }

        public void OnItemSelected(int selectedItemIndex, WebLinkModel item)
        {
            SelectedURL = item.URL;
            // Only the exact string "Y" is treated as secure; "y", null or any other value opens
            // the URL directly.
            if (item.Secure == "Y")
            {
                CustomActivityIndicatorManager.Show();
                userService.GetOMSessionToken(ResponseOMSessionToken);
            }
            else
            {
                bool isWorked = Utility.OpenURL(SelectedURL);
                if (!isWorked)
                    Utility.MakeToast(L10n.Localize("UNABLE_TO_OPEN_LINK", "Unable to open this link"));
            }
        }

        public void OnRetryButtonClicked()
        {
            LoadExternalLinksData();
        }

        public void OnTableRefreshSelected()
        {
            LoadExternalLinksData();
        }

        public void ScrollToIndex(double x, double y)
        {
        }

        public override void onAppearing()
        {
            // Only phones refresh the home menu icon when this view appears.
            if (Xamarin.Essentials.DeviceIdiom.Phone == Xamarin.Essentials.DeviceInfo.Idiom)
            {
                MainPage.MenuItems.HomeMainPageIcon();
            }
        }
    }

    /// <summary>
    /// Maps one link entry from JSON by the keys "name", "url" and "Secure".
    /// </summary>
    public class WebLinkModel
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string URL { get; set; }

        [JsonProperty(PropertyName = "Secure")]
        public string Secure { get; set; }
    }
}
