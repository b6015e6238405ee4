/*
 * Loads OHLC price data for one scrip through the stock data service and passes it to a web-based
 * chart control through a JavaScript call. loadData stores the exchange and scrip, sets up the
 * chart page and requests data with ChartDataResponse as the callback. graphIntervalSelected sends
 * the same request again using the stored Exchange and scripModel, so a loadData call with a
 * non-null model must come first. ChartDataResponse switches the chart, retry button and no-data
 * label on or off, then builds a payload of price rows and theme colours. On Android, the back
 * button forces portrait and starts a 3-second timer that turns rotation back on; onDisappearing
 * stops that timer.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockChartView : WidgetView,ChartViewInterface
    {
        public int flag { get; set; }
        string Exchange;
        string Interval;
        ScripModel scripModel;
        string PageName;
        /// <summary>
        /// Height given to the chart when it returns to portrait; it stays 0.0 until SetGraphHeight
        /// is called.
        /// </summary>
        double GraphHeight = 0.0;
        ScheduleTimer ScheduleTimer;
        public StockChartView()
        {
            InitializeComponent();
            // Registers this view as the chart control's ChartViewInterface so the control can
            // call back into it.
            chartView.chartViewInterface = this;
            
        }
        public void loadData(ScripModel scripModel,string pageName)
        {
            IStockDataService StockService = RestClient.Instance.GetStockDataService();
            if (scripModel != null)
            {
                Exchange = scripModel.ExchangeName;
                this.scripModel = scripModel;
                // Every load resets the interval to "60", so an interval picked earlier is lost
                // when a retry or a portrait change calls loadData again.
                Interval = "60";
                chartView.InitGraph(pageName, "chart.html", "File");
                StockService.ChartData(Exchange, scripModel.Token, Interval, Utility.GraphType.OHLC, ChartDataResponse);
            }
            else
            {
                // With no scrip there is nothing to request, so only the retry button stays
                // visible.
                chartView.retryBtn.IsVisible = true;
                chartView.IsVisible = false;
                chartView.noDataLbl.IsVisible = false;
            }
        }
         void ChartDataResponse(JArray data, int statusCode, string errorMessage)
        {
            // A status of -1 shows the no-data label in place of the chart and hides the retry
            // button.
            if(statusCode == -1)
            {
                chartView.noDataLbl.IsVisible = true;
                chartView.retryBtn.IsVisible = false;
                chartView.chart.IsVisible = false;
                return;
            }

            // Null data with any other status is handled like a failed load: the retry button is
            // shown and the chart view is hidden.
            if (data == null)
            {
                chartView.retryBtn.IsVisible = true;
                chartView.IsVisible = false;
                chartView.noDataLbl.IsVisible = false;
                return;
            }
           
            chartView.IsVisible = true;
            chartView.chart.IsVisible = true;
            chartView.noDataLbl.IsVisible = false;
            chartView.retryBtn.IsVisible = false;
            var wholeObject = new Dictionary<string,object> ();
            var jsonObject = new JObject();
            if (data != null)
            {

                JArray jsonArray = JArray.Parse(data.ToString()) as JArray;
                JArray array = new JArray() as JArray;
                // Walks the rows from last to first, so the chart gets them in reverse order;
                // received rows a, b, c are sent as c, b, a.
                for (int i = jsonArray.Count - 1; i >= 0; --i)
                {
                    try
                    {
                        // Each output row holds date, close, high, low and open, in that order.
                        JArray itemArray = new JArray();
                        itemArray.Add (jsonArray[i] ["date"].ToString());
                        itemArray.Add (Convert.ToDouble(jsonArray[i]["close"].ToString()));
                        itemArray.Add(Convert.ToDouble(jsonArray[i]["high"].ToString()));
                        itemArray.Add(Convert.ToDouble(jsonArray[i]["low"].ToString()));
                        itemArray.Add(Convert.ToDouble(jsonArray[i]["open"].ToString()));
                        array.Add(itemArray);

                    }
                    catch (Exception e)
                    {
                        // A row with a missing field or a non-numeric value throws here; the row
                        // is logged and skipped, and the other rows still go to the chart.
                        Log.print (e.Message);
                        Log.print(e.ToString ());
                        continue;
                    }
                }
                // Payload shape is {time_series: [...], theme: {...}}.
                jsonObject.Add("time_series", array); //{time_series:array}
                var theme = new JObject();
                // Theme colours are looked up by resource name and sent as hex codes.
                theme.Add("line", Utility.ColorToHexCode("Primary"));
                theme.Add("background", Utility.ColorToHexCode("Accent"));
                theme.Add("grid", Utility.ColorToHexCode("Seprator"));
                theme.Add("text", Utility.ColorToHexCode("Primary_text"));
                jsonObject.Add("theme", theme);

                // The payload is placed under the "wholeObject" key of the dictionary passed to
                // callJs.
                wholeObject.Add("wholeObject", jsonObject);

            }
            else
            {
                var array = new JArray();
                jsonObject.Add("cp", array);
                wholeObject.Add("wholeObject", jsonObject);

            }
            try
            {
                
                chartView.callJs("setChartData", wholeObject);

            }
            catch(Exception e)
            {
               // A failure in the JavaScript call is only logged; the view keeps the visibility it
               // set above.
               Log.print(e.Message);
               Log.print(e.ToString());
            }
           

        }

        public void SetChartOrientationHandler(ChartOrientationHandler chartOrientationHandler)
        {
            
        }

        public void setSymbolName(string symbolName)
        {
            chartView.setHeader(symbolName);
        }

        private string getCode(string symbol)
        {
            if(symbol.Equals("2882"))
            {
                return "reliance";
            }
            else if (symbol.Equals("2882"))
            {
                return "tata";
            }
            else if (symbol.Equals("2882"))
            {
                return "nifty";
            }

            return symbol;
        }
        public override void onLandscapeChange()
        {
            chartView.onLandscapeChange();
        }
        public override void onPotraitChange()
        {
            // Applies the stored height, then reloads from scratch, which also resets the interval
            // to "60".
            chartView.onPotraitChange(GraphHeight);
            loadData(scripModel, Keys.Stock);
        }

        public void SetGraphHeight(double height)
        {
            GraphHeight = height;
        }
        void graphLayoutChanged()
        {
            
        }

        public void graphIntervalSelected(string interval)
        {
            // Only the first space-separated token is used as the interval; "15 min" becomes "15".
            var inverArray = interval.Split(' ');

            IStockDataService StockService = RestClient.Instance.GetStockDataService();


            Interval = inverArray[0];
            StockService.ChartData(Exchange, scripModel.Token, Interval, Utility.GraphType.OHLC, ChartDataResponse);

        }

        public void redrawChart(String type)
        {
            // Sends {type: ...} under the "wholeObject" key to the chart's redrawChart function.
            var wholeObject = new Dictionary<string,object>();
            var key = new JObject();
            key.Add("type",type);
            wholeObject.Add("wholeObject", key);
            chartView.callJs ("redrawChart", wholeObject);
        }

        public void RetryGraphDataClicked()
        {
            loadData(scripModel, Keys.Stock);
        }

        public void BackBtnClicked()
        {
            // Forces portrait at once; on Android, rotation is turned back on by timerStarted
            // after 3 seconds.
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
            if (Device.OS == TargetPlatform.Android)
            {
                // The timer is kept in a field so stopTimer can stop it later.
                this.ScheduleTimer = new ScheduleTimer(TimeSpan.FromSeconds(3), timerStarted);
                this.ScheduleTimer.Start();
            }
        }

        void timerStarted()
        {
            DependencyService.Get<IOrientationHandler>().shouldRotate(true);
        }

        public void stopTimer()
        {
            if (this.ScheduleTimer != null) { 
                this.ScheduleTimer.Stop();
            }
        }
        public override void onDisappearing()
        {
             // Stops a pending rotation timer when the view leaves the screen.
             stopTimer();
        }
     }
}
