/*
 * Shows a list of BOForm10Model rows in a styled, refreshable table placed inside FormDBLayout,
 * and acts as that table's listener. The six-argument constructor first stores the request
 * parameters. It then builds the table and sets a new FormDBDetailViewModel holding the passed
 * collection as the binding context. Finally it loads the same collection into the table. Retry
 * and refresh both pass the stored parameters to FormDBRetryClicked on a new
 * BackOfficeFormPageViewModel.
 */
using System.Collections.ObjectModel;
using System.Timers;
using Xamarin.Forms;


namespace ProTrade
{
    public partial class FormDBDetailView : WidgetView, HSTableViewListener<BOForm10Model>
    {
        // Api Details
        string TCFinYear;
        /// <summary>
        /// Together with TCFinYear, these keep the constructor's arguments so that retry and
        /// refresh can resend the same request.
        /// </summary>
        string TCClientcode;
        string TCStartdate;
        string TCEnddate;
        string TCFirmfilter;
        /// <summary>
        /// PrepareFormDBList sets this to an empty collection; the table is loaded from the
        /// constructor's data instead.
        /// </summary>
        public ObservableCollection<BOForm10Model> FormDBItems;

        private FormDBDetailViewModel formDBDetailViewModel;

        private HSTableView<BOForm10Model, FormDBCellView> HSTableView;

        /// <summary>
        /// Skips InitializeComponent and the table setup, so the parameter fields stay null.
        /// </summary>
        public FormDBDetailView()
        {
        }

        public FormDBDetailView(ObservableCollection<BOForm10Model> data,string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter)
        {
            // Must run first, because it creates FormDBLayout, which the table is added to below.
            InitializeComponent();

            PrepareFormDBList();


            TCFinYear = tcFinYear;
            TCClientcode = tcClientcode;
            TCStartdate = tcStartdate;
            TCEnddate = tcEnddate;
            TCFirmfilter = tcFirmfilter;


            HSTableView = new HSTableView<BOForm10Model, FormDBCellView>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.HorizontalOptions = LayoutOptions.FillAndExpand;

            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSelectionHighLight(false);
            // Lets each FormDBCellView take the height its content needs.
            HSTableView.SetHasUnevenRows(true);

            HSTableView.EnableRefresh();

            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            HSTableView.SetBackGroundColor(Color.Transparent);

            FormDBLayout.Children.Add(HSTableView);


            formDBDetailViewModel = new FormDBDetailViewModel();
           

           
            // The view model and the table share this one collection instance.
            formDBDetailViewModel.FormDBDetailViewModelCollection =data;

            //set the binding context
            this.BindingContext = formDBDetailViewModel;

            // load data to the list
            HSTableView.LoadData(data);

        }






        private void PrepareFormDBList()
        {
            FormDBItems = new ObservableCollection<BOForm10Model>();


        }



        public void OnItemSelected(int selectedItemIndex, BOForm10Model item)
        {
            // Posts an empty action to the main thread, so selecting a row has no visible effect.
            Device.BeginInvokeOnMainThread(() =>
            {



            });

        }

        public void OnRetryButtonClicked()
        {
            // back office retry clicked
            BackOfficeFormPageViewModel backOfficeFormPageViewModel = new BackOfficeFormPageViewModel();
            // Creates a new view model on every click and passes it the parameters saved at
            // construction.
            backOfficeFormPageViewModel.FormDBRetryClicked(TCFinYear, TCClientcode, TCStartdate, TCEnddate, TCFirmfilter );

        }



        public void OnTableRefreshSelected()
        {
            BackOfficeFormPageViewModel backOfficeFormPageViewModel = new BackOfficeFormPageViewModel();
            backOfficeFormPageViewModel.FormDBRetryClicked(TCFinYear, TCClientcode, TCStartdate, TCEnddate, TCFirmfilter);

        }



        /// <summary>
        /// Ignores both offsets.
        /// </summary>
        public void ScrollToIndex(double x, double y)
        {


        }

    }
}
