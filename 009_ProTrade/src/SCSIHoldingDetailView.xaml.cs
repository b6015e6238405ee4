/*
 * Shows the details of one holding as a vertical, read-only table. The constructor builds and
 * styles the table and adds it to the layout. It then loads the model with one of two field
 * layouts, chosen by the holding's segment type. Both layouts are read from JSON config files when
 * the view is created.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;
using Xamarin.Forms;
using static ProTrade.Utility;

namespace ProTrade
{
	public partial class SCSIHoldingDetailView : WidgetView
	{
		private HSTableView<SCSIHoldingModel, VerticalDetailCell> HSTableView;

		/// <summary>
		/// Field initializers run before the constructor body, so both config lists exist by the
		/// time LoadModel needs them.
		/// </summary>
		List<HSTableCellConfigModel> HSConfigModelList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(ReadFile("Config.SCSIHoldingsDetail.json"));
		List<HSTableCellConfigModel> HSConfigModelListForCurAndFo = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(ReadFile("Config.SCSIHoldingsDetailCurFo.json"));

		public SCSIHoldingDetailView(SCSIHoldingModel model)
		{
			InitializeComponent();

			HSTableView = new HSTableView<SCSIHoldingModel, VerticalDetailCell>(ListViewCachingStrategy.RecycleElement);
			HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
			HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
			HSTableView.SetBackGroundColor(Color.Transparent);
			HSTableView.SetHasUnevenRows(true);
			HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetRetryButtonText("Try Again");
			HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
			HSTableView.DisableRefresh();
			MainLayout.Children.Add(HSTableView);
			// The comparison is exact and case-sensitive. Any other segment value loads nothing,
			// and a null SegmentType throws.
			if (model.SegmentType.Equals("CASHANDMTF"))
			{
				HSTableView.LoadModel(model, HSConfigModelList, true);
			}
			else if (model.SegmentType.Equals("CURORFO"))
			{
				HSTableView.LoadModel(model, HSConfigModelListForCurAndFo, true);
			}
		}

	}
}
