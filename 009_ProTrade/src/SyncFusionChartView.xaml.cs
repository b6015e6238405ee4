/*
 * Hosts a chart widget that fetches price series for a selected instrument and passes them to
 * advanceChartView for drawing. The embedded chart calls back through SFChartViewInterface to
 * request day, week or historical data. Each request records the selected range and calls the
 * stock data service. A response callback then turns the JSON into ChartData points, replaces the
 * shared collection and redraws. loadData must run first, because every fetch is skipped while no
 * model is stored; after that, live prices append single-price points to the same collection, and
 * the lifecycle and orientation hooks redraw or reorient the chart.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace ProTrade
{
	using System.Collections.ObjectModel;
	using System;
	using System.Globalization;

	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	using Rg.Plugins.Popup.Services;

	using Newtonsoft.Json.Linq;
    
	public partial class SyncFusionChartView : WidgetView, SFChartViewInterface
    {
		/// <summary>
		/// Shared series filled by both response callbacks and extended by live prices; each
		/// response replaces it with a new instance rather than clearing it.
		/// </summary>
		private ObservableCollection<ChartData> ChartDataObservableCollection = new ObservableCollection<ChartData>();

		private string Exchange;
		private string Interval;
		private ScripModel scripModel;
		private IStockDataService StockData;
		private FontIcon icon = FontIcon.getInstance();
		/// <summary>
		/// Set by each fetch method before its request, then read by the response callback to
		/// choose the date label format and passed to the chart with the data.
		/// </summary>
		private CHARTDAYS selectedChartDays;

        private DateTime currentTime;
        /// <summary>
        /// Live points are accepted only when the local time of day lies strictly between these
        /// bounds, so ticks at exactly 09:00 or 16:00 are dropped.
        /// </summary>
        private TimeSpan start = new TimeSpan(09, 0, 0);
        private TimeSpan end = new TimeSpan(16, 0, 0);

		private string prvTime;
        private double? prvLtp;

        private bool loadChart = true;

		public SyncFusionChartView()
        {
			InitializeComponent();
			// The chart starts in intraday mode and reports user actions back to this view through
			// the interface assignment below.
			advanceChartView.SetGraphMode(GRAPH_MODE.INTRADAY);
            advanceChartView.SFChartViewInterface = this;
            advanceChartView.SetCheckIconWhite((bool)Application.Current.Resources["TechIndicatorTickColorWhite"]);
            StockData = RestClient.Instance.GetStockDataService();
		}

		public void SetChartOrientationHandler(ChartOrientationHandler chartOrientationHandler)
		{
			advanceChartView.ChartOrientationHandler = chartOrientationHandler;
		}

		public void setSymbolName(string symbolName)
        {
			advanceChartView.setHeader(symbolName);
		}

        public void setSymbolName(string symbolName, string fullName, string exName)
        {
            advanceChartView.setHeader(symbolName, fullName, exName);
        }

		/// <summary>
		/// Stores the instrument, its exchange and a fixed interval of "60" used by the day
		/// request, then calls DrawChartFT. A null model shows the no-data state instead. Data is
		/// fetched only when one of the Get methods runs.
		/// </summary>
		public void loadData(ScripModel scripModel, string pageName)
        {
			advanceChartView.noDataLbl.IsVisible = false;
			advanceChartView.noDataLbl.IsEnabled = false;
			if (scripModel != null)
			{
				Exchange = scripModel.ExchangeName;
				this.scripModel = scripModel;
                Interval = "60";
				advanceChartView.DrawChartFT();
			}
			else 	{
				setNoData();
			}
		}

		/// <summary>
		/// Handles the intraday response. A status of -1 or a null array shows the no-data state;
		/// otherwise each element's date, open, low, high, close and cumulative volume become a
		/// ChartData point.
		/// </summary>
		private void ChartDataResponseOmne(JArray data, int statusCode, string errorMessage)
        {
			if (statusCode == -1)
			{
				advanceChartView.EnableNoData();
				return;
			}
			if (data == null)
			{
				advanceChartView.EnableNoData();
				return;
			}
			ChartDataObservableCollection = new ObservableCollection<ChartData>();
			JArray ar = JArray.Parse(data.ToString());
            // Walks the array from last to first, so points are stored in the reverse of the
            // server order.
            for (int i = ar.Count - 1; i >= 0; i--)
			{
				string DateString = ar[i]["date"].ToString();
                // Only a time is parsed, so the date part becomes the current day: "14:05:00"
                // becomes today at 14:05, and the 12-hour pattern below labels it "02:05".
                DateTime dt = DateTime.ParseExact(DateString, "HH:mm:ss", CultureInfo.InvariantCulture);
				ChartData chartData = new ChartData();
				chartData.Date = dt;
				chartData.Open = Convert.ToDouble(ar[i]["open"].ToString());
				chartData.Low = Convert.ToDouble(ar[i]["low"].ToString());
				chartData.High = Convert.ToDouble(ar[i]["high"].ToString());
				chartData.Close = Convert.ToDouble(ar[i]["close"].ToString());
				chartData.Volume = Convert.ToInt64(ar[i]["CumulativeVolume"].ToString());
                chartData.FormattedDate = String.Format("Date: {0}", dt.ToString("hh:mm"));
                // The "#.##" pattern rounds to two places and drops trailing zeros, so 123.456
                // reads "123.46" and 120.5 reads "120.5".
                chartData.FormattedClose = String.Format("Last Price: {0}", chartData.Close.ToString("#.##"));
                ChartDataObservableCollection.Add(chartData);
			}
			lock (ChartDataObservableCollection)
			{
				advanceChartView.SetChartData(ChartDataObservableCollection, selectedChartDays);
				advanceChartView.DrawChart();
			}
        }

		public void setNoData()
        {
			advanceChartView.EnableNoData();
		}

		void getWeekChartData()
        {
			selectedChartDays = CHARTDAYS.WEEK;
			if (scripModel != null)
			{
				StockData.GetFullChartData(scripModel, "7", ChartDataResponse);
			}
		}

		void getDayChartData()
        {
			selectedChartDays = CHARTDAYS.DAY;
			// Like the week and historical loaders, this does nothing until loadData has received
			// a model.
			if (scripModel != null)
			{
				StockData.ChartData(Exchange, scripModel.Token, Interval, Utility.GraphType.OHLC, ChartDataResponseOmne);
			}
		}

		void getHistoricalChartData(string days)
        {
            selectedChartDays = CHARTDAYS.MONTH;
			if (scripModel != null)
			{
				StockData.GetFullChartData(scripModel, days, ChartDataResponse);
			}
		}

        /// <summary>
        /// Handles week and historical responses, where the series arrives as six parallel arrays
        /// read at the same index; the length of the high-price array sets how many points are
        /// read.
        /// </summary>
        void ChartDataResponse(JObject data, int statusCode, string errorMessage)
        {
            if (statusCode == -1)
            {
                advanceChartView.EnableNoData();
                return;
            }
            if (data == null)
            {
                advanceChartView.EnableNoData();
                return;
            }

            ChartDataObservableCollection = new ObservableCollection<ChartData>();
            if (data != null)
            {
                JObject jsonObj = JObject.Parse(data.ToString());
                JArray highArray = jsonObj.GetValue("highpricearray") as JArray;
                JArray lowArray = jsonObj.GetValue("lowpricearray") as JArray;
                JArray openArray = jsonObj.GetValue("openpricearray") as JArray;
                JArray closeArray = jsonObj.GetValue("closepricearray") as JArray;
                JArray volArray = jsonObj.GetValue("volumearray") as JArray;
                JArray dateArray = jsonObj.GetValue("timestamparray") as JArray;

                for (int i = 0; i < highArray.Count; i++)
                {
                    string StrDate = dateArray[i].ToString();
                    // Timestamps here carry a full date and are parsed with the invariant culture,
                    // unlike the time-only intraday strings.
                    DateTime dtt = DateTime.Parse(StrDate, CultureInfo.InvariantCulture);
                    ChartData chartData = new ChartData();

						chartData.Date = dtt;
						
                        chartData.Open = (double)openArray[i];
                        chartData.Low = (double)lowArray[i];
                        chartData.High = (double)highArray[i];
                        chartData.Close = (double)closeArray[i];
                        chartData.Volume = (long)volArray[i];

					string formattedStr;
					// The label format follows the range chosen when the request was made. A week
					// shows day, month and 12-hour time, such as "07 Mar 02:30"; any range other
					// than day or week shows only the date.
					if(selectedChartDays == CHARTDAYS.DAY){
						formattedStr = String.Format("Date: {0}", dtt.ToString("hh:mm"));
					}else if(selectedChartDays == CHARTDAYS.WEEK){
						formattedStr = String.Format("Date: {0}", dtt.ToString("dd MMM hh:mm"));
					}else{
						formattedStr = String.Format("Date: {0}", dtt.ToString("dd MMM yyyy"));
					}

                    chartData.FormattedDate = formattedStr;
                    chartData.FormattedClose = String.Format("Last Price: {0}", chartData.Close.ToString("#.##"));

                    ChartDataObservableCollection.Add(chartData);
                }
                lock (ChartDataObservableCollection)
                {
                    advanceChartView.SetChartData(ChartDataObservableCollection, selectedChartDays);
                    advanceChartView.DrawChart();
                }
                    
            }
            
        }

		/// <summary>
		/// Appends a live point for the latest traded price. Nothing happens until a response has
		/// filled the series, or when the price is null.
		/// </summary>
		public void VariableChangeHandler(double? ltp)
        {
			//logic for live charts
            if (ChartDataObservableCollection.Count == 0 || ltp == null)
            {
                return;
            }
            
			TimeSpan currentTime = DateTime.Now.TimeOfDay;
			if (!(currentTime > start && currentTime < end))
            {
				return;
			}
			this.currentTime = DateTime.Now;
            // Formatting and then reparsing with HH:mm:ss drops fractional seconds, so a tick at
            // 10:15:30.742 is stored as today at 10:15:30.
            string strDate = this.currentTime.ToString("HH:mm:ss");
            try
            {
				DateTime dt = DateTime.ParseExact(strDate, "HH:mm:ss", CultureInfo.InvariantCulture);
				
				ChartData chartData = new ChartData();
                chartData.Date = dt;
                // A null ltp is skipped above, so the open, high, low and close values take the price.
                // Volume takes the rounded price, not a traded quantity.
                chartData.Close = Convert.ToDouble(ltp);
				chartData.High = Convert.ToDouble(ltp);
				chartData.Low = Convert.ToDouble(ltp);
				chartData.Open = Convert.ToDouble(ltp);
				chartData.Volume = Convert.ToInt64(ltp);

                // The point is only added to the collection; no redraw is requested here.
                ChartDataObservableCollection.Add(chartData);
            }
            catch (Exception ex)
            {
                Log.print(ex.Message);
                Log.print(ex.ToString());
            }

            prvTime = strDate;
            prvLtp = ltp;
        }

        public override void onLandscapeChange()
        {
            // Records whether the chart still needs loading, which is true only when no points
            // have arrived yet.
            loadChart = ChartDataObservableCollection.Count == 0;
            advanceChartView.ClearChartsForPotrait();
			
			if (Device.RuntimePlatform == Device.iOS)
            {
				advanceChartView.DrawChartFT();
			}
            // An open technical indicator popup is closed on rotation. The flag is reset first,
            // and PopAsync is called only when the popup stack holds a page.
            if (SFChartViewContainer.TechnicalIndicatorPopupPageFlag)
            {
                SFChartViewContainer.TechnicalIndicatorPopupPageFlag = false;
                if (PopupNavigation.PopupStack.Count > 0)
                {
                    PopupNavigation.PopAsync();
                }
            }
            advanceChartView.SetGraphOrientation(GRAPH_ORIENTATION.PORTRAIT);
		}


		public override void onPotraitChange()
		{
			if (Device.RuntimePlatform == Device.iOS)
            {
				advanceChartView.DrawChartFT();
			}
			advanceChartView.SetGraphOrientation(GRAPH_ORIENTATION.LANDSCAPE);
		}

		public void GraphBackBtnClicked()
        {
			// Leaving the full-screen graph rotates the device back to portrait through the
			// platform orientation service.
			DependencyService.Get<IOrientationHandler>().ForcePortrait();
		}

		public void GetWeekChartData()
		{
			getWeekChartData();
		}

        public void GetDayChartData()
		{
			getDayChartData();
		}

		public void GetHistoricalChartData(string days)
        {
			getHistoricalChartData(days);
		}

		public void SetLoadChart(bool flag)
        {
			loadChart = flag;
		}

        /// <summary>
        /// On iOS the chart is redrawn each time the widget appears, matching the iOS redraws in
        /// the orientation handlers.
        /// </summary>
        public override void onAppearing()
        {
            base.onAppearing();
            if (Device.OS == TargetPlatform.iOS)
            {
                advanceChartView.DrawChartFT();
            }
        }

        public override void onDisappearing()
        {
			base.onDisappearing();
        }

        /// <summary>
        /// Maximize and minimize run the base widget behaviour first, then forward the change to
        /// the chart.
        /// </summary>
        public override void onMaximize()
        {
            base.onMaximize();
            advanceChartView.onMaximize();
		}

        public override void onMinimize()
        {
            base.onMinimize();
            advanceChartView.onMinimize();
        }

        public void SetOrientation(GRAPH_ORIENTATION orientation)
        {
            advanceChartView.SetGraphOrientation(orientation);
        }
	}
}
