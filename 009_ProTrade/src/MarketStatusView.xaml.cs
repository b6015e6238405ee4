/*
 * Shows the trading status of one exchange at a time, chosen from a segment control whose segments
 * come from an exchange list fetched asynchronously. The constructor builds the table and the
 * segment control, then requests the exchange list. Once the list arrives, it fills the segments
 * and loads the status for the selected one. Every later load (segment change, retry, table
 * refresh, reappearing) goes through GetMarketStatus, which numbers each request so that only the
 * newest response reaches the table.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MarketStatusView : WidgetView, HSTableViewListener<MarketStatusModel>
	{
		private HSTableView<MarketStatusModel, MarketStatusViewCell> HSTableView;
		private IMarketService marketRest;
		private List<string> exchangeList = new List<string>();
		private bool IsLoadFirstTime = true;
		/// <summary>
		/// Counts the status requests issued. Each request keeps its own number, and its response
		/// is applied only if no newer request was issued since.
		/// </summary>
		private int latestStatusRequest;
		private const string INDEX_PRIORITY_JSON = "Config.IndexPriority.json";

		public MarketStatusView()
		{
			InitializeComponent ();

            //Instantiate API classes
            marketRest = RestClient.Instance.GetMarketService();

            //Instantiate GeneralisedTableView class
            HSTableView = new HSTableView<MarketStatusModel, MarketStatusViewCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            // Makes the table's selection, retry and refresh events arrive at the listener methods
            // below.
            HSTableView.listener = this;

            //set properties for data table
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            // Grid.Children.Add takes the column and then the row, so the table goes in column 0,
            // row 1.
            MainGrid.Children.Add(HSTableView, 0, 1);


            //set properties for segment buttons
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
            segementControls.setSegmentDefaultWidth(100);
            segementControls.SelectedSegmentChanged += (object senderObj, int segmentIndex) =>
            {
                onSegmentSelected(segmentIndex);
            };

            //Get Exchange list
            Utility.GetExchange((List<string> obj) =>
            {
                exchangeList = obj;
                // Segments are UI elements, so they are added on the main thread. The first status
                // request waits until the segments exist, so SelectedSegment points to an
                // exchange.
                Device.BeginInvokeOnMainThread(() =>
                {
                    segementControls.AddSegments(exchangeList.ToArray());

                    //Make market status API call
                    GetMarketStatus(segementControls.SelectedSegment);
                });
            });
		}


        private void onSegmentSelected(int index)
        {
            GetMarketStatus(index);
        }

        private void GetMarketStatus(int index)
        {
            // The segment index is also an index into exchangeList, because the segments were
            // built from that list in the same order.
            string exch = exchangeList[index].ToString();
            CustomActivityIndicatorManager.Show();
            // Example: selecting segment 0 issues request 1, then selecting segment 1 issues
            // request 2. If request 1's response arrives afterwards, 1 != 2, so it is dropped.
            int request = ++latestStatusRequest;
            marketRest.GetMarketStatus(exch, (modelList, code, message) =>
            {
                if (request != latestStatusRequest)
                    return;
                LoadMarketStatusResponse(modelList, code, message);
            });
        }

        /// <summary>
        /// Each selection issues its own request; only the response to the latest request is loaded.
        /// </summary>
        void LoadMarketStatusResponse(ObservableCollection<MarketStatusModel> modelList, int code, string message)
        {
            // Stale responses return before reaching this point, so the indicator stays up until
            // the latest request answers.
            CustomActivityIndicatorManager.Hide();

            HSTableView.LoadData(modelList);
        }


        #region Widget API called from GridItem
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
        #endregion

        #region Page api called from Container page
        public override void onAppearing()
        {
            MainPage.MenuItems.HomeMainPageIcon();

            // The constructor already starts a load, so the first appearance skips the request.
            // Every later appearance refreshes the selected exchange.
            if (IsLoadFirstTime)
            {
                IsLoadFirstTime = false;
            }
            else
            {
                GetMarketStatus(segementControls.SelectedSegment);
            }
        }

        public override void onDisappearing()
        {
        }
        #endregion

		#region HSTableViewListener implementation
		public void OnItemSelected(int selectedItemIndex, MarketStatusModel item)
		{
            // Tapping a row shows its MarketStatus text as a toast, and a null item does nothing.
            if (item != null)
            {
                Utility.MakeToast(item.MarketStatus);
            }
		}

		public void OnRetryButtonClicked()
		{
            //Retry label clicked
            GetMarketStatus(segementControls.SelectedSegment);
		}

		public void OnTableRefreshSelected()
		{
            GetMarketStatus(segementControls.SelectedSegment);
		}

		public void ScrollToIndex(double x, double y)
		{
		}
		#endregion

    }
}
