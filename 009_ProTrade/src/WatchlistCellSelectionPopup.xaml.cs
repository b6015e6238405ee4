/*
 * Builds a view picker popup from a dictionary that maps view names to a selected flag. The
 * constructor turns each entry into a row model, in the dictionary's enumeration order. It loads
 * the rows into an HSTableView placed in the PopUppanel layout, then scrolls to the selected row.
 * The page registers itself as the table's listener, so a tap arrives in OnItemSelected. That
 * method marks only the tapped row selected, passes its name to SelectionPopup and closes the
 * popup.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionListPopup : PopupPage, HSTableViewListener<SelectionListPopupModel>
    {
        ObservableCollection<SelectionListPopupModel> PopupList;
        HSTableView<SelectionListPopupModel, SelectionListPopupCell> HSTableView;
        public ISelectionPopup SelectionPopup;
        /// <summary>
        /// Refers to the caller's dictionary itself, not a copy, and is read only when the list is
        /// built.
        /// </summary>
        private Dictionary<string, bool> Views;
        public SelectionListPopup (Dictionary<string, bool> views)
		{
			InitializeComponent ();
            Views = new Dictionary<string, bool>();
            Views = views;
            this.HSTableView = new HSTableView<SelectionListPopupModel, SelectionListPopupCell>(ListViewCachingStrategy.RecycleElement);
            LoadList();
        }

        private void LoadList()
        {
            PopupList = new ObservableCollection<SelectionListPopupModel>();
    
            foreach (var item in Views)
            {
                if (item.Value)
                {
                    PopupList.Add(new SelectionListPopupModel()
                    {
                        name = item.Key,
                        IsSelected = true
                    });
                }
                else
                {
                    PopupList.Add(new SelectionListPopupModel()
                    {
                        name = item.Key,
                        IsSelected = false
                    });
                }
            }
            
            this.HSTableView.SetBackGroundColor((Color)Xamarin.Forms.Application.Current.Resources["Accent"]);
            // Registering this page as listener routes row taps to OnItemSelected.
            this.HSTableView.listener = this;
            this.HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            this.HSTableView.SetSelectionHighLight(false);
            this.HSTableView.DisableRefresh();
            this.HSTableView.SetHasUnevenRows(true);
            this.HSTableView.SetInfoLabelText("");
            this.HSTableView.SetNoDataLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView?.LoadData(PopupList);
            // Each row marked selected is scrolled to in turn, in list order and without
            // animation. If no entry was true, no scroll happens.
            foreach (var item in PopupList)
            {
                if (item.IsSelected == true)
                {
                    this.HSTableView.scrollToPosition(item, ScrollToPosition.Start, false);
                }
            }

            PopUppanel.Children.Add(HSTableView);
          
        }

        /// <summary>
        /// Every row is cleared first so that exactly one stays selected, which means the flag
        /// passed on is always true. If SelectionPopup is null, nothing is reported, but the popup
        /// still closes.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, SelectionListPopupModel item)
        {
            foreach (var i in PopupList)
            {
                i.IsSelected = false;
            }

            item.IsSelected = true;
            

            SelectionPopup?.ClickedOnItem(item.name, item.IsSelected);
            Navigation.PopPopupAsync();
        }

        public void OnRetryButtonClicked()
        {
        }

        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}
