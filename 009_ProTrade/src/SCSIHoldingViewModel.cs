/*
 * Shows a segment's holdings in an expandable table and acts on its row menus. GetDataCommand
 * takes a segment string, loads the row context menu and asks the holdings service for data. The
 * reply is handed to GetListDataHandler subscribers. The segment from the last load is kept in
 * SegmentType and reused by retry, refresh and menu drawing, so a load must run before rows are
 * drawn. Menu choices open either a detail view or a square-off order widget for the row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
	public class SCSIHoldingViewModel : BaseViewModel, ExpandableHSTableViewListener<SCSIHoldingModel>, ICustomTabView
	{
		IHoldingsService holdingsService;
		IStockDataService StockDataService;
		public ExpandableHSTableView<SCSIHoldingModel, SCSIHoldingViewCell> HSTableView;
		/// <summary>
		/// Segment of the last load; retry, refresh and OnExpandableContextMenuDraw all read it.
		/// </summary>
		private string SegmentType;
		private string[] limitSegment;

		public event EventHandler GetListDataHandler;

		public ICommand GetDataCommand { get; private set; }
		public SCSIHoldingViewModel()
		{
			holdingsService = RestClient.Instance.GetHoldingService();
			GetDataCommand = new Command(LoadData);
			StockDataService = RestClient.Instance.GetStockDataService();

			// Row selection, retry, refresh and menu events from the table come back to this class
			// through ExpListener.
			HSTableView = new ExpandableHSTableView<SCSIHoldingModel, SCSIHoldingViewCell>(ListViewCachingStrategy.RecycleElement);
			HSTableView.ExpListener = this;
			HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
			HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
			HSTableView.SetBackGroundColor(Color.Transparent);
			HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
			HSTableView.SetRetryButtonText("Try Again");
			HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
		}
		private void LoadData(object segmentType)
		{
			// The command parameter is expected to be the segment name as a string.
			SegmentType = segmentType as string;

			// CASH and MTF get the menu options built with true; any other segment gets them built
			// with false.
			if (SegmentType.Equals("CASH") || SegmentType.Equals("MTF"))
			{
				var menuOptions = ExpandableMenuOptionsManager.GetSCSIHoldingsContextMenuOptions(true);
				HSTableView.LoadMenu(menuOptions, -1);
			}
			else
			{
				var menuOptions = ExpandableMenuOptionsManager.GetSCSIHoldingsContextMenuOptions(false);
				HSTableView.LoadMenu(menuOptions, -1);
			}
			// Results arrive through the GetSCSIHoldingResponse callback, not as a return value.
			holdingsService.GetSCSIHoldings(SegmentType, GetSCSIHoldingResponse);
		}

		private void GetSCSIHoldingResponse(int codeStat, ObservableCollection<SCSIHoldingModel> scsiModelList)
		{
			// codeStat is not checked; the collection goes out as the sender argument with null
			// event args, and only when someone has subscribed.
			if (GetListDataHandler != null)
			{
				GetListDataHandler(scsiModelList, null);
			}
		}
		/// <summary>
		/// Uses the first exchange leg if Exch1 is non-empty (Token1, ExchSeg1, Nsetsym), else the
		/// second (Token2, ExchSeg2, Bsetsym). For example, Exch1 "" and Exch2 set picks the second
		/// leg. With neither set it shows a toast and returns null.
		/// </summary>
		public ScripModel GetScripModel(SCSIHoldingModel model)
		{
			ScripModel scrip = null;
			if (model.HoldingModel.Exch1 != null && !model.HoldingModel.Exch1.Equals(""))
			{
				scrip = RestClient.Instance.OmneFeeder.GetScripModels(model.HoldingModel.Token1, model.HoldingModel.ExchSeg1, true);
				scrip.ExchangeName = model.HoldingModel.Exch1;
				scrip.ExchangeSegment = model.HoldingModel.ExchSeg1;
				scrip.DisplaySymbol = model.HoldingModel.Nsetsym;
				return scrip;
			}
			else if (model.HoldingModel.Exch2 != null && !model.HoldingModel.Exch2.Equals(""))
			{
				scrip = RestClient.Instance.OmneFeeder.GetScripModels(model.HoldingModel.Token2, model.HoldingModel.ExchSeg2, true);
				scrip.ExchangeName = model.HoldingModel.Exch2;
				scrip.ExchangeSegment = model.HoldingModel.ExchSeg2;
				scrip.DisplaySymbol = model.HoldingModel.Bsetsym;
				return scrip;
			}
			else
			{
				Utility.MakeToast("No quantity available");
				return scrip;
			}
		}

		/// <summary>
		/// Example: limit segments {ALL, CASH, FO} and "prarr" ["MTF"] give {CASH, FO, MTF}. A
		/// fresh list is built each call.
		/// </summary>
		public string[] GetSegmentList()
		{
			var limitSegment = new List<string>(Utility.GetLimitSegment());
			if (limitSegment.Contains("ALL")) { limitSegment.Remove("ALL"); }
			if (limitSegment.Contains("COM")) { limitSegment.Remove("COM"); }
			var program_params = (JArray)RestClient.Instance.UserParameter.GetUserParameter("prarr");
			foreach (string program_param in program_params)
			{

				if (program_param.Equals("MTF")) { limitSegment.Add("MTF"); }
			}
			return limitSegment.ToArray();
		}

		#region ExpandableHSTableViewListener
		public void OnItemSelected(int selectedItemIndex, SCSIHoldingModel item)
		{
		}

		/// <summary>
		/// Reloads the stored segment, then shows the activity indicator while the reply is
		/// pending.
		/// </summary>
		public void OnRetryButtonClicked()
		{
			LoadData(SegmentType);
			CustomActivityIndicatorManager.Show();
		}

		public void OnTableRefreshSelected()
		{
			LoadData(SegmentType);
			CustomActivityIndicatorManager.Show();
		}

		public void ScrollToIndex(double x, double y)
		{
		}

		public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, SCSIHoldingModel DataModel, ExpandableContextMenu ExpandableContextMenu)
		{
			// "Detail" opens a detail view titled with the symbol; every other identifier is
			// handled as a square-off.
			if (Item.Identifier.Equals("Detail"))
			{
				MainPage.ProTradeNavigation.OpenWidget(new SCSIHoldingDetailView(DataModel), DataModel.Symbol, false, null, false, true);
			}
			else
			{
				ScripModel scrip = null;
				// "SquareOffNSE" uses the first exchange leg; any other square-off identifier uses
				// the second. Either way the holding's Price is set as the last trade price.
				if (Item.Identifier.Equals("SquareOffNSE"))
				{
					scrip = RestClient.Instance.OmneFeeder.GetScripModels(DataModel.HoldingModel.Token1, DataModel.HoldingModel.ExchSeg1, true);
					if (scrip != null)
					{
						scrip.ExchangeName = DataModel.HoldingModel.Exch1;
						scrip.ExchangeSegment = DataModel.HoldingModel.ExchSeg1;
						scrip.LastTradePrice = DataModel.HoldingModel.Price;
					}
				}
				else
				{
					scrip = RestClient.Instance.OmneFeeder.GetScripModels(DataModel.HoldingModel.Token2, DataModel.HoldingModel.ExchSeg2, true);
					if (scrip != null)
					{
						scrip.ExchangeName = DataModel.HoldingModel.Exch2;
						scrip.ExchangeSegment = DataModel.HoldingModel.ExchSeg2;
						scrip.LastTradePrice = DataModel.HoldingModel.Price;
					}
				}
				if (scrip != null)
				{
					var widget = new PlaceOrderWidget();
					// Sets up a market sell order ("S", "MKT") for the full available quantity
					// parsed from AVLQTY, with the holding's product code.
					widget.setSquareOffData(scrip, "S", Utility.ParseInt(DataModel.AVLQTY).Value, DataModel.HoldingModel.Pcode, "MKT", true, "N");
					MainPage.ProTradeNavigation.OpenWidget(widget, L10n.Localize("DETAIL_S", "") + " " + scrip.ExchangeName + " " + L10n.Localize("HOLDINGS", ""), false, null, false, true);
				}
				else
				{
					// Reached when the scrip lookup for the chosen leg returned null.
					Utility.MakeToast(L10n.Localize("HOLDING_UNABLE", ""));
				}
			}
		}

		public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, SCSIHoldingModel item)
		{
			// For CASH and MTF menus, item 0 is hidden when the row has no first exchange and item
			// 1 when it has no second. The menus of other segments are left as built.
			if (SegmentType.Equals("CASH") || SegmentType.Equals("MTF"))
			{
				if (item.HoldingModel.Exch1 == null || item.HoldingModel.Exch1.Equals(""))
				{
					menu.SetMenuItemVisibility(0, false);
				}

				if (item.HoldingModel.Exch2 == null || item.HoldingModel.Exch2.Equals(""))
				{
					menu.SetMenuItemVisibility(1, false);
				}
			}
		}
		#endregion

		#region ICustomTabView
		/// <summary>
		/// Tab clicks have no effect in this view model.
		/// </summary>
		public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
		{

		}
		#endregion
	}
}
