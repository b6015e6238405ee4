/*
 * Hosts the depository-holdings web page: each time the screen appears it sets the holdings URL
 * and then starts the web view, and on leaving it only tells the web view to pause.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class WebDPHoldings : WidgetView
    {
        public WebDPHoldings()
        {
            InitializeComponent();
        }
        public override void onAppearing()
        {
            SSWebView.SetInitialData(ServerUrl.WebDPHoldingsURL);
            SSWebView.OnAppearing();
        }
        public override void onDisappearing()
        {
            SSWebView.OnDisappearing();
        }
    }
}
