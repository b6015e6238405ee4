/*
 * Shows one report in a pop-up whose content is filled in by an outside delegate. The constructor
 * sets up the web view with zoom on and narrows the margins on phones. Each time the pop-up
 * appears, it hands its labels and spinner to ReportDetailPopupDelegate. Closing also goes through
 * that delegate, so it must be set before the pop-up is shown.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportDetailPopUp : PopupPage
    {
        public ReportDetailPopupDelegate ReportDetailPopupDelegate { get; set; }

        public CustomWebView webView
        {
            get
            {
                return dtlWebView;
            }
        }

        public ReportDetailPopUp()
        {
            InitializeComponent();

            JObject paramObj = new JObject();
            paramObj["Zoom"] = "true";
            webView.InitGraph("StockReportView", "", "Content", paramObj);

            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                MainLayout.Margin = new Thickness(10, 100, 10, 100);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A null delegate throws here, so assign it before pushing the pop-up.
            this.ReportDetailPopupDelegate.setDataInDetailPopUp(dateLbl, headingLbl, actIndicator);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back press, so only the Close button dismisses
            // the pop-up.
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the pop-up open when the user taps outside it.
            return false;
        }
		public void OnCloseButtonClicked(object sender, EventArgs e)
        {
            this.ReportDetailPopupDelegate.closeDetailPopUpPressed();
        }
    }
}
