/*
 * Shows a pre-login news item: ShowNews puts the heading and date into the two labels, then passes
 * the web address to the embedded web view on the main thread and hides the loading indicator.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreLoginNewsDetailView : WidgetView
    {

        public PreLoginNewsDetailView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// function to display news.
        /// </summary>
        /// <param name="heading">heading of news.</param>
        /// <param name="newsDate">news added date.</param>
        /// <param name="url">url of news.</param>
        public void ShowNews(string heading, string newsDate, string url)
        {
            string  primaryColor = Utility.ColorToHexCode("Primary_text");
            newsHeading.Text = heading;
            newsdate.Text = newsDate;
            var webbrowser = hybridWebViewContainer;
            // This block is queued to the main thread, so it runs after ShowNews returns, and the
            // indicator is hidden only after InitGraph returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The background is set before InitGraph so the page area shows it while the
                // content loads.
                webbrowser.BackgroundColor = UIConstants.WebView_Background_Color;
                webbrowser.InitGraph("PreLoginNewsDetailView", url, "URL");
                CustomActivityIndicatorManager.Hide(false);
            });
        }
    }
}
