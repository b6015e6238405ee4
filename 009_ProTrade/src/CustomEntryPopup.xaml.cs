/*
 * Popup page that asks for a watchlist name. A non-blank name is handed to the assigned delegate
 * and the popup then closes itself, while blank or whitespace-only input shows a localized error
 * alert instead.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class CustomEntryPopup : PopupPage
    {
        /// <summary>
        /// Must be assigned before the create handler sees a non-blank name, because it is
        /// dereferenced without a null check.
        /// </summary>
        public EntryPopupDelegate entryPopupDelegate { get; set; }
        public CustomEntryPopup()
        {
            InitializeComponent();
            FontIcon fontIcon = new FontIcon();

            fontIcon.setIcon(this.TitleIcon , FontIcon.WATCHLIST_NEW);
        }

        public async void CreateWatchlist(object sender, EventArgs arg) {

            if (!string.IsNullOrWhiteSpace(watchlist_name.Text)) {
                string name = watchlist_name.Text;
                entryPopupDelegate.addWatchlist(name);
                // Pops only when a popup is on the stack, so a repeated tap after closing finds
                // nothing to pop.
                if (PopupNavigation.PopupStack.Count > 0)
                {
                    await PopupNavigation.PopAsync(true);
                }
            } else {
                CustomAlert alert = new CustomAlert();
                alert.ShowAlert(L10n.Localize("PLEASE_ENTER_WATCHLIST_NAME", ""), (obj) => {

                }, L10n.Localize("Error",""), L10n.Localize("Ok", ""));
            }
        }

        public async void Closedpopup(object sender, EventArgs arg)
        {
            if (PopupNavigation.PopupStack.Count > 0)
            {
                await PopupNavigation.PopAsync(true);
            }
        }
    }
}
