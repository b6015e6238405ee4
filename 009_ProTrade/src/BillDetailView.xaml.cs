/*
 * Shows bill detail rows handed in by the caller: the constructor stores the filter strings, wraps
 * the rows in a new BillDetailViewModel bound as the page context, then runs its OpenPageCommand
 * with the code. The retry handler passes the stored filters to another view model.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillDetailView : WidgetView
    {
        BillDetailViewModel billDetailViewModel;
        int code;
        string TCFinYear;
        string TCClientcode;
        string TCStartdate;
        string TCEnddate;
        string TCExchange;
        string TCbookType;
        string TCFirmfilter;
        /// <summary>
        /// This constructor skips InitializeComponent and leaves every field unset, so a retry from
        /// here would pass nulls.
        /// </summary>
        public BillDetailView()
        {
        }
        public BillDetailView(int Code, System.Collections.ObjectModel.ObservableCollection<BOYearBillModel> data, string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcExchange, string tcbookType, string tcFirmfilter)
        {
            InitializeComponent();
            code = Code;
            TCFinYear = tcFinYear;
            TCClientcode = tcClientcode;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCExchange = tcExchange;
            TCbookType = tcbookType;
            TCFirmfilter = tcFirmfilter;
            billDetailViewModel = new BillDetailViewModel();
            billDetailViewModel.BillDetailViewModelCollections = data;
            BindingContext = billDetailViewModel;
            // Runs last, after the collection and binding context are already in place.
            billDetailViewModel.OpenPageCommand.Execute(code);
        }

        void retryGraphDataClicked(object sender, EventArgs args)
        {
            // A fresh BackOfficeFormPageViewModel is built on each click; only the stored filter
            // strings carry the original query.
            new BackOfficeFormPageViewModel().BillDetailRetryClicked(TCFinYear, TCClientcode, TCStartdate, TCEnddate, TCExchange, TCbookType, TCFirmfilter);
        }
    }
}
