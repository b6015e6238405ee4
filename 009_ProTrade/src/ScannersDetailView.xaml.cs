using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// The scrips one scanner finds: a default scanner by its name, a custom one by its conditions.
    /// </summary>
    public partial class ScannersDetailView : WidgetView
    {
        private readonly ScannersDetailViewModel scannersDetailViewModel = new ScannersDetailViewModel();
        private readonly HSTableView<ScannersDetailModel, ScannersDetailCell> hsTableView;
        private readonly ProTradeBundle request = new ProTradeBundle();

        public ScannersDetailView(string scanner, string conditions = null)
        {
            InitializeComponent();
            request.PutData("scanner", scanner);
            request.PutData("condition", conditions);

            hsTableView = new HSTableView<ScannersDetailModel, ScannersDetailCell>(ListViewCachingStrategy.RecycleElement);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetHasUnevenRows(true);
            hsTableView.SetSelectionHighLight(false);
            hsTableView.SetBackGroundColor(Color.Transparent);
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            hsTableView.SetNoDataLabelText("No Data Available");
            hsTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            tableContainer.Children.Add(hsTableView);
        }

        public override void onAppearing()
        {
            base.onAppearing();
            scannersDetailViewModel.ScannerDataHandler += ScannerDataLoaded;
            CustomActivityIndicatorManager.Show();
            scannersDetailViewModel.GetScannerDataCommand.Execute(request);
        }

        public override void onDisappearing()
        {
            base.onDisappearing();
            scannersDetailViewModel.ScannerDataHandler -= ScannerDataLoaded;
        }

        void ScannerDataLoaded(ObservableCollection<ScannersDetailModel> data, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                if (!"SUCCESS".Equals(message))
                {
                    hsTableView.SetNoDataLabelText(message);
                }
                hsTableView.LoadData(data);
            });
        }
    }
}
