/*
 * Shows the home dashboard page. InitializeComponent must run first to create dbView, which is
 * then coloured from resources and given its widget layout from a config file.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class HomeDashboard : ContentPage
	{
		public HomeDashboard()
		{
            InitializeComponent();
            dbView.SetTitleColor(Utility.ColorToHexCode("Accent"));
            dbView.SetTitleTextColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetIconColor(Utility.ColorToHexCode("Primary_text"));
            dbView.SetContainerColor(Utility.ColorToHexCode("Divider"));

            dbView.loadConfig(Dependency.GetResourcePath() + "Config.HomeDashboard1.json", this.GetType().Namespace, this);
		}
	}
}
