/*
 * Loads contact details from a bundled JSON config into three labels when the page is built. It
 * then makes each label tappable, passing a tel:, mailto: or web address built from that label's
 * text to Utility.OpenURL.
 */
using System;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : WidgetView
    {

        private const string CONATCT_US_FILE_NAME = "Config.ContactUs.json";

        public ContactUsPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the labels this fills.
            SetData();
        }

        private void SetData()
        {

            var jsonString = Utility.ReadFile(CONATCT_US_FILE_NAME);
            // The config needs Contact, Email and Website keys; a missing key yields null, and its
            // ToString call throws.
            var joResult = JObject.Parse(jsonString);

            ContactLabel.Text = joResult["Contact"].ToString();
            EmailLabel.Text = joResult["Email"].ToString();
            WebsiteLabel.Text = joResult["Website"].ToString();
            TapGestures();
        }

        /* Opening the URL */
        private void TapGestures()
        {
            var urlTapGest = new CustomTapGestureRecognizer();
            var emailTapGest = new CustomTapGestureRecognizer();
            var contactTapGest = new CustomTapGestureRecognizer();

            contactTapGest.Tapped += (sender, e) =>
            {
                // Handlers read the label text at tap time, not when attached.
                Utility.OpenURL(WebsiteLabel.Text);
            };

            emailTapGest.Tapped += (sender, e) =>
            {
                Utility.OpenURL(String.Format("mailto:{0}", EmailLabel.Text));
            };

            urlTapGest.Tapped += (sender, e) =>
            {
                // Spaces are stripped, so "+44 20 1234" becomes "tel:+44201234".
                Utility.OpenURL(String.Format("tel:{0}", ContactLabel.Text.Replace(" ", "")));
            };
            // The dialling handler (urlTapGest) goes on ContactLabel, and contactTapGest, which
            // opens the website, goes on WebsiteLabel.
            ContactLabel.GestureRecognizers.Add(urlTapGest.TapGestureRecognizer);
            EmailLabel.GestureRecognizers.Add(emailTapGest.TapGestureRecognizer);
            WebsiteLabel.GestureRecognizers.Add(contactTapGest.TapGestureRecognizer);
        }
    }
}
