/*
 * Shows bulk or block deals for one exchange inside a widget. A segment control picks BULK or
 * BLOCK, and a drop-down picks NSE or BSE; the two are joined into a key such as "BULK/NSE" and
 * passed to the service. Each fetch shows a busy indicator. The service's callback hides it, then
 * either loads the rows into the table or shows an alert whose button fetches again.
 * segCurrentIndex and the drop-down button's text hold the current choice, and appearing, retry,
 * refresh and picking an exchange all refetch with them.
 */
using ProTrade;
using Syncfusion.SfDataGrid.XForms;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class BulkBlockView : WidgetView, HSTableViewListener<BulkBlockModel>, ItemListener, DropDownButtonClicked
	{
		HSTableView<BulkBlockModel, BulkBlockCell> HSTableViewValue;
		ObservableCollection<BulkBlockModel> ListValue;

		IBulkBlockService service = ServiceManager.GetInstance().GetBulkBlockService();
		/// <summary>
		/// Selected segment: 0 means BULK and 1 means BLOCK. It starts at 0 and only GetUpdateData
		/// changes it.
		/// </summary>
		int segCurrentIndex;
		CustomAlert customAlert;
		DropDownView dropDownView;
		string buttonValue = "NSE";
		string[] arraySegmentsList, arrayDropDownList;
		FontIcon fortIcon;
		Button segmentIcon, segmentButton;
		public BulkBlockView()
		{
			InitializeComponent();

			arraySegmentsList = new string[2] { "BULK", "BLOCK" };
			arrayDropDownList = new string[2] { "NSE", "BSE" };

			ListValue = new ObservableCollection<BulkBlockModel>();
			HSTableViewValue = new HSTableView<BulkBlockModel, BulkBlockCell>(ListViewCachingStrategy.RecycleElement);
			customAlert = new CustomAlert();

			if (dropDownView == null)
			{
				dropDownView = new DropDownView(relLayout, true);
			}
			dropDownView.listner = this;
			segmentDropdown.DropDownButtonClicked = this;
			segmentButton = segmentDropdown.dropButton;
			// This text is the exchange half of the request key, so it has to match one of the
			// arrayDropDownList values.
			segmentButton.Text = "NSE";
			segmentDropdown.hideBorder();
			segmentIcon = segmentDropdown.iconButton;

			marketWatchSegment.setSegmentDefaultWidth(120);
			marketWatchSegment.SetSelectedSegment(segCurrentIndex);
			marketWatchSegment.AddSegments(arraySegmentsList, 100);
			// The handler is attached after SetSelectedSegment, so the initial selection starts no
			// fetch; the first load comes from onAppearing.
			marketWatchSegment.SelectedSegmentChanged += delegate (object senderObj, int segmentIndex)
			{
				GetUpdateData(segmentIndex);
			};

			PrepareTableView();

			fortIcon = FontIcon.getInstance();
			
		}

		#region
		 public void PrepareTableView()
		{
			
			HSTableViewValue.listener = this;
			HSTableViewValue.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
			HSTableViewValue.SetSeparatorVisibility(SeparatorVisibility.None);

			HSTableViewValue.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableViewValue.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

			HSTableViewValue.SetRetryButtonText("Try Again");
			HSTableViewValue.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

			HSTableViewValue.SetHasUnevenRows(true);

			HSTableViewValue.VerticalOptions = LayoutOptions.FillAndExpand;
			// A tiny height request together with FillAndExpand lets the parent layout, rather
			// than the rows, decide the table's height.
			HSTableViewValue.HeightRequest = 1;

			HSTableViewValue.SetNoDataLabelText("No data in BulkBlock Deal.");

			segmentDataLayout.Children.Add(HSTableViewValue);
		}

		public void GetUpdateData(int type)
		{
			CustomActivityIndicatorManager.Show();

			segCurrentIndex = type;

			// For example, segment 1 with "BSE" on the button gives "BLOCK/BSE".
			string dropdownSelectText = "";
			if (segCurrentIndex == 0)
			{
				dropdownSelectText = "BULK/" + segmentButton.Text;
			}
			else
			{
				dropdownSelectText = "BLOCK/" + segmentButton.Text;
			}
			service.GetBulkBlockDetails(dropdownSelectText, Response);
		}

		/// <summary>
		/// Switches to the main thread before touching the UI. Any status other than 1 counts as
		/// failure, and the alert's button retries with the segment that is current at that moment.
		/// </summary>
		private void Response(ObservableCollection<BulkBlockModel> dataList, int status, string message)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				CustomActivityIndicatorManager.Hide(false);

				if (status == 1)
				{
					// Replaces the collection with the service's list instead of refilling the old
					// one.
					ListValue = dataList;
					HSTableViewValue.LoadData(ListValue);
				}
				else
				{
					customAlert.ShowAlert(message, delegate (CustomAlertButtonType obj)
					{
						GetUpdateData(segCurrentIndex);
					}, "Error", "Try again");
				}
			});
		}

		public void OnItemSelected(int selectedItemIndex, BulkBlockModel item)
		{

		}

		public void OnRetryButtonClicked()
		{
			GetUpdateData(segCurrentIndex);
		}

		public void OnTableRefreshSelected()
		{
			GetUpdateData(segCurrentIndex);
		}

		public void ScrollToIndex(double x, double y)
		{

		}

		#endregion

		#region override methods
		public override
		void onAppearing()
		{
			base.onAppearing();
			GetUpdateData(segCurrentIndex);
		}

		#region DropDownButtonClicked

		public void onButtonClicked(DropDownButtonView dropDownButtonView)
		{
			dropDownView.showDropDown(segmentDropdown, arrayDropDownList);
		}

		public void itemSelected(DropDownDataModel dropDownDataModel)
		{
			// Takes the picked exchange from the item's top label, then refetches while keeping
			// the same segment.
			segmentButton.Text = dropDownDataModel.topLblString;
			dropDownView.hideDropDown();
			GetUpdateData(segCurrentIndex);
		}
		#endregion
		#endregion override methods
	}
}
