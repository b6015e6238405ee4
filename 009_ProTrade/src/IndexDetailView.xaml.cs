/*
 * Shows index details for the exchange picked in a segment control, loading them from the index
 * service into an expandable table view. The constructor builds the table, then fetches the
 * exchange list; its callback adds one segment per exchange on the main thread and loads the
 * selected segment. Segment changes, retry, refresh and every appearance after the first all call
 * GetIndexDetail with the selected segment position. A context menu action stores the chosen index
 * name and exchange as primary or secondary in preferences, refusing it when the opposite slot
 * already holds the same pair.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexDetailView : WidgetView, ExpandableHSTableViewListener<IndexModel>
    {
        private ExpandableHSTableView<IndexModel, NewIndexDetailViewCell> HSTableView;
        private IIndexService indexRest;
        private const string INDEX_PRIORITY_JSON = "Config.IndexPriority.json";
        private IndexModel selectedIndexModel;
        /// <summary>
        /// Segment positions map one-to-one onto this list, which stays empty until the GetExchange
        /// callback replaces it.
        /// </summary>
        List<string> exchangeList = new List<string>();
        /// <summary>
        /// selectName and selectExchange are joined as "name-exchange" for the duplicate check; the
        /// exchange comes from the last load, the name from the last menu pick.
        /// </summary>
        string selectName = "";
        string selectExchange = "";
        IPlatformPreferences prefs;
        /// <summary>
        /// The constructor's exchange callback already loads data, so the first onAppearing skips
        /// its reload.
        /// </summary>
        bool IsLoadFirstTime = true;

        public IndexDetailView()
        {
            InitializeComponent();
            indexRest = RestClient.Instance.GetIndexService();
            prefs = DependencyService.Get<IPlatformPreferences>();
            IndexLayout.IsVisible = true;
            IndexLayout.SetupHeader();
            HSTableView = new ExpandableHSTableView<IndexModel, NewIndexDetailViewCell>(ListViewCachingStrategy.RecycleElement);
            // Routes item, menu, retry and refresh callbacks from the table back into this view.
            HSTableView.ExpListener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            // ActionSelected treats menu position 0 as primary and any other position as
            // secondary, so the option order here decides which slot is written.
            HSTableView.LoadMenu(ExpandableMenuOptionsManager.GetIndexContextMenuOptions(), 70);
            // Column 0, row 2 is the star-height row, so the table takes whatever height the
            // segment and header rows leave.
            MainGrid.Children.Add(HSTableView, 0,2);
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
            segementControls.setSegmentDefaultWidth(100);
            segementControls.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                onSegmentSelected(segmentIndex);
            };
            Utility.GetExchange((List<string> obj) =>
            {
                exchangeList = obj;
                List<string> exchangeListTemp = exchangeList;
                // UI updates from the callback are posted to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    segementControls.AddSegments(exchangeListTemp.ToArray());
                    GetIndexDetail(segementControls.SelectedSegment);
                });

            });
        }

        private void onSegmentSelected(int index)
        {
            GetIndexDetail(index);
        }

        /// <summary>
        /// Records the exchange so a later menu action saves the pair for the exchange currently
        /// shown.
        /// </summary>
        private void GetIndexDetail(int index)
        {
            string selectedExchange = exchangeList[index].ToString();
            selectExchange = selectedExchange;
            CustomActivityIndicatorManager.Show();
            indexRest.GetIndexDetail(selectedExchange, LoadIndexDetailResponse);
        }

        /// <summary>
        /// The code and message arguments are not read; the indicator is hidden and the list is
        /// handed to the table whatever the outcome.
        /// </summary>
        private void LoadIndexDetailResponse(ObservableCollection<IndexModel> modelList, int code, string message)

        {
            CustomActivityIndicatorManager.Hide();
            HSTableView.LoadData(modelList);
        }

        public override void onAdd() { }
        public override void onMaximize() { }
        public override void onMinimize() { }
        public override void onPause() { }
        public override void onRemove() { }
        public override void onResize() { }
        public override void onResume() { }
        public override void onLandscapeChange() { }
        public override void onPotraitChange() { }
        public override void onAppearing()
        {
            MainPage.MenuItems.HomeMainPageIcon();
            if (IsLoadFirstTime)
            {
                IsLoadFirstTime = false;
                return;
            }
            GetIndexDetail(segementControls.SelectedSegment);
        }
        public override void onDisappearing() { }

        public void OnItemSelected(int selectedItemIndex, IndexModel item)
        {

        }

        /// <summary>
        /// Example: with selectName "ABC" and selectExchange "XYZ", checkstring is "ABC-XYZ";
        /// choosing position 0 compares it with the stored secondary value and stops with a toast
        /// on a match.
        /// </summary>
        public void ActionSelected(int index)
        {
            string checkstring = selectName + "-" + selectExchange;

            if (IsExchangeAlreadyListed(index, checkstring))
            {
                Utility.MakeToast(L10n.Localize("INDEX_ALREADY_LISTED"));
                return;
            }
            // The slot key strings must match those read in IsExchangeAlreadyListed, or the
            // duplicate check never finds a match.
            prefs.GetInstance().SaveExchanges(selectName, selectExchange, index == 0 ? "primaryExchange" : "secondryExchange");
            prefs.GetInstance().SaveData(Keys.TopExchangeFlag, "True");
            if (index == 0)
            {
                prefs.GetInstance().SaveData(Keys.SelectedPrimaryExchange, selectExchange);
            }
            else
            {
                prefs.GetInstance().SaveData(Keys.SelectedSecondaryExchange, selectExchange);
            }
             Utility.MakeToast(string.Format(L10n.Localize("INDEX_SELECTION"), selectName, index == 0 ? "primary" : "secondary"));
        }

        /// <summary>
        /// Only the opposite slot is checked, so saving the same pair again into its own slot
        /// simply overwrites it.
        /// </summary>
        private bool IsExchangeAlreadyListed(int index, string checkstring)
        {
            string key = index == 0 ? "secondryExchange" : "primaryExchange";

            // A null result, meaning nothing stored under that slot, counts as not listed.
            string data = prefs.GetInstance().GetExchange(key);
            if (data != null && data == checkstring)
            {
                return true;
            }
            return false;
        }
        public void OnRetryButtonClicked()
        {
            GetIndexDetail(segementControls.SelectedSegment);
        }

        public void OnTableRefreshSelected()
        {
            GetIndexDetail(segementControls.SelectedSegment);
        }

        public void ScrollToIndex(double x, double y)
        {
        }

        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, IndexModel item, ExpandableContextMenu ExpandableContextMenu)
        {
            // The name must be set before ActionSelected, which reads it to build the check string
            // and the saved values.
            this.selectedIndexModel = item;
            selectName = item.Name;
            ActionSelected(SelectedIndex);
        }

        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, IndexModel item)
        {
        }
    }
}
