/*
 * Shows a message string in a popup page, with a mail icon in the title and a cancel icon on the
 * close button. Tapping the frame, the OK button or the close button each pops the topmost popup
 * with animation.
 */
using System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDetailPopup : PopupPage
    {
        public MessageDetailPopup(String message)
        {
            // This must run first, because it creates MessageLable, closeButton and TitleIcon from
            // the XAML.
            InitializeComponent();
            MessageLable.Text = message;
            FontIcon fontIcon = FontIcon.getInstance();
            fontIcon.setIcon(closeButton, FontIcon.CANCEL);
            fontIcon.setIcon(TitleIcon, FontIcon.MAIL);
        }
    
        async void OnFrameTapped(object sender, EventArgs e)
        {
            await CloseContextMenu();
        }
            
        public async System.Threading.Tasks.Task CloseContextMenu()
        {
            // The pop removes whichever popup is topmost, not this page by reference.
            await PopupNavigation.PopAsync(true);
        }
        
        async void OkClicked(object sender, System.EventArgs e)
        {
            await PopupNavigation.PopAsync(true);
        }
        
        async void OnButtonClose(object sender, System.EventArgs args)
        {
            await PopupNavigation.PopAsync(true);
        }

       
    }
}
