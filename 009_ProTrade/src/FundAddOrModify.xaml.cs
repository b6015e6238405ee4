/*
 * Shows a form that either places a hold on funds in a bank account or changes an existing hold by
 * adding to it or reducing it, depending on IsModify. The constructor chooses the mode and asks
 * FundService for the account's figures, passing FundBankInfoProcess as the callback. That
 * callback stores the returned figures and fills the labels on the main thread. On submit,
 * Validation checks the amount against balance or hold limits, copies the result into FundModel
 * and opens FundTransferConfirmation. The two text-changed handlers keep the amount numeric with
 * at most two decimals and limit the remark to word characters and whitespace.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

using Xamarin.Essentials;

namespace ProTrade
{
	public partial class FundAddOrModify : WidgetView, DropDownButtonClicked, ItemListener, ICustomRadioGropupListner
	{
		DropDownView dropDownView;
		Button BankTypeButton;
		JObject userDetailObject = new JObject(), accountObject = new JObject(), bankObject = new JObject(), dpObject = new JObject();
		bool IsModify;
		ObservableCollection<BankInfoModel> BankModelList;
		string[] listArray;
		FundTransferModel FundModel;
		IFundTransferService FundService;
		/// <summary>
		/// Set only in modify mode, by a successful FundBankInfoProcess; Validation reads it as the
		/// bank in that mode.
		/// </summary>
		BankInfoModel bankInfoModel;
		/// <summary>
		/// Holds "Add" or "Reduce" and is set from the radio group; the group is wired only in
		/// modify mode, so add mode always takes the balance check in Validation.
		/// </summary>
		string SelectedAddReduceType = "Add";
		/// <summary>
		/// Indexes both listArray and BankModelList, which the constructor fills in the same order.
		/// </summary>
		int SelectedDropdownIndex = 0;
		IPopupClose IPopupClose;
		public FundAddOrModify(ObservableCollection<BankInfoModel> BankModelList, FundTransferModel FundModel, bool IsModify, IPopupClose IPopupClose = null)
		{
			this.InitializeComponent();
			this.FundService = RestClient.Instance.GetFundTransferService();
			this.IsModify = IsModify;

			this.IPopupClose = IPopupClose;

			if (IsModify)
			{
				this.FundModel = FundModel;
				Device.BeginInvokeOnMainThread(() =>
				{
					CustomActivityIndicatorManager.Show();
				});
				FundService.FundAmmountDetail(FundModel.BankAcountNumber, FundBankInfoProcess);
			}
			else
			{
				this.FundModel = new FundTransferModel();
				// FundBankInfoProcess and Validation work on this field, while the checks below
				// read the parameter.
				this.BankModelList = Utility.Clone<ObservableCollection<BankInfoModel>>(BankModelList);
				if (dropDownView == null)
				{
					this.dropDownView = new DropDownView(relView, true);
				}
				this.dropDownView.listner = this;

				// An empty list still gets a one-entry listArray, so HandleUI can set the button
				// text from listArray[0]; the loop below then does nothing.
				if (BankModelList.Count == 0)
				{
					BankDropdownView.IsEnabled = false;
					this.listArray = new string[] { "No Bank" };
				}
				else
				{
					this.listArray = new string[BankModelList.Count];
				}

				for (int i = 0; i < BankModelList.Count; i++)
				{
					listArray[i] = BankModelList[i].Name;
				}
				// Only the first bank is requested here, matching the starting
				// SelectedDropdownIndex of 0.
				if (BankModelList.Count > 0)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						CustomActivityIndicatorManager.Show();
					});
					FundService.FundAmmountDetail(BankModelList[0].AccountNumber, FundBankInfoProcess);
				}
			}
			relView.BindingContext = this.FundModel;
			HandleUI(IsModify);
		}
		/// <summary>
		/// Modify mode builds two radio buttons, index 0 for add and index 1 for reduce, and shows
		/// the read-only labels; add mode wires the bank dropdown instead.
		/// </summary>
		private void HandleUI(bool IsModified)
		{
			if (IsModified)
			{
				AddReduceOption.listner = this;
				AddReduceOption.IsOrientationHorizontal(true);
				CustomRadioButton ButtonOne = new CustomRadioButton();
				ButtonOne.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
				ButtonOne.RadioButtonLabelText = L10n.Localize("ADD_RADIO");
				CustomRadioButton ButtonSecond = new CustomRadioButton();
				ButtonSecond.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
				ButtonSecond.RadioButtonLabelText = L10n.Localize("REDUCE_RADIO");
				AddReduceOption.AddRadioButton(ButtonOne);
				AddReduceOption.AddRadioButton(ButtonSecond);
				// Preselecting the first button matches the starting "Add" value of
				// SelectedAddReduceType.
				AddReduceOption.SetSelectedButton(ButtonOne);
				AddReduceOption.IsVisible = true;
				BankNameDisplayLable.IsVisible = true;
				BankDropdownView.IsVisible = false;
				MarginUsedLabel.IsVisible = true;
				MarginUsedDisplayLabel.IsVisible = true;
				OnHoldLabel.IsVisible = true;
				OnHoldField.IsVisible = false;
				AddReduceDisplayLabel.IsVisible = true;
				AmountDisplayLabel.IsVisible = true;
				AmountField.IsVisible = true;

				OnHoldDisplayLabel.Text = L10n.Localize("HOLD_AMOUNT");
				RemarkDisplayLabel.Text = L10n.Localize("MODIFY_REMARK");
			}
			else
			{
				OnHoldDisplayLabel.Text = L10n.Localize("HELD_AMOUNT");
				OnHoldLabel.IsVisible = false;
				OnHoldField.IsVisible = true;
				RemarkDisplayLabel.Text = L10n.Localize("HOLD_REMARK");

				BankDropdownView.DropDownButtonClicked = this;
				BankTypeButton = BankDropdownView.dropButton;
				BankTypeButton.Text = listArray[0];
			}
			HandleKeyboard();
		}

		/// <summary>
		/// Each failed check shows an alert or toast and returns before FundModel is changed; only
		/// input that passes every check reaches the confirmation screen.
		/// </summary>
		private void Validation()
		{
			CustomAlert customAlert = new CustomAlert();
			// The amount comes from AmountField in modify mode and from OnHoldField in add mode.
			string holdValue = IsModify ? AmountField.Text != null ? AmountField.Text.Trim() : "" : OnHoldField.Text != null ? OnHoldField.Text.Trim() : "";
			string accountNumber = BankAccountNumberLabel.Text != null ? BankAccountNumberLabel.Text.Trim() : "";
			string marginUsed = MarginUsedLabel.Text != null ? MarginUsedLabel.Text.Trim() : "";
			if (holdValue.Length == 0)
			{
				customAlert.ShowAlert(L10n.Localize("HOLD_AMOUNT_EMPTY"), (CustomAlertButtonType obj) =>
				{ }, L10n.Localize("Alert"), L10n.Localize("Ok"));
				return;
			}
			// Amounts below 1 are rejected, for example 0.50, and the literal text "0." is also
			// rejected.
			if ((double?)Utility.ParseDouble(holdValue) < 1 || holdValue.Equals("0."))
			{
				customAlert.ShowAlert(L10n.Localize("AMOUNT_MORE_THAN_ZERO"), (CustomAlertButtonType obj) =>
				{ }, L10n.Localize("Alert"), L10n.Localize("Ok"));
				return;
			}
			double intEntryTry;
			// The toast shows only when the account number is both shorter than 3 characters and
			// not numeric; for example an empty label fails both tests, while "12" parses and
			// passes.
			if (accountNumber.Length < 3 && !double.TryParse(accountNumber, out intEntryTry))
			{
				Utility.MakeToast(L10n.Localize("AC_NUMBER_MISSING"));
				return;
			}
			BankInfoModel BankModel = IsModify ? bankInfoModel : BankModelList[SelectedDropdownIndex];
			BottomLineEntry AmountControl = IsModify ? AmountField : OnHoldField;
			// When adding, the amount may not exceed the available balance: a balance of 500 and
			// an amount of 600 give the toast. The check is skipped when AvailableBalance is null.
			if (SelectedAddReduceType.Equals("Add"))
			{
				if (FundModel.AvailableBalance != null && Utility.ParseDouble(FundModel.AvailableBalance) < Utility.ParseDouble(AmountControl.Text))
				{
					Utility.MakeToast(L10n.Localize("MORE_THAN_BALANCE"));
					return;
				}
			}
			else
			{
				// The reduce limit is the smaller of MaxUnlienAMT and TransactionAmount, for
				// example 300 and 200 give 200; if MaxUnlienAMT is null the comparison is false
				// and TransactionAmount is used.
				double UnlienAmount = (BankModel.MaxUnlienAMT < FundModel.TransactionAmount) ? BankModel.MaxUnlienAMT.Value : FundModel.TransactionAmount.Value;
				if ((double?)Utility.ParseDouble(FundModel.AmountOnHold) < Utility.ParseDouble(AmountControl.Text))
				{
					customAlert.ShowAlert(L10n.Localize("AMOUNT_GT"), (CustomAlertButtonType obj) =>
					{ }, L10n.Localize("Alert"), L10n.Localize("Ok"));
					return;
				}
				else if ((double?)Utility.ParseDouble(AmountControl.Text) > UnlienAmount)
				{
					customAlert.ShowAlert(string.Format(L10n.Localize("REDUCE_AMOUNT_CANT_BE_GT_THAN_RS"), CurrencyConverter.FormatCurrencyValue(2, UnlienAmount)), (CustomAlertButtonType obj) =>
					{ }, L10n.Localize("Alert"), L10n.Localize("Ok"));
					return;
				}
			}

			if (IsModify)
			{
				FundModel.BankName = FundModel.BankName;
				if (SelectedAddReduceType.Equals("Add"))
				{
					// AddOrReduceAmount is the new total hold: with 1000 on hold and 250 entered,
					// adding gives "1250" and reducing gives "750".
					FundModel.AddOrReduceAmount = (Utility.ParseDouble(FundModel.AmountOnHold) + Utility.ParseDouble(AmountField.Text)).ToString();
				}
				else
				{
					FundModel.AddOrReduceAmount = (Utility.ParseDouble(FundModel.AmountOnHold) - Utility.ParseDouble(AmountField.Text)).ToString();
				}
				FundModel.AddOrReduce = SelectedAddReduceType;
				// AmountOnHold is then replaced by the current TransactionAmount.
				FundModel.AmountOnHold = FundModel.TransactionAmount.ToString();
			}
			else
			{
				BankModel = BankModelList[SelectedDropdownIndex];

				FundModel.BankName = BankTypeButton.Text;
				FundModel.AmountOnHold = OnHoldField.Text;
			}
			// The bank's balance and margin override whatever FundBankInfoProcess wrote to
			// FundModel earlier.
			FundModel.AvailableBalance = BankModel.AccountBalance.ToString();
			FundModel.MarginUsed = BankModel.MarginUsed.ToString();
			FundModel.BankAcountNumber = BankAccountNumberLabel.Text;

			string remarkStr = RemarkField.Text != null ? RemarkField.Text.Trim() : "";
			// An empty remark is stored as "--".
			FundModel.BankRemark = remarkStr.Length == 0 ? "--" : remarkStr;
			// The confirmation receives the same close callback that this form was given.
			FundTransferConfirmation fundConfirmation = new FundTransferConfirmation(FundModel, IsModify);
			fundConfirmation.IPopupClose = this.IPopupClose;
			OpenWidget(fundConfirmation, L10n.Localize("FUND_CONFIRMATION_TITLE"));
		}
		private void OpenWidget(WidgetView widgetView, string title)
		{
			MainPage.ProTradeNavigation.OpenWidget(widgetView, title, true);
		}
		/// <summary>
		/// Clears the remark and whichever amount entry the current mode shows.
		/// </summary>
		void OnClearClick(System.Object Sender, EventArgs e)
		{
			RemarkField.Text = "";
			if (IsModify)
			{
				AmountField.Text = "";
			}
			else
			{
				OnHoldField.Text = "";
			}
		}

		void OnSubmitClick(System.Object Sender, EventArgs e)
		{
			Validation();
		}

		/// <summary>
		/// With no banks the list holds only the placeholder, so nothing opens.
		/// </summary>
		public void onButtonClicked(DropDownButtonView dropDownButtonView)
		{
			if (BankModelList.Count > 0)
			{
				dropDownView.showDropDown(BankDropdownView, listArray, null, null, 1, listArray.Length);
			}
		}

		/// <summary>
		/// The bank is found by comparing display names; if two banks share a name, the last match
		/// wins. Details are requested only when the entry's AvailableBalance is null.
		/// </summary>
		public void itemSelected(DropDownDataModel dropDownDataModel)
		{
			dropDownView.hideDropDown();
			BankTypeButton.Text = dropDownDataModel.topLblString;
			for (int i = 0; i < listArray.Length; i++)
			{
				if (listArray[i].Equals(BankTypeButton.Text))
				{
					SelectedDropdownIndex = i;
				}
			}
			if (BankModelList[SelectedDropdownIndex].AvailableBalance == null)
			{
				CustomActivityIndicatorManager.Show();
				FundService.FundAmmountDetail(BankModelList[SelectedDropdownIndex].AccountNumber, FundBankInfoProcess);
			}
		}
		/// <summary>
		/// A code of 1 means success. Any other code shows the message with Retry and Cancel. UI
		/// work is posted to the main thread because the callback may arrive on another thread.
		/// </summary>
		public void FundBankInfoProcess(BankInfoModel BankModel, int code, string message)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				CustomActivityIndicatorManager.Hide();
			});
			if (code == 1)
			{
				if (IsModify.Equals(false))
				{
					// In add mode the figures are written into the list entry for the current
					// selection, so choosing that bank again does not need another request.
					BankInfoModel tmpBankModel = BankModelList[SelectedDropdownIndex];
					tmpBankModel.AccountBalance = BankModel.AccountBalance;
					tmpBankModel.MaxUnlienAMT = BankModel.MaxUnlienAMT;
					tmpBankModel.UnlienBuffer = BankModel.UnlienBuffer;
					tmpBankModel.AmountOnHold = BankModel.AmountOnHold;
					tmpBankModel.MarginUsed = BankModel.MarginUsed;
				}
				else
				{
					bankInfoModel = BankModel;
				}
				Device.BeginInvokeOnMainThread(() =>
				{
					// A null balance is stored as "0.0" but still passed to the formatter for the
					// label.
					FundModel.AvailableBalance = BankModel.AccountBalance != null ? BankModel.AccountBalance.ToString() : "0.0";
					AccountBlncLabel.Text = CurrencyConverter.FormatCurrencyValue(2, BankModel.AccountBalance);
					// Validation later reads this label back as the account number it stores.
					BankAccountNumberLabel.Text = IsModify ? FundModel.BankAcountNumber : BankModelList[SelectedDropdownIndex].AccountNumber;
					MarginUsedLabel.Text = CurrencyConverter.FormatCurrencyValue(2, BankModel.MarginUsed);
					OnHoldLabel.Text = CurrencyConverter.FormatCurrencyValue(2, FundModel.TransactionAmount);
				});
			}
			else
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					CustomAlert customAlert = new CustomAlert();
					// Retry requests the same account again, and in add mode only while the
					// selected entry still lacks AvailableBalance. Cancel closes every widget
					// popup on tablets and only the current widget elsewhere.
					customAlert.ShowAlert(message, (CustomAlertButtonType obj) =>
					{
						if (obj.Equals(CustomAlertButtonType.PositiveButton))
						{
							CustomActivityIndicatorManager.Show();
							if (IsModify)
							{
								FundService.FundAmmountDetail(FundModel.BankAcountNumber, FundBankInfoProcess);
							}
							else
							{
								if (BankModelList != null && BankModelList.Count > 0 )
								{
									if(BankModelList[SelectedDropdownIndex].AvailableBalance == null)
									{
										FundService.FundAmmountDetail(BankModelList[SelectedDropdownIndex].AccountNumber, FundBankInfoProcess);
									}
								}
							}
						}
						else if (obj.Equals(CustomAlertButtonType.NegativeButton))
						{
							if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
							{
							   MainPage.ProTradeNavigation.CloseAllWidgetPopup();
							}
							else
							{
								MainPage.ProTradeNavigation.CloseWidget();
							}
						}
					}, L10n.Localize("Custom_Alert"), L10n.Localize("RETRY"), L10n.Localize("Cancel"));
				});
			}
		}

		public void OnRadioButtonSelected(int selectedIndex, CustomRadioButton radioButton)
		{
			// Index 0 is the add button added first in HandleUI; any other index means reduce.
			SelectedAddReduceType = selectedIndex == 0 ? "Add" : "Reduce";
		}

		/// <summary>
		/// The Return key moves from the amount entry to the remark and then submits through
		/// Validation. Android uses the NextPressed event, other platforms use Completed.
		/// </summary>
		private void HandleKeyboard()
		{
			BottomLineEntry AmountControl = IsModify ? AmountField : OnHoldField;
			if (Device.RuntimePlatform == "Android")
			{
				AmountControl.NextPressed += (s, e) =>
				{
					RemarkField.Focus();
				};
				RemarkField.NextPressed += (s, e) =>
				{
					RemarkField.Unfocus();
					Validation();
				};
			}
			else
			{
				AmountControl.Completed += (s, e) =>
				{
					RemarkField.Focus();
				};
				RemarkField.Completed += (s, e) =>
				{
					RemarkField.Unfocus();
					Validation();
				};
			}
		}

		/// <summary>
		/// Trims the amount entry back to a valid value. For example "1a" becomes "1", "007"
		/// becomes "7", and "12.345" becomes "12.34". A leading "." gets a "0" prefix, so ".5"
		/// becomes "0.5".
		/// </summary>
		void Handle_TextChanged(object sender, TextChangedEventArgs e)
		{
			string newText = e.NewTextValue;
			if (newText.Length > 0)
			{
				if (newText.StartsWith("."))
				{
					if (IsModify)
						AmountField.Text = "0" + newText;
					else
						OnHoldField.Text = "0" + newText;
				}
				double theNumber;
				bool isEntryNumeric = double.TryParse(newText, out theNumber);
				// Any comma counts as invalid even when double.TryParse accepts it, so the last
				// character is dropped.
				if (newText.Contains(","))
				{
					isEntryNumeric = false;
				}
				if (!newText.Contains(".") && newText.Length > 1)
				{
					newText = newText.TrimStart('0');
				}
				if (!isEntryNumeric)
				{
					newText = newText.Remove(newText.Length - 1);
				}
				else if (newText.Length > 1 && !newText.Contains(".") && theNumber <= 0)
				{
					newText = newText.Remove(newText.Length - 1);
				}
				else if (newText.Contains("."))
				{
					string intValue = "";
					string decimalValue = "";
					string[] splitvalue = newText.Split('.');
					intValue = splitvalue[0];
					decimalValue = splitvalue[1];

					if (intValue.Length == 0)
					{
						intValue = "0";
					}
					else if (intValue.Length > 1)
					{
						intValue = intValue.TrimStart('0');
					}

					if (intValue.Length > 1 && Convert.ToDouble(intValue) <= 0)
					{
						intValue = intValue.Remove(intValue.Length - 1);
					}

					// Only one extra decimal is removed per change, which is enough when the user
					// types one character at a time.
					if (decimalValue.Length > 2)
					{
						decimalValue = decimalValue.Remove(decimalValue.Length - 1);
					}
					newText = intValue + "." + decimalValue;
				}
				if (IsModify)
					AmountField.Text = newText;
				else
					OnHoldField.Text = newText;
			}
		}

		/// <summary>
		/// Only letters, digits, underscore and whitespace are allowed; otherwise the last
		/// character is dropped, so "abc!" becomes "abc".
		/// </summary>
		void RemarkEntryTextChanged(object sender, TextChangedEventArgs e)
		{
			string tempStr = e.NewTextValue;
			if (tempStr.Length > 0)
			{
				if (Regex.IsMatch(tempStr, @"^[\w\s]*$"))
				{
					RemarkField.Text = tempStr;
				}
				else
				{
					RemarkField.Text = tempStr.Remove(tempStr.Length - 1);
				}
			}

		}

	}
}
