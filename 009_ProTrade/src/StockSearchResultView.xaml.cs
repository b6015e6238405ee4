/*
 * Runs a stock screener query with stored filter parameters, turns each returned row into a Temp
 * item carrying a one-line summary of the requested columns, and shows the items in an
 * HSTableView, switching among the loader, the result list and the empty-state panels.
 * sendParameter must run first to store the parameters, columns and endpoint choice. The fetch
 * then runs at once on tablets and desktops, or on the next onAppearing while fromStockSearchView is set. In
 * selection mode, taps tick items into compareList, and the compare and watchlist buttons send the
 * ticked ids, or the whole result list when nothing is ticked, as a comma-separated string.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public partial class StockSearchResultView : WidgetView, StockSearchViewDelegate, HSTableViewListener<Temp>
    {
        /// <summary>
        /// Renders tempItems and reports taps back to this view through its listener, which is set
        /// to this instance below.
        /// </summary>
        private HSTableView<Temp, StockSearchResultCellView> hsTableView;
        List<string> columsArray;
        Dictionary<string, object> paramDict;
        public bool isTrkd;
        public StockSearchNavDelegate stockSearchNavDelegate { get; set; }
        private FontIcon fontIcon;
        /// <summary>
        /// Rows are only ever appended here, by sendData; clearData is the one place that empties
        /// the list.
        /// </summary>
        private ObservableCollection<Temp> tempItems = new ObservableCollection<Temp>();
        /// <summary>
        /// Ticked items, kept to at most 25 entries by the check in OnItemSelected.
        /// </summary>
        private List<Temp> compareList = new List<Temp>();
        public Boolean isWatchlistBtnVisible = true;
        private readonly string COMPARE = "COMPARE";
        private readonly string WATCHLIST = "WATCHLIST";
        /// <summary>
        /// Gates the fetch in onAppearing so it runs once per entry; enableEntryPoint sets it
        /// again.
        /// </summary>
        public bool fromStockSearchView = true;
        public StockSearchResultView()
        {
            InitializeComponent();
            hsTableView = new HSTableView<Temp, StockSearchResultCellView>(ListViewCachingStrategy.RecycleElement);
            hsTableView.listener = this;
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetSeparatorColor(Color.White);
            hsTableView.SetBackGroundColor(Color.Transparent);
            // Unboxes the resource as an int, so the resource must exist and hold an int value or
            // this line throws.
            int rowHeight = (int)Application.Current.Resources["App_TwoLabelCellSize"];
            hsTableView.SetRowHeight(rowHeight);
            hsTableView.SetRetryButtonText("Try Again");
            ResultListView.Children.Add(hsTableView);
            // Kept hidden until sendData has at least one row to show.
            MainView.IsVisible = false;


            compareButton.Text = COMPARE;
            watchlistButton.Text = WATCHLIST;
            fontIcon = FontIcon.getInstance();
            fontIcon.setIcon(SearchLbl, FontIcon.SEARCH);
            fontIcon.prefixIcon(compareButton, FontIcon.COMPARE);
            fontIcon.prefixIcon(watchlistButton, FontIcon.WATCHLIST);
        }

        public override void onAppearing()
        {
            base.onAppearing();
            // Only the first appearance after enableEntryPoint fetches; later appearances keep the
            // current list as it is.
            if (fromStockSearchView)
            {
                showLoader();
                checkProj(paramDict);
                fromStockSearchView = false;
            }
           
        }

        /// <summary>
        /// When the button is hidden it is also aligned to End and given zero width, so it takes no
        /// room beside the compare button in the header row.
        /// </summary>
        public void IsWatchlistBtnNeened(Boolean val)
        {
            isWatchlistBtnVisible = val;
            watchlistButton.IsVisible = isWatchlistBtnVisible;
            if (isWatchlistBtnVisible)
            {
                watchlistButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                watchlistButton.ClearValue(VisualElement.WidthRequestProperty);
            } else
            {
                watchlistButton.HorizontalOptions = LayoutOptions.End;
                watchlistButton.WidthRequest = 0;
            }
        }

        /// <summary>
        /// Returns the panel to the plain "No Result" state, with the "No stocks found" panel
        /// hidden.
        /// </summary>
        public void clearData()
        {
            tempItems.Clear();
            compareList.Clear();
            MainView.IsVisible = false;
            ResultListView.IsVisible = false;
            noResultLabel.IsVisible = true;
            noMatchView.IsVisible = false;
        }

        public void sendParameter(Dictionary<string, object> paramDict, List<string> columsArray, bool isTrkd)
        {
            this.columsArray = columsArray;
            this.paramDict = paramDict;
            this.isTrkd = isTrkd;
            // Tablets and desktops fetch as soon as the parameters arrive, while phones wait for
            // onAppearing to start the request.
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet || DeviceInfo.Idiom == DeviceIdiom.Desktop)
            {
                checkProj(paramDict);
            }
        }

        public void checkProj(Dictionary<string, object> paramDict)
        {
            // This instance isTrkd flag only chooses the endpoint; the button visibility and tap
            // behaviour read the static StockSearchView.isTrkd instead.
            if (isTrkd)
            {
                NetworkManager.GetDataThirdParty(ServerUrl.STOCKSEARCH_URL, paramDict, serverresponse, false);
            }
            else
            {
                NetworkManager.GetDataThirdParty(ServerUrl.STOCKSEARCH_URL_PROTRADE, paramDict, serverresponse, false);
            }
        }

        private void serverresponse(object obj)
        {
            sendData(obj, columsArray);
        }

        public void sendData(Object dataObj, List<string> columsArray)
        {
            // The network callback may arrive off the UI thread, so all view and collection
            // updates are posted to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                JObject obj = (JObject)dataObj;
                if (obj["status"].ToString().Equals("SUCCESS"))
                {
                    JToken data = obj["data"];

                    foreach (JToken token in data)
                    {

                        // For columns ["pe", "roe"] and a row with pe 12 and roe 18, the loop
                        // builds "PE: 12 , ROE: 18". The first column present starts the string
                        // without a separator.
                        string columDetail = "";
                        foreach (string colum in columsArray)
                        {
                            if (token[colum] == null)
                            {
                                continue;
                            }
                            else if (columDetail.Equals(""))
                            {
                                columDetail = colum.ToUpper() + ": " + token[colum];
                            }
                            else
                            {
                                columDetail = columDetail + " , " + colum.ToUpper() + ": " + token[colum];
                            }
                        }
                        // Each row must have id, company_name and exchange_segment. An empty Icon
                        // marks the item as unticked for OnItemSelected.
                        tempItems.Add(new Temp
                        {
                            id = token["id"].ToString(),
                            StockName = token["company_name"].ToString(),
                            volume = (columDetail),
                            exchange_segment = token["exchange_segment"].ToString(),
                            Icon = ""
                        }
                        ) ;
                    }
                    // Hides the loader for both the results case and the empty case of a
                    // successful response.
                    activityIndicator.IsVisible = false;
                    indecator.IsVisible = false;
                    if (tempItems.Count > 0)
                    {
                        noResultLabel.IsVisible = false;
                        noMatchView.IsVisible = false;
                        ResultListView.IsVisible = true;
                        MainView.IsVisible = true;
                        // Compare and watchlist only make sense in selection mode, so both buttons
                        // follow the static flag.
                        if (StockSearchView.isTrkd)
                        {
                            compareButton.IsVisible = true;
                            watchlistButton.IsVisible = isWatchlistBtnVisible;
                        }
                        else
                        {
                            compareButton.IsVisible = false;
                            watchlistButton.IsVisible = false;
                        }

                        // The count covers every item in tempItems, including rows kept from any
                        // earlier fetch that was not cleared.
                        TopLabel.Text = tempItems.Count + " Results Found";
                        hsTableView.LoadData(tempItems);
                    }
                    else
                    {

                        Log.print("in stock visibility");
                        MainView.IsVisible = false;
                        TopLabel.Text = "";
                        ResultListView.IsVisible = false;
                        noResultLabel.IsVisible = true;
                        noMatchView.IsVisible = true;
                    }
                }
                else
                {
                    Log.print("Oops! unable to fetch data, please try again later");
                    activityIndicator.IsVisible = false;
                    indecator.IsVisible = false;
                    noResultLabel.IsVisible = true;
                }
            });
        }

        public void enableEntryPoint()
        {
            fromStockSearchView = true;
        }

        public void showLoader()
        {
            noResultLabel.IsVisible = false;
            activityIndicator.IsVisible = true;
            indecator.IsVisible = true;
        }

        /// <summary>
        /// Exactly one ticked stock is rejected with a toast. With nothing ticked, the first 25
        /// results are sent instead, so 40 results yield the ids of items 1 to 25.
        /// </summary>
        public void onCompareButtonClicked(object sender, EventArgs args)
        {
            String inst_id = "";
            int lis = 0;
            if (compareList.Count > 0)
            {
                if (compareList.Count == 1)
                {
                    Utility.MakeToast("One stock can't be compared");
                    return;
                }
                foreach (Temp tmp in compareList)
                {
                    if (inst_id.Equals(""))
                    {
                        inst_id = tmp.id;
                    }
                    else
                    {
                        inst_id = inst_id + "," + tmp.id;
                    }
                }
            }
            else
            {
                foreach (Temp tmp in tempItems)
                {
                    // lis counts the ids already added, so the loop stops once it reaches 25.
                    if (lis > 24)
                    {
                        break;
                    }
                    if (inst_id.Equals(""))
                    {
                        inst_id = tmp.id;
                    }
                    else
                    {
                        inst_id = inst_id + "," + tmp.id;
                    }
                    lis = lis + 1;
                }
            }
            // The page receives the id string and starts its own fetch before the delegate
            // navigates to it.
            var peerspage = new PeersPage();
            peerspage.instument_id = inst_id;
            peerspage.getData();
            stockSearchNavDelegate.stockSearchNav(peerspage, "PEERS");
        }

        /// <summary>
        /// Unlike compare, a single ticked stock is accepted here, and with nothing ticked every
        /// result id is sent with no cap.
        /// </summary>
        public void onWatchlistButtonClicked(object sender, EventArgs args)
        {
            string inst_id = "";
            if (compareList.Count > 0)
            {
                foreach (Temp tmp in compareList)
                {
                    if (inst_id.Equals(""))
                    {
                        inst_id = tmp.id;
                    }
                    else
                    {
                        inst_id = inst_id + "," + tmp.id;
                    }
                }
            }
            else
            {
                foreach (Temp tmp in tempItems)
                {
                    if (inst_id.Equals(""))
                    {
                        inst_id = tmp.id;
                    }
                    else
                    {
                        inst_id = inst_id + "," + tmp.id;
                    }
                }
            }
            Dictionary<String, Object> param = new Dictionary<String, Object>();
            param["watchlist_name"] = "";
            param["instruments"] = inst_id;
            NetworkManager.GetDataThirdParty(ServerUrl.ADD_BULK_INSTRUMENTS_URL, param, response, false);
            // The button stays disabled until response re-enables it, so the user cannot submit
            // again while a request is pending.
            watchlistButton.IsEnabled = false;
        }

        void response(object obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                JObject obj1 = (JObject)obj;
                // Re-enabled before the status check, so the user can retry after either a success
                // or a failure.
                watchlistButton.IsEnabled = true;
                if (obj1["status"].ToString().Equals("SUCCESS"))
                {
                    Utility.MakeToast("Instuments added to watchlist successfully.");
                    return;
                }
                Utility.MakeToast("Unable to add watchlist. Please try after sometime.");
                return;
            });
        }

        private void changeButtonText()
        {
            string cfinal = COMPARE;
            string wfinal = WATCHLIST;
            if (compareList.Count > 0)
            {
                cfinal = cfinal + " (" + compareList.Count + ")";
                wfinal = wfinal + " (" + compareList.Count + ")";
            }
            compareButton.Text = cfinal;
            watchlistButton.Text = wfinal;
            fontIcon.prefixIcon(compareButton, FontIcon.COMPARE);
            fontIcon.prefixIcon(watchlistButton, FontIcon.WATCHLIST);
        }

        //Click actions while enable/disable comparing stocks
        public void OnItemSelected(int selectedItemIndex, Temp item)
        {
            // Outside selection mode, a tap opens the stock details page using the stock name and
            // exchange segment.
            if (!StockSearchView.isTrkd)
            {
                stockSearchNavDelegate.openStockDetailPage(item.StockName, item.exchange_segment);
			}
			else
            {
                if (item.Icon.Equals(""))
                {
                    // The list already holding 25 items blocks a 26th tick, matching the 25-id cap
                    // used by compare.
                    if (compareList.Count > 24)
                    {
                        Utility.MakeToast("Maximum limit reached");
                        return;
                    }
                    // The CHECK icon both marks the row visually and records it as ticked, so the
                    // next tap on it takes the else branch and removes it.
                    item.Icon = FontIcon.CHECK;
                    compareList.Add(item);
                }
                else
                {
                    item.Icon = "";
                    compareList.Remove(item);
                }
            }
        }

        public void OnRetryButtonClicked()
        {
            return;
        }

        public void OnTableRefreshSelected()
        {

        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}
