/*
 * Builds a styled table in the constructor, registers itself as the table's listener and makes the
 * table the view's content. Appearing, the retry button and table refresh all run the same load
 * routine. That routine shows the busy indicator and requests the log with a callback, which hides
 * the indicator and rebuilds the shared list from one newline-separated string before handing it
 * to the table.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserLogView : WidgetView, HSTableViewListener<LogModel>
    {
        #region PRIVATE_MEMBERS

        private IUserDetailService UserDetail;
        /// <summary>
        /// One list reused for every load; each response empties and refills it.
        /// </summary>
        private ObservableCollection<LogModel> LogList;
        private HSTableView<LogModel, UserLogCell> HSTableView;

		#endregion


		public UserLogView()
		{

			InitializeComponent();

			LogList = new ObservableCollection<LogModel>();

			UserDetail = RestClient.Instance.GetUserDetailService();
			HSTableView = new HSTableView<LogModel, UserLogCell>(ListViewCachingStrategy.RecycleElement);
			// Routes the table's retry, refresh and selection callbacks back to this view.
			HSTableView.listener = this;
			HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
			HSTableView.SetBackGroundColor(Color.Transparent);
			HSTableView.SetHasUnevenRows(true);
			HSTableView.SetNoDataLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetInfoLabelStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetRetryButtonText("Try Again");
			HSTableView.SetRetryButtonStyle((Style)Xamarin.Forms.Application.Current.Resources["HST_RetryButtonStyle"]);

			Content = HSTableView;
		}


		private void LoadUserLogData()
		{
			CustomActivityIndicatorManager.Show();
			UserDetail.GetUserLogMessage(UserLogsResponse);
		}

		/// <summary>
		/// Only a status code of 1 passes data to the table.
		/// </summary>
		private void UserLogsResponse(JObject data, int statusCode, string errorMessage)
		{
			CustomActivityIndicatorManager.Hide(false);
			JObject json = data;
			try
			{
				// Clearing first keeps repeated loads from appending duplicates; on other status
				// codes the table shows its retry button.
				LogList.Clear();

				if (statusCode == 1)
				{

					string[] separatingChars = { "\n" };
					// StringSplitOptions.None keeps empty entries: "a\nb\n" yields "a", "b" and
					// "", giving three rows.
					string[] messages = json.GetValue ("Usermsg").ToString().Split (separatingChars, System.StringSplitOptions.None);

					for(int i=0;i<messages.Length;i++)
					{
						LogModel item = new LogModel ();
						item.Message = messages[i];
						LogList.Add (item);
					}
					HSTableView.LoadData(LogList);
				}
				else
				{
					HSTableView.LoadData(null);
				}
			}
			catch (Exception e)
            {
                Log.print(e.Message);
            }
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

		public override void onAppearing()
		{
			MainPage.MenuItems.NormalPageIcon();
			// Reloads on every appearance.
			LoadUserLogData();
		}

		public override void onDisappearing()
		{
		}

		public void OnItemSelected(int selectedItemIndex, LogModel item)
		{
		}

		public void OnRetryButtonClicked()
		{
			LoadUserLogData();
		}


		public void OnTableRefreshSelected()
		{
			LoadUserLogData();
		}

		public void ScrollToIndex(double x, double y)
		{
		}

	}
}
