/*
 * Fills a recycling table with pre-sign-in news from the pre-login service, and the table calls
 * back here for taps, retry and refresh. LoadNews shows the shared activity indicator and passes
 * getResponse as the callback, which hides the indicator and gives the result to the table.
 * Loading starts each time the view appears, except on tablets.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreLoginNewsView : WidgetView, HSTableViewListener<PreLoginNewsModel>, IPopupClose
    {
        private HSTableView<PreLoginNewsModel, PreLoginNewsCellView> HSTableView;
        private IPreLoginService preLoginService;
        /// <summary>
        /// Raised before each reload started by the retry button or pull-to-refresh, so a
        /// subscriber acts ahead of the new request.
        /// </summary>
        public Action PreLoginNewsViewIndexRetryclick;
        public PreLoginNewsView()
        {
            InitializeComponent();

            HSTableView = new HSTableView<PreLoginNewsModel, PreLoginNewsCellView>(ListViewCachingStrategy.RecycleElement)
            { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };


            // Makes this view the listener, so the table's item taps, retry and refresh land in
            // the methods below.
            HSTableView.listener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);


            this.Content = HSTableView;

            preLoginService = PreLoginRest.GetInstance();
        }

        public void LoadNews()
        {
           
            // Shown here and hidden only in getResponse, so it stays up until the service runs the
            // callback.
            CustomActivityIndicatorManager.Show();
            preLoginService.GetPreNews(getResponse);
        }

        public override void onAppearing()
        {
            base.onAppearing();
            if (DeviceInfo.Idiom != DeviceIdiom.Tablet)
            {

            LoadNews();
            }
        }

        /// <summary>
        /// Callback handed to GetPreNews; the returned collection goes whole to LoadData.
        /// </summary>
        void getResponse(ObservableCollection<PreLoginNewsModel> newsData, int code, string msg)
        {
            CustomActivityIndicatorManager.Hide(false);
            HSTableView.LoadData(newsData);
        }
        public void OnItemSelected(int selectedItemIndex, PreLoginNewsModel item)
        {
               Utility.OpenURL(item.Url);
        }

        public void OnRetryButtonClicked()
        {
            PreLoginNewsViewIndexRetryclick?.Invoke();
            LoadNews();
        }

        public void OnTableRefreshSelected()
        {
            // Pull-to-refresh takes the same path as the retry button.
            PreLoginNewsViewIndexRetryclick?.Invoke(); LoadNews();
        }

        public void ScrollToIndex(double x, double y) { }

        public void OnPopupClose()
        {
            
        }
    }
}
