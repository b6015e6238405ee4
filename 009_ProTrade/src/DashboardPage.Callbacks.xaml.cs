/*
 * Handles dashboard callbacks. Picking a segment radio button shows a busy indicator, stores the
 * segment and requests that segment's maximum payout. The payout reply fills the withdrawal label
 * and hides the indicator. Bank balance and lot-weight replies update their own views, and a
 * successful lot-weight reply goes on to fetch all positions.
 */
using Newtonsoft.Json.Linq;
using System;
using Xamarin.Forms;

namespace ProTrade
{
	public partial class DashboardPage : WidgetView, ICustomRadioGropupListner
	{
		public void OnRadioButtonSelected(int selectedIndex, CustomRadioButton radioButton)
		{
			// ClassId is matched with Contains in this order, so the first match wins; an id that
			// matches none changes nothing.
			if (radioButton.ClassId.Contains("CASH"))
			{
				CustomActivityIndicatorManager.Show();
				SegmentType = "CASH";
				ManageFundService.FundMaxPayout(SegmentType, FundMaxResponse);

				segmentGroup.SetSelectedButton(radioButton);
			}
			else if (radioButton.ClassId.Contains("FO"))
			{
				CustomActivityIndicatorManager.Show();
				SegmentType = "FO";
				ManageFundService.FundMaxPayout(SegmentType, FundMaxResponse);

				segmentGroup.SetSelectedButton(radioButton);
			}
			else if (radioButton.ClassId.Contains("CUR"))
			{
				CustomActivityIndicatorManager.Show();
				SegmentType = "CUR";
				ManageFundService.FundMaxPayout(SegmentType, FundMaxResponse);

				segmentGroup.SetSelectedButton(radioButton);
			}
			else if (radioButton.ClassId.Contains("MTF"))
			{
				CustomActivityIndicatorManager.Show();
				SegmentType = "MTF";
				ManageFundService.FundMaxPayout(SegmentType, FundMaxResponse);

				segmentGroup.SetSelectedButton(radioButton);
			}
		}

		void FundBalanceResponse(BankInfoModel bankInfo, int code, string message)
		{
			// Shows "-" when the balance is null or renders as an empty string.
			bankBalanceLabel.Text = (bankInfo.AvailableBalance != null) && (bankInfo.AvailableBalance.ToString() != "") ? bankInfo.AvailableBalance.ToString() : "-";

		}

		void FundMaxResponse(string MaxPayoutAmount, int code, string message)
		{
			// A null or empty amount shows "-"; otherwise the string is parsed to a double before
			// formatting.
			withdrawalBalanceLabel.Text = string.IsNullOrEmpty(MaxPayoutAmount) ? "-" : CurrencyConverter.FormatCurrencyValue(2, Utility.ParseDouble(MaxPayoutAmount));
			CustomActivityIndicatorManager.Hide();
		}

		void ProcessGetLotWeight(JObject data, int responseCode, string message)
		{
			if (responseCode == 1)
			{
				positionService.GetAllPositions(positionType, null, PositionDataResponse);
			}
			else
			{
				// On any response code other than 1, the position layout is hidden and a retry
				// message is shown, with the view changes run on the main thread.
				Device.BeginInvokeOnMainThread(() =>
				{
					PositionLayoutOne.IsVisible = false;
					PositionNoDataLabel.IsVisible = true;
					PositionNoDataLabel.Text = L10n.Localize("UNABLE_TO_LOAD_DATA_TAB_TO_RETRY");
				});
			}
		}
	}
}
