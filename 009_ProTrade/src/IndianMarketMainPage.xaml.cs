/*
 * Shows four lists of Indian market data in one table, switched by a segment control. The
 * constructor builds the table, adds the four segments and starts two service requests: one
 * returns the three securities and macro lists together, the other returns the equities list. Each
 * callback moves to the main thread, hides the activity indicator and, on status 1, replaces the
 * matching collection fields and then re-selects the current segment. Retry and pull-to-refresh
 * repeat only the request behind the visible segment, tracked in SegmentIndex.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IndianMarketMainPage : WidgetView, HSTableViewListener<IndianMarketModel>
	{
		HSTableView<IndianMarketModel, IndianMarketCell> HSTableView;
		IndianMarketModel IndianMarket;
		/// <summary>
		/// These fields are replaced outright by the service callbacks rather than filled. The
		/// table shows only what LoadData last received, so new data appears only after another
		/// LoadData call.
		/// </summary>
		ObservableCollection<IndianMarketModel> IndianGovtSecurityListData = new ObservableCollection<IndianMarketModel>();
		ObservableCollection<IndianMarketModel> GovtSecurityListData = new ObservableCollection<IndianMarketModel>();
		ObservableCollection<IndianMarketModel> MacroIndicatorsListData = new ObservableCollection<IndianMarketModel>();

		ObservableCollection<IndianMarketModel> IndiaEquitiesListData = new ObservableCollection<IndianMarketModel>();

		IIndianMarketService service = ServiceManager.GetInstance().GetIndianMarketService();
		/// <summary>
		/// Stays true until the first status-1 securities response, and EquitiesResponse uses it to
		/// decide whether to re-select the segment.
		/// </summary>
		bool IsFirstTime = true;
		/// <summary>
		/// Segment positions 0–2 are the securities and macro lists and 3 is equities. This field
		/// drives which request a retry or refresh repeats.
		/// </summary>
		int SegmentIndex;
		public IndianMarketMainPage()
		{
			InitializeComponent();
			HSTableView = new HSTableView<IndianMarketModel, IndianMarketCell>(ListViewCachingStrategy.RecycleElement);
			HSTableView.SetBackGroundColor(Color.Transparent);
			HSTableView.listener = this;
			HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
			HSTableView.HeightRequest = 1.0;
			HSTableView.SetHasUnevenRows(true);
			HSTableView.SetSelectionHighLight(false);
			HSTableView.SetSeparatorVisibility(SeparatorVisibility.Default);
			HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
			HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetRetryButtonText("Try Again");
			HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
			HSTableView.SetHasUnevenRows(true);
			topLayout.Children.Add(HSTableView, 0, 3);

			segementControls.AddSegment("Govt. Securities");
			segementControls.AddSegment("India Govt. Securities");
			segementControls.AddSegment("India Macro Indicators");
			segementControls.AddSegment("India Equities");
			// Both requests start before the handler is attached and run independently, so their
			// responses can arrive in either order.
			GetIndianMarketData();
			GetIndiaEquitiesData();
			// Order of AddSegment calls fixes the index mapping used here and in SegmentIndex
			// checks.
			segementControls.SelectedSegmentChanged += (object senderObj, int segmentIndex) => {
				SegmentIndex = segmentIndex;
				if (segmentIndex == 0)
				{
					HSTableView.LoadData(GovtSecurityListData);
					Log.print("List data is: " + GovtSecurityListData.Count);
				}
				else if (segmentIndex == 1)
				{
					HSTableView.LoadData(IndianGovtSecurityListData);
					Log.print("List data is: " + IndianGovtSecurityListData.Count);
				}
				else if (segmentIndex == 2)
				{
					HSTableView.LoadData(MacroIndicatorsListData);
					Log.print("List data is: " + MacroIndicatorsListData.Count);
				}
				else
				{
					HSTableView.LoadData(IndiaEquitiesListData);
				}
			};
			segementControls.SelectedSegment = 0;
			segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
		}


		public override void onAppearing()
		{
			base.onAppearing();
		}

		public void OnItemSelected(int selectedItemIndex, IndianMarketModel item)
		{
			Log.print("OnItemSelected");
		}

		public void OnRetryButtonClicked()
		{
			Log.print("OnRetryButtonClicked");
			// Any index other than 3, including the initial 0, refreshes the combined securities
			// and macro request.
			if (SegmentIndex == 3)
			{
				GetIndiaEquitiesData();
			}
			else
			{
				GetIndianMarketData();
			}
				
		}

		public void OnTableRefreshSelected()
		{
			Log.print("OnTableRefreshSelected");
			if (SegmentIndex == 3)
			{
				GetIndiaEquitiesData();
			}
			else
			{
				GetIndianMarketData();
			}
		}

		public void ScrollToIndex(double x, double y)
		{
			Log.print("ScrollToIndex");
		}

		private void GetIndianMarketData()
		{
			CustomActivityIndicatorManager.Show();
			service.GetIndianMarketData(Response);
		}

		private void Response(ObservableCollection<IndianMarketModel> govtlist,ObservableCollection<IndianMarketModel> indgovlist, ObservableCollection<IndianMarketModel> macrolist,int status, string message)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				CustomActivityIndicatorManager.Hide(false);
				if (status == 1)
				{
					// Re-selecting SegmentIndex afterwards is what hands the table the new
					// collection when one of these segments is showing.
					GovtSecurityListData = govtlist;
					IndianGovtSecurityListData = indgovlist;
					MacroIndicatorsListData = macrolist;
					segementControls.SetSelectedSegment(SegmentIndex);
					IsFirstTime = false;
				}
				else if (status == 509)
				{
					// Statuses 509, 507 and -1 only show the message. Any other non-1 status is
					// ignored, leaving the old lists and giving no feedback.
					Utility.MakeToast(message);
				}
				else if (status == 507)
				{
					Utility.MakeToast(message);
				}
				else if (status == -1)
				{
					Utility.MakeToast(message);
				}
			});
		}

		private void GetIndiaEquitiesData()
		{
			CustomActivityIndicatorManager.Show();
			service.GetIndianEquitiesData(EquitiesResponse);
		}

		private void EquitiesResponse(ObservableCollection<IndianMarketModel> equitylist, int status, string message)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				CustomActivityIndicatorManager.Hide(false);
				if (status == 1)
				{
					IndiaEquitiesListData = equitylist;
					// If equities arrive before the first securities response, re-selection is
					// skipped here. The later securities response re-selects SegmentIndex anyway,
					// by which time the equities field is already set.
					if (!IsFirstTime)
					{
						segementControls.SetSelectedSegment(SegmentIndex);
						return;
					}
				}
				else if (status == 509)
				{
					Utility.MakeToast(message);
				}
				else if (status == 507)
				{
					Utility.MakeToast(message);
				}
				else if (status == -1)
				{
					Utility.MakeToast(message);
				}
			});
		}
	}
}
