/*
 * Shows the market dashboard page. InitializeComponent runs first to create dbView. The
 * constructor then themes dbView from colour resources and loads its widget layout from a config
 * file under the resource path.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class MarketDashboard : ContentPage
	{
		public MarketDashboard()
		{
            InitializeComponent();
            dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
            dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));

            dbView.loadConfig(Dependency.GetResourcePath() + "Config.MarketDashboard1.json", this.GetType().Namespace, this);
		}
	}
}
