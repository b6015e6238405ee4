/*
 * Shows one significant development in a pop-up whose labels are filled by an assigned delegate
 * when the page appears. The constructor prepares the web view and, on phones, drops the XAML's
 * 200,80 margins so the pop-up fills the screen. Back presses and taps outside are swallowed, so
 * only the delegate closes it.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SigDevPopup : PopupPage
    {
        /// <summary>
        /// Must be assigned before the pop-up appears or its close button is tapped, because both
        /// paths call it without a null check.
        /// </summary>
        public SigDevPopupDelegate SigDevPopupDelegate { get; set; }

        public CustomWebView webView
        { 
            get
            {
                return dtlWebView;
            }
        }

        public SigDevPopup()
        {
            InitializeComponent();
            webView.InitGraph("StockSigDevView", "", "Content");

            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                MainLayout.Margin = new Xamarin.Forms.Thickness(0, 0, 0, 0);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Log.print("On appearing called");
            SigDevPopupDelegate.setDataInPopUp(dateLbl, headingLbl, companyNameLbl, actIndicator);
            // Hidden once setDataInPopUp returns, whatever the delegate did with the indicator.
            actIndicator.IsVisible = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        public void OnCloseButtonClicked(object sender, EventArgs e)
        {
            SigDevPopupDelegate.closePopUpPressed();
        }
    }
}
