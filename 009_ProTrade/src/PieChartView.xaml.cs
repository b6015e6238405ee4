/*
 * Shows a chart inside a custom web view. The constructor keeps the JSON data and sets up the web
 * view. When the page reports it has loaded, that data goes to the script function named by
 * graphType, and the spinner is swapped for the view. Messages from the page come in through
 * InvokeAction and are passed to ChartCallback on the main thread.
 */
using System;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PieChartView : ContentView, CustomWebViewInterface
    {
        private JObject chartData;
        public ChartCallback ChartCallback;
        /// <summary>
        /// Name of the script function that draws chartData. It is used by OnWebViewLoad and
        /// replaced by reloadGraph.
        /// </summary>
        public string graphType = "loadPieChart";

        public PieChartView(JObject json)
        {
            InitializeComponent();

            this.chartData = json;

            webView.InitGraph("CorporateRelation", "ZoomCharts.html", "File");
            webView.listner = this;
        }

        public void updateChart(JObject json)
        {
            webView.CallJS("updatePieChart", json);
        }

        /// <summary>
        /// Only stores the data. Nothing is redrawn until OnWebViewLoad or reloadGraph sends it.
        /// </summary>
        public void assignData(JObject json) 
        {
            chartData = json;
        }

        public void InvokeAction(string data)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // ChartCallback is checked on the main thread, so a message that arrives while
                    // it is null is dropped.
                    if (this.ChartCallback != null)
                    {
                        this.ChartCallback.ReloadChart(data);
                    }
                });
            }
            catch (Exception e)
            {
                Log.print(e.Message);
            }
        }

        public void OnLoadRequestFailed()
        {
        }

        public void OnWebViewLoad()
        {
            webView.CallJS(graphType, chartData);

            activityIndicator.IsVisible = false;
            webView.IsVisible = true;
        }

        public void reloadGraph(string type)
        {
            // The new type is kept in the field, so later reloads also use it.
            graphType = type;
            webView.CallJS(graphType, chartData);
        }
    }
}
