/*
 * Styles the page's dbView with four colors looked up by resource key, then passes it the
 * GlobalMarketDashboard JSON config path, the namespace and the page itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalMarketDashboard : ContentPage
    {
        public GlobalMarketDashboard()
        {
            InitializeComponent();
            var textColor = Utility.ColorToHexCode("Primary_text");
            var primaryColor = Utility.ColorToHexCode("Accent");
            // The icon color reuses the Primary_text key, so icons match the title text.
            var iconColor = Utility.ColorToHexCode("Primary_text");
            var containerColor = Utility.ColorToHexCode("Divider");

            dbView.SetTitleColor(primaryColor);
            dbView.SetTitleTextColor(textColor);
            dbView.SetIconColor(iconColor);
            dbView.SetContainerColor(containerColor);
            dbView.loadConfig(Dependency.GetResourcePath() + @"Config.GlobalMarketDashboard.json", GetType().Namespace, this);
        }
    }
}
