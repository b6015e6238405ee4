/*
 * Runs one fund-movement screen whose mode is chosen by the PageTitle string: bank transfer, lien,
 * unlien, withdrawal, or a transfer between trading segments. The constructor reads which segments
 * the user may trade. PrepareRadioButtons builds the source-segment choices once, and in
 * inter-segment mode it also builds the target choices and starts the first balance load. Each
 * segment choice sends an asynchronous request, and its callback stores the limit that
 * ProcessFundTransaction later checks the entered amount against. A submit response opens a result
 * page on success or shows a retry alert on failure.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageFundView : WidgetView, ICustomRadioGropupListner
    {
        IUserDetailService UserDetail;
        /// <summary>
        /// Exposed for other code to set; nothing in this class reads it.
        /// </summary>
        public  FundInfoDelegate fundInfoDelegate;
        protected IManageFundService ManageFundService;
        private BankInfoModel BankInfo;
        /// <summary>
        /// PageTitle selects the screen mode and is compared with "Inter Segment Fund", "Fund
        /// Withdraw", "UnLien Amount", "Fund Transfer" and "Lien Amount". It must be set before any
        /// method here runs, because calling Equals on a null string throws. RequestSegment is only
        /// copied into the result string built after a successful bank transfer.
        /// </summary>
        public string RequestSegment, PageTitle;
        /// <summary>
        /// AgainRequestFor holds the name of the step that last failed, such as "GetBalanceInfo" or
        /// "FundValidation". Every success path sets it back to empty.
        /// </summary>
        private string SelectedToSegmentType, SelectedFromSegmentType, AgainRequestFor;
        /// <summary>
        /// The four Is*Enable flags are fixed in the constructor and decide which segment buttons
        /// are ever added. IsRadioButtonPrepared keeps the source buttons from being added twice.
        /// </summary>
        private bool IsRadioButtonPrepared = false, ShouldGetAvailableBalance = false, IsMTFEnable = false, IsCashEnable = false, IsFoEnable = false, IsCurEnable = false, CheckedFromSubmit=false;
        /// <summary>
        /// The upper limit for withdrawal and inter-segment amounts. GetAllLimitResponse fills it
        /// for CASH, and FundMaxPayoutResponse fills it for the other segments. It stays 0 until
        /// one of them answers, so until then every positive amount is rejected.
        /// </summary>
        private double MaxPayoutAmount = 0;
        private ILimitService LimitService;
        private CustomRadioButton MTFRadio;
        private String[] limitSegment;
        public ManageFundView()
        {
            InitializeComponent();
            UserDetail = RestClient.Instance.GetUserDetailService();
            ManageFundService = RestClient.Instance.GetManageFundService();
            // The "prarr" user parameter is cast to a JArray, and each element is converted to a
            // string. The loop stops at the first "MTF", which enables the MTF buttons.
            JArray prSet = (JArray)RestClient.Instance.UserParameter.GetUserParameter("prarr");
            foreach (string pr in prSet)
            {
                if (pr.Equals("MTF"))
                {
                    IsMTFEnable = true;
                    break;
                }
            }
            LimitService = RestClient.Instance.GetLimitService();
            limitSegment = Utility.GetLimitSegment();
            // These are substring matches, so a single limit-segment entry can set more than one
            // flag, and the flags only ever turn on.
            foreach (string  o in limitSegment)
            {
                if (o.Contains("CASH"))
                {
                   IsCashEnable =true;
                }
                if ( o.Contains("FO"))
                {
                    IsFoEnable =true;
                }
                if (o.Contains("CUR"))
                {
                    IsCurEnable = true;
                }
            }
        }

        public override void onAppearing()
        {
            InitiateViewProcess();
        }

        /// <summary>
        /// The first call builds the source row, picks CASH as the default source and sets the
        /// balance caption for the page mode. Every call, the first included, then switches the
        /// target row on or off for the mode. In inter-segment mode it also rebuilds the targets
        /// and fetches the limit for the current source.
        /// </summary>
        private void PrepareRadioButtons()
        {
            if (!IsRadioButtonPrepared)
            {
                IsRadioButtonPrepared = true;
                SegmentOption.listner = this;
                SegmentOption.IsOrientationHorizontal(true);
                CustomRadioButton radioButton = new CustomRadioButton();
                radioButton.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                radioButton.RadioButtonLabelText = "CASH";
                radioButton.ClassId = "CASH";
                CustomRadioButton radioButton1 = new CustomRadioButton();
                radioButton1.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                radioButton1.RadioButtonLabelText = "CUR";
                radioButton1.ClassId = "CUR";
                CustomRadioButton radioButton2 = new CustomRadioButton();
                radioButton2.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                radioButton2.RadioButtonLabelText = "FO";
                radioButton2.ClassId = "FO";
                CustomRadioButton radioButton3 = new CustomRadioButton();
                radioButton3.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                radioButton3.RadioButtonLabelText = "MTF";
                radioButton3.ClassId = "MTF";
                // Buttons are added in the order CASH, FO, CUR, then MTF. Each one appears only if
                // the matching segment flag was set in the constructor.
                if (IsCashEnable)
                {
                SegmentOption.AddRadioButton(radioButton);
                }
                if (IsFoEnable)
                {
                    SegmentOption.AddRadioButton(radioButton2);
                }
                if (IsCurEnable)
                {
                    SegmentOption.AddRadioButton(radioButton1);
                }
               
              
                // The caption names the kind of balance that AccountBlncLabel will show in this
                // mode.
                if (PageTitle.Equals("Inter Segment Fund"))
                {
                    WithdrawableBlncLabel.Text = L10n.Localize("AVAILABLE_BLNC");
                }
                else if (PageTitle.Equals("Fund Withdraw")|| PageTitle.Equals("UnLien Amount"))
                {
                    WithdrawableBlncLabel.Text = L10n.Localize("WITHDRAWABLE_BLNC");
                }
                else
                {
                    WithdrawableBlncLabel.Text = L10n.Localize("BANK_BLNC");
                }

                if (IsMTFEnable)
                {
                    SegmentOption.AddRadioButton(radioButton3);
                }

                ToSegmentOption.listner = this;
                ToSegmentOption.IsOrientationHorizontal(true);

                // These target buttons are only created here. OnFromRadioButtonChanged builds and
                // adds the target buttons that are actually shown.
                CustomRadioButton toRadioButton = new CustomRadioButton();
                toRadioButton.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                toRadioButton.RadioButtonLabelText = "CASH";
                toRadioButton.ClassId = "ToCASH";

                CustomRadioButton toRadioButton1 = new CustomRadioButton();
                toRadioButton1.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                toRadioButton1.RadioButtonLabelText = "CUR";
                toRadioButton1.ClassId = "ToCUR";

                CustomRadioButton toRadioButton2 = new CustomRadioButton();
                toRadioButton2.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                toRadioButton2.RadioButtonLabelText = "FO";
                toRadioButton2.ClassId = "ToFO";

                CustomRadioButton toRadioButton3 = new CustomRadioButton();
                toRadioButton3.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                toRadioButton3.RadioButtonLabelText = "MTF";
                toRadioButton3.ClassId = "ToMTF";

                // CASH is marked as the source before any user choice. The code below and the
                // limit callbacks read SelectedFromSegmentType, so it must not stay null.
                SegmentOption.SetSelectedButton(radioButton);
                SelectedFromSegmentType = "CASH";
            }
            if (PageTitle.Equals("Inter Segment Fund"))
            {
                ToSegment.Text = L10n.Localize("FROM_SEGMENT");
                ToSegmentLayout.IsVisible = true;
                OnFromRadioButtonChanged(SelectedFromSegmentType);
                // A CASH source has its withdrawable limit in the CASH limits, so the profile and
                // those limits are fetched. Any other source asks the fund service for its maximum
                // payout instead.
                if (SelectedFromSegmentType.Equals("CASH"))
                {
                    GetUserAccountDetail();
                    LimitService.GetAllLimits(Utility.LimitType.CASH, GetAllLimitResponse);
                }
                else
                {
                    ManageFundService.FundMaxPayout(SelectedFromSegmentType, FundMaxPayoutResponse);
                }
            }
            else
            {
                ToSegment.Text = L10n.Localize("SEGMENT");
                ToSegmentLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// Both radio rows report here. The "To" prefix in ClassId marks a target button, so "ToFO"
        /// stores "FO" as the target, while any other ClassId is taken as the source. Only a change
        /// of source starts a network request, and the page mode decides which request.
        /// </summary>
        public void OnRadioButtonSelected(int selectedIndex, CustomRadioButton radioButton)
        {
            if (radioButton.ClassId.Contains("To"))
            {
                ToSegmentOption.SetSelectedButton(radioButton);
                SelectedToSegmentType = radioButton.ClassId.Replace("To", "");
            }
            else
            {
                SelectedFromSegmentType = radioButton.ClassId;
            }
            if (PageTitle.Equals("Inter Segment Fund") || PageTitle.Equals("Fund Withdraw"))
            {
                if (!radioButton.ClassId.Contains("To"))
                {
                    // The target list is rebuilt first, so the chosen target can never be the same
                    // as the new source.
                    OnFromRadioButtonChanged(SelectedFromSegmentType);
                    CustomActivityIndicatorManager.Show();

                    if (SelectedFromSegmentType.Equals("CASH"))
                    {
                        LimitService.GetAllLimits(Utility.LimitType.CASH, GetAllLimitResponse);
                    }
                    else
                    {
                        ManageFundService.FundMaxPayout(SelectedFromSegmentType, FundMaxPayoutResponse);
                    }
                }
            }
            else if (PageTitle.Equals("UnLien Amount"))
            {
                CustomActivityIndicatorManager.Show();
                // Unlien reads the limits of the chosen segment itself. MTF has no case here, so
                // selecting it sends no request.
                switch (radioButton.ClassId)
                {
                    case "CASH":
                        LimitService.GetAllLimits(Utility.LimitType.CASH, GetAllLimitResponse);
                        break;
                    case "FO":
                        LimitService.GetAllLimits(Utility.LimitType.FO, GetAllLimitResponse);
                        break;
                    case "CUR":
                        LimitService.GetAllLimits(Utility.LimitType.CUR, GetAllLimitResponse);
                        break;
                }
            }
            CheckIfSegmantIsUnderMaintenance();
        }



        /// <summary>
        /// Hides the loading indicator and fills the balance label from the limit field that fits
        /// the source segment and page mode. An empty or null unlien margin is shown as "--". Only
        /// the CASH path in withdrawal and inter-segment modes also sets MaxPayoutAmount. An MTF
        /// source leaves the label unchanged.
        /// </summary>
        private void GetAllLimitResponse(LimitModel limitModel, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            if (SelectedFromSegmentType.Equals("FO") || SelectedFromSegmentType.Equals("CUR"))
            {
                // FO and CUR sources both read MarginAvailableForUnlienFo.
                AccountBlncLabel.Text = (limitModel.MarginAvailableForUnlienFo == "" || limitModel.MarginAvailableForUnlienFo == null) ? "--" : CurrencyConverter.FormatCurrencyValue(2, limitModel.MarginAvailableForUnlienFo);

            }
            else if (SelectedFromSegmentType.Equals("CASH"))
            {
                if (PageTitle.Equals("Inter Segment Fund") || PageTitle.Equals("Fund Withdraw"))
                {
                    // The stored limit and the shown balance come from the same field, so the
                    // number the user sees is the number the amount is checked against.
                    MaxPayoutAmount = (double)limitModel.MarginAvailableForFundWithdrawal;
                    AccountBlncLabel.Text = CurrencyConverter.FormatCurrencyValue(2, limitModel.MarginAvailableForFundWithdrawal);
                }
                else
                {
                    AccountBlncLabel.Text = (limitModel.MarginAvaolableForUnlienCash == "" || limitModel.MarginAvaolableForUnlienCash == null) ? "--" : CurrencyConverter.FormatCurrencyValue(2, limitModel.MarginAvaolableForUnlienCash);
                }

            }
        }

        /// <summary>
        /// Rebuilds the target row so it never offers the source segment, and sets a default
        /// target. CASH gives CUR, FO and MTF, defaulting to CUR. FO gives CUR, CASH and MTF,
        /// defaulting to CUR. MTF gives CASH, CUR and FO, defaulting to FO. CUR, or any other
        /// source, gives CASH, FO and MTF, defaulting to CASH.
        /// </summary>
        private void OnFromRadioButtonChanged(string fromSegment)
        {
            // The old buttons are removed first; otherwise each change of source would stack
            // another set of targets onto the row.
            ToSegmentOption.RemoveAllButtons();

            CustomRadioButton toRadioButton = new CustomRadioButton();
            toRadioButton.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
            toRadioButton.RadioButtonLabelText = "CASH";
            toRadioButton.ClassId = "ToCASH";

            CustomRadioButton toRadioButton1 = new CustomRadioButton();
            toRadioButton1.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
            toRadioButton1.RadioButtonLabelText = "CUR";
            toRadioButton1.ClassId = "ToCUR";

            CustomRadioButton toRadioButton2 = new CustomRadioButton();
            toRadioButton2.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
            toRadioButton2.RadioButtonLabelText = "FO";
            toRadioButton2.ClassId = "ToFO";

            CustomRadioButton toRadioButton3 = new CustomRadioButton();
            toRadioButton3.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
            toRadioButton3.RadioButtonLabelText = "MTF";
            toRadioButton3.ClassId = "ToMTF";

            if (fromSegment.Equals("CASH"))
            {
                if (IsCurEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton1);
                }
                if (IsFoEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton2);
                }
                // The default is marked before MTF is added, so the MTF button is appended after
                // the selection is made.
                ToSegmentOption.SetSelectedButton(toRadioButton1);

                if (IsMTFEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton3);
                }

                SelectedToSegmentType = "CUR";

            }
            else if (fromSegment.Equals("FO"))
            {
                if (IsCurEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton1);
                }
                if (IsCashEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton);
                }
                ToSegmentOption.SetSelectedButton(toRadioButton1);
                if (IsMTFEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton3);
                }

                SelectedToSegmentType = "CUR";
            }
            else if (fromSegment.Equals("MTF"))
            {
                if (IsCashEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton);
                }
                if (IsCurEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton1);
                }
                if (IsFoEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton2);
                }
                // This branch marks no button as selected, although FO is stored as the target.
                SelectedToSegmentType = "FO";

            }
            else
            {
                if (IsCashEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton);
                }
                if (IsFoEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton2);
                }
                ToSegmentOption.SetSelectedButton(toRadioButton);
                if (IsMTFEnable)
                {
                    ToSegmentOption.AddRadioButton(toRadioButton3);
                }

                SelectedToSegmentType = "CASH";
            }
        }

        /// <summary>
        /// The MaxPayoutAmount parameter hides the field of the same name, so the field is reached
        /// through this. It also calls GetUserAccountDetail, which loads the profile on the first
        /// call and on later calls refreshes the bank balance only in transfer and lien modes. With
        /// code 1, a payout text of "2500" makes the field 2500, and the label shows it with 2
        /// decimals.
        /// </summary>
        public void FundMaxPayoutResponse(string MaxPayoutAmount, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            SetNoDataUIVisible(false);
            GetUserAccountDetail();
            if (code == 1)
            {
                this.MaxPayoutAmount = (double)Utility.ParseDouble(MaxPayoutAmount);
                AccountBlncLabel.Text = CurrencyConverter.FormatCurrencyValue(2, this.MaxPayoutAmount);
            }
            else
            {
                CustomAlert alert = new CustomAlert();
                // Retry sends the same max-payout request again for the current source, with this
                // method as the callback once more. Cancel leaves the limit at its old value.
                alert.ShowAlert(message, delegate (CustomAlertButtonType obj) {
                    if (obj.Equals(CustomAlertButtonType.PositiveButton))
                    {
                        CustomActivityIndicatorManager.Show();
                        ManageFundService.FundMaxPayout(SelectedFromSegmentType, FundMaxPayoutResponse);
                    }
                }, L10n.Localize("Custom_Alert"), L10n.Localize("RETRY"), L10n.Localize("Cancel"));
            }

        }
        private void OnSubmitClick(object Sender, EventArgs e)
        {
            ProcessFundTransaction();
        }

        /// <summary>
        /// An amount is accepted only if it is non-blank and parses above 0. Inter-segment amounts
        /// are checked against MaxPayoutAmount and show their own toast. Withdrawal is checked
        /// against MaxPayoutAmount, and unlien against the number shown in AccountBlncLabel.
        /// Transfer and lien, and withdrawal and unlien while the profile gave no bank details, are
        /// checked against the bank balance, taken as 0 without those details. For example, a
        /// withdrawal of 6000 with a limit of 5000 shows ENTER_LESS_THAN_WITHDRAW_BALANCE, while
        /// 4000 goes on to the maintenance check and then ProcessFund.
        /// </summary>
        private void ProcessFundTransaction()
        {

            String errorMessage = "";
            string enteredAmount = TransactionEntry.Text;
            if (enteredAmount != null && enteredAmount.Trim().Length > 0 && Utility.ParseDouble(enteredAmount) > 0)
            {
                if (PageTitle.Equals("Inter Segment Fund"))
                {
                    // This marker string keeps the checks below from running ProcessFund a second
                    // time or showing a second toast for the inter-segment case.
                    errorMessage = "Inter Segment Fund";
                    // An amount equal to the limit is allowed: 5000 against 5000 passes.
                    if (Utility.ParseDouble(enteredAmount) <= MaxPayoutAmount)
                    {
                        CheckIfSegmantIsUnderMaintenance(true);
                    }
                    else
                    {
                        Utility.MakeToast(L10n.Localize("ENTER_LESS_THAN_BALANCE"));
                    }
                }
                else if ((PageTitle.Equals("Fund Withdraw") && Utility.ParseDouble(enteredAmount) > MaxPayoutAmount) || (PageTitle.Equals("UnLien Amount") && Utility.ParseDouble(enteredAmount) > Utility.ParseDouble(AccountBlncLabel.Text != null ? AccountBlncLabel.Text : "0")) )
                {

                    errorMessage = L10n.Localize("ENTER_LESS_THAN_WITHDRAW_BALANCE");
                }
                else if ((PageTitle.Equals("Fund Transfer") || PageTitle.Equals("Lien Amount") || BankInfo == null) && Utility.ParseDouble(enteredAmount) > (BankInfo != null ? BankInfo.AvailableBalance : 0))
                {
                    errorMessage = L10n.Localize("ENTER_LESS_THAN_BANK_BALANCE");
                }
                if (errorMessage.Equals(""))
                {
                    CheckIfSegmantIsUnderMaintenance(true);
                }
                else if (!errorMessage.Equals("Inter Segment Fund"))
                {
                    Utility.MakeToast(errorMessage);
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("AMOUNT_MORE_THAN_ZERO"));
            }
        }

        /// <summary>
        /// Handles the reply to an inter-segment transfer. The UI reset is posted to the main
        /// thread. On success it opens the result page with a "FROM|TO|amount" string, for example
        /// "CASH|FO|1000" for 1000 moved from CASH to FO. On failure it offers a retry that
        /// validates and submits again.
        /// </summary>
        public void FundTransferSegmentWiseResponse(int code,string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                AgainRequestFor = "";
                CustomActivityIndicatorManager.Hide();
                SetNoDataUIVisible(false);
            });
            if (code == 1)
            {
                AgainRequestFor = "";
                // Marks the stored balance, when there is one, as out of date. FundBalanceResponse
                // clears this flag once a new balance arrives.
                ShouldGetAvailableBalance = BankInfo != null;
                String fromAndTo = SelectedFromSegmentType + "|" + SelectedToSegmentType + "|" + TransactionEntry.Text;
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainPage.ProTradeNavigation.OpenWidget(new FundTransactionSuccessPage(BankInfo ?? new BankInfoModel(), "FundSegment", message, fromAndTo), "Transaction Status");
                });
            }
            else
            {
                CustomAlert alert = new CustomAlert();
                alert.ShowAlert(message, delegate (CustomAlertButtonType obj) {
                    if (obj.Equals(CustomAlertButtonType.PositiveButton))
                    {
                        CustomActivityIndicatorManager.Show();
                       // The retry reads the current text of TransactionEntry, so an amount edited
                       // while the alert is open is checked again before it is sent.
                       ProcessFundTransaction();
                    }
                }, L10n.Localize("Custom_Alert"), L10n.Localize("RETRY"), L10n.Localize("Cancel"));

            }
        }
        /// <summary>
        /// Handles a bank transfer reply. Only the transaction fields are copied into the BankInfo
        /// held here, so the account details from the profile are kept. This requires BankInfo to
        /// have been built by AccDetailResponse earlier.
        /// </summary>
        public void FundTransferResponse(BankInfoModel bankInfo, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            if (code == 1)
            {
                BankInfo.TransactionAmount = bankInfo.TransactionAmount;
                BankInfo.MerchantRefNumber = bankInfo.MerchantRefNumber;
                BankInfo.BankRefNumber = bankInfo.BankRefNumber;
                AgainRequestFor = "";
                ShouldGetAvailableBalance = true;
                // The middle part of this string is RequestSegment rather than the chosen target
                // segment, and the success page is tagged "FundInfo" instead of "FundSegment".
                String sendMessage = SelectedFromSegmentType + "|" + RequestSegment + "|" + TransactionEntry.Text;
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainPage.ProTradeNavigation.OpenWidget(new FundTransactionSuccessPage(BankInfo, "FundInfo", message, sendMessage),"Transaction Status");
                });
            }
            else
            {
                AgainRequestFor = "ProcessFundTransaction";

                CustomAlert alert = new CustomAlert();
                alert.ShowAlert(message, delegate (CustomAlertButtonType obj) {
                    if (obj.Equals(CustomAlertButtonType.PositiveButton))
                    {
                        CustomActivityIndicatorManager.Show();
                        ProcessFundTransaction();
                    }
                }, L10n.Localize("Custom_Alert"), L10n.Localize("RETRY"), L10n.Localize("Cancel"));
            }
        }

        /// <summary>
        /// The first call, while no BankInfo exists, fetches the user profile, and
        /// AccDetailResponse goes on to fetch the balance. Later calls in transfer or lien mode
        /// refresh only the bank balance. In the other modes, later calls do nothing.
        /// </summary>
        public void GetUserAccountDetail()
        {
            if (BankInfo == null)
            {
                CustomActivityIndicatorManager.Show();
                UserDetail = RestClient.Instance.GetUserDetailService();
                UserDetail.GetUserProfile(AccDetailResponse);
            }
            else if (PageTitle.Equals("Fund Transfer") || PageTitle.Equals("Lien Amount"))
            {
                GetBalanceInfo();
        }
        }

        /// <summary>
        /// Success needs two things: an outer status of 1, and "Ok" in data.stat. Only then is a
        /// BankInfo built from the profile's bank fields, and the balance fetch starts whatever the
        /// page mode. If those fields are missing, the labels show "--". Either failure leaves
        /// BankInfo null, so the next GetUserAccountDetail call asks for the profile again.
        /// </summary>
        private void AccDetailResponse(object data)
        {
            JObject jObj = (JObject)data;
            int objStat = Convert.ToInt32(jObj["status"].ToString());
            String error_message = jObj["error_message"].ToString();
            if (objStat == 1)
            {
                JObject subJObj = (JObject)jObj["data"];
                IDictionary<string, JToken> dict = subJObj;

                    if (subJObj["stat"].ToString().Equals("Ok"))
                {
                    AgainRequestFor = "";
                    if (dict.ContainsKey("bankName") && dict.ContainsKey("bankAccountNo") && dict.ContainsKey("bankName") )
                    {
                        BankInfo = new BankInfoModel();
                        // The full account number is kept for requests, and the masked copy is
                        // used for display.
                        BankInfo.DisplayAccountNumber = Utility.MaskUserInfo(subJObj["bankAccountNo"].ToString(), 3);
                        BankInfo.AccountNumber = subJObj["bankAccountNo"].ToString();
                        BankInfo.Address = subJObj["bankName"].ToString();
                        BankInfo.Name = subJObj["bankName"].ToString();
                        GetBalanceInfo();
                    }
                    else
                    {
                        UpdateUI();
                    }
                }
                else
                {
                    AgainRequestFor = "GetUserAccountDetail";
                    Log.Println("--: " + subJObj?.ToString());
                    MessageLable.Text = L10n.Localize("AC_DETAIL_NOT_AVAILABLE");
                    SetNoDataUIVisible(true);
                }
            }
            else
            {
                AgainRequestFor = "GetUserAccountDetail";
                Log.Println("--: Code -1: ");
                MessageLable.Text = L10n.Localize("AC_DETAIL_NOT_AVAILABLE");
                SetNoDataUIVisible(true);
            }
            // The indicator is hidden on every path. On success, GetBalanceInfo has already shown
            // it again, and FundBalanceResponse hides it through UpdateUI.
            CustomActivityIndicatorManager.Hide();
        }

        /// <summary>
        /// With no model, the account number and balance show "--". With a model, the user, account
        /// and masked number are filled in. The bank balance goes into AccountBlncLabel only in
        /// transfer and lien modes, because in the other modes the limit callbacks own that label.
        /// </summary>
        private void UpdateUI(BankInfoModel model = null)
        {
            SetNoDataUIVisible(false);
            CustomActivityIndicatorManager.Hide();
            if (model != null)
            {
                UserIdDisplayLable.Text = RestClient.Instance.LoginParameter.getUserId();
                AccountIdLabel.Text = RestClient.Instance.UserParameter.getAccountId();
                AccountNumberLabel.Text = model.DisplayAccountNumber;
                if (PageTitle.Equals("Fund Transfer") || PageTitle.Equals("Lien Amount"))
                {
                    AccountBlncLabel.Text = CurrencyConverter.FormatCurrencyValue(2, model.AvailableBalance);
                }
            }
            else
            {
                AccountNumberLabel.Text = "--";
                AccountBlncLabel.Text = "--";
            }
        }
        //TO get balance 
        private void GetBalanceInfo()
        {
            CustomActivityIndicatorManager.Show();
            ManageFundService.FundAvailableBalance(FundBalanceResponse);
        }

        /// <summary>
        /// On success it stores the reference number and available balance and clears the refresh
        /// flag. On failure the balance becomes 0, so in transfer or lien mode any positive amount
        /// then fails the bank-balance check. For example, entering 100 against 0 shows
        /// ENTER_LESS_THAN_BANK_BALANCE. BankInfo must already exist, because its fields are
        /// written directly.
        /// </summary>
        public void FundBalanceResponse(BankInfoModel bankInfo, int code, string message)
        {
            if (code == 1)
            {
                AgainRequestFor = "";
                BankInfo.MerchantRefNumber = bankInfo.MerchantRefNumber;
                BankInfo.AvailableBalance = bankInfo.AvailableBalance;
                ShouldGetAvailableBalance = false;
            }
            else
            {
                BankInfo.MerchantRefNumber = "--";
                BankInfo.AvailableBalance = 0;
                AgainRequestFor = "GetBalanceInfo";
                MessageLable.Text = message;
                SetNoDataUIVisible(true);
            }
            UpdateUI(BankInfo);
        }

        public override void onDisappearing()
        {

        }

        /// <summary>
        /// When IsValid is false, the normal view is replaced by a message naming CalledFor, for
        /// example "User is not allowed for Withdraw transaction". When it is true, the limit for
        /// the current source is loaded for unlien. Withdrawal loads the CASH limits and profile,
        /// or the max payout for another source. Every mode except inter-segment also loads the
        /// profile through GetUserAccountDetail.
        /// </summary>
        protected void ShowAlert(string CalledFor, bool IsValid)
        {
            if (IsValid)
            {
                if (PageTitle.Equals("UnLien Amount"))
                {
                    
                    switch (SelectedFromSegmentType)
                    {
                        case "CASH":
                            LimitService.GetAllLimits(Utility.LimitType.CASH, GetAllLimitResponse);
                            break;
                        case "FO":
                            LimitService.GetAllLimits(Utility.LimitType.FO, GetAllLimitResponse);
                            break;
                        case "CUR":
                            LimitService.GetAllLimits(Utility.LimitType.CUR, GetAllLimitResponse);
                            break;
                    }
                }
                // Inter-segment mode loads nothing here. PrepareRadioButtons and source changes
                // start its requests.
                if (!PageTitle.Equals("Inter Segment Fund"))
                {
                    if (PageTitle.Equals("Fund Withdraw"))
                    {

                        if (SelectedFromSegmentType.Equals("CASH"))
                        {
                            GetUserAccountDetail();
                            LimitService.GetAllLimits(Utility.LimitType.CASH, GetAllLimitResponse);
                        }
                        else
                        {
                            ManageFundService.FundMaxPayout(SelectedFromSegmentType, FundMaxPayoutResponse);
                        }
                    }
                    else
                    {
                        GetUserAccountDetail();
                    }
                }
            }
            else
            {
                AgainRequestFor = "FundValidation";
                SetNoDataUIVisible(true, false);
                MessageLable.Text = "User is not allowed for " + CalledFor + " transaction";
            }
        }
    }
}
