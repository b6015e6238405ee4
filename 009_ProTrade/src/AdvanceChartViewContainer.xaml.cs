/*
 * Drives a chart screen. setHeader must run before loadData, because the request sends SymbolName
 * as instrument_id. loadData points the web view at graph.html and posts a request with the
 * duration, the style and a fixed set of indicator settings. responseForIndi turns the reply into
 * rows and adds theme colours. It then passes them to the page through setChartData, either at
 * once or from OnWebViewLoad once the page has loaded. A new range refetches data, while
 * graph-type and indicator choices only call redrawChart on data the page already holds. The
 * fields d, gType, indctrs and isOpen are shared by all these paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Xamarin.Forms;

using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ProTrade{
    public partial class AdvanceChartViewContainer: WidgetView, CustomWebViewInterface, GraphOptionSelected
    {
        /// <summary>
        /// Receives the back tap; it must be assigned before backButtonPressed runs, since that
        /// handler calls it with no null check.
        /// </summary>
        public AdvanceChartViewInterface advanceChartViewInterface { get; set; }


        public int flag{ get; set; }

        /// <summary>
        /// Labels for the graph-type list; graphTypeSelected maps these exact strings to the style
        /// sent to the page.
        /// </summary>
        private ObservableCollection<NameModelNew> nameList=new ObservableCollection<NameModelNew>();
        /// <summary>
        /// Labels for the range list; daysGraph switches on these exact strings.
        /// </summary>
        private ObservableCollection<NameModelNew> nameListDays = new ObservableCollection<NameModelNew>();

        public DropDownCustomView vFormContainerGIndi;
        public DropDownNoMultiselectCustomView vFormContainerGType;

        public static readonly string  ChartServerURL = ServerUrl.ChartServerURL;
        /// <summary>
        /// Every data request is posted to this report path under the chart server base.
        /// </summary>
        public static readonly string GetChartData = ChartServerURL+"report/getindicatorsforprotrade/";
        /// <summary>
        /// Holds the last payload built by responseForIndi, so OnWebViewLoad can send it if the
        /// reply arrived before the page finished loading.
        /// </summary>
        Dictionary<string, Object> fullDataDict = new Dictionary<string, Object>();
        public string nameGraphList;
        public int days = 30;
        /// <summary>
        /// Duration code sent to the server; "D" and "W" also put the screen into line-only mode
        /// with no indicators.
        /// </summary>
        public string d = "D";
        /// <summary>
        /// Style sent as "style" on the next fetch and as "type" on every redraw.
        /// </summary>
        public string gType = "Line";
        /// <summary>
        /// "First" or "Third" says which list DropDownListView is showing; the ItemSelected
        /// handlers read it at selection time.
        /// </summary>
        string selectedListName = "";
        /// <summary>
        /// Indicator names sent to the page on redraw; fetchData clears it for the "D" and "W"
        /// ranges.
        /// </summary>
        public List<String> indctrs = new List<string>();

        FontIcon fontIcon = FontIcon.getInstance();

        /// <summary>
        /// Exchange, Symbol and PageName are kept so that retry and the portrait change can call
        /// loadData again with the same values.
        /// </summary>
        String Exchange, Symbol, Interval, PageName, SymbolName;
        /// <summary>
        /// One open flag is shared by both the graph-type list and the range list, because both use
        /// the same DropDownListView.
        /// </summary>
        bool isOpen;
        /// <summary>
        /// The row currently highlighted, shared across both lists, so its colour can be reset when
        /// another row is picked.
        /// </summary>
        NameModelNew selectedModel;
        /// <summary>
        /// The ItemSelected handler currently attached to DropDownListView by setList.
        /// </summary>
        EventHandler<SelectedItemChangedEventArgs> listItemSelected;
        /// <summary>
        /// Stays true until the page first reports that it has loaded; while true, responseForIndi
        /// only stores its payload instead of sending it.
        /// </summary>
        bool loadJS = true;
        FontIcon icon = FontIcon.getInstance();
        public AdvanceChartViewContainer()
        {
            // The dropdown helpers are built on the root layout, so InitializeComponent has to run
            // first.
            InitializeComponent();
            vFormContainerGType = new DropDownNoMultiselectCustomView(dropdownview);
            vFormContainerGIndi = new DropDownCustomView(dropdownview);
            // Makes this object the web view's listener, which is how OnWebViewLoad is reached.
            chartView.listner = this;
            icon.setIcon(backButton, FontIcon.BACK_BOLD);
            dropDownButtonView.Text = "LINE";
            dropDownButtonViewDays.Text = "DAYS";

            NameModelNew dataToAdd = new NameModelNew();
            dataToAdd.Name = "LINE";
            nameList.Add(dataToAdd);
            dataToAdd = new NameModelNew();
            dataToAdd.Name = "OHLC";
            nameList.Add(dataToAdd);
            dataToAdd = new NameModelNew();
            dataToAdd.Name = "CANDLESTICK";
            nameList.Add(dataToAdd);
            fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);

            NameModelNew dataToAddDays = new NameModelNew();
            dataToAddDays.Name = "1D";
            nameListDays.Add(dataToAddDays);
            dataToAddDays = new NameModelNew();
            dataToAddDays.Name = "1W";
            nameListDays.Add(dataToAddDays);
            dataToAddDays = new NameModelNew();
            dataToAddDays.Name = "1M";
            nameListDays.Add(dataToAddDays);
            dataToAddDays = new NameModelNew();
            dataToAddDays.Name = "6M";
            nameListDays.Add(dataToAddDays);
            dataToAddDays = new NameModelNew();
            dataToAddDays.Name = "1Y";
            nameListDays.Add(dataToAddDays);
            fontIcon.setIcon(DropdownArrowLabelDays, FontIcon.DOWN);
            // Attaches the tap handlers last, after both lists they open have been filled.
            tapGesture();
        }

        /// <summary>
        /// Sets the toolbar for the current range, then requests data. For "D" or "W", it hides the
        /// graph-type and indicator controls, forces gType to "Line" and clears indctrs. Otherwise
        /// it shows those controls again, and the label reads "LINE" when gType is still "Line".
        /// </summary>
        void fetchData() {
            if (d.Equals("D") || d.Equals("W")) {
                dropDownButtonViewTap.IsVisible = false;
                DropDownListView.BackgroundColor = UIConstants.Accent;
                iButton.IsVisible = false;
                dividerName.IsVisible = false;
                gType = "Line";
                indctrs.Clear();
            } else {
                dropDownButtonViewTap.IsVisible = true;
                iButton.IsVisible = true;
                dividerName.IsVisible = true;
                if (gType == "Line") {
                    dropDownButtonView.Text = "LINE";
                }
                DropDownListView.BackgroundColor = UIConstants.Accent;
            }
            // Sends SymbolName, not Symbol, as the instrument, so it is null until setHeader has
            // been called.
            fetchData(d, SymbolName, gType, indctrs.ToArray());
        }
        
        /// <summary>
        /// Builds the request body and posts it as JSON, with responseForIndi as the callback. The
        /// body always carries all seven indicator settings, whatever the user has selected. Which
        /// indicators appear is decided later on the page through redrawChart.
        /// </summary>
        private void fetchData(String dy, String stock, String type, String[] indiArr) {
                    Dictionary<string, Object> postParameter = new Dictionary<string, Object>();
                    postParameter.Add("instrument_id", stock);
                    postParameter.Add("duration", dy);
                    postParameter.Add("style", type);
                    DateTime today = DateTime.Today;
                    // The end date is today's local date in yyyy-MM-dd form.
                    postParameter.Add("lastdate", today.ToString("yyyy-MM-dd"));

                    // Each entry maps an indicator key to its fixed string settings: a "type"
                    // value plus that indicator's period or factor values.
                    Dictionary<string, Dictionary<string, string>> indDic = new Dictionary<string, Dictionary<string, string>>();
                    Dictionary<string, string> BBdic = new Dictionary<string, string>();
                    BBdic.Add("type","6");
                    BBdic.Add("period","20");
                    BBdic.Add("deviation", "2.0");
                    indDic.Add("BB", BBdic);

                    Dictionary<string, string> SMAdic = new Dictionary<string, string>();
                    SMAdic.Add("type", "4");
                    SMAdic.Add("period", "5");
                    indDic.Add("SMA", SMAdic);

                    Dictionary<string, string> SARdic = new Dictionary<string, string>();
                    SARdic.Add("type", "1");
                    SARdic.Add("af", "0.02");
                    SARdic.Add("maxacc", "0.20");
                    indDic.Add("SAR", SARdic);

                    Dictionary<string, string> VOLdic = new Dictionary<string, string>();
                    VOLdic.Add("type", "0");
                    indDic.Add("Volume", VOLdic);

                    Dictionary<string, string> WILLRdic = new Dictionary<string, string>();
                    WILLRdic.Add("type", "3");
                    WILLRdic.Add("period", "14");
                    indDic.Add("WILLR", WILLRdic);

                    Dictionary<string, string> STCOHdic = new Dictionary<string, string>();
                    STCOHdic.Add("type", "2");
                    STCOHdic.Add("fkperiod", "14");
                    STCOHdic.Add("skperiod", "3");
                    STCOHdic.Add("sdperiod", "3");
                    indDic.Add("STCOH", STCOHdic);

                    Dictionary<string, string> MACDdic = new Dictionary<string, string>();
                    MACDdic.Add("type", "5");
                    MACDdic.Add("fema", "12");
                    MACDdic.Add("sema", "26");
                    MACDdic.Add("slperiod", "9");
                    indDic.Add("MACD", MACDdic);

                    postParameter.Add("indicators", indDic);
                    Log.print(JsonConvert.SerializeObject( postParameter));
                    var postDict = new Dictionary<string, object>();
                    postDict.Add("data", JObject.FromObject(postParameter));

                    Log.print("URL :" + GetChartData);
                    NetworkManager.GetData(GetChartData,  JsonConvert.SerializeObject(postParameter), responseForIndi);
                     
        }
    
        /// <summary>
        /// Handles the server reply on the UI thread, because the network callback may not arrive
        /// on it. An "error" code shows the no-data label and leaves fullDataDict and the page
        /// untouched. Any other reply becomes a JSON payload of rows, metadata and theme, which is
        /// stored and, once the page has loaded, sent straight to it.
        /// </summary>
        void responseForIndi(object data) {
             Device.BeginInvokeOnMainThread(() => {
                Dictionary<string, object> Dict = new Dictionary<string, object>();
                JObject indObject = (JObject)data;
                JObject data1 = new JObject();
                Log.print("responseForIndi");
                Log.print(JsonConvert.SerializeObject(indObject));

                // This reads "code" before anything else, so every reply, even a successful one,
                // has to carry that field.
                if (indObject["code"].ToString().Equals("error"))
                {
                    retry.IsVisible = false;
                    chartView.IsVisible = false;
                    noDataLabel.IsVisible = true;

                    return;
                }
        
                JArray series = new JArray();
                // The "D" and "W" ranges get only [timestamp, close] rows. Each source element is
                // a pair whose index 1 holds the value. With 3 close entries and 3 timestamps, for
                // example, the result is 3 two-item rows.
                if (d.Equals("W") || d.Equals("D")) {
                    JArray arr2 = JArray.Parse(indObject["closepricearray"].ToString());
                    JArray arr3 = JArray.Parse(indObject["timestamparray"].ToString());
                    // The row count follows the close array; a row whose timestamp index is
                    // missing throws, gets logged and is left out.
                    for (int i = 0; i < arr2.Count; i++) {
                        try {
                            JArray p1 = new JArray(){ arr3[i][1],arr2[i][1] };
                            series.Add(p1);
                        } catch (Exception e) {
                            Log.print(e.Message);
                            Log.print(e.ToString());
                        }
                    }
                    data1.Add("time_series",series);
                    data1.Add("slItem","day");
                    data1.Add("graph_type","Line");
                } else {
                    // Other ranges get OHLC data plus indicators. The row count follows the
                    // high-price array, and each array contributes its element's index-1 value to
                    // the row at the same position.
                    JArray got_data1 = JArray.Parse(indObject["highpricearray"].ToString());
                    JArray got_data2 = JArray.Parse(indObject["lowpricearray"].ToString());
                    JArray got_data3 = JArray.Parse(indObject["openpricearray"].ToString());
                    JArray got_data4 = JArray.Parse(indObject["closepricearray"].ToString());
                    JArray got_data5 = JArray.Parse(indObject["timestamparray"].ToString());
                    JArray got_data6 = JArray.Parse(indObject["volumearray"].ToString());
                    JArray got_data7 = JArray.Parse(indObject["candle"].ToString());
                    string slItem = indObject["slItem"].ToString();
                    string graghType =indObject["graph_type"].ToString();
                    JToken fulldata = indObject["fulldata"];
                    JArray got_data8 = JArray.Parse(indObject["bb"]["ub"].ToString());
                    JArray got_data9 = JArray.Parse(indObject["bb"]["lb"].ToString());
                    JArray got_data10 = JArray.Parse(indObject["sma"].ToString());
                    // The SAR value is passed through whole, not split into rows.
                    JToken got_data11 = indObject["sar"];
                    JArray got_data12 = JArray.Parse(indObject["wr"].ToString());
                    JArray got_data13 = JArray.Parse(indObject["stcoh"]["stochK"].ToString());
                    JArray got_data14 = JArray.Parse(indObject["stcoh"]["stochD"].ToString());
                    JArray got_data15 = JArray.Parse(indObject["macd"]["macd"].ToString());
                    JArray got_data16 = JArray.Parse(indObject["macd"]["macdS"].ToString());
                    JArray got_data17 = JArray.Parse(indObject["macd"]["macdH"].ToString());
                    for (int i = 0; i < got_data1.Count; i++) {
                        try {
                            // The base row has 11 values in this order: time, high, low, open,
                            // close, volume, candle, BB upper, BB lower, SMA and WR.
                            JArray p1 = new JArray(){
                                        got_data5[i][1],
                                        got_data1[i][1],
                                        got_data2[i][1],
                                        got_data3[i][1],
                                        got_data4[i][1],
                                        got_data6[i][1],
                                        got_data7[i][1],
                                        got_data8[i][1],
                                        got_data9[i][1],
                                        got_data10[i][1],
                                        got_data12[i][1]
                                        };
                            // Stochastic K and D are appended only while stochK has an entry at i,
                            // and MACD's three values only while macd does. With 100 rows, 86
                            // stochK and 75 macd entries, rows 0–74 have 16 values, rows 75–85
                            // have 13 and rows 86–99 have 11. If stochK is shorter than macd, the
                            // MACD values land at positions 11–13.
                            if (got_data13.Count > i) {
                                p1.Add(got_data13[i][1]);
                                p1.Add(got_data14[i][1]);
                            }
                            if (got_data15.Count > i) {
                                p1.Add(got_data15[i][1]);
                                p1.Add(got_data16[i][1]);
                                p1.Add(got_data17[i][1]);
                            }
                            // A row that throws on any base index is dropped, with no log.
                            series.Add(p1);
                        } catch (Exception e) {
                        }
                    }
                    data1.Add("time_series",series);
                    data1.Add("slItem",slItem);
                    data1.Add("graph_type",graghType);
                    data1.Add("fulldata",fulldata);
                    data1.Add("sar",got_data11);
                }
                try {
                    // Theme colours go to the page as RGBA hex strings, so the chart matches the
                    // app's palette.
                    JObject colorObj = new JObject();
                    colorObj.Add("line",changeToHexa(UIConstants.Primary));
                    colorObj.Add("background",changeToHexa( UIConstants.Accent));
                    colorObj.Add("grid", changeToHexa(UIConstants.Divider));
                    colorObj.Add("text",changeToHexa(UIConstants.Primary_text));
                    data1.Add("theme", colorObj);
                    // The duration code is sent so the page knows which range the rows cover.
                    data1.Add("day",d);
          
                    Dict.Add("wholeObject", data1);
                    Log.Println(data1);
                } catch (Exception e) {
                    Log.print(e.Message);
                }

                chartView.IsVisible = true;
                noDataLabel.IsVisible = false;
                retry.IsVisible = false;
                // Replaces the stored payload, so a later first page load sends this newest data.
                fullDataDict.Clear();
                fullDataDict = Dict;
                // Once the page has loaded, new data goes to it at once; before that,
                // OnWebViewLoad sends fullDataDict.
                if (!loadJS) {
                    chartView.CallJS("setChartData", Dict);
                }
                
             });
        }
        
        /// <summary>
        /// Converts a Forms colour to "#RRGGBBAA", with alpha last. Channels run from 0 to 1 and
        /// are scaled by 255 and truncated. For example, R=1, G=0.5, B=0, A=1 gives 255, 127 (127.5
        /// truncated), 0 and 255, so "#FF7F00FF".
        /// </summary>
        private String changeToHexa(Xamarin.Forms.Color givenColor) {
             Xamarin.Forms.Color color = givenColor;

                // Get the red, green, blue and alpha values using the RGBA property
            int red = (int)(color.R*255);
            int green = (int)(color.G*255);
            int blue = (int)(color.B*255);
            int alpha = (int)(color.A*255);
                // Use the values to generate the hexadecimal string
            String hexString = String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", red, green, blue, alpha);
            return hexString;
        }

        /// <summary>
        /// Stores the exchange and symbol, falling back to fixed defaults only when both arguments
        /// are null. It then re-initialises the web view with graph.html, records the page name and
        /// fetches data for the current range.
        /// </summary>
        public void loadData(string exchangeName, string name,string pageName) {
            if(exchangeName != null || name != null) {
                Exchange = exchangeName;
                Symbol = name;
                Interval = "60";
            }
            else{
               Exchange = "NSE"; 
               Symbol = "1270";
               Interval = "60";
            }
            
            loadJS = true;
            chartView.InitGraph(pageName, "graph.html", "File");
            PageName = pageName;
            days = 1;
            fetchData();
        }

        /// <summary>
        /// Both toolbar buttons open the same DropDownListView. Each tap first swaps in its own
        /// items and sets selectedListName, then toggles on the shared isOpen. So a tap on one
        /// button while the other's list is open closes the list instead of switching it.
        /// </summary>
        private void tapGesture() {
             CustomTapGestureRecognizer dropDownButtonViewTapGesture = new CustomTapGestureRecognizer();
             CustomTapGestureRecognizer dropDownButtonViewTapDaysGesture = new CustomTapGestureRecognizer();
            

            dropDownButtonViewTapGesture.Tapped += (s, e) => {
                selectedListName = "First";
                setList(nameList);
                if (isOpen){
                    fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
                    isOpen = false;
                    DropDownListView.IsVisible = false;
                }
                else{
                    fontIcon.setIcon(DropdownArrowLabel, FontIcon.UP);
                    // Left and right margins place the shared list under the graph-type button.
                    DropDownListView.Margin = new Thickness(340, 40, 80, 0);
                    try{
                        // Closes the indicator dropdown so only one popup is open; a failure there
                        // is logged and the list still opens.
                        vFormContainerGIndi.hideDropDown();
                    }catch(Exception ex){
                        Log.Println("Chart Exc :: "+ex.Message);
                    }
                    DropDownListView.IsVisible = true;

                    isOpen = true;
                }
            };

            dropDownButtonViewTapDaysGesture.Tapped += (s, e) => {
                selectedListName = "Third";
                setList(nameListDays);
                if (isOpen) {
                    fontIcon.setIcon(DropdownArrowLabelDays, FontIcon.DOWN);
                    isOpen = false;
                    DropDownListView.IsVisible = false;
                } else {
                    fontIcon.setIcon(DropdownArrowLabelDays, FontIcon.UP);
                    // Margins place the shared list under the range button instead.
                    DropDownListView.Margin = new Thickness(200, 40, 250, 0);
                    try{
                        vFormContainerGIndi.hideDropDown();
                    }catch(Exception ex){
                        Log.Println("Chart Exc :: "+ex.Message);
                    }
                    DropDownListView.IsVisible = true;

                    isOpen = true;
                }
            };

            dropDownButtonViewTap.GestureRecognizers.Add(dropDownButtonViewTapGesture.TapGestureRecognizer);
            dropDownButtonViewTapDays.GestureRecognizers.Add(dropDownButtonViewTapDaysGesture.TapGestureRecognizer);
        }


      
        /// <summary>
        /// When isHidden() returns true, it registers this object for indicator callbacks, closes
        /// the shared list, resets both arrows and opens the indicator dropdown under iButton with
        /// the seven names. Otherwise it hides that dropdown and unregisters, logging any
        /// exception.
        /// </summary>
        public void graphIndicatorClicked(object sender, EventArgs arg){
            if (vFormContainerGIndi.isHidden()) {
                String[]  list= new String[] { "Moving Average (SMA)", "Bollinger Bands", "Parabolic SAR", "Volume Graph", "Stochastic Oscillator", "Moving Average (MACD)", "Williams %R" };
                 vFormContainerGIndi.graphOptionSelected = this;
                 fontIcon.setIcon(DropdownArrowLabelDays, FontIcon.DOWN);
                 fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
                 isOpen = false;
                 DropDownListView.IsVisible = false;
                 vFormContainerGIndi.showDropDown(iButton, list);
            }else{
                try{
                    vFormContainerGIndi.hideDropDown();
                    vFormContainerGIndi.graphOptionSelected = null;
                }catch(Exception ex){
                    Log.Println("Chart Exc :: "+ex.Message);
                }
            }
        }

        /// <summary>
        /// Takes the caller's list itself as indctrs, so later Add or Clear calls act on that same
        /// list. It then redraws with the current gType, using the same payload shape as
        /// redrawChart.
        /// </summary>
        public void graphIndicatorsSelected(List<string> indicators) {
            indctrs = indicators;
            Dictionary<string, Object> postParameter = new Dictionary<string, Object>();
            JObject jsn = new JObject();
            JArray indObj = new JArray();
            jsn.Add("indicators",JArray.FromObject(indicators.ToArray()));
            jsn.Add("type",gType);
            postParameter.Add("wholeObject", jsn);
            chartView.CallJS("redrawChart", postParameter);
        }

        /// <summary>
        /// Each call replaces the previous ItemSelected handler with a new one that has its own
        /// counter i, so it calls graphTypeSelected or daysGraph at most once in its lifetime.
        /// Because selectedListName is read when a row is picked, the handler acts on the list now
        /// showing.
        /// </summary>
        private void setList(ObservableCollection<NameModelNew> data) {
            var i = 0;
            if (listItemSelected != null) {
                DropDownListView.ItemSelected -= listItemSelected;
            }
            DropDownListView.ItemsSource = data;
            listItemSelected = (object sender, SelectedItemChangedEventArgs e) => {
                NameModelNew model = (DropDownListView.SelectedItem as NameModelNew);
                // Un-highlights the previous row and highlights the new one, so only one row is
                // marked, across both lists.
                if (selectedModel != null) {
                    selectedModel.BackColor = UIConstants.Accent;
                }
                selectedModel = model;
                model.BackColor = UIConstants.Divider;
                if (selectedListName.Equals("First")) {
                    fontIcon.setIcon(DropdownArrowLabel, FontIcon.DOWN);
                    dropDownButtonView.Text = model.Name;
                    nameGraphList = model.Name;
                    if (i == 0) {
                        graphTypeSelected(model.Name);
                        i++;
                    }
                } 
                if (selectedListName.Equals("Third")) {
                    fontIcon.setIcon(DropdownArrowLabelDays, FontIcon.DOWN);
                    dropDownButtonViewDays.Text = model.Name;
                    nameGraphList = model.Name;
                    if (i == 0) {
                        daysGraph(model.Name);
                        i++;
                    }
                }
                // Any choice closes the list and clears the shared open flag.
                DropDownListView.IsVisible = false;
                isOpen = false;
            };
            DropDownListView.ItemSelected += listItemSelected;
        }
        
        /// <summary>
        /// Maps a range label to a day count and a duration code (1D→1/"D", 1W→7/"W", 1M→30/"M",
        /// 6M→180/"HY", 1Y→365/"1Y"). It closes the indicator dropdown and refetches. An unknown
        /// label does nothing.
        /// </summary>
        private void daysGraph(string day) {
            switch (day) {
                case "1D":
                    days = 1;
                    d = "D";
                    try{
                        vFormContainerGIndi.hideDropDown();
                    }catch(Exception ex){
                        Log.Println("Chart Exc :: "+ex.Message);
                    }
                    fetchData();
                    break;
                case "1W":
                    days = 7;
                    d = "W";
                    try{
                        vFormContainerGIndi.hideDropDown();
                    }catch(Exception ex){
                        Log.Println("Chart Exc :: "+ex.Message);
                    }
                    fetchData();
                    break;
                case "1M":
                    days = 30;
                    d = "M";
                    try{
                        vFormContainerGIndi.hideDropDown();
                    }catch(Exception ex){
                        Log.Println("Chart Exc :: "+ex.Message);
                    }
                    fetchData();
                    break;
                case "6M":
                    days = 180;
                    d = "HY";
                    try{
                        vFormContainerGIndi.hideDropDown();
                    }catch(Exception ex){
                        Log.Println("Chart Exc :: "+ex.Message);
                    }
                     fetchData();
                    break;
                case "1Y":
                    days = 365;
                    d = "1Y";
                    try{
                        vFormContainerGIndi.hideDropDown();
                    }catch(Exception ex){
                        Log.Println("Chart Exc :: "+ex.Message);
                    }
                     fetchData();
                    break;
                
            }
        }

        /// <summary>
        /// Maps the list label to the style name the page uses ("CANDLESTICK" becomes "Candle"). An
        /// unknown label keeps the old gType. It redraws only, with no server call.
        /// </summary>
        public void graphTypeSelected(string type) {
            if (type.Equals("LINE")) {
                gType = "Line";
            } else if (type.Equals("OHLC")) {
                gType = "OHLC";
            } else if (type.Equals("CANDLESTICK")) {
                gType = "Candle";
            }
            redrawChart(gType);
        }

       /// <summary>
       /// Appends without checking, so a name chosen twice appears twice in the redraw list.
       /// </summary>
       public void graphIndicatorSelected(string indicators) {
            indctrs.Add(indicators);
            redrawChart(gType);
        }

        /// <summary>
        /// Asks the page to redraw the data it already holds with the given style and indctrs, sent
        /// as {"wholeObject": {"indicators": [...], "type": ...}}.
        /// </summary>
        public void redrawChart(String type) {
            Dictionary<string, Object> postParameter = new Dictionary<string, Object>();
            JObject jsn = new JObject();
            jsn.Add("indicators",JArray.FromObject(indctrs.ToArray()));
            jsn.Add("type",type);
            postParameter.Add("wholeObject", jsn);
            chartView.CallJS("redrawChart", postParameter);
        }

        /// <summary>
        /// Reloads with the stored exchange, symbol and page name, which re-initialises the web
        /// view and refetches.
        /// </summary>
        private void retryGraphDataClicked(object sender, EventArgs e){
            loadData(Exchange,Symbol,PageName);
        }

        private void backButtonPressed(object sender, EventArgs e)
        {
            advanceChartViewInterface.BackBtnClicked();
        }


        #region CustomWebViewInterface implemented methods

        public void InvokeAction(string data)
        {

        }


        /// <summary>
        /// Runs on page load but acts only the first time. It sends whatever fullDataDict holds
        /// then and sets loadJS to false, so later replies go straight to the page. If the page
        /// loads before the reply, an empty dictionary is sent and the reply then pushes the data
        /// itself.
        /// </summary>
        public void OnWebViewLoad() {
            if (loadJS) {
                loadJS = false;
                chartView.CallJS("setChartData", fullDataDict);
            }
        }


        #endregion


        /// <summary>
        /// Collapses the toolbar to zero bounds, hides it and fixes the graph height at 200. Unlike
        /// the portrait change, no reload happens here.
        /// </summary>
        public void onLandscapeChange()
        {
            Log.print("Before Potrait : ");
            
            Xamarin.Forms.BoundsConstraint prop = Xamarin.Forms.BoundsConstraint.FromExpression(() =>  new Rectangle(0d, 0d, 0, 0d), new View[0]);
            Xamarin.Forms.RelativeLayout.SetBoundsConstraint(dropDownButtonViewLayouts, prop);        

            dropDownButtonViewLayouts.IsVisible = false;
            graphLayout.HeightRequest = 200;    
            graphLayout.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Shows the toolbar again, sized from graphLayout's current width minus 40. It then sets
        /// the graph height on the UI thread and reloads through loadData, which re-initialises the
        /// page and refetches data.
        /// </summary>
        public void onPotraitChange(double GraphHeight)
        {
           
            dropDownButtonViewLayouts.IsVisible = true;
            
            Log.print("After dropDownButtonViewLayoutGraphHeight  : " + GraphHeight);
            Xamarin.Forms.BoundsConstraint prop = Xamarin.Forms.BoundsConstraint.FromExpression(() =>  new Rectangle(0, 0, this.graphLayout.Bounds.Width-40, 0), new View[0]);
            Xamarin.Forms.RelativeLayout.SetBoundsConstraint(dropDownButtonViewLayouts, prop);       

            Device.BeginInvokeOnMainThread(() =>
            {
                 graphLayout.Margin = new Thickness(0, 0, 0, 0);
                 graphLayout.HeightRequest = GraphHeight;
                Log.Println("graphLayout : " + graphLayout.Height.ToString() + ", graphLayout.HeightRequest " +
                                           graphLayout.HeightRequest);
                 loadData(Exchange,Symbol,PageName);
            });
            
           
        }

        /// <summary>
        /// Besides the header text, this sets SymbolName, the instrument id the fetch sends, so it
        /// must run before loadData.
        /// </summary>
        public void setHeader(string symbolName){
            customHeaderLbl.Text = symbolName;
            SymbolName = symbolName;
        }

        public void OnLoadRequestFailed()
        {
            
        }

        public void graphIndicatorSelected(string indicator, bool isSelected)
        {
        }
    }
}
