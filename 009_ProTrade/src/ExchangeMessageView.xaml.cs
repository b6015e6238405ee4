/*
 * A trading widget that fetches a list of exchanges, shows each as a segment, and lists market
 * messages for the selected exchange in a table. The constructor builds the table and segments,
 * then requests the exchange list. When it arrives, the segments are filled and the first fetch
 * runs. Segment changes, retry, pull-to-refresh and each appearance after the first all refetch
 * the selected exchange. A running request counter makes sure only the newest response is shown.
 * LogModel is a small view model whose Message property raises change notifications.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ExchangeMessageView : WidgetView, HSTableViewListener<ExchangeMessageModel>
    {
        /// <summary>
        /// Built in code rather than XAML, with this view as its listener so retry and refresh taps
        /// come back to OnRetryButtonClicked and OnTableRefreshSelected.
        /// </summary>
        HSTableView<ExchangeMessageModel, ExchangeMessageViewCell> HSTableView;
        const string INDEX_PRIORITY_JSON = "Config.IndexPriority.json";
        IMarketService marketRest;
        List<string> exchangeList = new List<string>();
        /// <summary>
        /// The constructor already loads data once the exchange list arrives, so onAppearing skips
        /// its first call to avoid a second request.
        /// </summary>
        bool IsLoadFirstTime = true;
        /// <summary>
        /// Each fetch takes the next value, and its callback keeps it. If requests 1 and 2 are both
        /// pending and 1 answers last, 1 no longer equals 2 and that answer is dropped.
        /// </summary>
        int latestRequestId = 0;

        public ExchangeMessageView()
        {
            InitializeComponent();

            marketRest = RestClient.Instance.GetMarketService();
            HSTableView = new HSTableView<ExchangeMessageModel, ExchangeMessageViewCell>(ListViewCachingStrategy.RetainElement);
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableView.IsClippedToBounds = true;
            // The table goes in column 0, row 1 of MainGrid.
            MainGrid.Children.Add(HSTableView, 0, 1);

            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
            segementControls.setSegmentDefaultWidth(100);

            // Every segment change starts a new request; an earlier response that arrives
            // after a later one is ignored.
            segementControls.SelectedSegmentChanged += (object senderObj, int segmentIndex) =>
            {
                onSegmentSelected(segmentIndex);
            };

            // The segment updates and first fetch are sent to the main thread because they change
            // on-screen controls.
            Utility.GetExchange(obj => {

                exchangeList = obj;

                Device.BeginInvokeOnMainThread(() => {
                    segementControls.AddSegments(exchangeList.ToArray());
                    // Loads whichever segment is selected after the segments are added.
                    GetExchangeMessage(segementControls.SelectedSegment);
                });
                

            });

        }

        private void onSegmentSelected(int index)
        {
            GetExchangeMessage(index);
        }

        void GetExchangeMessage(int index)
        {

            // Segment indexes line up with exchangeList because the segments were built from the
            // same list in the same order.
            string exchangecode = exchangeList[index].ToString();
            CustomActivityIndicatorManager.Show();
            int requestId = ++latestRequestId;
            marketRest.GetMarketMessage(exchangecode, (modelList, code, message) =>
            {
                if (requestId == latestRequestId)
                    LoadExchangeMessageResponse(modelList, code, message);
            });
        }

        void LoadExchangeMessageResponse(ObservableCollection<ExchangeMessageModel> modelList, int code, string message)
        {
            // The result code and message are not read here. Whatever list arrives is handed to
            // the table as it is.
            CustomActivityIndicatorManager.Hide(false);
            HSTableView.LoadData(modelList);
        }

        #region WidgetView methods

        public override void onAdd()
        {

        }

        public override void onMaximize()
        {

        }

        public override void onMinimize()
        {

        }

        public override void onPause()
        {

        }

        public override void onRemove()
        {

        }

        public override void onResize()
        {

        }

        public override void onResume()
        {

        }

        public override void onLandscapeChange()
        {
        }

        public override void onPotraitChange()
        {
        }

        public override void onAppearing()
        {
            // Runs on every appearance, including the first, before the reload check.
            MainPage.MenuItems.HomeMainPageIcon();

            if (IsLoadFirstTime)
            {
                IsLoadFirstTime = false;
                return;
            }
            GetExchangeMessage(segementControls.SelectedSegment);

        }

        public override void onDisappearing()
        {

        }

        #endregion

        #region HSTableViewListener methods

        public void OnItemSelected(int selectedItemIndex, ExchangeMessageModel item)
        {
           
        }

        public void OnRetryButtonClicked()
        {
            // Retry and refresh both refetch the currently selected exchange.
            GetExchangeMessage(segementControls.SelectedSegment);
        }

        public void OnTableRefreshSelected()
        {
            GetExchangeMessage(segementControls.SelectedSegment);
        }

        #endregion

        public void ScrollToIndex(double x, double y)
        {
            
        }

        


    }

	public class LogModel : BaseViewModel
	{
        string message;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public string Message
        {
            get => message;
            set
            {
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
	}

}
