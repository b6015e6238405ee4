/*
 * Shows a compact button holding the icon of the first loaded option and opens a popup list of
 * those options when pressed. LoadOptions should run before the first press, or the popup gets an
 * empty list. Each press builds a new popup with this control as its delegate. The popup reports
 * the pick through OnItemSelected, which sets the button icon and passes the choice on to the
 * outer DropdownDelegate.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Extensions;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dropdown : ContentView, DropdownDelegate
    {
        FontIcon fontIcon;
        private DropdownOptionPopup DropdownOptionPopup;
        /// <summary>
        /// Starts as an empty collection, so a press before LoadOptions opens a popup with zero
        /// options instead of failing.
        /// </summary>
        private ObservableCollection<DropdownOptionModel> Options = new ObservableCollection<DropdownOptionModel>();
        public DropdownDelegate DropdownDelegate;
        /// <summary>
        /// Only read when a popup is built, so a change takes effect on the next press.
        /// </summary>
        public bool isMaximized;
        public Dropdown()
        {
            InitializeComponent();
            fontIcon = FontIcon.getInstance();
        }

        //Load Dropdown Options into the Popup
        public void LoadOptions(ObservableCollection<DropdownOptionModel> Options)
        {
            // Keeps the caller's collection itself, so later changes to it show up the next time
            // the popup opens.
            this.Options = Options;

            if(Options.Count > 0)
            {
                //Load Initial Button Icon
                DropdownOptionModel initialOption = Options[0];
                fontIcon.setIcon(DropdownButton, initialOption.Icon);
            }
        }

        public void SetPopupWidth() { }

        private async void DropdownBtnPressed(object sender, EventArgs e)
        {
            FontButton btnSender = (FontButton)sender;
            // Passes the option count along with the pressed button and the size arguments.
            DropdownOptionPopup = new DropdownOptionPopup(btnSender, isMaximized, 200, 200, Options.Count);
            DropdownOptionPopup.DropdownDelegate = this;
            DropdownOptionPopup.LoadOptions(Options);
            await Navigation.PushPopupAsync(DropdownOptionPopup);
        }

        public void OnItemSelected(int selectedItemIndex, DropdownOptionModel item)
        {
            fontIcon.setIcon(DropdownButton, item.Icon);
            DropdownDelegate?.OnItemSelected(selectedItemIndex, item);
        }
    }
}
