/*
 * Shows profit-and-loss detail rows that the caller has already fetched. It also keeps the report
 * filters that produced those rows so that a retry can send the same request again. The
 * constructor binds a new view model to the supplied collection and then runs its open-page
 * command with the given code.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlFilePath("Views/BackOffice/ProfitAndLossDetailView.xaml")]
    public partial class ProfitAndLossDetailView : WidgetView
    {
        ProfitAndLossDetailViewModel profitAndLossDetailViewModel;
        /// <summary>
        /// Passed as the parameter of OpenPageCommand once the view is bound.
        /// </summary>
        private int code;
        /// <summary>
        /// These filter values are stored only so the retry handler can pass them on unchanged.
        /// </summary>
        private string TCFinYear;
        private string TCStartdate;
        private string TCEnddate;
        private string TCMarketdate;
        private string TCExchange;
        private string TCBooktype;
        private string TCClientcode;
        private string TCFirmfilter;
        private string TCProduct;
        private string Reporttype;
        /// <summary>
        /// Leaves the page uninitialised, with no binding context and every filter null.
        /// </summary>
        public ProfitAndLossDetailView()
        {
        }
        public ProfitAndLossDetailView(int Code, ObservableCollection<BOProfitLossModel> data, string tcFinYear, string tcStartdate,
             string tcEnddate, string tcMarketdate, string tcExchange, string tcbookType, string tcClientcode, string tcFirmfilter, string tcProduct, string reporttype)
        {
            InitializeComponent();
            code = Code;
            TCFinYear = tcFinYear;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCMarketdate = tcMarketdate;
            TCExchange = tcExchange;
            TCBooktype = tcbookType;
            TCClientcode = tcClientcode;
            TCFirmfilter = tcFirmfilter;
            TCProduct = tcProduct;
            Reporttype = reporttype;

            profitAndLossDetailViewModel = new ProfitAndLossDetailViewModel();
            // The rows are assigned before BindingContext is set, so the bindings first read an
            // already filled collection.
            profitAndLossDetailViewModel.ProfitAndLossDetailCollection = data;
            BindingContext = profitAndLossDetailViewModel;
            
            profitAndLossDetailViewModel.OpenPageCommand.Execute(code);
        }
        void retryGraphDataClicked(System.Object sender, System.EventArgs args)
        {
            // Each click creates a new BackOfficeFormPageViewModel and passes it the saved filters
            // in the order the constructor received them.
            new BackOfficeFormPageViewModel().ProfitLossRetryClicked(this.TCFinYear, this.TCStartdate, this.TCEnddate,this.TCMarketdate,
             this.TCExchange, this.TCBooktype, this.TCClientcode, TCFirmfilter, TCProduct, Reporttype );
        }
    }
}
