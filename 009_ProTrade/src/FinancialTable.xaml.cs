/*
 * Fetches one company's financial statements from the server and shows them in a scrollable table,
 * with two segmented controls above it. The constructor builds the table view. loadData sends the
 * request and builds both controls, and the response callback stores the income, balance and
 * cash-flow blocks in shared fields before filling the table with the selected rows. Each later
 * tap on either control refills the shared row collection: dataFlag picks the statement and
 * timeFlag the period, and add builds the rows, formatting numeric cells through
 * getFormattedString. UI work is queued onto the main thread, and a notice replaces the table
 * whenever the chosen statement is absent.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class FinancialTable : WidgetView, HSTableViewListener<FinTableModel>
    {
        /// <summary>
        /// A single row buffer shared by the response callback and both segment handlers; every
        /// rebuild refills this same collection and hands it to the table again.
        /// </summary>
        ObservableCollection<FinTableModel> listData = new ObservableCollection<FinTableModel>();
        /// <summary>
        /// Created only in the parameterless constructor; loadData, response and the handlers all
        /// use it.
        /// </summary>
        protected HSTableView<FinTableModel, FinancialTableCellView> hsTableView;
        
        /// <summary>
        /// Each statement block is read through its "Annual" and "Interim" keys, each an array of
        /// row arrays consumed by add. These fields stay null until a SUCCESS response arrives, and
        /// the handlers show the no-data notice while they are null.
        /// </summary>
        public JToken incData;
        public JToken balData;
        public JToken casData;
        /// <summary>
        /// Either "annual" or "interim". It is set by the period control and read by the statement
        /// control, so switching statements keeps the chosen period.
        /// </summary>
        public string timeFlag = "annual";
        /// <summary>
        /// One of "inc", "bal" or "cas". It is set by the statement control and read by the period
        /// control; both defaults match segment 0 of their controls.
        /// </summary>
        public string dataFlag = "inc";

        public FinancialTable()
        {
            InitializeComponent();
            Log.print("financials");
            // RecycleElement reuses cell views while scrolling, so FinancialTableCellView
            // instances get rebound to different rows.
            hsTableView = new HSTableView<FinTableModel, FinancialTableCellView>(ListViewCachingStrategy.RecycleElement);
            // Registers this page for the HSTableViewListener callbacks at the end of the class.
            hsTableView.listener = this;
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.Default);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            // The cast requires the FinTabDividerColor key to exist in application resources and
            // to hold a Color.
            hsTableView.SetSeparatorColor((Color)Application.Current.Resources["FinTabDividerColor"]);
            hsTableView.SetBackGroundColor(Color.Transparent);
            hsTableView.SetRowHeight(55);
            hsTableView.SetRetryButtonText("Try Again");
            // The table goes inside the XAML listView stack, which sits in listlayout, so toggling
            // listlayout shows or hides it.
            listView.Children.Add(hsTableView);
        }

        /// <summary>
        /// Call once after construction with the company to show. The request is sent before the
        /// controls are built, and the reply arrives later through response, which does not rely on
        /// the controls.
        /// </summary>
        public void loadData(ScripModel scripModel)
        {
            Log.print("===============FinancialTable================");
            Dictionary<string, object> dictBody = new Dictionary<string, object>();
            dictBody[Keys.ScripToken] = scripModel.Token;
            dictBody["exchange"] = scripModel.ExchangeSegment;
            dictBody["type"] = "omnisys";
            // Posts the token, exchange segment and a fixed type value; response receives the
            // parsed reply.
            NetworkManager.ProNorriVanPostRequest(ServerUrl.INST_COMP_FIN_STAT_REPORT_URL, dictBody, response);


            SegmentControl segmentControlView = new SegmentControl();
            segmentControlView.TintColor = (Color)Application.Current.Resources["FinTabSegTintColor"];
            segmentControlView._selectedTextColor = (Color)Application.Current.Resources["FinTabSegSelectedTextColor"];
            segmentControlView._deselectBGColor = (Color)Application.Current.Resources["FinTabSegDeSelectedBGColor"];
            segmentControlView._deselectTextColor = (Color)Application.Current.Resources["FinTabSegDeSelectedTextColor"];
            segmentControlView._borderColor = (Color)Application.Current.Resources["FinTabSegBorderColor"];
            segmentControlView.Padding = new Thickness(0, 0, 0, 0);
            segmentControlView._fontAttribute = FontAttributes.Bold;
            segmentControlView._SegmentLayout.Padding = new Thickness(0);
            segmentControlView._SegmentLayout.Spacing = 1;
            segmentControlView.HorizontalOptions = LayoutOptions.StartAndExpand;
            segmentControlView.VerticalOptions = LayoutOptions.FillAndExpand;
            // The order of segments sets the index mapping in the handler below: 0 income, 1
            // balance, 2 cash flow.
            segmentControlView.AddSegment("   INCOME STATEMENT   ");
            segmentControlView.AddSegment("   BALANCE SHEET   ");
            segmentControlView.AddSegment("   CASH FLOW   ");
            // On a statement switch, records the choice in dataFlag, then rebuilds rows on the
            // main thread from that statement, using the period in timeFlag. For example, tapping
            // BALANCE SHEET while QUATARLY is selected reads balData["Interim"] and passes isAll
            // false, which leaves the sixth column blank.
            segmentControlView.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                Log.print(segmentIndex.ToString() + " segmentIndex");
                if (segmentIndex == 0)
                {
                    dataFlag = "inc";
                    // Emptied at once, before the queued rebuild runs.
                    listData.Clear();

                     Device.BeginInvokeOnMainThread(()=>{
                         // A null block means no SUCCESS response has arrived yet or the reply
                         // lacked this statement, so the notice is shown instead.
                         if (incData != null)
                         {
                             for (int i = listData.Count - 1; i >= 0; i--)
                             {
                                 listData.Clear();
                             }

                             if (timeFlag.Equals("annual"))
                             {
                                 JToken token = incData["Annual"];
                                 for (int i = 0; i < token.Count(); i++)
                                 {
                                     add((JArray)token[i]);
                                 }
                             }
                             else
                             {
                                 JToken token = incData["Interim"];
                                 for (int i = 0; i < token.Count(); i++)
                                 {
                                     add((JArray)token[i], false);
                                 }
                             }
                             // Both flags are set together because the table and the notice occupy
                             // the same grid row and overlap.
                             listlayout.IsVisible = true;
                             listNoData.IsVisible = false;
                             hsTableView.LoadData(listData);
                         }
                             else
                         {
                             listlayout.IsVisible = false;
                             listNoData.IsVisible = true;
                         }
                     });
                }
                else if (segmentIndex == 1)
                {
                    // Same flow as the income branch, reading balData.
                    dataFlag = "bal";
                    listData.Clear();
                    Device.BeginInvokeOnMainThread(()=>{
                        if (balData != null)
                        {
                            for (int i = listData.Count - 1; i >= 0; i--)
                                {
                                    listData.Clear();
                                }
                            if (timeFlag.Equals("annual"))
                            {
                                JToken token = balData["Annual"];
                                for (int i = 0; i < token.Count(); i++)
                                {
                                    add((JArray)token[i]);
                                }
                            }
                            else
                            {
                                JToken token = balData["Interim"];
                                for (int i = 0; i < token.Count(); i++)
                                {
                                    add((JArray)token[i], false);
                                }
                            }
                            listlayout.IsVisible = true;
                            listNoData.IsVisible = false;
                             hsTableView.LoadData(listData);
                        }
                        else
                        {
                             listlayout.IsVisible = false;
                             listNoData.IsVisible = true;
                        }
                    });
                }
                else if (segmentIndex == 2)
                {
                    // Same flow as the income branch, reading casData.
                    dataFlag = "cas";
                    listData.Clear();
                    Device.BeginInvokeOnMainThread(()=>{
                        if (casData != null)
                        {
                            for (int i = listData.Count - 1; i >= 0; i--)
                                {
                                    listData.Clear();
                                }
                            if (timeFlag.Equals("annual"))
                            {
                                JToken token = casData["Annual"];
                                for (int i = 0; i < token.Count(); i++)
                                {
                                    add((JArray)token[i]);
                                }
                            }
                            else
                            {
                                JToken token = casData["Interim"];
                                for (int i = 0; i < token.Count(); i++)
                                {
                                    add((JArray)token[i], false);
                                }
                            }
                            listlayout.IsVisible = true;
                            listNoData.IsVisible = false;
                             hsTableView.LoadData(listData);
                        }
                        else
                        {
                             listlayout.IsVisible = false;
                             listNoData.IsVisible = true;
                        }
                    });
                }
            };
            // Starts on the income statement, matching the initial dataFlag.
            segmentControlView.SelectedSegment = 0;
            segmentControlView.HeightRequest = 20;
            FirstSeg.Children.Add(segmentControlView);

            SegmentControl segmentControlView2 = new SegmentControl();
            segmentControlView2.TintColor = Color.Transparent;
            segmentControlView2._selectedTextColor = (Color)Application.Current.Resources["FinTabTimeSegSelectedTextColor"];
            segmentControlView2._deselectBGColor = Color.Transparent;
            segmentControlView2._deselectTextColor = (Color)Application.Current.Resources["FinTabTimeSegDeSelectedTextColor"];
            segmentControlView2._borderColor = Color.Transparent;
            segmentControlView2.Padding = new Thickness(0, 0, 0, 0);
            segmentControlView2._fontAttribute = FontAttributes.Bold;
            segmentControlView2._SegmentLayout.Padding = new Thickness(0);
            segmentControlView2._SegmentLayout.Spacing = 10;
            segmentControlView2.HorizontalOptions = LayoutOptions.EndAndExpand;
            segmentControlView2.VerticalOptions = LayoutOptions.FillAndExpand;
            // Index 0 selects the "Annual" arrays and index 1 the "Interim" arrays.
            segmentControlView2.AddSegment(" ANNUALY ");
            segmentControlView2.AddSegment(" QUATARLY ");
            // On a period switch, records timeFlag and rebuilds rows for whichever statement
            // dataFlag names. If that statement's block is null, arr stays null and the notice is
            // shown.
            segmentControlView2.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                if (segmentIndex == 0)
                {
                    timeFlag = "annual";
                    Device.BeginInvokeOnMainThread(()=>{
                        for (int i = listData.Count - 1; i >= 0; i--)
                        {
                            listData.Clear();
                        }
                        JToken arr = null;
                        if (dataFlag.Equals("inc") && incData != null)
                        {
                            arr = incData["Annual"];
                        }
                        else if (dataFlag.Equals("bal") && balData != null)
                        {
                            arr = balData["Annual"];
                        }
                        else if (dataFlag.Equals("cas") && casData != null)
                        {
                            arr = casData["Annual"];
                        }
                        if (arr != null)
                        {
                            // Annual rows use the default isAll of true, so all six value columns
                            // are filled.
                            for (int i = 0; i < arr.Count(); i++)
                            {
                                add((JArray)arr[i]);
                            }
                            listlayout.IsVisible = true;
                            listNoData.IsVisible = false;
                             hsTableView.LoadData(listData);
                        }
                        else
                        {
                             listlayout.IsVisible = false;
                             listNoData.IsVisible = true;
                        }
                    });
                }
                else if (segmentIndex == 1)
                {
                    // The statement handler treats any value other than "annual" as interim.
                    timeFlag = "interim";
                    Device.BeginInvokeOnMainThread(()=>{
                        for (int i = listData.Count - 1; i >= 0; i--)
                        {
                            listData.Clear();
                        }
                        JToken arr = null;
                        if (dataFlag.Equals("inc") && incData != null)
                        {
                            arr = incData["Interim"];
                        }
                        else if (dataFlag.Equals("bal") && balData != null)
                        {
                            arr = balData["Interim"];
                        }
                        else if (dataFlag.Equals("cas") && casData != null)
                        {
                            arr = casData["Interim"];
                        }
                        if (arr != null)
                        {
                            for (int i = 0; i < arr.Count(); i++)
                            {
                                // Interim rows pass isAll false, so year6 is left empty.
                                add((JArray)arr[i], false);
                            }
                            listlayout.IsVisible = true;
                            listNoData.IsVisible = false;
                             hsTableView.LoadData(listData);
                        }
                        else
                        {
                             listlayout.IsVisible = false;
                             listNoData.IsVisible = true;
                        }
                    });
                }
            };
            // Starts on annual, matching the initial timeFlag.
            segmentControlView2.SelectedSegment = 0;
            segmentControlView2.HeightRequest = 20;
            SecSeg.Children.Add(segmentControlView2);
        }

        public FinancialTable(ScripModel scripModel) : this()
        {
        }

        /// <summary>
        /// Callback for the statement request. The status is read on whichever thread the callback
        /// runs, and all field and UI updates are queued to the main thread.
        /// </summary>
        void response(object obj)
        {
            JObject jObj = (JObject)obj;
            string status = jObj["status"].ToString();
            Device.BeginInvokeOnMainThread(() =>
            {
                if (status.Equals("SUCCESS"))
                {
                    // The first table shows rows for the statement and period currently selected.
                    JToken block = dataFlag.Equals("bal") ? jObj["data"]["BAL"] : dataFlag.Equals("cas") ? jObj["data"]["CAS"] : jObj["data"]["INC"];
                    JToken token = block?[timeFlag.Equals("annual") ? "Annual" : "Interim"];
                    // Stored for later segment switches. A missing BAL or CAS key leaves that
                    // field null, and those switches then show the notice.
                    incData = jObj["data"]["INC"];
                    balData = jObj["data"]["BAL"];
                    casData = jObj["data"]["CAS"];
                    // If there are no rows for the selected statement and period, the notice is
                    // shown.
                    listData.Clear();
                    if (token != null)
                    {
                        for (int i = 0; i < token.Count(); i++)
                        {
                            add((JArray)token[i], timeFlag.Equals("annual"));
                        }

                        hsTableView.LoadData(listData);

                        // add can drop every row, for example when each row has fewer than seven
                        // entries, so an empty result still shows the notice.
                        if (listData.Count <= 0)
                        {
                            listlayout.IsVisible = false;
                            listNoData.IsVisible = true;
                        }
                        else
                        {
                            listlayout.IsVisible = true;
                            listNoData.IsVisible = false;
                        }
                    }
                    else
                    {
                        listlayout.IsVisible = false;
                        listNoData.IsVisible = true;
                    }
                }
                else if (status.Equals("FAILURE"))
                {
                    // Any status other than SUCCESS or FAILURE changes nothing on screen.
                    listlayout.IsVisible = false;
                    listNoData.IsVisible = true;
                }
            });      
        }

        /// <summary>
        /// Turns one row array into a table row. Element 0 is the row label and elements 1 to 6 are
        /// period values, so a row with fewer than seven elements is skipped entirely. The listed
        /// header rows are copied as text, and all other rows go through getFormattedString. With
        /// isAll false, year6 becomes an empty string, so only five periods show.
        /// </summary>
        void add(JArray arr, bool isAll = true)
        {
            string type = arr[0].ToString();

            // to check if there are data for all years
            if (arr.Count >= 7)
            {
                if (type.Equals("Fiscal Period") || type.Equals("Period End Date") || type.Equals("Reporting Currency") || type.Equals("Period Length") || type.Equals("Source"))
                {
                    // Header rows such as dates, currency and source are kept verbatim, because
                    // number formatting would alter them.
                    listData.Add(new FinTableModel
                    {
                        name = type,
                        year1 = arr[1].ToString(),
                        year2 = arr[2].ToString(),
                        year3 = arr[3].ToString(),
                        year4 = arr[4].ToString(),
                        year5 = arr[5].ToString(),
                        year6 = isAll == true ? arr[6].ToString() : ""
                    });
                }
                else
                {                  
                     // Example: a row ["Revenue", "1234.5", …] gives year1 "1,234.5000".
                     listData.Add(new FinTableModel
                    {
                        name = type,
                        year1 = getFormattedString(arr[1].ToString()),
                        year2 = getFormattedString(arr[2].ToString()),
                        year3 = getFormattedString(arr[3].ToString()),
                        year4 = getFormattedString(arr[4].ToString()),
                        year5 = getFormattedString(arr[5].ToString()),
                        year6 = isAll == true ? getFormattedString(arr[6].ToString()) : ""
                    });
                }
            }
        }

        /// <summary>
        /// Returns a display string for one cell and never throws, since any parse failure is
        /// caught.
        /// </summary>
        string getFormattedString(string valueStr)
        {
            // Checked before parsing because double.Parse accepts thousands separators; under a
            // culture with a comma group separator, this value would otherwise display as
            // "-99,999.9900" instead of "-".
            if(valueStr.Equals("-99,999.99"))
            {
                return "-";
            }

            try
            {
                // Parses with the invariant culture; text that is not a number lands in the catch.
                double val = double.Parse(valueStr, CultureInfo.InvariantCulture);
                // Adds group separators and exactly four decimals: 1234.5 becomes "1,234.5000" and
                // 0 becomes "0.0000".
                string formattedStr = String.Format("{0:#,0.0000}", val);
                return formattedStr;
            }
            catch
            {
                // Non-numeric text, such as a label, is shown unchanged.
                return valueStr;
            }
        }


        #region Universal Table kit callbacks
        /// <summary>
        /// Required by HSTableViewListener; tapping a row has no effect here.
        /// </summary>
        public void OnItemSelected(int selectedItemIndex, FinTableModel item)
        {
        }

        /// <summary>
        /// Empty, so pressing the retry button triggers no action from this class.
        /// </summary>
        public void OnRetryButtonClicked()
        {
        }

        /// <summary>
        /// Empty; a table refresh request is ignored.
        /// </summary>
        public void OnTableRefreshSelected()
        {
        }

        /// <summary>
        /// Empty; scroll position reports are ignored.
        /// </summary>
        public void ScrollToIndex(double x, double y)
        {
        }
        #endregion
    }

}
