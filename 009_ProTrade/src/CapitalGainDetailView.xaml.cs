/*
 * Shows capital gain detail rows through a view model and lets the user retry loading them. The
 * main constructor stores the filter values, hands the given collection to a new
 * CapitalGainDetailViewModel, makes it the binding context, then runs its OpenPageCommand with the
 * code. The retry handler sends the stored filters to a new BackOfficeFormPageViewModel.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        CapitalGainDetailViewModel capitalGainDetailViewModel;

        int code;
        /// <summary>
        /// The filter values are kept only so the retry handler can pass them back unchanged.
        /// </summary>
        string TCFinYear;
        string TCStartdate;
        string TCEnddate;
        string TCMarketdate;
        string TCExchange;
        string TCBooktype;
        string TCClientcode;
        string TCFirmfilter;
        string TCProduct;

        /// <summary>
        /// Skips InitializeComponent and leaves every filter field null.
        /// </summary>
        public CapitalGainDetailView()
        {
            
        }

        public CapitalGainDetailView(int Code,ObservableCollection<BOCapitalGainModel> data, string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange,string tcBooktype,string tcClientcode,string tcFirmfilter,string tcProduct)
        {
            InitializeComponent();
            code = Code;

            TCFinYear = tcFinYear; TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCMarketdate = tcMarketdate;
            TCExchange = tcExchange;
            TCBooktype = tcBooktype;
            TCClientcode = tcClientcode;
            TCFirmfilter = tcFirmfilter;
            TCProduct = tcProduct;

            capitalGainDetailViewModel = new CapitalGainDetailViewModel();
            capitalGainDetailViewModel.CapitalGainDataCollection = data;
            // The binding context is set before OpenPageCommand runs, so bindings are already
            // attached to this view model when the command executes.
            BindingContext = capitalGainDetailViewModel;

            capitalGainDetailViewModel.OpenPageCommand.Execute(code);
        }

        void retryGraphDataClicked(object sender, EventArgs args)
        {
            // A new instance is made on each click, so it shares no state with this view's view
            // model.
            var Retry= new BackOfficeFormPageViewModel();
            Retry.CapitalGainRetryClicked(TCFinYear, TCStartdate, TCEnddate, TCMarketdate, TCExchange,TCBooktype, TCClientcode, TCFirmfilter,TCProduct);
           
        }
    }
}
