/*
 * Shows a table of market indices for one exchange, NSE or BSE, picked from a dropdown, and opens
 * a constituents widget when a row is tapped. The constructor wires the dropdown button, the
 * dropdown list and the table, then `getUpdateData` records the chosen exchange, shows a loading
 * indicator and asks the pre-login service for data. The service calls back into `getIndices`,
 * which hides the indicator and fills the table. `selectDropdown` holds the current exchange, and
 * retry, refresh and `onAppearing` all reload from it.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndicesView : WidgetView, HSTableViewListener<PLScripModel>, DropDownButtonClicked, ItemListener
    {
        HSTableView<PLScripModel, PreWatchlistCell> HSTableView;
        DropDownView dropDownView;
        IPreLoginService preLoginService;
        /// <summary>
        /// Starts as "NSE" to match the button caption set in the constructor, and is overwritten
        /// on every `getUpdateData` call.
        /// </summary>
        public string selectDropdown = "NSE";
        Xamarin.Forms.Button segmentIcon, segmentButton;
        public System.Action IndicesViewIndexRetryclick;

        public IndicesView()
        {
            InitializeComponent();
            preLoginService = PreLoginRest.GetInstance();
            segmentDropdown.DropDownButtonClicked = this;
            segmentButton = segmentDropdown.dropButton;
            segmentButton.Text = "NSE";
            segmentDropdown.hideBorder();
            segmentIcon = segmentDropdown.iconButton;
            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relLayout, true);
            }
            dropDownView.listner = this;
            PrepareTableViewG();
        }
        /// <summary>
        /// The exchange is stored before the request so that a later retry or refresh reloads the
        /// same exchange; the indicator shown here is hidden in `getIndices`.
        /// </summary>
        public void getUpdateData(string exchange)
        {
            selectDropdown = exchange;
            CustomActivityIndicatorManager.Show();
            preLoginService.GetIndicesData(exchange, getIndices);
        }
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            // The chosen item's label serves as both the caption and the exchange code, so picking
            // "BSE" requests "BSE" data.
            segmentButton.Text = dropDownDataModel.topLblString;
            getUpdateData(segmentButton.Text);
            dropDownView.hideDropDown();
        }
        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            // Only two exchanges are offered, and their strings must be codes that
            // `GetIndicesData` accepts.
            dropDownView.showDropDown(segmentDropdown, new[] { "NSE", "BSE" }, null, null, 1, 4);
        }
        public void OnItemSelected(int selectedItemIndex, PLScripModel item)
        {
            IndicesViewDetail indicesViewDetail = new IndicesViewDetail(item);
            ProTradeNavigation.OpenWidget(indicesViewDetail, "Constituents", false, null, false);

        }
        public void OnRetryButtonClicked()
        {
            // Subscribers are notified first, then the current exchange is reloaded;
            // `OnTableRefreshSelected` follows the same steps.
            IndicesViewIndexRetryclick?.Invoke();
            getUpdateData(selectDropdown);
        }
        public void OnTableRefreshSelected()
        {
            IndicesViewIndexRetryclick?.Invoke();
            getUpdateData(selectDropdown);
        }

        public void ScrollToIndex(double x, double y) { }

        /// <summary>
        /// `HSTableView` is assigned only here, so this must run before any data callback reaches
        /// `getIndices` and calls `LoadData`.
        /// </summary>
        public void PrepareTableViewG()
        {
            HSTableView = new HSTableView<PLScripModel, PreWatchlistCell>(ListViewCachingStrategy.RecycleElement);
            ScripLayout.IsVisible = true;
            HeaderDivider.IsVisible = true;
            ScripLayout.setUpHeader(0);
            ScripLayout.setUpDummyCompany();
            HSTableView.listener = this;
            HSTableView.SetBackGroundColor((Color)Xamarin.Forms.Application.Current.Resources["Accent"]);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetNoDataLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);

            HSTableView.SetInfoLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            segmentDataLayoutG.Children.Add(HSTableView);
        }
        /// <summary>
        /// Hiding the indicator is posted to the main thread, so it can be called from a background
        /// callback.
        /// </summary>
        public void loaderHide()
        {
            Device.BeginInvokeOnMainThread(() => {
                CustomActivityIndicatorManager.Hide();
            });
        }
        private void getIndices(System.Collections.ObjectModel.ObservableCollection<PLScripModel> indicesData, int code, string msg)
        {
            CustomActivityIndicatorManager.Hide();
            HSTableView.LoadData(indicesData);
        }

        public override void onAppearing()
        {
            base.onAppearing();
            // On tablets nothing loads here, so their data arrives only through the dropdown,
            // retry or refresh.
            if (DeviceInfo.Idiom != DeviceIdiom.Tablet)
            {
                getUpdateData(selectDropdown);
            }
            
            // Only "BSE" needs restoring, because "NSE" is already the caption the constructor
            // sets.
            if (selectDropdown.Equals("BSE"))
            {
                segmentButton.Text = selectDropdown;
            }
        }
    }
}
