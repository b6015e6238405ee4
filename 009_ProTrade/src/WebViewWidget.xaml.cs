/*
 * Wraps a CustomWebView and swaps it for a retry button when a load fails. Because the constructor
 * registers this widget as the view's listener, load results arrive through OnLoadRequestFailed
 * and OnWebViewLoad. OpenUrl stores the URL and loads it behind the activity indicator. Retry
 * reloads that stored URL.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewWidget : WidgetView, CustomWebViewInterface
    {
        #region Property
        /// <summary>
        /// The last URL passed to OpenUrl, which ShowURL and retries reuse.
        /// </summary>
        string RequestedURL;
        #endregion

        #region Life Cycle methods

        public WebViewWidget()
        {
            InitializeComponent();
            // Must be set before any load, or the failure and load callbacks never reach this
            // widget.
            WebView.listner = this;
            ProcessButtonText();
        }

        #endregion

        #region Public methods
        public void OpenUrl(string url)
        {
            RequestedURL = url;
            ShowURL();
        }
        void ShowURL()
        {
            CustomActivityIndicatorManager.Show();
            WebView.LoadRequest(RequestedURL);
        }

        #endregion

        #region Private Methods
        void ProcessButtonText()
        {
            // The padding is kept on iOS and trimmed on all other platforms.
            string text = "  Retry  ";
            if (Device.OS != TargetPlatform.iOS)
            {
                text = text.Trim();
            }
            this.RetryButton.Text = text;
        }
        #endregion

        #region Action methods
        void OnRetryClicked(object sender, EventArgs args)
        {
            RetryButton.IsVisible = false;
            ShowURL();
        }
        #endregion

        public void InvokeAction(string data)
        {
            
        }

        public void OnLoadRequestFailed()
        {
            WebView.IsVisible = false;
            RetryLayout.IsVisible = true;
            RetryButton.IsVisible = true;
            CustomActivityIndicatorManager.Hide();
        }

        public void OnWebViewLoad()
        {
            // The button is hidden only after a retry click, so this branch restores the web view
            // only on a retry's load and re-arms the button for the next failure.
            if (!RetryButton.IsVisible)
            {
                RetryLayout.IsVisible = false;
                WebView.IsVisible = true;
                RetryButton.IsVisible = true;
            }
            CustomActivityIndicatorManager.Hide();
        }
    }
}
