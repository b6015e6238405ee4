/*
 * Runs the fund-management screen's request flow. It picks the service URL and guideline text for
 * the current request segment, cleans up the typed amount, checks whether the segment is under
 * maintenance, and then sends the transfer. InitiateViewProcess shows the guidelines, can fetch
 * the balance, starts validation, and builds the radio buttons or the no-data state.
 * CheckIfSegmantIsUnderMaintenance stores CheckedFromSubmit, which UnderMaintenanceResponse reads
 * to choose between enabling Submit and calling ProcessFund. OnRetryClick repeats whichever
 * request AgainRequestFor names.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
	public partial class ManageFundView : WidgetView, ICustomRadioGropupListner
	{
		public void SetNoDataUIVisible(bool isVisible, bool showRetry = true)
		{
            // The UI changes are posted to the main thread. The grid and Submit button are hidden
            // exactly when the message and no-data layout show, while the retry button follows
            // showRetry on its own.
            Device.BeginInvokeOnMainThread(() =>
            {
				MainGrid.IsVisible = !isVisible;
				SubmitButton.IsVisible = !isVisible;
				SubmitButton.Focus();
				MessageLable.IsVisible = isVisible;
				NoDataLayout.IsVisible = isVisible;
				RetryButton.IsVisible = showRetry;
            });
		}

		void OnRetryClick(object Sender, EventArgs e)
		{
			// Any AgainRequestFor value not matched below, including an unset one, falls back to
			// onAppearing.
			if (AgainRequestFor.Equals("GetBalanceInfo"))
			{
				GetBalanceInfo();
			}
			else if (AgainRequestFor.Equals("GetUserAccountDetail"))
			{
				GetUserAccountDetail();
			}
			else if (AgainRequestFor.Equals("ProcessFundTransaction"))
			{
				ProcessFundTransaction();
			}
			else if (AgainRequestFor.Equals("FundValidation"))
			{
				if (fundInfoDelegate != null)
				{
					fundInfoDelegate.FundValidationDetail();
				}
			}
			else
			{
				onAppearing();
			}
		}

		void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			var str = e.NewTextValue;
			// An empty field is left alone, so clearing the entry is allowed.
			if (str.Length > 0)
			{
				if (str.StartsWith("."))
					TransactionEntry.Text = "0" + str;
				double number;
				bool isNumeric = double.TryParse(str, out number);

				// Commas are treated as invalid even though double.TryParse can accept them as
				// group separators.
				if (str.Contains(","))
					isNumeric = false;

				// to trimstart 0 of number if number length is greater than 1
				if (!str.Contains(".") && str.Length > 1)
				{
					// Drops leading zeros from whole numbers, so "012" becomes "12".
					str = str.TrimStart('0');
				}

				//remove last character if not number
				if (!isNumeric)
				{
					// Only the final character is removed; for "12a" the entry becomes "12".
					str = str.Remove(str.Length - 1);
				}
				// to remove if 00* after . and before was 0
				else if (str.Length > 1 && !(str.Contains(".")) && number <= 0)
				{
					str = str.Remove(str.Length - 1);
				}
				//to allow max 2 digit after decimal
				else if (str.Contains("."))
				{

					string beforeDec = "", afterDec = "";
					// Input with more than one dot fails TryParse and goes to the branch above, so
					// this split has exactly two parts.
					var arrValue = str.Split('.');
					beforeDec = arrValue[0];
					afterDec = arrValue[1];

					if (beforeDec.Length == 0)
					{
						beforeDec = "0";
					}
					else if (beforeDec.Length > 1)
					{
						beforeDec = beforeDec.TrimStart('0');

						if (beforeDec.Length > 1 && Convert.ToDouble(beforeDec) <= 0)
						{
							beforeDec = beforeDec.Remove(beforeDec.Length - 1);
						}
					}
					// Keeps at most two decimals by dropping the last digit; for "1.234" the
					// result is "1.23".
					if (afterDec.Length > 2)
					{
						afterDec = afterDec.Remove(afterDec.Length - 1);

					}
					str = beforeDec + "." + afterDec;
				}

				TransactionEntry.Text = str;
			}
		}

		/// <summary>
		/// Returns an empty string for any segment code not listed.
		/// </summary>
		string GetURL()
		{
			string url = "";
			if (RequestSegment.Equals("ISF"))
			{
				url = ServerUrl.SSO_FundInterSegment;
			}
			else if (RequestSegment.Equals("FW"))
			{
				url = ServerUrl.SSO_FundWithdraw;
			}
			else if (RequestSegment.Equals("LN"))
			{
				url = ServerUrl.SSO_FundLien;
			}
			else if (RequestSegment.Equals("UL"))
			{
				url = ServerUrl.SSO_FundUnLien;
			}
			else if (RequestSegment.Equals("FT"))
			{
				url = ServerUrl.SSO_FundTransfer;
			}

			return url;
		}

		void InitiateViewProcess()
		{
			if (RequestSegment.Equals("ISF"))
			{
				Utility.ShowGuideLines(Keys.FundInterSegmentGuideLines);
			}
			else if (RequestSegment.Equals("FW"))
			{
				Utility.ShowGuideLines(Keys.FundWithdrawGuideLines);
			}
			else if (RequestSegment.Equals("LN"))
			{
				Utility.ShowGuideLines(Keys.FundLienGuideLines);
			}
			else if (RequestSegment.Equals("UL"))
			{
				Utility.ShowGuideLines(Keys.FundUnLienGuideLines);
			}
			else if (RequestSegment.Equals("FT"))
			{
				Utility.ShowGuideLines(Keys.FundTransferGuideLines);
			}

			// Clears the amount before the balance is fetched again.
			if (ShouldGetAvailableBalance)
			{
				TransactionEntry.Text = "";
				GetBalanceInfo();
			}
			if (fundInfoDelegate != null)
			{
				fundInfoDelegate.FundValidationDetail();
			}
			if (PageTitle.Equals("Inter Segment Fund"))
			{
				// && binds tighter than ||, so this means two or more segments, or at least one
				// segment with MTF enabled. A single segment without MTF shows the no-data message
				// with no retry button.
				if (limitSegment.Length >= 2 || !(limitSegment.Length == 0) && IsMTFEnable)
				{
					PrepareRadioButtons();
				}
				else
				{
					SetNoDataUIVisible(true, false);
					MessageLable.Text = L10n.Localize("INTER_SEGMENT_FUND", "");
				}
			}
			else
			{
				PrepareRadioButtons();
			}
		}

		void CheckIfSegmantIsUnderMaintenance(bool IsCalledFromSubmit = false)
		{
			CustomActivityIndicatorManager.Show();
			CheckedFromSubmit = IsCalledFromSubmit;
			var seg = RequestSegment;
			// The inter-segment code is sent as "ISFT", and only then is the destination segment
			// passed. Other codes send an empty destination.
			if (RequestSegment.Equals("ISF"))
			{
				seg = "ISFT";
			}
			RestClient.Instance.GetAdminUtilService().IsUnderMaintenance(seg, SelectedFromSegmentType, seg.Equals("ISFT")? SelectedToSegmentType : "", UnderMaintenanceResponse);
		}

		public void UnderMaintenanceResponse(Dictionary<string, string> dictionary, int code, string message)
		{
			CustomActivityIndicatorManager.Hide();
			// Only code 1 is read as a valid reply; any other code shows a generic toast and
			// leaves Submit as it was.
			if (code == 1)
			{
				// A general maintenance flag takes priority over the inter-segment flag checked
				// below.
				if (dictionary.ContainsKey("IsUnderMaintenance") && dictionary["IsUnderMaintenance"].Equals("true"))
				{
					BottomBarLable.Text = dictionary["message"];
					if (CheckedFromSubmit)
					{
						Utility.MakeToast(dictionary["message"]);
					}
					SubmitButton.IsEnabled = false;
				}
				else
				{
					if (RequestSegment.Equals("ISF") && dictionary.ContainsKey("ISTF_IsUnderMaintenance") && dictionary["ISTF_IsUnderMaintenance"].Equals("true"))
					{
						SubmitButton.IsEnabled = false;
						if (dictionary.ContainsKey("ISTF_message"))
						{
							if (CheckedFromSubmit)
							{
								Utility.MakeToast(dictionary["ISTF_message"]);
							}
							BottomBarLable.Text = dictionary["ISTF_message"];
						}
					}
					else
					{
						BottomBarLable.Text = "";
						if (CheckedFromSubmit)
						{
							// When the check came from Submit and no maintenance applies, the
							// transfer goes ahead right away, without a second tap.
							ProcessFund();
						}
						else
						{
							SubmitButton.IsEnabled = true;
						}
					}
				}
			}
			else
			{
				BottomBarLable.Text = "";
				Utility.MakeToast(L10n.Localize("SOMETHING_WENT_WRONG", ""));
				return;
			}
		}

		void ProcessFund()
		{
			CustomActivityIndicatorManager.Show();
			string amount = TransactionEntry.Text;

			// Empty or whitespace-only amounts are rejected here. The activity indicator shown
			// above is hidden again on this path.
			if (amount != null && amount.Trim().Length > 0)
			{
				// Inter-segment transfers use the segment-wise call. The other two branches send
				// the bank account, with an MTF source passing an empty from-segment plus the
				// "MTF" marker instead.
				if (PageTitle.Equals("Inter Segment Fund"))
				{
					ManageFundService.FundTransferSegmentWise(SelectedFromSegmentType, SelectedToSegmentType, amount, FundTransferSegmentWiseResponse);
				}
				else if (SelectedFromSegmentType.Equals("MTF"))
				{
					ManageFundService.FundTransfer(BankInfo.AccountNumber, amount, "", RequestSegment, "MTF", FundTransferResponse);
				}
				else
				{
					ManageFundService.FundTransfer(BankInfo.AccountNumber, amount, SelectedFromSegmentType, RequestSegment, "", FundTransferResponse);
				}
			}
			else
			{
				CustomActivityIndicatorManager.Hide();
				Utility.MakeToast(L10n.Localize("AMOUNT_MORE_THAN_ZERO", ""));
			}
		}
	}
}
