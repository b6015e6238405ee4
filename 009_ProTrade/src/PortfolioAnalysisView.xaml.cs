/*
 * Shows a portfolio's market value grouped by a choice the user picks from a dropdown, as a total
 * label, a table of sub-values and a chart that switches between pie and bar. The constructor
 * shows an activity indicator and starts a one-shot timer; when the timer fires, the indicator is
 * hidden and the view is built on the main thread. LoadView fills the dropdown map, sets up the
 * table and then calls setData, which queries PortfolioSource with the chosen grouping code.
 * setData fills the rows and rebuilds the chart from the same result. The isPieChart flag keeps
 * the chosen chart mode when a new chart replaces the old one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class PortfolioAnalysisView : WidgetView,DropDownButtonClicked,ItemListener,HSTableViewListener<PortfolioAnalysisModel>
    {
        private DropDownView dropdownView;
        /// <summary>
        /// Maps each label shown in the dropdown to the grouping code that setData passes to
        /// GetGroupBy.
        /// </summary>
        private Dictionary<string, string> dropdownKeyDic;
        private ObservableCollection<PortfolioAnalysisModel> listData;
        private HSTableView<PortfolioAnalysisModel,PortfolioCustomCell> HSTableView;
        /// <summary>
        /// Holds the latest "subvalues" array; setData writes it and loadPieChartData passes it to
        /// the chart as its data.
        /// </summary>
        private JArray dataArray;
        private PieChartView pieChartView;

        /// <summary>
        /// Delay in milliseconds before the view is built.
        /// </summary>
        private long time = 1000;
        /// <summary>
        /// Lets a chart rebuilt after a new grouping open in bar mode if Bar was selected.
        /// </summary>
        private bool isPieChart = true;

        public PortfolioAnalysisView() 
        {
            InitializeComponent();

            LoadUIWithDelay();
            CustomActivityIndicatorManager.Show();
        }

        private void LoadUIWithDelay()
        {
            Device.StartTimer(TimeSpan.FromMilliseconds(time), () =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomActivityIndicatorManager.Hide(false);
                    LoadView();
                });
                // Returning false stops the timer, so LoadView runs only once.
                return false;
            });
        }

        private void LoadView()
        {
            listData = new ObservableCollection<PortfolioAnalysisModel>();
            dropdownKeyDic = new Dictionary<string, string>();

            // Must come before setData below, which indexes the "Sector" key; the dictionary is
            // created just above, so Add cannot throw on a duplicate key.
            loadData();
        
            if (dropdownView == null)
            {
                dropdownView = new DropDownView(parentLayout, true);
            }
            dropdownView.listner = this;
            dropdownView.hideDropDown();
            dropdownView.BackgroundColor = (Color)Application.Current.Resources["EntryBG"];

            dropdownBttnView.iconButton.BackgroundColor = (Color)Application.Current.Resources["EntryBG"];
            dropdownBttnView.DropDownButtonClicked = this;
            dropdownBttnView.dropButton.Text = "Sector";
            dropdownBttnView.dropButton.BackgroundColor = (Color)Application.Current.Resources["EntryBG"];
            dropdownBttnView.dropButton.BorderColor = (Color)Application.Current.Resources["EntryBG"];

            // The table is created before the first setData call because setData ends with
            // HSTableView.LoadData.
            HSTableView = new HSTableView<PortfolioAnalysisModel,PortfolioCustomCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.Default);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
            HSTableView.SetBackGroundColor(Color.Transparent);
            int rowHeightLabel = (int)Application.Current.Resources["App_TwoLabelCellSize"];
            HSTableView.SetRowHeight(rowHeightLabel);

            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            tableView.Children.Add(HSTableView);
            // The first grouping matches the "Sector" text put on the button above, so the query
            // uses "PortfolioCode".
            setData(dropdownKeyDic["Sector"]);

            segementControls.setSegmentDefaultWidth(60);
            segementControls.SetSelectedSegment(0);
            // pieChartView is already set here, because setData above built it through
            // loadPieChartData.
            segementControls.SelectedSegmentChanged += delegate (object senderObj, int segmentIndex)
            {
                // Switch between pie and bar chart
                if(segmentIndex == 0)
                {
                    isPieChart = true;
                    pieChartView.reloadGraph("loadPieChart");
                }else
                {
                    isPieChart = false;
                    pieChartView.reloadGraph("loadFacetChart");
                }
            };

            segementControls.AddSegment("Pie");
            segementControls.AddSegment("Bar");
        }

        private void loadData()
        {
            dropdownKeyDic.Add("Strategy", "ClientCode");
            dropdownKeyDic.Add("Sector", "PortfolioCode");
        }

        private void loadPieChartData()
        {
            // Theme color
            JObject theme = new JObject();
            // Each named color resource is converted to a hex code for the chart's JSON theme.
            theme.Add("line",Utility.ColorToHexCode("Primary"));
            theme.Add("background",Utility.ColorToHexCode("Accent"));
            theme.Add("grid",Utility.ColorToHexCode("Seprator"));
            theme.Add("text",Utility.ColorToHexCode("Primary_text"));
            theme.Add("font","12px Arial");

            JObject data = new JObject();
            // The chart draws from the same subvalues array that fills the table rows.
            data.Add("subvalues", dataArray);

            // Json to draw chart
            JObject json = new JObject();
            json.Add("theme", theme);
            json.Add("data", data);

            // Removing the previous chart keeps a single chart in row 2 of the grid each time the
            // grouping changes.
            if (pieChartView != null)
            {
                gridLayout.Children.Remove(pieChartView);
            }
            pieChartView = new PieChartView(json);
            pieChartView.Margin = new Thickness(10, 5);
            gridLayout.Children.Add(pieChartView, 0, 2);
            // A new PieChartView starts as a pie, so bar mode is restored here when Bar is the
            // selected segment.
            if (!isPieChart)
            {
                pieChartView.reloadGraph("loadFacetChart");
            }
        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            // Dropdown entries are the dictionary keys, in the order the dictionary enumerates
            // them.
            string[] list = new string[dropdownKeyDic.Count];
            int i = 0;
            foreach (KeyValuePair<string, string> kvp in dropdownKeyDic)
            {
                list[i] = kvp.Key;
                i++;
            }
            dropdownView.showDropDown(dropdownBttnView, list);
            return;
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            dropdownBttnView.dropButton.Text = dropDownDataModel.topLblString;
            // The selected text came from the dictionary keys in onButtonClicked, so this lookup
            // finds its grouping code.
            setData(dropdownKeyDic[dropDownDataModel.topLblString]);
            dropdownView.hideDropDown();
            return;
        }

        private void setData(string topLblString)
        {
            // Clearing first keeps rows from the previous grouping out of the table.
            listData.Clear();
            // For parameter
            JArray JParameter = new JArray();
            JParameter.Add(topLblString);

            // New converter
            CurrencyConverter converter = new CurrencyConverter(2); 

            PortfolioTotalBean total = new PortfolioTotalBean();
            // The result is read as an object with a total "value" and a "subvalues" array whose
            // entries each hold a "name" and a "value".
            JObject analysisObj = PortfolioSource.Instance.GetGroupBy("MarketValue", JParameter, "Analysis");
            total.VALUE = (double)Utility.ParseDouble(analysisObj["value"].ToString());
            // Set to label
            BindingContext = total;
            TotalValueLabel.SetBinding(Label.TextProperty, new Binding(nameof(PortfolioTotalBean.VALUE), converter: converter));
            // Sub values to row in HSTableview
            dataArray = analysisObj["subvalues"] as JArray;
            // Each sub-value becomes one row; for example, an entry with name "X" and value
            // "150.5" gives TITLE "X" and VALUE 150.5.
            foreach (JObject obj in dataArray)
            {
                string topTitle = obj["name"].ToString();
                string bottomValue = obj["value"].ToString();
                PortfolioAnalysisModel model = new PortfolioAnalysisModel();
                model.TITLE = topTitle;
                model.VALUE = (double)Utility.ParseDouble(bottomValue);
                listData.Add(model);
            }

            // Reload graph
            loadPieChartData();
            HSTableView.LoadData(listData);

        }
        public void OnItemSelected(int selectedItemIndex, PortfolioAnalysisModel item)
        {
            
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
    }
}
