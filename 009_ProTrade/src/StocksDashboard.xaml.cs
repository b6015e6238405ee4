/*
 * Builds a page whose dashboard control is coloured from named theme colours and then laid out
 * from a JSON config file.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StocksDashboard : ContentPage
    {

        public StocksDashboard()
        {
            InitializeComponent();

            dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
            dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));
            // The file path is the platform resource path followed by the config file name, and
            // the page's namespace and the page itself are passed along.
            dbView.loadConfig(Dependency.GetResourcePath() + "Config.StocksDashboard.json", this.GetType().Namespace, this);
        }

    }
}
