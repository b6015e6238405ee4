/*
 * Shows a peer-comparison table for one instrument in a web view that loads a local peers.html
 * page. getData requests JSON for instument_id, and response, on the main thread, switches between
 * the web view, the no-result label and the activity indicator. The table is drawn by calling
 * drawTable and then setThemeColors in the page. The page load and the network reply can finish in
 * either order, so loadJS tracks whether the page is ready: until then response only stores the
 * JSON, and OnWebViewLoad draws it once the page loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ProTrade;
using System;

namespace ProTrade
{
    public partial class PeersPage : WidgetView, CustomWebViewInterface
    {
        JObject jObject;
        JObject themeObject;
        public string instument_id = "";
        public PeersPage()
        {
            InitializeComponent();


            // Colours come from app resources as hex without alpha; headers use a Primary
            // background with Accent text, and body cells invert this.
            themeObject = new JObject();
            themeObject["thTextColor"] = Utility.ColorToHexCodeWithoutAlpha((Color)App.Current.Resources["Accent"]);
            themeObject["thBackgroundColor"] = Utility.ColorToHexCodeWithoutAlpha((Color)App.Current.Resources["Primary"]);
            themeObject["rowHeight"] = "40px";
            themeObject["pageBackground"] = Utility.ColorToHexCodeWithoutAlpha((Color)App.Current.Resources["Accent"]);
            themeObject["tdBackgroundColor"] = Utility.ColorToHexCodeWithoutAlpha((Color)App.Current.Resources["Accent"]);
            themeObject["tdTextColor"] = Utility.ColorToHexCodeWithoutAlpha((Color)App.Current.Resources["Primary"]);
            // The divider is a CSS border value, such as the hex colour followed by " solid 1px
            // !important".
            themeObject["divider"] = Utility.ColorToHexCodeWithoutAlpha((Color)App.Current.Resources["Divider"]) + " solid 1px !important";

            // Registers this page as the web view's listener before InitGraph starts loading the
            // page.
            WebViewContainer.listner = this;
            WebViewContainer.BackgroundColor = (Color)App.Current.Resources["Accent"];
            WebViewContainer.InitGraph("StockSearchPage", "peers.html", "File");
        }
        /// <summary>
        /// Stays true until the first OnWebViewLoad call, which means the page cannot yet receive
        /// JS calls.
        /// </summary>
        bool loadJS = true;
        public void getData()
        {
            WebViewContainer.IsVisible = false;
            this.noResultLabel.IsVisible = false;
            this.activityIndicator.IsVisible = true; Dictionary<string, object> map = new Dictionary<string, object>();
            // The request URL is the compare URL, a slash and the id, with an empty parameter map;
            // an empty id leaves a trailing slash.
            NetworkManager.GetDataThirdParty(ServerUrl.STOCK_COMPARE_URL + '/' + instument_id, map, response, false);
        }
        void response(object obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // If obj is not a JObject, the cast throws and the catch shows the no-result
                    // label.
                    this.jObject = (JObject)obj;
                    // A missing "status" key throws here; the catch then shows the no-result
                    // label and the finally hides the indicator.
                    if (this.jObject["status"].ToString().Equals("SUCCESS"))
                    {
                        this.noResultLabel.IsVisible = false;
                        WebViewContainer.IsVisible = true;
                        this.activityIndicator.IsVisible = false;
                        // While the page is still loading, the stored jObject is drawn later by
                        // OnWebViewLoad instead.
                        if (!loadJS)
                        {
                            Log.print("themeObject ------- > " + themeObject?.ToString());
                            WebViewContainer.CallJS("drawTable", this.jObject);
                            WebViewContainer.CallJS("setThemeColors", themeObject);
                        }
                    }
                    else
                    {
                        this.noResultLabel.IsVisible = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.print("Exception");
                    this.noResultLabel.IsVisible = true;
                }
                finally
                {
                    this.activityIndicator.IsVisible = false;
                }
            });
        }
        /// <summary>
        /// Messages sent from the page are ignored.
        /// </summary>
        public void InvokeAction(string data)
        {

        }
        public void OnWebViewLoad()
        {
            if (loadJS)
            {
                // The flag is cleared before dispatching, so only the first load event draws;
                // later replies draw directly in response.
                loadJS = false;
                Device.BeginInvokeOnMainThread(() =>
                {

                    // This is null if no reply has arrived yet; response then draws it itself
                    // because loadJS is now false.
                    if (this.jObject != null)
                    {
                        Log.print("OnWebViewLoad ------- > " + themeObject?.ToString());
                        WebViewContainer.CallJS("drawTable", this.jObject);
                        WebViewContainer.CallJS("setThemeColors", themeObject);
                    }
                });
            }
        }
        public void OnLoadRequestFailed()
        {

        }

    }
}
