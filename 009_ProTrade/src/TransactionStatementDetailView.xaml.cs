/*
 * Shows a set of transaction records handed in by the caller, and keeps the filter values that
 * produced them so a retry can resend them. The full constructor stores the code and filters,
 * wraps the records in a new view model, binds it to the page and then runs its open-page command.
 * The retry handler passes the stored filters, unchanged, to a back-office form view model.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class TransactionStatementDetailView : WidgetView
    {
        private TransactionStatementDetailViewModel transactionStatementDetailViewModel;

        /// <summary>
        /// Stays 0 when the parameterless constructor is used.
        /// </summary>
        int code = 0;
        /// <summary>
        /// These filter fields are only read by the retry handler.
        /// </summary>
        string TCFinYear;
        string TCStartdate;
        string TCEnddate;
        string TCExchange;
        string TCBooktype;
        string TCClientcode;
        string TCFirmfilter;
        string TCProduct;


        public TransactionStatementDetailView()
        {
        }


        public TransactionStatementDetailView(int Code,ObservableCollection<BOGlobalTransactionModel> data, string tcFinYear, string tcStartdate, string tcEnddate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct)
        {

            InitializeComponent();

            code = Code;

            TCFinYear = tcFinYear;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCExchange = tcExchange;
            TCBooktype = tcBooktype;
            TCClientcode = tcClientcode;
            TCFirmfilter = tcFirmfilter;
            TCProduct = tcProduct;

            transactionStatementDetailViewModel = new TransactionStatementDetailViewModel();

            // The records are set before the view model becomes the binding context, so bindings
            // find them as soon as they attach.
            transactionStatementDetailViewModel.TransactionStatementDetailCollection = data;

            this.BindingContext = transactionStatementDetailViewModel;

            // Runs after binding, passing the code supplied by the caller.
            transactionStatementDetailViewModel.OpenPageCommand.Execute(code);
        }

        private void retryGraphDataClicked(object sender, EventArgs args)
        {
            // A new BackOfficeFormPageViewModel instance is created for each click, not one held
            // by this view.
            new BackOfficeFormPageViewModel().TransactionStatementRetryClicked(TCFinYear, TCStartdate, TCEnddate, TCExchange, TCBooktype, TCClientcode, TCFirmfilter, TCProduct);
        }
    }
}
