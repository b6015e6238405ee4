/*
 * A popup lists technical indicators in a table, filters them by search text and toggles which
 * ones are selected. The constructor shows the caller's collection; each search keystroke loads a
 * filtered copy; tapping a row flips its IsSelected flag, reloads the list with selected items
 * first and reports the change to ClickedOnIndicatorList. Clear all unselects every item, while
 * closing resets SFChartViewContainer.TechnicalIndicatorPopupPageFlag before popping the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;

namespace ProTrade.StockDetail
{
    public partial class TechnicalIndicatorPopupPage : Rg.Plugins.Popup.Pages.PopupPage, HSTableViewListener<IndicatorModel>
    {
		/// <summary>
		/// Rebuilt as a new collection on every search text change, so it only ever holds the
		/// current matches.
		/// </summary>
		public ObservableCollection<IndicatorModel> fiterSettingItems;
		public ObservableCollection<IndicatorModel> settingItems;
		/// <summary>
		/// Despite its name, after a refresh this holds every item, selected ones first.
		/// </summary>
		public ObservableCollection<IndicatorModel> selectedItems;
        HSTableView<IndicatorModel, UserLog.IndicatorCell> HSTableView;
        private FontIcon icon;

        public ClickedOnIndicatorList ClickedOnIndicatorList { get; set; }

        public TechnicalIndicatorPopupPage(ObservableCollection<IndicatorModel> IndicatorListData)
        {
            selectedItems = new ObservableCollection<IndicatorModel>();
            // The caller's collection itself is kept, not a copy, so IsSelected changes made here
            // show on the caller's items too.
            settingItems = IndicatorListData;
            InitializeComponent();

            icon = FontIcon.getInstance();
            icon.setIcon(SearchLabel, FontIcon.SEARCH);

            HSTableView = new HSTableView<IndicatorModel, UserLog.IndicatorCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.DisableRefresh();
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetInfoLabelText("");
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

            HSTableView?.LoadData(settingItems);
            IndicatorList.Children.Add(HSTableView);
            icon.setIcon(ClearAllButtonImage, FontIcon.WATCHLISTCANCEL);
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both sides are lowered, so matching ignores case, for example "rs" matches "RSI";
            // empty text matches every name because Contains("") is true.
            string value = indicatorSearchBarEntry.Text.ToLower();
            fiterSettingItems = new ObservableCollection<IndicatorModel>();

            foreach (var item in settingItems)
            {
                string list = item.name.ToLower();
                if (list.Contains(value))
                {
                    fiterSettingItems.Add(item);
                }
            }

            // Existing cell bindings are cleared before the filtered collection is loaded.
            HSTableView.ClearCellBinding();
            HSTableView.LoadData(fiterSettingItems);
        }

        public void OnItemSelected(int selectedItemIndex, IndicatorModel item)
        {
            // The search text is emptied so that the reordered full list is what the user sees
            // next.
            indicatorSearchBarEntry.Text = "";
            if (item.IsSelected)
            {
                item.IsSelected = false;
            }
            else
            {
                item.IsSelected = true;
            }
            RefreshIndicatorList();

            if (ClickedOnIndicatorList != null)
            {
                // The listener gets the new state after the flip, so true means the indicator was
                // just turned on.
                ClickedOnIndicatorList.ClickedOnIndicatorName(item.name, item.IsSelected);
            }
        }

        private void RefreshIndicatorList()
        {
            // Two passes keep the settingItems order within each group: for [A, B, C] with only C
            // selected, the result is [C, A, B].
            selectedItems.Clear();
            foreach (var item in settingItems)
            {
                if (item.IsSelected)
                {
                    selectedItems.Add(item);
                }
            }
            foreach (var item in settingItems)
            {
                if (item.IsSelected == false)
                {
                    selectedItems.Add(item);
                }
            }
            HSTableView.LoadData(selectedItems);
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

        private async void OnFrameTapped(object sender, EventArgs e)
        {
            await CloseContextMenu();
        }

        public async Task CloseContextMenu()
        {
            // The flag is reset before the await so it is already false while the popup animates
            // closed.
            SFChartViewContainer.TechnicalIndicatorPopupPageFlag = false;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }

        void OnFrameTapped1(object sender, EventArgs e)
        {
        }

        void SearchLabelClicked(object sender, EventArgs e)
        {

        }

        void ButtonLayout_Tapped(object sender, EventArgs e)
        {
            // Every item is unselected first, then the listener is told, then the list is loaded
            // again in its original order.
            foreach (var item in settingItems)
            {
                item.IsSelected = false;
            }
            ClickedOnIndicatorList.ClickedOnClearAllButton();
             HSTableView.LoadData(settingItems);
        }
    }
}
