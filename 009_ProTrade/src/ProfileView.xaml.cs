/*
 * A profile widget that shows one of two views in the same grid cell (column 0, row 1): a table of
 * profile details or a query page, depending on the selected segment. When the widget appears, it
 * subscribes LoadData to the view model's LoadDataHandler and runs GetDataCommand. The view model
 * then calls LoadData back, which places the matching view on the main thread. Segment changes,
 * retry and table refresh all reload by calling SegmentValueChanged with the current segment. When
 * the widget disappears, it unsubscribes and hides both views.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
	public partial class ProfileView : WidgetView, HSTableViewListener<ProfileModel>
	{
		ProfileViewModel profileViewModel;

		HSTableView<ProfileModel, ProfileDetailViewCell> HSTableView;

		MyQueryPageView queryPageView = new MyQueryPageView();

		/// <summary>
		/// Remembers whether the query page was shown last, so onAppearing can show it again before
		/// new data arrives.
		/// </summary>
		bool IsPreviousQueryPageSelected;

		public ProfileView()
		{
			InitializeComponent();

			profileViewModel = new ProfileViewModel();

			PrepareHSTableView();

			#region Segment
			segementControls.AddSegments(profileViewModel.profileSegmantArray);
			// Changing the segment only notifies the view model; the view is swapped later, when
			// the view model calls LoadData.
			segementControls.SelectedSegmentChanged += (senderObj, segmentIndex) =>
			{
				this.profileViewModel.SegmentValueChanged(segementControls.SelectedSegment);
			};
			segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
			#endregion
		}

		void PrepareHSTableView()
		{
			HSTableView = new HSTableView<ProfileModel, ProfileDetailViewCell>(ListViewCachingStrategy.RetainElement);
			HSTableView.SetBackGroundColor(Color.Transparent);
			HSTableView.listener = this;
			HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
			HSTableView.HeightRequest = 1;
			HSTableView.SetHasUnevenRows(true);
			HSTableView.SetSelectionHighLight(false);
			HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
			HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
			HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetRetryButtonText("Try Again");
			HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
		}

		public override void onAppearing()
		{
			queryPageView.OnAppearing();

			// This evaluates to IsPreviousQueryPageSelected itself, so the query page is visible
			// only if it was the last view shown.
			queryPageView.IsVisible = this.IsPreviousQueryPageSelected == true ? this.IsPreviousQueryPageSelected : false;
			HSTableView.IsVisible = true;
			// Paired with the removal in onDisappearing; without it, each appearance would add
			// another subscription and LoadData would run once per subscription.
			profileViewModel.LoadDataHandler += LoadData;
			profileViewModel.GetDataCommand.Execute(this);
		}

		void LoadData(ProfileModel profileModel, List<HSTableCellConfigModel> HSConfigModelList, bool IsQueryTabSelected)
		{
			// The callback's calling thread is not fixed here, so grid and visibility changes are
			// moved onto the UI thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				if (IsQueryTabSelected == true)
				{
					// Both views are added to the same cell, and the IsVisible flags decide which
					// one is seen.
					MainGrid.Children.Add(queryPageView, 0, 1);
					HSTableView.IsVisible = false;
					queryPageView.IsVisible = true;
					IsPreviousQueryPageSelected = true;

				}
				else
				{
					MainGrid.Children.Add(HSTableView, 0, 1);
					IsPreviousQueryPageSelected = false;
					queryPageView.IsVisible = false;
					HSTableView.IsVisible = true;
					HSTableView.LoadModel(profileModel, HSConfigModelList, true, null);
				}
			});
		}

		public override void onDisappearing()
		{
			queryPageView.OnDisappearing();
			profileViewModel.LoadDataHandler -= LoadData;
			HSTableView.IsVisible = false;
			queryPageView.IsVisible = false;
		}

		public void OnItemSelected(int selectedItemIndex, ProfileModel item)
		{
		}

		public void OnRetryButtonClicked()
		{
			// Retry reissues the current segment's request rather than running GetDataCommand
			// again.
			profileViewModel.SegmentValueChanged(segementControls.SelectedSegment);
		}

		public void OnTableRefreshSelected()
		{
			profileViewModel.SegmentValueChanged(segementControls.SelectedSegment);
		}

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

		public void ScrollToIndex(double x, double y)
		{
		}
	}
}
