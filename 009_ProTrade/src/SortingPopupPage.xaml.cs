/*
 * Shows the seven watchlist sort options in a list inside a popup and reports the one the user
 * taps. The constructor fills the option list first, then builds the table view from it, sizing
 * its height from the option count. A tap flags the chosen option, clears the rest, reloads the
 * list, passes the choice to ClickedOnSortingList and closes the popup. Tapping the surrounding
 * frame closes it without a choice.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;

namespace ProTrade
{
    public partial class SortingPopupPage : PopupPage, HSTableViewListener<SortingModel> {

        /// <summary>
        /// Filled once in the constructor. Options are told apart by SortEnum, so each value
        /// appears once.
        /// </summary>
        public ObservableCollection<SortingModel> SortingItems;
        /// <summary>
        /// Rebuilt on every tap from SortingItems in the same order, with only the tapped option
        /// flagged.
        /// </summary>
        public ObservableCollection<SortingModel> SelectedItems;
        IPlatformPreferences prefs;
        HSTableView<SortingModel, SortingCell> HSTableView;
        FontIcon icon;

        public ClickedOnSortingList ClickedOnSortingList { get; set; }

        public SortingPopupPage ()
        {
            InitializeComponent ();
            this.SortingItems = new ObservableCollection<SortingModel>();
            // Must run before the height is set below, since HeightRequest reads
            // SortingItems.Count; run later, the count would be zero and the list would get no
            // height.
            PrepareSortingData();
            this.SelectedItems = new ObservableCollection<SortingModel>();
            icon = FontIcon.getInstance ();
            HSTableView = new HSTableView<SortingModel, SortingCell>(ListViewCachingStrategy.RecycleElement);
            this.HSTableView?.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
            // Routes row taps from the table view to OnItemSelected.
            this.HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HSTableView.SetSeparatorVisibility (SeparatorVisibility.None);
            this.HSTableView.SetSelectionHighLight (false);
            this.HSTableView?.DisableRefresh();
            // 40 units per row, so the seven options give a height of 280.
            this.HSTableView.HeightRequest = SortingItems.Count*40;
            this.HSTableView.SetHasUnevenRows(true);        
            this.HSTableView.SetInfoLabelText ("");
            this.HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView?.LoadData (this.SortingItems);
            this.SortingList.Children.Add(this.HSTableView);
            prefs = DependencyService.Get<IPlatformPreferences>();
        }
        public async void OnItemSelected(int selectedItemIndex, SortingModel item) {
            this.SelectedItems.Clear();
            item.IsSelected = true;

            foreach (SortingModel sortedItem in SortingItems) {
                // Compares by SortEnum rather than by reference, so the tapped instance takes the
                // place of its matching entry.
                if (!item.SortEnum.Equals(sortedItem.SortEnum)){
                    sortedItem.IsSelected = false;
                    this.SelectedItems.Add(sortedItem);
                }
                else{
                    this.SelectedItems.Add(item);
                }
            }
            this.HSTableView.LoadData(SelectedItems);
            // The flag passed is always true here. With no listener set, the popup just closes.
            this.ClickedOnSortingList?.ClickedOnSortingName (item, item.IsSelected);

            await PopupNavigation.PopAsync(true);
        }
        public void OnRetryButtonClicked () { }
        public void OnTableRefreshSelected () { }


        async void OnFrameTapped(object sender, EventArgs e){
            await CloseContextMenu ();
        }
        public async Task CloseContextMenu () {
            await PopupNavigation.PopAsync(true);
        }
        public void SetLocation(double leftMargin, double topMargin) {

            // Runs on the main thread so contentView.Width is read there and the margin is applied
            // there.
            Device.BeginInvokeOnMainThread (() => {
                contentView.HorizontalOptions = LayoutOptions.StartAndExpand;
                // Puts the view's right edge 30 units left of leftMargin: with leftMargin 300 and
                // a width of 200, the left margin is 70.
                contentView.Margin = new Thickness(leftMargin - contentView.Width - 30, 0, 0, 0);
            });
        }
        public void SetMargin(Thickness margin){
            contentView.Margin = margin;
        }
        public void ScrollToIndex(double x, double y) {}

        /// <summary>
        /// The order of adds sets the display order.
        /// </summary>
        private void PrepareSortingData () {
            this.SortingItems.Add (new SortingModel { SortEnum = SortWatchlistEnum.DefaultMarketWatch, name = L10n.Localize ("NONE", ""), IsSelected = false});
            this.SortingItems.Add (new SortingModel { SortEnum = SortWatchlistEnum.SymbolNameAscendingOrder, name = L10n.Localize ("NAME_ASE", ""), IsSelected = false});
            this.SortingItems.Add (new SortingModel { SortEnum = SortWatchlistEnum.SymbolNameDecendingOrder, name = L10n.Localize ("NAME_DESC", ""), IsSelected = false});
            this.SortingItems.Add (new SortingModel { SortEnum = SortWatchlistEnum.PercentAscending, name = L10n.Localize ("PERCENTAGE_CHANGE_ASE", ""), IsSelected = false});
            this.SortingItems.Add (new SortingModel { SortEnum = SortWatchlistEnum.PercentDecending, name = L10n.Localize ("PERCENTAGE_CHANGE_DESC", ""), IsSelected = false});

            this.SortingItems.Add (new SortingModel { SortEnum = SortWatchlistEnum.NetChangeAscending, name = L10n.Localize ("NET_CHANGE_ASE", ""), IsSelected = false});
            this.SortingItems.Add (new SortingModel { SortEnum = SortWatchlistEnum.NetChangeDecending, name = L10n.Localize ("NET_CHANGE_DESC", ""), IsSelected = false});
        }
        /// <summary>
        /// Returns the live collection itself, so changes a caller makes show up in this page.
        /// </summary>
        internal ObservableCollection<SortingModel> GetSortingData () {
            return SortingItems;
        }
    }
}
