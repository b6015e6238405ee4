/*
 * Shows the thematic dashboard page. It creates dbView through InitializeComponent, colours it
 * from app resources, and then loads its widget layout from a config file under the resource path.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class ThemeticDashboard : ContentPage
	{
		public ThemeticDashboard()
		{
            InitializeComponent();
            dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
            dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));

            dbView.loadConfig(Dependency.GetResourcePath() + "Config.ThemeticDashboard.json", this.GetType().Namespace, this);
		}
	}
}
