/*
 * Fetches top index data from the pre-login service and shows the first two entries as primary and
 * secondary exchange figures. The retry button calls indexData again, and each response hides the
 * spinner, then either shows retry or fills the layout.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class PreLoginTopView : WidgetView
	{
		IPreLoginService preLoginService;
		public PreLoginTopView ()
		{
			InitializeComponent();

			preLoginService = PreLoginRest.GetInstance();
			NewLayout._RETRY.Clicked += (e, a) => { indexData(); };

		}

		public void indexData()
		{
			CustomActivityIndicatorManager.Show();
			preLoginService.GetTopIndexData(GetTopIndexResponse);
		}

		private void GetTopIndexResponse(ObservableCollection<IndexModel> topIndexData, int code, string msg)
		{
			CustomActivityIndicatorManager.Hide(false);

			// Any code other than 1 counts as failure and leaves the layout unchanged.
			if (code != 1)
			{
				NewLayout._RETRY.IsVisible = true;
				return;
			}

			NewLayout._RETRY.IsVisible = false;
			// Needs at least two entries when code is 1.
			NewLayout.SetPrimaryExchangeData(topIndexData[0].Name, topIndexData[0].IndexValue.ToString(), topIndexData[0].PerCng.ToString(), topIndexData[0].Change.ToString());
			NewLayout.SetSecondaryExchangeData(topIndexData[1].Name, topIndexData[1].IndexValue.ToString(), topIndexData[1].PerCng.ToString(), topIndexData[1].Change.ToString());

		}

	}
}
