/*
 * Code-behind for the agreement screen that hides the navigation bar, builds the XAML layout and
 * passes the accept button's click to an optional listener.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAgreementPage : ContentPage
    {
        public UserAgreementDelegate agreementDelegate;

        public UserAgreementPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        void OnAgreeClick(System.Object sender, System.EventArgs args)
        {
            // With no listener assigned, pressing accept does nothing.
            if (agreementDelegate != null)
            {
                agreementDelegate.Accepted();
            }
        }
    }
}
