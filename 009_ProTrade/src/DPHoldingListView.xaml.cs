/*
 * Shows DP holdings in a table view under two segments, Block and Release. Changing the segment
 * sets the view model's IsSelectedReleaseHolding flag, swaps the quantity labels and re-runs
 * GetHoldingListCommand. Appearing, retrying and refreshing run the same command. Lists come back
 * through the view model's LoadDataHandler into LoadData, which hands them to the table. Tapping a
 * row opens a block or release widget, chosen by the remembered segment index.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DPHoldingListView : WidgetView, HSTableViewListener<DPHoldingModel>
    {
        DPHoldingListViewModel viewModel;
        bool isUserApiCalled;
        /// <summary>
        /// HSTableView
        /// </summary>
        HSTableView<DPHoldingModel, DPHoldingCellView> HSTableView;
        ObservableCollection<DPHoldingModel> Originalholdinglist;
        private ObservableCollection<DPHoldingModel> SelectedList;
        int SelectedSegment;

        #region Constructer method 

        public DPHoldingListView()
        {
            this.InitializeComponent();
            SelectedList = new ObservableCollection<DPHoldingModel>();
            viewModel = new DPHoldingListViewModel();
            this.BindingContext = viewModel;
            this.HSTableView = new HSTableView<DPHoldingModel, DPHoldingCellView>(ListViewCachingStrategy.RecycleElement);
            // Registering this view as listener routes row taps, retry and refresh to the listener
            // methods below.
            HSTableView.listener = this;
            this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HSTableView.SetBackGroundColor(Color.Transparent);
            this.HSTableView.SetHasUnevenRows(true);
            this.HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetRetryButtonText("Try Again");
            this.HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            this.listView.Children.Add(HSTableView);
            segementControls.AddSegment(L10n.Localize("BLOCK", ""));
            segementControls.AddSegment(L10n.Localize("RELEASE", ""));
            // Index 0 is Block and 1 is Release, in the order the segments were added. For index
            // 1, TotalQtyLabel is hidden and the column shows the FREE_QTY text.
            segementControls.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                // Stored so OnItemSelected can pick the title later. Only 0 maps to Block; any
                // other index maps to Release.
                SelectedSegment = segmentIndex;
                if (segmentIndex == 0)
                {
                    viewModel.IsSelectedReleaseHolding = false;
                    TotalQtyLabel.IsVisible = true;
                    AvailableAndFreeQtyLabel.Text = L10n.Localize("AVAILABLE_QTY", "");
                }
                else
                {
                    viewModel.IsSelectedReleaseHolding = true;
                    TotalQtyLabel.IsVisible = false;
                    AvailableAndFreeQtyLabel.Text = L10n.Localize("FREE_QTY", "");
                }
                viewModel.GetHoldingListCommand.Execute(this);
            };
            // The handler is attached first so that selecting the first segment here can reach it.
            segementControls.SelectedSegment = 0;
        }
        #endregion
        public override void onAppearing()
        {
            mainLayout.IsVisible = true;
            // LoadData is subscribed before the command runs, so a list the view model delivers
            // reaches the table.
            viewModel.LoadDataHandler += LoadData;
            viewModel.GetHoldingListCommand.Execute(this);
        }

        private void LoadData(ObservableCollection<DPHoldingModel> holdinglist)
        {
            // Keeps a reference to the latest list, and the table gets that same collection.
            Originalholdinglist = holdinglist;
            this.HSTableView.LoadData(Originalholdinglist);
        }


        #region Private Method
        private void UpdateView(bool IsSelectedReleaseHolding)
        {
            if (IsSelectedReleaseHolding)
            {
                BlockBtn.IsVisible = false;
            }
            else
            {
                BlockBtn.IsVisible = true;
            }
        }
        #endregion

        #region HSTable Listener Methods
        public void OnItemSelected(int selectedItemIndex, DPHoldingModel item)
        {
            string title = "";
            if (SelectedSegment == 0)
            {
                title = "Block DPHolding";
            }
            else
            {
                title = "Release DPHolding";
            }
            // One title string serves both the widget and navigation, and the view model's IsMtf
            // flag travels with the tapped item.
            MainPage.ProTradeNavigation.OpenWidget(new DPHoldingBlockReleaseView(title, item, viewModel.IsMtf), title);
        }
        public void OnRetryButtonClicked()
        {
            // Re-runs the load command with the current segment's flag unchanged.
            viewModel.GetHoldingListCommand.Execute(this);
        }
        public void OnTableRefreshSelected()
        {
            viewModel.GetHoldingListCommand.Execute(this);
        }
        public void ScrollToIndex(double x, double y)
        {

        }
        #endregion
    }
}
