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
        /// The statement filters are kept so the retry can repeat the same request. Nullable ints
        /// let the margin and confirmation options stay unset.
        /// </summary>
        string TCFinYear; //#BST-80620
        string TCClientcode; //#BST-80620

        string TCStartdate; //#BST-80620
        string TCEnddate; //#BST-80620
        string TCFirmfilter; //#BST-80620
        int? TNIncludemargin; //#BST-80620
        int? TNEconfirmation; //#BST-80620
        
        /// <summary>
        /// Skips InitializeComponent, so the XAML view and grid are never built on this path.
        /// </summary>
        public BackOfficeDetailView()
        {

        }
        //#BST-80620
        public BackOfficeDetailView(int Code, ObservableCollection<BOFinStatementModel> data, 
                                    string tcFinYear, string tcClientcode,
                                    string tcStartdate, string tcEnddate, string tcFirmfilter, int? tnIncludemargin, int? tnEconfirmation)
        {
            InitializeComponent();


            code =Code;
            TCFinYear = tcFinYear;//#BST-80620
            TCClientcode = tcClientcode;//#BST-80620

            TCStartdate = tcStartdate;//#BST-80620
            TCEnddate = tcEnddate;//#BST-80620
            TCFirmfilter = tcFirmfilter;//#BST-80620
            TNIncludemargin = tnIncludemargin;//#BST-80620
            TNEconfirmation = tnEconfirmation;//#BST-80620

            
            backOfficeDetailViewModel = new BackOfficeDetailViewModel();
            backOfficeDetailViewModel.LedgerReportCollection = data; 
            BindingContext = backOfficeDetailViewModel;
            // Runs after the collection and BindingContext are set, so the command sees the
            // statement rows and bindings can pick up what it changes.
            backOfficeDetailViewModel.OpenPageCommand.Execute(code);
        }

        //#BST-80620
        private void retryGraphDataClicked(object sender, EventArgs args)
        {

             // The retry uses a fresh BackOfficeFormPageViewModel built here, not the
             // backOfficeFormPageViewModel field, so it carries none of that field's state. It
             // only needs the stored filters passed in.
             new BackOfficeFormPageViewModel().FinStatementRetryClicked(TCFinYear, TCClientcode,
                                                                  TCStartdate, TCEnddate, TCFirmfilter, TNIncludemargin, TNEconfirmation);



        }
    }
}
