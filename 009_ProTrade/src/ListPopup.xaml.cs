/*
 * Shows a popup list of strings and reports the tapped one by its index. setPopUpData wraps each
 * string with its place in the given list and adds it to the list bound to the view in the
 * constructor. A tap sends that position to entryPopUpDelegate, if one is set, and then clears the
 * selection so the same row can be tapped again.
 */
using System.Collections.Generic;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ListPopupDelegate entryPopUpDelegate { get; set; }
        List<PopupTemplate> popupItems = new List<PopupTemplate>();

        public ListPopup()
        {
            InitializeComponent();
            PopupListView.ItemsSource = popupItems;
            PopupListView.ItemTapped += OnItemTapped;
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }
            var popUpItem = e.Item as PopupTemplate;
            if (entryPopUpDelegate != null)
            {
                entryPopUpDelegate.onPopupItemSelected(popUpItem.position);
            }
            ((ListView)sender).SelectedItem = null;
        }

        public void setPopUpData(List<string> pItems)
        {
            int count = 0;
            foreach (var item in pItems)
            {
                // The position is the item's index in pItems, so for the list "Buy", "Sell",
                // tapping "Sell" reports 1.
                popupItems.Add(new PopupTemplate() { heading = item, position = count });
                count = count + 1;
            }
        }
    }
}
