/*
 * Shows a trading chart above the XAML-defined content in MainLayout, all inside a pull-to-refresh
 * view and a scroll view. Pulling to refresh calls OnRefreshStart, which asks the stock data
 * service for quotes on the current model; the callback then hides the activity indicator and ends
 * the refresh. The orientation handlers switch the chart between its default 200-unit height and
 * the height stored by FullLandscapeheight, hiding the second child and locking scrolling in the
 * full-height state. Appearing and disappearing events reach the quote view on phones only.
 */
using Refractored.XamForms.PullToRefresh;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockChartInfoView : WidgetView
    {
        /// <summary>
        /// Created in ProcessPullToRefresh during construction; OnQuoteUpdated relies on it to end
        /// the pull animation.
        /// </summary>
        PullToRefreshViewModel PullToRefreshVM;
        private IStockDataService sdr;
        private ScripModel sModel;
        public StockQuoteView QuoteView;
		public double width;
        public double height;

        private const int DEFAULT_CHART_HEIGHT = 200;

        public TradingView tradingView; 
        public TradingViewLandscapeView tradingViewLandscapeView;
        public StockChartView chartView;
        /// <summary>
        /// Starts true, and each orientation handler acts only on a state change, so repeated calls
        /// in the same state do nothing.
        /// </summary>
        private bool IsOrientationProtrait = true;
        private bool IsTradingView=true;

		public StockChartInfoView()
        {
            InitializeComponent();
            sdr = RestClient.Instance.GetStockDataService();
            tradingView = new TradingView();
            tradingView.HeightRequest = DEFAULT_CHART_HEIGHT;
            
            // Inserting at index 0 places the chart before the XAML children, so Children[0] is
            // the chart that the orientation handlers resize.
            MainLayout.Children.Insert(0, tradingView);
            if (!IsTradingView)
            {
                chartView = new StockChartView();
                chartView.HeightRequest = DEFAULT_CHART_HEIGHT;
                MainLayout.Children.Insert(0, chartView);
            }
            QuoteView = infoView;
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                // On tablets, when the layout holds the chart plus one XAML child, that child at
                // index 1 is removed and only the chart remains.
                if(MainLayout != null && MainLayout.Children.Count == 2)
                {
                    MainLayout.Children.RemoveAt(1);
                }
            }
            ProcessPullToRefresh();
        }

        public void SetChartOrientationHandler(ChartOrientationHandler chartOrientationHandler)
        {
        }

        public void OnRefreshStart()
        {
            // No quote request is sent until setScriptModel or SetScriptModelLoadData has supplied
            // a model.
            if (sModel != null)
            {
                CustomActivityIndicatorManager.Show();
                sdr.ShowQuotes(sModel, false, OnQuoteUpdated);
            }

        }

        /// <summary>
        /// Ignores code and message, so the indicator and the refresh stop whatever the result.
        /// </summary>
        private void OnQuoteUpdated(ScripModel model, int code, string message)
        {
            CustomActivityIndicatorManager.Hide(false);
            PullToRefreshVM.StopRefresh();
        }

        public void setInstrumentName(string InstrumentName)
        {
            this.InstrumentName = InstrumentName;
        }


        public void setNoData()
        {

        }

        private string InstrumentName;
        public void setScriptModel(ScripModel sModel)
        {
            this.sModel = sModel;
            infoView.setScriptModel(sModel);
            tradingView.SetScriptModel(sModel);

        }
        public void SetScriptModelLoadData(ScripModel sModel, string InstrumentName)
        {
            this.sModel = sModel;
            this.InstrumentName = InstrumentName;
		   

            // The fields are set at once, but the view updates are queued on the main thread, so
            // callers on other threads can use this method.
            Device.BeginInvokeOnMainThread(() =>
            {
                infoView.setScriptModelLL(sModel);

                tradingView.SetScriptModel(sModel);
            });
        }

        public override void onLandscapeChange()
        {
            // Returns from the full-height state: the chart goes back to 200, the second child is
            // shown, and pull and scroll are enabled again.
            if (!IsOrientationProtrait)
            {
                IsOrientationProtrait = true;
                MainLayout.Children[0].HeightRequest = DEFAULT_CHART_HEIGHT;
                if (MainLayout.Children.Count > 1)
                {
                    MainLayout.Children[1].IsVisible = true;
                }
                PullToRefreshView.IsPullToRefreshEnabled = true;
                ParentScrollView.IsScrollEnabled = true;

            }
        }


		public override void onPotraitChange()
        {
            // Uses the height stored by FullLandscapeheight; before that is called, height is 0.
            if (IsOrientationProtrait)
            {
                IsOrientationProtrait = false;
                MainLayout.Children[0].HeightRequest = height;
                if (MainLayout.Children.Count > 1)
                {
                    MainLayout.Children[1].IsVisible = false;
                }
                PullToRefreshView.IsPullToRefreshEnabled = false;
                ParentScrollView.IsScrollEnabled = false;
            }
        }
		
		
		/// <summary>
		/// Stores the height for a later onPotraitChange and applies it to the chart at once.
		/// </summary>
		public void FullLandscapeheight(double height)
        {
            this.height = height;
            MainLayout.Children[0].HeightRequest = height;
        }

        private void ProcessPullToRefresh()
        {
            PullToRefreshVM = new PullToRefreshViewModel(OnRefreshStart);
            
            PullToRefreshView.BindingContext = PullToRefreshVM;
            
        }

        public override void onAppearing()
        {
            base.onAppearing();
            // On other idioms the quote view's lifecycle is not forwarded.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                QuoteView.onAppearing();
            }
        }

        public override void onDisappearing()
        {
            base.onDisappearing();
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                QuoteView.onDisappearing();
            }
        }
        
        public override void onMinimize()
        {
            base.onMinimize();
        }

        public override void onMaximize()
        {
            base.onMaximize();
        }
    }
}
