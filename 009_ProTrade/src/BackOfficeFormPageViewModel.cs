/*
 * Reads a back-office report form, validates it, and sends one request through IBackOfficeService;
 * the BOMODE passed at construction picks which request. Before calling the service, each path
 * copies its request arguments into the TC fields and the related fields. The matching response
 * callback hides the activity indicator and opens a detail view with the result and those stored
 * arguments. With those arguments a detail view can call one of the public retry methods, which
 * reload the fields and send the same request again. The indicator is shown on the main thread
 * before each request and hidden in the callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ProTrade
{
    public class BackOfficeFormPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once by the BOMODE constructor and read by SubmitClicked to pick validation rules
        /// and the service call.
        /// </summary>
        BOMODE mode;
        /// <summary>
        /// Taken from the RestClient singleton in the BOMODE constructor. The retry methods fetch
        /// their own instance instead of reading this field.
        /// </summary>
        IBackOfficeService backOfficeService;
      
        //back-end variables
        string TCFinYear;
        /// <summary>
        /// Each TC field holds an argument of the last request sent. Callbacks read them when they
        /// build a detail view, so they must be assigned before the service call.
        /// </summary>
        string TCStartdate;
        string TCEnddate;
        string TCMarketdate;
        string TCExchange;
        string TCBooktype;
        string TCClientcode;
        string TCFirmfilter;
        string TCProduct;
        string P_FirmNumber;
        string TCType;
        string Reporttype;    
        int? TNIncludemargin;
        int? TNEconfirmation;
        int Product;
        /// <summary>
        /// Second part of the financial-year string. It is used in the span check and is assigned
        /// only when a real financial year was picked.
        /// </summary>
        string Finendyear;
        string StartYear;
        string EndYear;

        /// <summary>
        /// Receives the form values as a dictionary keyed by field name. SubmitClicked lists the
        /// keys it reads.
        /// </summary>
        public System.Windows.Input.ICommand SubmitClickedCommand { private set; get; }

        /// <summary>
        /// Leaves mode, backOfficeService and SubmitClickedCommand unset. The retry methods can
        /// still run, because each one fetches its own service.
        /// </summary>
        public BackOfficeFormPageViewModel()
        {
            
        }

        /// <summary>
        /// Fixes the report mode and creates the submit command that sends form data to
        /// SubmitClicked.
        /// </summary>
        public BackOfficeFormPageViewModel(BOMODE mode)
        {
            this.mode = mode;
            backOfficeService = RestClient.Instance.GetBackOfficeService();
            SubmitClickedCommand = new Command<Dictionary<string, Object>>(SubmitClicked);
        }

        /// <summary>
        /// Posts the hide call to the main thread, the same way the show call is posted, so the UI
        /// call runs there whatever thread the service callback uses.
        /// </summary>
        void HideActivityIndicator()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
            });
        }

        //event clicked Event Method Implementation
        void SubmitClicked(Dictionary<string, Object> data)
        {
            //select dropdown value            
            string HeaderDropDownValue = null;
            // HeaderDropDownValue is optional and stays null when absent. FinancialDropDownValue,
            // StartDate, EndDate, StartDateTime, EndDateTime and Type are read by direct indexing,
            // so a missing key throws KeyNotFoundException.
            if (data.ContainsKey("HeaderDropDownValue"))
            {
                HeaderDropDownValue = (string)data["HeaderDropDownValue"];
            }
            string FinancialDropDownValue = (string)data["FinancialDropDownValue"];

            // Dashes become slashes, so a "dd-MM-yyyy" value turns into "dd/MM/yyyy" before it is
            // sent as the request date.
            string StartDate = data["StartDate"].ToString().Replace('-', '/');
            string EndDate = data["EndDate"].ToString().Replace('-', '/');

            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read. These values serve only the order check further down.
            DateTime sDateTime = DateTime.Parse(data["StartDateTime"].ToString());
            DateTime eDateTime = DateTime.Parse(data["EndDateTime"].ToString());

            // Today's date in d/MM/yyyy form, passed as the market date by the modes that take
            // one.
            string CurrentDate = DateTime.Now.ToString("d/MM/yyyy");
            string EntryType = data["Type"].ToString();
            // Splitting on '/', ':' and ' ' turns "dd/MM/yyyy hh:mm" into dd, MM, yyyy, hh, mm, so
            // element 2 is the year. A value with fewer than three parts throws
            // IndexOutOfRangeException.
            string[] EndLastDate = EndDate.Split('/', ':', ' ');
            string EndYearr = EndLastDate[2];//seperate year of enddate

            //financial year validation
            if (FinancialDropDownValue != "Select Financial Year")
            {
                // A value of the form "AAAA-BBBB" gives AAAA as Years[0] and BBBB as Years[1].
                // Years[1] becomes Finendyear for the span check, and StartYear becomes "1/04/"
                // followed by AAAA.
                string[] Years = FinancialDropDownValue.Split('-');//seperate schedule year of financial

                StartYear = "1/04/" + Years[0];
                EndYear = Years[1];
                Finendyear = Years[1];
            }

            //product or segment dropdown validation
            if (HeaderDropDownValue != null)
            {
                // Only the demat and profit-and-loss modes reject the "Select" placeholder. Other
                // modes send whatever header value arrived.
                if (HeaderDropDownValue == "Select" && mode == BOMODE.DEMAT_DETAILS)
                {
                    Utility.MakeToast(L10n.Localize("SelectValidDematType", ""));
                    return;
                }
                if (HeaderDropDownValue == "Select" && mode == BOMODE.PROFILT_AND_LOSS)
                {
                    Utility.MakeToast(L10n.Localize("SelectValidSegmentType", ""));
                    return;
                }
            }
            
            //financial year dropdown validation
            if (FinancialDropDownValue == "Select Financial Year")
            {
                // The placeholder check comes after the split above, because the split only runs
                // when a real year was picked. So when this toast returns, Finendyear has not been
                // refreshed by this submit.
                Utility.MakeToast(L10n.Localize("SelectFinancialYear", ""));
                return;
            }

            //start date validation
            if (sDateTime.Date > eDateTime.Date)
            {
                // Only the date parts are compared, so a start and end on the same day pass even
                // if the start time is later.
                Utility.MakeToast(L10n.Localize("SelectStartDate", ""));
                return;
            }
           
            //end date validation
            if (sDateTime.Date > eDateTime.Date)
            {
                Utility.MakeToast(L10n.Localize("SelectEndDate", ""));
                return;
            }

            //year span validation
            if (Finendyear.CompareTo(EndYearr) == -1 && Finendyear != null)
            {
                // Finendyear is always assigned on this path, because the placeholder case has
                // already returned. For four-digit years, string order matches numeric order: a
                // financial year ending in year N with an end date in year N+1 compares as -1 and
                // is rejected, while an end date in year N passes.
                Utility.MakeToast(L10n.Localize("SelectValidSpan", ""));
                return;
            }

            //when the inputs are valid
            Device.BeginInvokeOnMainThread(() =>
            {
                // Shown before the request and hidden by whichever response callback runs, through
                // HideActivityIndicator.
                CustomActivityIndicatorManager.Show();
            });

            // Each mode branch stores its arguments, calls the service once and returns, so one
            // submit sends at most one request. Include-margin 1 and e-confirmation 0 are stored
            // so a retry can send the same values.
            if(mode == BOMODE.FIN_STATEMENT)
            {

                TCFinYear = FinancialDropDownValue;
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                TCFirmfilter = "UTI-000001";
                TNIncludemargin = 1;
                TNEconfirmation = 0;

                //service call for FIN STATEMENT Api
                backOfficeService.GetFinStatement(FinancialDropDownValue, RestClient.Instance.UserParameter.getAccountId(), StartDate, EndDate, "UTI-000001", 1, 0, GetFinStatementResponse);
                return;
            }

            // Sends empty exchange and book type and product "0"; the same values are kept in the
            // fields for CapitalGainRetryClicked.
            if (mode == BOMODE.CAPITAL_GAIN_STATEMENT)
            {

                TCFinYear = FinancialDropDownValue;
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                TCMarketdate = CurrentDate;
                TCExchange = "";
                TCBooktype = "";
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCFirmfilter = "UTI-000001";
                TCProduct = "0";
               

                //Service call for CAPITAL_GAIN_STATEMENT Api
                backOfficeService.GetCapitalGainStatement(FinancialDropDownValue, StartDate, EndDate, CurrentDate, "", "", RestClient.Instance.UserParameter.getAccountId(), "UTI-000001", "0", GetCapitalGainResponse);
                return;
            }

            // Uses the same argument set as capital gain but a different service call and
            // callback.
            if (mode == BOMODE.GLOBAL_DELIVERY_EXPIRY_EXPIRED)
            {

                TCFinYear = FinancialDropDownValue;
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                TCMarketdate = CurrentDate;
                TCExchange = "";
                TCBooktype = "";
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCFirmfilter = "UTI-000001";
                TCProduct = "0";
                
                //Service call for GLOBAL_DRIVATIVES_EXPIRY
                backOfficeService.GetGlobalDeliveryExpiryExpired(FinancialDropDownValue, StartDate, EndDate, CurrentDate, "", "", RestClient.Instance.UserParameter.getAccountId(), "UTI-000001", "0", GetGlobalDerivativeExpiryResponse);
                return;
            }

            // The product comes from the header dropdown, which has passed the "Select" check
            // above, and the report type comes from the form's Type entry.
            if (mode == BOMODE.PROFILT_AND_LOSS)
            {

                TCFinYear = FinancialDropDownValue;
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                TCMarketdate = CurrentDate;
                TCExchange = "";
                TCBooktype = "";
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCFirmfilter = "UTI-000001";
                TCProduct = HeaderDropDownValue;
                Reporttype = EntryType;
               
                //Service call for GET_PROFIT_AND_LOSS
                backOfficeService.GetProfitAndLoss(FinancialDropDownValue, StartDate, EndDate, CurrentDate, "", "", RestClient.Instance.UserParameter.getAccountId(), "UTI-000001", HeaderDropDownValue, Reporttype, GetProfitAndLossResponse);
                return;
            }

            // The form's Type goes to TCType here, and the exchange slot of the call is the empty
            // string in its sixth position.
            if (mode == BOMODE.DEMAT_DETAILS)
            {

                TCFinYear = FinancialDropDownValue;
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                TCMarketdate = CurrentDate;
                TCType = EntryType;
                TCExchange = "";
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCProduct = HeaderDropDownValue;
                TCFirmfilter = "UTI-000001";

                //Service call for Get_DEMAT_DETAIL
                backOfficeService.GetDematDetails(FinancialDropDownValue, StartDate, EndDate, CurrentDate, EntryType, "", RestClient.Instance.UserParameter.getAccountId(), HeaderDropDownValue, "UTI-000001", GetDematDetailResponse);
                return;
            }

            // This request takes no market date, so TCMarketdate keeps whatever an earlier request
            // left there.
            if (mode == BOMODE.GLOBAL_TRANSACTION)
            {

                TCFinYear = FinancialDropDownValue;
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                TCExchange = "";
                TCBooktype = "";
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCFirmfilter = "UTI-000001";
                TCProduct = "0";

                //Service call for Global Transaction
                backOfficeService.GetGlobalTransaction(FinancialDropDownValue, StartDate, EndDate, "", "", RestClient.Instance.UserParameter.getAccountId(), "UTI-000001", "0", GetTransactionStatementDetailResponse);
                return;
            }

            // Book type and exchange are sent empty. The firm value is stored in TCFirmfilter for
            // BillDetailRetryClicked.
            if (mode == BOMODE.BILL_ENTIRE_YEAR)
            {

                TCFinYear = FinancialDropDownValue;
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                TCExchange = "";
                TCBooktype = "";
                TCFirmfilter = "UTI-000001";

                //Service call for Bill Entire Year Api
                backOfficeService.GetBillEntireYear(FinancialDropDownValue, RestClient.Instance.UserParameter.getAccountId(), StartDate, EndDate, "", "", "UTI-000001", GetBillDetailResponse);
                return;
            }
  
            // This mode keeps its firm value in P_FirmNumber and sends product as the int 0 rather
            // than a string.
            if (mode == BOMODE.DIGITAL_CONTRACT)
            {

                TCFinYear = FinancialDropDownValue;
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                P_FirmNumber = "UTI-000001";
                Product = 0;
                TCExchange = "";

                //service call for Api
                backOfficeService.GetDigitalContract(FinancialDropDownValue, RestClient.Instance.UserParameter.getAccountId(), StartDate, EndDate, "UTI-000001", 0, "", GetContractNoteResponse);
                return;

            }

            // The last branch, so it has no return. A mode that matches none of the branches sends
            // no request after the indicator is shown.
            if (mode == BOMODE.FORM_TENDB)
            {

                TCFinYear = FinancialDropDownValue;
                TCClientcode = RestClient.Instance.UserParameter.getAccountId();
                TCStartdate = StartDate;
                TCEnddate = EndDate;
                TCFirmfilter = "UTI-000001";

                //Service call for Form 10 DB Api
                backOfficeService.GetForm10Db(FinancialDropDownValue, RestClient.Instance.UserParameter.getAccountId(), StartDate, EndDate, "UTI-000001", GetFormDBResponse);
            }
        }

        //FinStatementResponse
        void GetFinStatementResponse(int code, string message, ObservableCollection<BOFinStatementModel> FinStatementCollection)
        {
            // Passes the response code, the rows and the stored arguments to the detail view, so
            // that view has everything FinStatementRetryClicked needs.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new BackOfficeDetailView(code, FinStatementCollection, TCFinYear, TCClientcode, TCStartdate, TCEnddate, TCFirmfilter, TNIncludemargin, TNEconfirmation), "Fin Statement");

           
        }

        //Capital Gain
        void GetCapitalGainResponse(int code, string message, ObservableCollection<BOCapitalGainModel> CapitalGainCollection)
        {
            // The argument order follows CapitalGainRetryClicked, which takes the same nine
            // values.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new CapitalGainDetailView(code, CapitalGainCollection, TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCExchange, TCBooktype, TCClientcode, TCFirmfilter, TCProduct), "Capital Gain Statement");
         
        }

        //Global Delivery Expiry
        void GetGlobalDerivativeExpiryResponse(int code, string message, ObservableCollection<BOGlobalDeliveryModel> GlobalDerivativeCollection)
        {
            // Stored arguments are passed in the order GlobalDerivativeRetryClicked takes them.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new GlobalDerivativeExpiryDetailView(code, GlobalDerivativeCollection, TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCExchange, TCBooktype, TCClientcode, TCFirmfilter, TCProduct), "Global Delivery Expiry Expired");
           

        }

        //Profit And Loss
        void GetProfitAndLossResponse(int code, string message, ObservableCollection<BOProfitLossModel> ProfitLossCollection)
        {
            // Passes Reporttype as well, since ProfitLossRetryClicked needs it to repeat the
            // request.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new ProfitAndLossDetailView(code, ProfitLossCollection, TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCExchange, TCBooktype, TCClientcode, TCFirmfilter, TCProduct, Reporttype), "Profit & Loss");

            
        }

        //Demat Detail 
        void GetDematDetailResponse(int code, string message, ObservableCollection<BODematDetailModel> DematDetailCollection)
        {
            // TCType is not passed to this view, although DematDetailRetryClicked takes a type
            // argument.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new DematDetailView(code, DematDetailCollection, TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCExchange, TCClientcode, TCProduct, TCFirmfilter), "Demat Details");
          
        }

        //Transation Statement 
        void GetTransactionStatementDetailResponse(int code, string message, ObservableCollection<BOGlobalTransactionModel> TranStatementCollection)
        {
            // No market date is passed, matching the argument list of
            // TransactionStatementRetryClicked.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new TransactionStatementDetailView(code, TranStatementCollection, TCFinYear, TCStartdate, TCEnddate, TCExchange, TCBooktype, TCClientcode, TCFirmfilter, TCProduct), "Global Transaction");

        }

        //Bill Detail Year Api
        void GetBillDetailResponse(int code, string message, ObservableCollection<BOYearBillModel> BillDetailCollection)
        {
            // The client code comes before exchange and book type here, unlike the order used in
            // the service call.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new BillDetailView(code, BillDetailCollection, TCFinYear, TCStartdate, TCEnddate, TCClientcode, TCExchange, TCBooktype, TCFirmfilter), "Bill Entire Year");
          
        }

        void GetContractNoteResponse(int code, string message, ObservableCollection<BODigiContractModel> ContractNoteCollection)
        {
            // Unlike the other callbacks, no response code is passed. The view gets only the rows
            // and the stored arguments.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new ContractNoteDetailView(ContractNoteCollection, TCFinYear, TCClientcode, TCStartdate, TCEnddate, P_FirmNumber, Product, TCExchange), "Digital Contract");
            
        }
        void GetFormDBResponse(int code, string message, ObservableCollection<BOForm10Model> FormDBCollection)
        {
            // As with the contract note view, the response code is not passed.
            HideActivityIndicator();
            MainPage.ProTradeNavigation.OpenWidget(new FormDBDetailView(FormDBCollection, TCFinYear, TCClientcode, TCStartdate, TCEnddate, TCFirmfilter), "Form 10DB");
            
        }

        //Portfolio retry button
        public void FinStatementRetryClicked(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter, int? tnIncludemargin, int? tnEconfirmation)
        {
            // A local service instance is used, so retries work even on an instance made with the
            // parameterless constructor.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            // The fields are refreshed before the call, so GetFinStatementResponse passes the
            // retried arguments to the new view.
            TCFinYear = tcFinYear;
            TCClientcode = tcClientcode;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCFirmfilter = tcFirmfilter;
            TNIncludemargin = tnIncludemargin;
            TNEconfirmation = tnEconfirmation;
            backOfficeService.GetFinStatement(tcFinYear, tcClientcode, tcStartdate, tcEnddate, tcFirmfilter, tnIncludemargin, tnEconfirmation, GetFinStatementResponse);
        }

        //Bill Retry
        public void BillDetailRetryClicked(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcExchange, string tcbookType, string tcFirmfilter)
        {
            // Takes exchange and book type in the same order GetBillEntireYear expects them.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            TCFinYear = tcFinYear;
            TCClientcode = tcClientcode;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCExchange = tcExchange;
            TCBooktype = tcbookType;
            TCFirmfilter = tcFirmfilter;
            backOfficeService.GetBillEntireYear(tcFinYear, tcClientcode, tcStartdate, tcEnddate, tcExchange, tcbookType, tcFirmfilter, GetBillDetailResponse);
        }


        //Capital Gain Retry
        public void CapitalGainRetryClicked(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct)
        {
            // Same pattern: show the indicator, store the arguments, call the service with
            // GetCapitalGainResponse as the callback.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            TCFinYear = tcFinYear;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCMarketdate = tcMarketdate;
            TCExchange = tcExchange;
            TCBooktype = tcBooktype;
            TCClientcode = tcClientcode;
            TCFirmfilter = tcFirmfilter;
            TCProduct = tcProduct;
            backOfficeService.GetCapitalGainStatement(tcFinYear,tcStartdate,tcEnddate,tcMarketdate,tcExchange,tcBooktype,tcClientcode, tcFirmfilter, tcProduct, GetCapitalGainResponse);
        }

        //Transation Statement Retry
        public void TransactionStatementRetryClicked(string tcFinYear, string tcStartdate, string tcEnddate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct)
        {
            // The stored fields feed GetTransactionStatementDetailResponse when the reply arrives.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            TCFinYear = tcFinYear;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCExchange = tcExchange;
            TCBooktype = tcBooktype;
            TCClientcode = tcClientcode;
            TCFirmfilter = tcFirmfilter;
            TCProduct = tcProduct;
            backOfficeService.GetGlobalTransaction(tcFinYear, tcStartdate, tcEnddate, tcExchange, tcBooktype, tcClientcode, tcFirmfilter, tcProduct, GetTransactionStatementDetailResponse);
        }


        //Global Derivative Retry
        public void GlobalDerivativeRetryClicked(string TCFinYear, string TCStartdate, string TCEnddate, string TCMarketdate, string TCExchange, string TCBooktype, string TCClientcode, string TCFirmfilter, string TCProduct)
        {
            // The parameter names match the field names and hide them, so the fields below are
            // reached through this.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            // Without the this. prefix these lines would assign each parameter to itself, and the
            // callback would read stale fields.
            this.TCFinYear = TCFinYear;
            this.TCStartdate = TCStartdate;
            this.TCEnddate = TCEnddate;
            this.TCMarketdate = TCMarketdate;
            this.TCExchange = TCExchange;
            this.TCBooktype = TCBooktype;
            this.TCClientcode = TCClientcode;
            this.TCFirmfilter = TCFirmfilter;
            this.TCProduct = TCProduct;
            // The unprefixed names here are the parameters, which hold the same values just
            // stored.
            backOfficeService.GetGlobalDeliveryExpiryExpired(TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCExchange, TCBooktype, TCClientcode, TCFirmfilter, TCProduct, GetGlobalDerivativeExpiryResponse);
        }

        //Profit & Loss Retry
        public void ProfitLossRetryClicked(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct, string reporttype)
        {
            // Also stores reporttype, which GetProfitAndLossResponse passes on to the new view.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            TCFinYear = tcFinYear;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCMarketdate = tcMarketdate;
            TCExchange = tcExchange;
            TCBooktype = tcBooktype;
            TCClientcode = tcClientcode;
            TCFirmfilter = tcFirmfilter;
            TCProduct = tcProduct;
            Reporttype = reporttype;
            backOfficeService.GetProfitAndLoss(tcFinYear,tcStartdate,tcEnddate,tcMarketdate,tcExchange,tcBooktype,tcClientcode, tcFirmfilter, tcProduct, reporttype, GetProfitAndLossResponse);
        }

        //Demat Detail
        public void DematDetailRetryClicked(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tctype, string tcExchange, string tcClientcode, string tcProduct, string tcFirmfilter)
        {
            // The type argument is stored in TCType and sent fifth, before the exchange.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            TCFinYear = tcFinYear;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCMarketdate = tcMarketdate;
            TCType = tctype;
            TCExchange = tcExchange;
            TCClientcode = tcClientcode;
            TCProduct = tcProduct;
            TCFirmfilter = tcFirmfilter;
            backOfficeService.GetDematDetails(tcFinYear, tcStartdate, tcEnddate, tcMarketdate, tctype, tcExchange, tcClientcode, tcProduct, tcFirmfilter, GetDematDetailResponse);
        }

        //Form 10DB
        public void FormDBRetryClicked(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter)
        {
            // Stores the five Form 10DB arguments, which GetFormDBResponse hands back to the new
            // view.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            TCFinYear = tcFinYear;
            TCClientcode = tcClientcode;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCFirmfilter = tcFirmfilter;
            backOfficeService.GetForm10Db(tcFinYear, tcClientcode, tcStartdate, tcEnddate, tcFirmfilter, GetFormDBResponse);
        }

        public void ContractNoteRetryClicked(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string p_FirmNumber, int? Product, string tcExchange)
        {
            // The firm value goes to P_FirmNumber, and the product is an int? here, though the
            // field is a plain int.
            IBackOfficeService backOfficeService = RestClient.Instance.GetBackOfficeService();
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
            });
            TCFinYear = tcFinYear;
            TCClientcode = tcClientcode;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            P_FirmNumber = p_FirmNumber;
            // Casting a null Product throws InvalidOperationException, so no request is sent in
            // that case.
            this.Product = (int)Product;
            TCExchange = tcExchange;
            backOfficeService.GetDigitalContract(tcFinYear, tcClientcode, tcStartdate, tcEnddate, p_FirmNumber, Product,tcExchange, GetContractNoteResponse);
        }
    }
}
