/*
 * Hosts a web chart with a header bar above it, and passes user actions between the XAML controls,
 * the embedded page and a ChartViewInterface owner. The owner calls InitGraph to load the page and
 * callJs to push data. callJs keeps the last data dictionary so that OnWebViewLoad can resend it
 * once the page has loaded. Choosing a type in the dropdown sends redrawChart to the page. Back
 * and retry taps go to chartViewInterface, which must be set before either button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartViewContainer : WidgetView,CustomWebViewInterface
    {
        /// <summary>
        /// Dropdown entries, added in the constructor in display order; each Name is the chart type
        /// string sent to the page.
        /// </summary>
        ObservableCollection<NameModelNew> nameList = new ObservableCollection<NameModelNew>();
        public string nameGraphList;
        private string PageName;
        /// <summary>
        /// True while the dropdown list is shown; the header tap flips it and a selection clears
        /// it, so the arrow icon always matches the list's visibility.
        /// </summary>
        private bool isOpen;
        public ChartViewInterface chartViewInterface { get; set; }

        /// <summary>
        /// Last payload given to callJs. It stays empty until then, so a page load before any data
        /// sends an empty dictionary.
        /// </summary>
        System.Collections.Generic.Dictionary<string, Object> fullDataDict = new Dictionary<string, object>();

        private FontIcon fontIcon = FontIcon.getInstance();

        private FontIcon icon = FontIcon.getInstance();

        public Label noDataLbl
        {
            get
            {
                return noDataLabel;
            }
            set
            {

            }
        }
        public Button retryBtn
        {
            get
            {
                return retry;
            }
            set
            {

            }
        }
        public CustomWebView chart
        {
            get
            {
                return chartView;
            }
            set
            {

            }
        }
        public int flag { get; set;}

        public ChartViewContainer()
        {
            InitializeComponent();
            // Registering as listener lets the web view call OnWebViewLoad and InvokeAction on
            // this object.
            chartView.listner = this;
            icon.setIcon(backButton, FontIcon.BACK_BOLD);

            dropDownButtonView.Text = "LINE";
            NameModelNew model = new NameModelNew();
            model.Name = "LINE";
            nameList.Add(model);
            model = new NameModelNew();
            model.Name = "OHLC";
            nameList.Add(model);
            model = new NameModelNew();
            model.Name = "CANDLESTICK";
            nameList.Add(model);
            
            fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
            tapGesture();
            DropDownListView.ItemsSource = nameList;
            // Fires only when the selection changes, so picking the already selected type again
            // does nothing until onPotraitChange clears SelectedItem.
            DropDownListView.ItemSelected += (s, e) =>
            {
                // Clearing SelectedItem also raises ItemSelected, with a null item; this check
                // skips that case.
                if (DropDownListView.SelectedItem != null)
                {
                    fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
                    NameModelNew item = DropDownListView.SelectedItem as NameModelNew;
                    item.BackColor = UIConstants.Dropdown_List_Selected_Background_Color;
                    dropDownButtonView.Text = item.Name;
                    nameGraphList = item.Name;
                    graphTypeSelected(item.Name);
                    DropDownListView.IsVisible = false;
                    isOpen = false;

                }
            };
        }
        private void tapGesture()
        {
            CustomTapGestureRecognizer tap = new CustomTapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                
                if (isOpen)
                {
                   
                    fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
                    isOpen = false;
                    DropDownListView.IsVisible = false;
                }
                else
                {
                    
                    fontIcon.setIcon(DropdownArrowLabel, FontIcon.UP);
                    // A left margin of 400 puts the list under the type button; the top of 40
                    // matches the header's first row height.
                    DropDownListView.Margin = new Thickness(400, 40, 0, 0);
                    DropDownListView.IsVisible = true;
                    isOpen = true;
                }
            };
            dropDownButtonViewTap.GestureRecognizers.Add(tap.TapGestureRecognizer);
        }
       

        public void graphTypeSelected(string type)
        {
            redrawChart(type);
        }
        /// <summary>
        /// Wraps the type as {"wholeObject":{"type":type}}, so "OHLC" becomes
        /// {"wholeObject":{"type":"OHLC"}}, and calls the page function redrawChart with it.
        /// </summary>
        public void redrawChart(string type)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            JObject jObject = new JObject();
            jObject.Add("type", type);
            dict.Add("wholeObject", jObject);
            chartView.CallJS("redrawChart", dict);

        }
        private void backButtonPressed(Object sender, EventArgs e)
        {
            chartViewInterface.BackBtnClicked();
        }
        public void InvokeAction(String data)
        {
        }
        public void OnWebViewLoad()
        {
            Log.Println("OnWebViewLoad called");
            // The load callback may arrive off the UI thread, so the script call is posted to the
            // main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                chartView.CallJS("setChartData", fullDataDict);
            });
            

        }
        private void retryGraphDataClicked(Object sender, EventArgs e)
        {
            chartViewInterface.RetryGraphDataClicked();
        }
        
        public void onLandscapeChange()
        {
            Log.print("Before Potrait : ");
            // A zero rectangle collapses the header, and graphLayout, whose Y is tied to the
            // header's height, moves up to the top.
            RelativeLayout.SetBoundsConstraint(dropDownButtonViewLayout, BoundsConstraint.FromExpression(() => new Rectangle(0, 0, 0, 0), new View[0]));
            dropDownButtonViewLayout.IsVisible = false;
            graphLayout.HeightRequest = 200;
            graphLayout.Margin = new Thickness(0, 0, 0, 0);
        }
        public void onPotraitChange(double GraphHeight)
        {   
            dropDownButtonViewLayout.IsVisible = true;
            Log.print("After dropDownButtonViewLayoutGraphHeight  : " + GraphHeight );
            // Width is read from graphLayout's bounds at this moment; 41 is the header's 40 and 1
            // row heights.
            RelativeLayout.SetBoundsConstraint(dropDownButtonViewLayout, BoundsConstraint.FromExpression(() => new Rectangle(0, 0, graphLayout.Bounds.Width, 41), new View[0]));
            Device.BeginInvokeOnMainThread(() =>
            {
                graphLayout.Margin = new Thickness(0, 0, 0, 0);
                graphLayout.HeightRequest = GraphHeight;
                // Only the label is reset, and clearing SelectedItem lets the same type be picked
                // again.
                dropDownButtonView.Text = "LINE";
                DropDownListView.SelectedItem = null;
                Log.print("graphLayout : " + graphLayout.Height.ToString() + ", graphLayout.HeightRequest " +graphLayout.HeightRequest.ToString());
            });
            
            
        }
        public void callJs(string method, Object data)
        {
            Log.Println("callJs called");
            // data must be a Dictionary<string, object>, or the cast throws before the script
            // runs; the kept copy is replayed by OnWebViewLoad.
            fullDataDict = (Dictionary<string, Object>)data;
            chartView.CallJS(method, data);
        }

        public void InitGraph(string pageName, String uri, String type)
        {
            chartView.InitGraph(pageName, uri, type);
            PageName = pageName;
        }
        public void setHeader(string symbolName)
        {
            customHeaderLbl.Text = symbolName;
        }

        public void OnLoadRequestFailed()
        {

        }
        
    }
}
