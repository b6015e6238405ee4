/*
 * Shows a market-value breakdown grouped by family as a pie chart above a list, with a total
 * below, built one second after construction behind an activity indicator. LoadView fetches a
 * grouped tree and keeps its top-level subvalues in dataArray. That same array feeds both the list
 * and the chart, so it must be set before either loader runs. The chart reports drill-downs and
 * level changes through ReloadChart, which refills the shared tableList from the matching subtree
 * and sums a new total. GetArray walks the tree recursively and leaves its result in
 * dataArrayObject.
 */
namespace ProTrade
{
    using System;
    using System.Collections.ObjectModel;
    using Newtonsoft.Json.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortfolioDashboardView : WidgetView, HSTableViewListener<PortfolioAnalysisModel>, ChartCallback
    {
        /// <summary>
        /// Delay in milliseconds before the view is built.
        /// </summary>
        private long time = 1000;

        private HSTableView<PortfolioAnalysisModel, PortfolioCustomCell> HSTableView;
        /// <summary>
        /// One collection reused for every refresh: it is cleared, refilled and handed to the table
        /// again.
        /// </summary>
        private ObservableCollection<PortfolioAnalysisModel> tableList = new ObservableCollection<PortfolioAnalysisModel>();
        private CurrencyConverter currencyConverter = new CurrencyConverter(2);
        private PortfolioTotalBean totalValueBean = new PortfolioTotalBean();
        private JObject jdata;
        /// <summary>
        /// Top-level subvalues of the grouped result; this stays the root of every later search and
        /// is the list shown at level 1.
        /// </summary>
        private JArray dataArray;
        /// <summary>
        /// Result slot for GetArray, which returns nothing; ReloadChart resets it to null before
        /// each search so an earlier match is not reused.
        /// </summary>
        private JArray dataArrayObject;
        private PieChartView pieChartView;

        public PortfolioDashboardView()
        {
            this.InitializeComponent();
            this.LoadUIWithDelay();
            CustomActivityIndicatorManager.Show();
        }

        private void LoadUIWithDelay()
        {
            Device.StartTimer(TimeSpan.FromMilliseconds(time), () =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide(false);
                    this.LoadView();
                });
                // Returning false stops the timer, so the view is loaded only once.
                return false;
            });
        }

        private void LoadView()
        {
            JArray jArray = new JArray();
            jArray.Add("ClientCode");
            jArray.Add("PortfolioCode");
            jArray.Add("AssetName");
            // The result is read for a numeric value and a subvalues array whose items carry name,
            // value and, for searches, id and nested subvalues.
            this.jdata = PortfolioSource.Instance.GetGroupBy("MarketValue", jArray, "Family");
            dataArray = this.jdata["subvalues"] as JArray;
            this.loadTableData();
            this.loadPieChartData();
            // The first total comes from the result's own value field; later totals in ReloadChart
            // are summed from the shown rows instead.
            totalValueBean.VALUE = (double)Utility.ParseDouble(((JValue)this.jdata["value"]).ToString()).Value;
            BindingContext = totalValueBean;
            // VALUE resolves against totalValueBean, set as BindingContext just above, and is
            // formatted through currencyConverter.
            this.totalValue.SetBinding(Label.TextProperty, new Binding("VALUE", converter: currencyConverter));
        }

        private void loadTableData()
        {
            // A new table is built and appended to tableView on each call, so this runs only once,
            // from LoadView.
            this.HSTableView = new HSTableView<PortfolioAnalysisModel, PortfolioCustomCell>(ListViewCachingStrategy.RecycleElement);
            this.HSTableView.listener = this;
            this.HSTableView.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
            this.HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            this.HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            this.HSTableView.SetRetryButtonText("Try Again");
            this.HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            int cellHeight = (int)Application.Current.Resources["App_TwoLabelCellSize"];
            this.HSTableView.SetRowHeight(cellHeight);
            this.HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            this.tableView.Children.Add(this.HSTableView);
            this.tableList.Clear();
            for (int i = 0; i < this.dataArray.Count; i++)
            {
                PortfolioAnalysisModel item = new PortfolioAnalysisModel();
                item.TITLE = dataArray[i]["name"].ToString();
                item.VALUE = (double)Utility.ParseDouble(dataArray[i]["value"].ToString()).Value;
                this.tableList.Add(item);
            }
            this.HSTableView.LoadData(tableList);
        }

        private void loadPieChartData()
        {
            JObject theme = new JObject();
            theme.Add("line", Utility.ColorToHexCode("Primary"));
            theme.Add("background", Utility.ColorToHexCode("Accent"));
            theme.Add("grid", Utility.ColorToHexCode("Seprator"));
            theme.Add("text", Utility.ColorToHexCode("Primary_text"));
            theme.Add("font", "12px Arial");

            JObject dataJson = new JObject();
            // The chart receives the same dataArray instance as the table, wrapped as
            // data.subvalues beside a theme of resource colours.
            dataJson.Add("subvalues", dataArray);

            JObject data = new JObject();
            data.Add("theme", theme);
            data.Add("data", dataJson);

            this.pieChartView = new PieChartView(data);
            this.pieChartView.BackgroundColor = (Color)Application.Current.Resources["Accent"];
            // Row 0 is the 200-high top row of mainLayout, above the list in row 1 and the total
            // in row 2.
            this.mainLayout.Children.Add(pieChartView, 0, 0);
            this.pieChartView.ChartCallback = this;
        }

        public void OnRetryButtonClicked()
        {
        }

        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }

        public void OnItemSelected(int selectedItemIndex, PortfolioAnalysisModel item)
        {
        }

        public void ReloadChart(string data)
        {
            JObject jObject = JObject.Parse(data);
            JArray jArray = null;
            // A drill-down message carries its own subvalues to show, so no tree search is needed.
            if (jObject["type"].ToString().Equals("DrilDown"))
            {
                Log.print(jObject.ToString());
                jArray = jObject["subvalues"] as JArray;
            }
            else if (jObject["type"].ToString().Equals("LevelChanged"))
            {
                int level = int.Parse(jObject["level"].ToString());
                this.dataArrayObject = null;
                // Level 1 shows dataArray again; deeper levels look up the array that holds the
                // item with the given id.
                if (level > 1)
                {
                    this.GetArray(dataArray, jObject["id"].ToString());
                    if (dataArrayObject != null)
                    {
                        jArray = dataArrayObject;
                    }
                }
                else
                {
                    jArray = dataArray;
                }
            }
            // An unknown type, or an id that is not found, leaves jArray null and keeps the list
            // and total unchanged.
            if (jArray != null)
            {
                this.tableList.Clear();
                PortfolioAnalysisModel item;
                double total = 0;
                for (int i = 0; i < jArray.Count; i++)
                {
                    item = new PortfolioAnalysisModel();
                    item.TITLE = jArray[i]["name"].ToString();
                    item.VALUE = (double)Utility.ParseDouble(jArray[i]["value"].ToString()).Value;
                    // Example: rows valued 100 and 250.5 give a total of 350.5, which replaces the
                    // total for the previous level.
                    total += item.VALUE;
                    this.tableList.Add(item);
                }
                totalValueBean.VALUE = total;
                this.HSTableView.LoadData(tableList);
            }
        }

        /// <summary>
        /// Depth-first search that, on a match, stores the whole array holding the matching item,
        /// that is its siblings and not its children. For [{id:A, subvalues:[{id:A1},{id:A2}]},
        /// {id:B}] and id A1 it stores [A1, A2]; for id B it stores the top-level array.
        /// </summary>
        private void GetArray(JArray data, string id)
        {
            foreach (JObject item in data)
            {
                if (item["id"].ToString().Equals(id))
                {
                    dataArrayObject = data;
                    return;
                }
                else if (item["subvalues"] != null)
                {
                    // Children are searched before the remaining siblings, and a match found there
                    // is written straight to dataArrayObject.
                    this.GetArray(item["subvalues"] as JArray, id);
                }
            }
        }
    }
}
