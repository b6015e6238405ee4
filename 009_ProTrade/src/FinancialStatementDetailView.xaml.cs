/*
 * Shows a financial statement as a widget. The detailed constructor stores its query arguments and
 * puts the supplied rows into a new view model. It then makes that view model the binding context
 * and runs its open-page command with the code. The retry handler later resends the stored query
 * values to a form-page view model.
 */
using System;
using System.Collections.ObjectModel;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class BackOfficeDetailView : WidgetView
    {
        BackOfficeDetailViewModel backOfficeDetailViewModel;
        private int code;
        BackOfficeFormPageViewModel backOfficeFormPageViewModel;
        /// <summary>
        /// These fields hold the constructor's query arguments so the retry handler can resend them
        /// unchanged.
        /// </summary>
        string TCFinYear;
        string TCClientcode;

        string TCStartdate;
        string TCEnddate;
        string TCFirmfilter;
        int? TNIncludemargin;
        int? TNEconfirmation;
        
        public BackOfficeDetailView()
        {

        }
        public BackOfficeDetailView(int Code, ObservableCollection<BOFinStatementModel> data, 
                                    string tcFinYear, string tcClientcode,
                                    string tcStartdate, string tcEnddate, string tcFirmfilter, int? tnIncludemargin, int? tnEconfirmation)
        {
            InitializeComponent();


            code =Code;
            TCFinYear = tcFinYear;
            TCClientcode = tcClientcode;

            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCFirmfilter = tcFirmfilter;
            TNIncludemargin = tnIncludemargin;
            TNEconfirmation = tnEconfirmation;

            
            // The view model gets its rows before it becomes the binding context. OpenPageCommand
            // runs only after both steps and receives the stored code.
            backOfficeDetailViewModel = new BackOfficeDetailViewModel();
            backOfficeDetailViewModel.LedgerReportCollection = data; 
            BindingContext = backOfficeDetailViewModel;
            backOfficeDetailViewModel.OpenPageCommand.Execute(code);
        }

        private void retryGraphDataClicked(object sender, EventArgs args)
        {

             // Each click builds a new form-page view model and passes it the seven values saved
             // by the constructor.
             new BackOfficeFormPageViewModel().FinStatementRetryClicked(TCFinYear, TCClientcode,
                                                                  TCStartdate, TCEnddate, TCFirmfilter, TNIncludemargin, TNEconfirmation);



        }
    }
}
