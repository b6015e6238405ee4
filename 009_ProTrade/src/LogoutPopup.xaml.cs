/*
 * Handles the two buttons of the logout confirmation popup; OK and CANCEL each pop the topmost
 * popup with animation, so either answer closes it.
 */
using System;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LogoutPopup()
        {
            InitializeComponent();
        }
        private async void okBtnPressed(object sender, EventArgs e)
        {
            try
            {
                    // The pop is awaited inside try so a failed pop is logged rather than thrown
                    // from the async void handler.
                    await PopupNavigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                Log.print(("Exception: " + ex));
            }
        }
        public void closeBtnPressed(object sender, EventArgs e)
        {
            PopupNavigation.PopAsync(true);
        }
    }
}
