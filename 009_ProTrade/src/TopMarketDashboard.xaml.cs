/*
 * Styles dbView with colors looked up by resource key and loads the TopMarketDashboard JSON
 * config. It then walks the loaded widgets and sets each TopMarketView's mode from its configured
 * title.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopMarketDashboard : ContentPage
    {
        public TopMarketDashboard()
        {
            InitializeComponent();

            var textColor = Utility.ColorToHexCode("Primary_text");
            var primaryColor = Utility.ColorToHexCode("Accent");
            var iconColor = Utility.ColorToHexCode("Primary_text");
            var containerColor = Utility.ColorToHexCode("Divider");

            dbView.SetTitleColor(primaryColor);
            dbView.SetTitleTextColor(textColor);
            dbView.SetIconColor(iconColor);
            dbView.SetContainerColor(containerColor);
            

            dbView.loadConfig(Dependency.GetResourcePath() + @"Config.TopMarketDashboard.json", GetType().Namespace, this);


            // This loop must follow loadConfig, because it visits the widgets dbView holds after
            // loading.
            foreach (WidgetView view in dbView.GetAllDashboardWidgets())
            {
                // Only a title of exactly "Top Gainer" gives Mode.Gainer, and any other title,
                // including different casing, gives Mode.Loser.
                if (view is TopMarketView)
                {
                    (view as TopMarketView).setMode(((string)view.WidgetConfig.GetValue("title")).ToString().Equals("Top Gainer") ? Mode.Gainer : Mode.Loser);
                }
            }

        }
    }
}
