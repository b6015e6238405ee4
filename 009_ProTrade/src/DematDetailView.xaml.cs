/*
 * Shows demat detail rows supplied by the caller and lets the user retry loading them. The full
 * constructor stores the filter values, binds a new view model that holds the rows, and runs its
 * open-page command with the code. The retry handler passes the stored filters to a new
 * back-office view model.
 */
using System;
using System.Collections.ObjectModel;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DematDetailView : WidgetView
    {
        private DematDetailViewModel dematDetailViewModel;
        private int code;
        private string TCFinYear;
        private string TCStartdate;
        private string TCEnddate;
        private string TCMarketdate;
        private string TCType;
        private string TCExchange;
        private string TCClientcode;
        private string TCProduct;
        private string TCFirmfilter;


        /// <summary>
        /// Skips InitializeComponent, so this view gets no XAML content and no binding context.
        /// </summary>
        public DematDetailView()
        {
        }

        public DematDetailView(int Code, ObservableCollection<BODematDetailModel> data, string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcClientcode, string tcProduct, string tcFirmfilter)
        {
            InitializeComponent();
            code = Code;
            TCFinYear = tcFinYear;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCMarketdate = tcMarketdate;
            TCExchange = tcExchange;
            TCClientcode = tcClientcode;
            TCProduct = tcProduct;
            TCFirmfilter = tcFirmfilter;
            dematDetailViewModel = new DematDetailViewModel();
            dematDetailViewModel.DematDetailViewModelCollection = data;
            BindingContext = dematDetailViewModel;
            // Runs after BindingContext is set, so the command finds the rows already in the bound
            // collection.
            dematDetailViewModel.OpenPageCommand.Execute(code);
        }
        /// <summary>
        /// Handles retry by passing the fields stored by the full constructor; a view built with
        /// the parameterless constructor still has all of them null.
        /// </summary>
        private void retryGraphDataClicked(object sender, EventArgs args)
        {
            var dematApi = new BackOfficeFormPageViewModel();
            dematApi.DematDetailRetryClicked(TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCType, TCExchange, TCClientcode, TCProduct, TCFirmfilter);
        }
    }
}
