using System;
using Android.App;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.DataForm;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using ProTrade.ManageFund;
using static ProTrade.ManageFund.SegmentOptionResponse;
using static ProTrade.SuccessPopUp;
using static ProTrade.SideMenu.RightMenu.RightMenuOptionView;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageFundView : WidgetView, ICustomRadioGropupListner
    {
        #region Variables
        List<string> SegmentDesc = new List<string>();
        List<string> SegmentCode = new List<string>();
        List<string> SegmentName = new List<string>();
        List<string> TranslatedSegmentType = new List<string>();
        List<string> PayOutType = new List<string>();
        List<string> TranslatedPayOutList = new List<string>();
        string SelectedToSegmentCode = "M";
        #endregion

        public ManageFundView()
        {
            InitializeComponent();
            getSegmentOption();
        }


        #region API Call

        /// <summary>
        /// This is async void and is started from the constructor, so the page is shown before the
        /// data arrives. A failure shows its message in an alert.
        /// </summary>
        private async void getSegmentOption()
        {
            try
            {
                string postJson = JsonConvert.SerializeObject(new
                {
                    UserID = SQLite.GetUserDetailData().UserID
                });
                var result = await DXGlobalConstant.MyHttpClient().PostAsync(DXGlobalConstant.ENDPOINT_FUND_SEGMENT_OPTION, new StringContent(postJson, Encoding.UTF8, "application/json"));
                var resultJson = await result.Content.ReadAsStringAsync();
                DebugLog.Log("Nav=" + resultJson);
                SegmentOptionResponse response = CommonHelper.getDataObject<SegmentOptionResponse>(resultJson);
                if (response.Success == "Y")
                {

                    // The six lists are parallel and share one index per segment returned by the
                    // server. Entry 0 is the default shown on screen.
                    foreach (CASH_ACCTS_MODEL item in response.Data)
                    {
                        SegmentCode.Add(item.CASH_SEG_CODE);
                        SegmentDesc.Add(item.CASH_SEG_DESC);
                        SegmentName.Add(item.CASH_SEG_NAME);
                        TranslatedSegmentType.Add(item.SECTION);
                        PayOutType.Add(item.PAYOUT_TYPE);
                        TranslatedPayOutList.Add(item.PAYOUT_TEXT);
                    }
                    // This line assumes the server returned at least one segment, because it reads
                    // entry 0.
                    AccountNumberLabel.Text = SegmentDesc[0];
                    if (response.URL != null)
                        SSWebView.Source = WebViewAccessToken.checklinkWithAccessToken(response.URL);
                    // These run only after the lists are filled. getBalance reads SegmentCode[0], and
                    // both radio groups are bound to the same TranslatedSegmentType list.
                    getBalance();
                    getDefaultOption();
                    SegmentTo();

                }
            }
            catch (Exception ex)
            {
                AlertPopUP popuppage = new AlertPopUP(ex.Message);
                await Navigation.PushModalAsync(popuppage);
            }
        }

        private void getDefaultOption()
        {
            SegmentOption.ItemsSource = TranslatedSegmentType;
        }

        private void SegmentTo()
        {
            ToSegmentOption.ItemsSource = TranslatedSegmentType;
        }

        private async void getBalance()
        {
            try
            {
                string postJson = JsonConvert.SerializeObject(new
                {
                    UserID = SQLite.GetUserDetailData().UserID,
                    SEGMENT = SegmentCode[0]
                });
                var result = await DXGlobalConstant.MyHttpClient().PostAsync(DXGlobalConstant.ENDPOINT_FETCH_AVAILABLE_BALANCE, new StringContent(postJson, Encoding.UTF8, "application/json"));
                var resultJson = await result.Content.ReadAsStringAsync();
                DebugLog.Log("Nav=" + resultJson);
                AvailableBalanceResponse response = CommonHelper.getDataObject<AvailableBalanceResponse>(resultJson);
                if (response.Success == "Y")
                {
                    // The caption in column 0 shows the balance too, which is why it was created with
                    // a null key and left empty until here.
                    WithdrawableBlncLabel.Text = Convert.ToDouble(response.Data.Data[0].AVAILABLE_BAL).ToString("0.00");
                    AccountBlncLabel.Text = Convert.ToDouble(response.Data.Data[0].AVAILABLE_BAL).ToString("0.00");
                    UserIdDisplayLable.Text = response.Data.Data[0].USERID;
                    AccountIdLabel.Text = response.Data.Data[0].DEFAULT_ACCTNO;
                }
            }
            catch (Exception ex)
            {
                AlertPopUP popuppage = new AlertPopUP(ex.Message);
                await Navigation.PushModalAsync(popuppage);
            }
        }
        #endregion

        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (double.TryParse(e.NewTextValue, out double result))
            {
                // The text is kept as typed, so each further digit adds to the amount.
                // Submit is shown only for a positive parsed amount.
                if (result <= 0)
                    SubmitButton.IsVisible = false;
                else
                    SubmitButton.IsVisible = true;
            }
            else
            {
                // Text that does not parse is dropped by restoring the previous value, or an empty
                // string when there was none or the field was cleared, and Submit is hidden.
                var text = string.IsNullOrEmpty(e.NewTextValue) ? "" : e.OldTextValue;
                if (string.IsNullOrEmpty(text)) text = "";
                TransactionEntry.Text = text;               
                SubmitButton.IsVisible = false;
            }
        }

        public void CustomGroupChecked(string radioText)
        {
            // Matching is done on the displayed radio text. Any other text leaves the previous
            // code in place, which starts as "M".
            if (radioText == CommonLanguage.TRADING)
                SelectedToSegmentCode = "M";
            else if (radioText == CommonLanguage.INVEST)
                SelectedToSegmentCode = "T";
        }

        async void OnRetryClick(object sender, EventArgs e)
        {
            try
            {
                // Retry only switches the main layout back into view. It does not reload any data.
                MainLayout.IsVisible = true;
                NoDataLayout.IsVisible = false;
                MessageLable.IsVisible = false;
                RetryButton.IsVisible = false;
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        async void OnSubmitClick(object sender, EventArgs e)
        {
            try
            {     
                bool isContinue = true;
                SubmitButton.IsEnabled = false;
                // With the side menu open, the tap only pops this page. The button stays disabled
                // because the return skips re-enabling it.
                if (MainSingleton.Instance.isSideMenuOpen)
                {
                    Navigation.PopAsync();
                    return;
                }

                if (string.IsNullOrEmpty(TransactionEntry.Text))
                    isContinue = false;

                if (CustomRadioButtonGroup.Chackedtext.ToString() == CommonLanguage.BANK && TransactionEntry.Text == "0.00")
                    isContinue = false;
                else if (TransactionEntry.Text == "0")
                    isContinue = false;

                // SegmentCode and the SegmentOption items are filled in the same loop, so a
                // selected index picks the matching code in both.
                if (SegmentCode[SegmentOption.SelectedIndex] == "CASH")
                {
                    if (TransactionEntry.Text == "0.00")
                        isContinue = false;
                    else if (TransactionEntry.Text == "0")
                        isContinue = false;
                    else if (CustomRadioButtonGroup.Chackedtext == "")
                        isContinue = false;
                }
                // The stored maximum is parsed without a fallback. A missing or empty preference
                // makes double.Parse throw, and the catch below shows that exception message in an
                // alert.
                string id = Preferences.Get("FundAmountMaxVal", "");
                var numericEditBefore = double.Parse(id);
                // double.Parse accepts thousands separators by default, so text that
                // Handle_TextChanged let through parses. Example: "1,234.00" gives 1234.
                var numericEditAfter = double.Parse(TransactionEntry.Text);

                // The maximum is checked before isContinue, so an amount over the limit always
                // gets the limit alert, even when another check has already failed.
                if (numericEditAfter > numericEditBefore)
                {
                    AlertPopUP popuppage = new AlertPopUP(CommonLanguage.FUND_MAX_VALUE + id + "!");
                    await Navigation.PushModalAsync(popuppage);
                    return;
                }
                if (isContinue)
                {
                    GlobalMethod.shared.showLoader();
                    string postJson = JsonConvert.SerializeObject(new
                    {
                        UserID = SQLite.GetUserDetailData().UserID,
                        SELECTED_CASH_ACCT = SegmentCode[SegmentOption.SelectedIndex],
                        TRANSFER_TYPE = CustomRadioButtonGroup.Chackedtext,
                        TRANSFER_AMOUNT = double.Parse(TransactionEntry.Text),
                        MARGIN_SEGMENT_CODE = SelectedToSegmentCode
                    });
                    var result = await DXGlobalConstant.MyHttpClient().PostAsync(DXGlobalConstant.ENDPOINT_MANAGE_FUND, new StringContent(postJson, Encoding.UTF8, "application/json"));
                    var resultJson = await result.Content.ReadAsStringAsync();
                    ManageFundPayoutModel response = CommonHelper.getDataObject<ManageFundPayoutModel>(resultJson);
                    GlobalMethod.shared.hideLoader();
                    // Both success branches return before SubmitButton.IsEnabled is set back to
                    // true, so the button stays disabled after a successful transfer.
                    if (response.STATUS == "Success")
                    {
                        // Index 2 of the destination group selects the wallet wording of the
                        // success popup. Any other index gets the default wording.
                        if ((Convert.ToInt32(ToSegmentOption.SelectedIndex) == 2))
                        {
                            await ShowToastAsync(CommonLanguage.TRANSFER_SUCCEED_INV_WALLET, CommonLanguage.TRANSFER_SUCCEED_INV_WALLET_TSMSG, DateTime.Now.ToString("dd/MM/yyyy  HH:mm"));
                            return;
                        }
                        else
                        {
                            await ShowToastAsync(CommonLanguage.TRANSFER_SUCCEED_INV, CommonLanguage.TRANSFER_SUCCEED_INV_TSMSG, DateTime.Now.ToString("dd/MM/yyyy  HH:mm"));
                            return;
                        }
                    }
                    else if (response.STATUS == "Forbidden")
                    {
                        onForbidden();
                    }
                    else
                    {
                        AlertPopUP popuppage = new AlertPopUP(response.MESSAGE);
                        await Navigation.PushModalAsync(popuppage);
                    }
                }
                else
                {
                    AlertPopUP popuppage = new AlertPopUP(CommonLanguage.LT_ZERO);
                    await Navigation.PushModalAsync(popuppage);
                }
                SubmitButton.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Errors re-enable the button and hide the loader so the user can submit again.
                SubmitButton.IsEnabled = true;
                AlertPopUP popuppage = new AlertPopUP(ex.Message);
                await Navigation.PushModalAsync(popuppage);
                GlobalMethod.shared.hideLoader();
            }
        }

        private async Task ShowToastAsync(string title, string subTitle, string date)
        {
            var toast = new ShowToastMessage(title, subTitle, date);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(toast);
        }
    }
}
