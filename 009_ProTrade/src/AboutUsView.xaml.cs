/*
 * Sets up the about screen in the constructor: it takes the logo from the theme, fills in the
 * description with the app name, sets the version text, and then makes the website and e-mail
 * labels tappable.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class AboutUsView : WidgetView
    {
        public AboutUsView()    
        {
            // This must run first because it creates the named controls used below.
            InitializeComponent();
            CompanyLogo.Source = Theme.Icon_CompanyLogo;
            LoadAboutUsText();
            TapGestures();

        }

        private void LoadAboutUsText()
        {
            DeveloperInfoLayout.IsVisible = false;
            var appInfo = DependencyService.Get<IDeviceVersion>();
            // The app name fills the first placeholder of the localized text.
            aboutUsLbl.Text = string.Format(L10n.Localize("ABOUT_US_TEXT", ""), appInfo.AppName);
            var VersionInfo = $"Version {Constants.AppDisplayVersion}";
            VersionLabel.Text = VersionInfo;
        }


        private void TapGestures()
        {
            var tapGesturewWebsite = new CustomTapGestureRecognizer();
            var tapGesturewEmail = new CustomTapGestureRecognizer();

            tapGesturewWebsite.Tapped += (sender, e) =>
            {
                // The link is built from the label's own text, so editing that text in the markup
                // changes where a tap goes.
                Utility.OpenURL($"http://{((Label)sender).Text}");
            };

            tapGesturewEmail.Tapped += (sender, e) =>
            {
                Utility.OpenURL($"mailto:{((Label)sender).Text}");
            };
            // The labels are given the wrappers' inner recognizers.
            websiteLbl.GestureRecognizers.Add(tapGesturewWebsite.TapGestureRecognizer);
            emailLbl.GestureRecognizers.Add(tapGesturewEmail.TapGestureRecognizer);
        }

    }
}
