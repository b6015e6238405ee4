/*
 * Shows a list of contract notes in an HSTableView that is built in code and added to
 * ContractNoteLayout, and gives the same collection to a view model that becomes the binding
 * context. The view is the table's listener. Selecting a row opens that row's PDF link on the main
 * thread. Retry and refresh both resend the original query from the stored filter values through a
 * new BackOfficeFormPageViewModel. Those values are set only by the parameterized constructor; the
 * parameterless one leaves every field unset.
 */
using Syncfusion.SfDataGrid.XForms;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractNoteDetailView : WidgetView, HSTableViewListener<BODigiContractModel>
    {
        /// <summary>
        /// These filter values are kept so that retry and refresh can send the same request again.
        /// </summary>
        private string TCFinYear, TCClientcode, TCStartdate, TCEnddate, P_FirmNumber, TCExchange;
        private int? Product; 
        /// <summary>
        /// This collection is created empty by PrepareContractNoteList, while the table loads the
        /// constructor's data argument instead.
        /// </summary>
        public ObservableCollection<BODigiContractModel> ContractNoteItems;
        ContractNoteDetailViewModel contractNoteDetailViewModel;
        HSTableView<BODigiContractModel, ContractNoteCellView> HSTableView;

        public ContractNoteDetailView()
        {
           
        }
        public ContractNoteDetailView(ObservableCollection<BODigiContractModel> data, string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string p_FirmNumber, int? product, string tcExchange)
        {
            // InitializeComponent must run first, because ContractNoteLayout is used further down.
            this.InitializeComponent();

            TCFinYear = tcFinYear;
            TCClientcode = tcClientcode;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            P_FirmNumber = p_FirmNumber;
            Product = product;
            TCExchange = tcExchange;
            PrepareContractNoteList();

            HSTableView = new HSTableView<BODigiContractModel, ContractNoteCellView>(ListViewCachingStrategy.RecycleElement);
            // Making this view the listener sends row selection, retry and refresh callbacks to
            // the methods below.
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.HorizontalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.EnableRefresh();

            HSTableView.SetBackGroundColor(Color.Transparent);
            // The no-data and info labels share one style key. A key missing from the application
            // resources makes the lookup throw.
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            ContractNoteLayout.Children.Add(HSTableView);
            contractNoteDetailViewModel = new ContractNoteDetailViewModel();
            contractNoteDetailViewModel.ContractNoteDetailViewModelCollection = data;

            // The binding context is set before LoadData, and both use the same collection
            // instance.
            this.BindingContext = contractNoteDetailViewModel;

            HSTableView.LoadData(data);
        }

        private void PrepareContractNoteList()
        {
            ContractNoteItems = new ObservableCollection<BODigiContractModel>();
        }


        public void OnItemSelected(int selectedItemIndex, BODigiContractModel item)
        {
            // Opening the URL is posted to the main thread, so the callback works whichever thread
            // raises it.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The item's pdfLink is appended as is to the download path.
                var url = ServerUrl.BACKOFFICEDOWNLOADURL + item.pdfLink;
                Utility.OpenURL(url);
            });
        }

        public void OnRetryButtonClicked()
        {
            var backOfficeFormPageViewModel = new BackOfficeFormPageViewModel();
            // Each retry makes a new view model and passes the seven stored values in constructor
            // order; refresh makes the same call.
            backOfficeFormPageViewModel.ContractNoteRetryClicked(TCFinYear, TCClientcode, TCStartdate, TCEnddate, P_FirmNumber, Product, TCExchange);
        }
        public void OnTableRefreshSelected()
        {
            var backOfficeFormPageViewModel = new BackOfficeFormPageViewModel();
            backOfficeFormPageViewModel.ContractNoteRetryClicked(TCFinYear, TCClientcode, TCStartdate, TCEnddate, P_FirmNumber, Product, TCExchange);
        }
        public void ScrollToIndex(double x, double y)
        {
        }

    }
}
