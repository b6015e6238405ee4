/*
 * Builds a phone dashboard of summary tiles for the market, holdings, limits, positions, orders
 * and research calls. Each tile asks a service for data and passes a callback on this class; the
 * callback hides the tile's spinner and either fills the tile or shows a localized tap-to-retry
 * label. The constructor takes services from the shared RestClient, wires the tap handlers, builds
 * the limit-segment radio group (which sends the first limit request) and requests fund balances.
 * onAppearing refreshes the other tiles, and onDisappearing stops the holdings and positions
 * updates that the callbacks start. Callbacks may arrive off the UI thread, so most view changes
 * go through Device.BeginInvokeOnMainThread.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class DashboardPage : WidgetView, ICustomRadioGropupListner
    {
        /// <summary>
        /// Service handles are read once from RestClient.Instance in the constructor and then
        /// reused by every load and every retry tap.
        /// </summary>
        private IHoldingsService HoldingService;
        private ILimitService LimitService;
        private IOrderService OrderService;
        private IPositionService positionService;
        private IUserDetailService UserDetailService;
        private IManageFundService ManageFundService;
        /// <summary>
        /// Passed to GetAllOrders on every order-book request; nothing shown here changes it from
        /// All.
        /// </summary>
        private OrderFilterType filterType = OrderFilterType.All;
        private Utility.PositionType positionType = Utility.PositionType.NET;
        /// <summary>
        /// Category name sent with every research-call request.
        /// </summary>
        private const string Trading_Calls = "Trading Calls";
        /// <summary>
        /// Segment titles from Utility.GetLimitSegment; CreateSegment adds one radio button for
        /// each code found in them.
        /// </summary>
        private string[] limitSegment;
        /// <summary>
        /// Code of the first segment CreateSegment selects; it stays null when no title matches,
        /// and then the constructor skips the max-payout request.
        /// </summary>
        private string SegmentType;
        /// <summary>
        /// flag records that CreateSegment has already picked its initial segment. The Is*Completed
        /// flags turn true when the matching response succeeds, and IsOrderCompleted turns false
        /// again on an order failure.
        /// </summary>
        private bool flag, IsMTFEnable, IsHoldingCompleted, IsPositionCompleted, IsOrderCompleted;
        private CustomRadioButton MTFRadio;
        /// <summary>
        /// Latest pie-chart data from the holdings response; SetUnderLinePieChartData hands it to
        /// the chart.
        /// </summary>
        private ObservableCollection<PieChartData> HoldingNSEList;
        /// <summary>
        /// Tile counters; each response resets them to zero and counts again, so a refresh never
        /// adds to old totals.
        /// </summary>
        private int positionLong, positionShort, positionClosed, completed, pending, others;

        /// <summary>
        /// The phone home screen: one tile each for the market, holdings, limits, positions, orders
        /// and research calls. The limit segments and balances load once; the other tiles load
        /// each time the page appears.
        /// </summary>
        public DashboardPage()
        {
            InitializeComponent();
            HoldingService = RestClient.Instance.GetHoldingService();
            LimitService = RestClient.Instance.GetLimitService();
            OrderService = RestClient.Instance.GetOrderService();
            positionService = RestClient.Instance.GetPositionService();
            UserDetailService = RestClient.Instance.GetUserDetailService();
            ManageFundService = RestClient.Instance.GetManageFundService();
            // True when the user parameter "prarr" is a JSON array holding an element whose string
            // form equals "MTF". It must be set before CreateSegment runs, because that method
            // reads it to decide whether to build the MTF radio button.
            IsMTFEnable = ((JArray)RestClient.Instance.UserParameter.GetUserParameter("prarr")).Any(p => p.ToString().Equals("MTF"));
            FontIcon.getInstance().setIcon(HoldingBagNameIcon, FontIcon.HOLDINGS);
            ApplyTapRecognizer();
            // CreateSegment has to run before the null check below, because it sets SegmentType
            // and sends the first limit request.
            CreateSegment();
            // FundBalanceResponse receives the result; the max payout is then requested only for
            // the segment CreateSegment selected.
            ManageFundService.FundAvailableBalance(FundBalanceResponse);
            if (SegmentType != null)
            {
                ManageFundService.FundMaxPayout(SegmentType, FundMaxResponse);
            }
        }

        /// <summary>
        /// Runs on every appearance, unlike the limit request, which is sent only at construction
        /// or on a retry tap.
        /// </summary>
        public override void onAppearing()
        {
            TopExchange();
            // Holdings, positions and orders reload here. The position tile's retry tap sends the
            // same lot-weight request, and the order load is chained: COPriceResponse requests the
            // order book only after the CO flag arrives.
            HoldingService.GetHoldingVisualisationData(HoldingDataResponse);
            UserDetailService.GetLotWeight(ProcessGetLotWeight, false);
            OrderService.GetCOPriceFlag(COPriceResponse);
            HandleMarketRecommendationData();
        }

        /// <summary>
        /// Stops the periodic updates that HoldingDataResponse and PositionDataResponse start after
        /// a successful load, so they do not keep running while the page is hidden.
        /// </summary>
        public override void onDisappearing()
        {
            HoldingService.StopHoldingsUpdate();
            positionService.StopPositionsUpdate();
        }

        /// <summary>
        /// Must be called after HoldingNSEList is set; HoldingDataResponse calls it on the main
        /// thread right after assigning the list.
        /// </summary>
        private void SetUnderLinePieChartData()
        {
            UnderLinePieChart.SetPieData(HoldingNSEList);
        }

        /// <summary>
        /// Wires two kinds of taps. Taps on tiles, chart boxes and the limit progress bar navigate
        /// through OpenView. Taps on a no-data label show that tile's spinner, hide the label and
        /// send the tile's request again with the same callback, so the normal response path
        /// redraws the tile. Every handler is attached through the wrapper's TapGestureRecognizer
        /// property.
        /// </summary>
        private void ApplyTapRecognizer()
        {
            CustomTapGestureRecognizer tapGestureForHoldingLayout = new CustomTapGestureRecognizer();
            tapGestureForHoldingLayout.Tapped += (s, e) =>
            {
                OpenView("Holding View");
            };

            CustomTapGestureRecognizer tapGestureForMarketTrendLayout = new CustomTapGestureRecognizer();
            tapGestureForMarketTrendLayout.Tapped += (s, e) =>
            {
                OpenView("Market View");
            };

            CustomTapGestureRecognizer tapGestureForLimitsLayout = new CustomTapGestureRecognizer();
            tapGestureForLimitsLayout.Tapped += (s, e) =>
            {
                OpenView("Limit View");
            };

            CustomTapGestureRecognizer tapGestureForPositionView = new CustomTapGestureRecognizer();
            tapGestureForPositionView.Tapped += (s, e) =>
            {
                OpenView("Position View");
            };

            CustomTapGestureRecognizer tapGesturForOrders = new CustomTapGestureRecognizer();
            tapGesturForOrders.Tapped += (s, e) =>
            {
                OpenView("Order View");
            };

            CustomTapGestureRecognizer tapGestureForCalls = new CustomTapGestureRecognizer();
            tapGestureForCalls.Tapped += (s, e) =>
            {
                OpenView("Recommendation View");
            };

            CustomTapGestureRecognizer tapGestureHoldingsData = new CustomTapGestureRecognizer();
            tapGestureHoldingsData.Tapped += (s, e) =>
            {
                // The spinner is shown before the request; HoldingDataResponse hides it whichever
                // way the call turns out.
                HoldingIndicator.IsVisible = true;
                HoldingIndicator.IsRunning = true;
                UnderLineNoDataLabel.IsVisible = false;
                HoldingService.GetHoldingVisualisationData(HoldingDataResponse);
            };

            CustomTapGestureRecognizer tapGestureMarketData = new CustomTapGestureRecognizer();
            tapGestureMarketData.Tapped += (s, e) =>
            {
                // The market and recommendation no-data labels both retry by asking for research
                // calls again.
                HandleMarketRecommendationData();
            };

            CustomTapGestureRecognizer tapGestureMarketRecommendationData = new CustomTapGestureRecognizer();
            tapGestureMarketRecommendationData.Tapped += (s, e) =>
            {
                HandleMarketRecommendationData();
            };

            CustomTapGestureRecognizer tapGestureLimitsData = new CustomTapGestureRecognizer();
            tapGestureLimitsData.Tapped += (s, e) =>
            {
                LimitIndicator.IsVisible = true;
                LimitIndicator.IsRunning = true;
                LimitNoDataLabel.IsVisible = false;
                // The retry asks for LimitType.ALL, not the segment picked in the radio group.
                LimitService.GetAllLimits(Utility.LimitType.ALL, LimitResponse);

            };

            CustomTapGestureRecognizer tapGestureOrderData = new CustomTapGestureRecognizer();
            tapGestureOrderData.Tapped += (s, e) =>
            {
                OrderIndicator.IsVisible = true;
                OrderIndicator.IsRunning = true;
                OrderNoDataLabel.IsVisible = false;
                // The retry starts from the CO price flag, so the order book reloads through
                // COPriceResponse just as it does in onAppearing.
                OrderService.GetCOPriceFlag(COPriceResponse);
            };

            CustomTapGestureRecognizer tapGestureForPositionData = new CustomTapGestureRecognizer();
            tapGestureForPositionData.Tapped += (s, e) =>
            {
                PositionIndicator.IsVisible = true;
                PositionIndicator.IsRunning = true;
                PositionNoDataLabel.IsVisible = false;
                // Position retry goes through the lot-weight request with ProcessGetLotWeight as
                // its callback, the same call onAppearing makes.
                UserDetailService.GetLotWeight(ProcessGetLotWeight, false);
            };

            CustomTapGestureRecognizer tapGestureForNoHoldingLabel = new CustomTapGestureRecognizer();
            tapGestureForNoHoldingLabel.Tapped += (s, e) =>
            {
                OpenView("Holding View");
            };

            CustomTapGestureRecognizer tapGestureForNoMarketTrendLayout = new CustomTapGestureRecognizer();
            tapGestureForNoMarketTrendLayout.Tapped += (s, e) =>
            {
                OpenView("Market View");
            };

            CustomTapGestureRecognizer tapGestureForNoLimitsLayout = new CustomTapGestureRecognizer();
            tapGestureForNoLimitsLayout.Tapped += (s, e) =>
            {
                OpenView("Limit View");
            };

            HoldingLayout.GestureRecognizers.Add(tapGestureForHoldingLayout.TapGestureRecognizer);
            MarketTrendLayout.GestureRecognizers.Add(tapGestureForMarketTrendLayout.TapGestureRecognizer);
            LimitLayout.GestureRecognizers.Add(tapGestureForLimitsLayout.TapGestureRecognizer);
            PositionLayout.GestureRecognizers.Add(tapGestureForPositionView.TapGestureRecognizer);
            OrderLayout.GestureRecognizers.Add(tapGesturForOrders.TapGestureRecognizer);
            TableLayout.GestureRecognizers.Add(tapGestureForCalls.TapGestureRecognizer);
            UnderLineNoDataLabel.GestureRecognizers.Add(tapGestureHoldingsData.TapGestureRecognizer);
            MarketNoDataLabel.GestureRecognizers.Add(tapGestureMarketData.TapGestureRecognizer);
            RecommendationNoDataLabel.GestureRecognizers.Add(tapGestureMarketRecommendationData.TapGestureRecognizer);
            LimitNoDataLabel.GestureRecognizers.Add(tapGestureLimitsData.TapGestureRecognizer);
            OrderNoDataLabel.GestureRecognizers.Add(tapGestureOrderData.TapGestureRecognizer);
            PositionNoDataLabel.GestureRecognizers.Add(tapGestureForPositionData.TapGestureRecognizer);
            MarketPieChartBox.GestureRecognizers.Add(tapGestureForNoMarketTrendLayout.TapGestureRecognizer);
            UnderLinePieChartBox.GestureRecognizers.Add(tapGestureForNoHoldingLabel.TapGestureRecognizer);
            LimitProgressbar.GestureRecognizers.Add(tapGestureForNoLimitsLayout.TapGestureRecognizer);
        }

        /// <summary>
        /// Calls the research-call service statically with the "Trading Calls" category;
        /// ResearchDetailResponse fills the recommendation tile.
        /// </summary>
        private void HandleMarketRecommendationData()
        {
            ZenberixResearchCallService.GetResearchCalls(Trading_Calls, ResearchDetailResponse);
        }

        /// <summary>
        /// Maps a view label to an item in the main page's expandable list; the cast assumes the
        /// application's main page is a MainPage. On a tablet, "Market View" and "Recommendation
        /// View" get their own dashboards and every other label opens TradeDashboard. On a phone
        /// each label opens a specific item, and a label that matches no branch does nothing.
        /// </summary>
        private void OpenView(string openFor)
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                if (openFor.Equals("Market View"))
                {
                    ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("MarketHomeView", "MarketOverviewDashboard");
                }
                else if (openFor.Equals("Recommendation View"))
                {
                    ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("ScannersRecommendationDashboard", null);

                }
                else
                {
                    ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("TradeDashboard", null);
                }
            }
            else
            {
                // The phone branch sends orders, positions, limits and holdings to sub-items of
                // "Trade".
                if (openFor.Equals("Order View"))
                {
                    ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("Trade", "OrderView");
                }
                else if (openFor.Equals("Position View"))
                {
                    ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("Trade", "PositionView");
                }
                else if (openFor.Equals("Limit View"))
                {
                    ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("Trade", "LimitsView");
                }
                else if (openFor.Equals("Holding View"))
                {
                    ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("Trade", "HoldingsView");
                }
                else if (openFor.Equals("Market View"))
                {
                    // Low-end Android phones open the index detail view instead of the market home
                    // view.
                    if (App.isAndroidLowPhone)
                    {
                        ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("Market", "IndexDetailView");
                    }
                    else
                    {
                        ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("MarketHomeView", "");
                    }
                }
                else if (openFor.Equals("Recommendation View"))
                {
                    ((MainPage)Application.Current.MainPage).expandableListView.SelectItem("OmneResearchCategories", null);
                }
            }
        }

        /// <summary>
        /// Handles the limit response. It hides both the global and the tile spinner before
        /// checking the code. Code 1 draws the used/available bar from the model's utilized amount
        /// and net cash. Any other code hides the bar and amounts and shows the tap-to-retry label.
        /// </summary>
        private void LimitResponse(LimitModel limitModel, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();
            LimitIndicator.IsVisible = false;
            LimitIndicator.IsRunning = false;
            if (code == 1)
            {
                CalculateProgressbarData(limitModel.Utilizedamount, limitModel.Netcashavailable);
                LimitProgressbarRelativeLayout.IsVisible = true;
                AvailableValLayout.IsVisible = true;
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                 {
                     LimitNoDataLabel.Text = L10n.Localize("UNABLE_TO_LOAD_DATA_TAB_TO_RETRY", "");
                     LimitProgressbarRelativeLayout.IsVisible = false;
                     AvailableValLayout.IsVisible = false;
                     NoDataLayout.IsVisible = true;
                     LimitNoDataLabel.IsVisible = true;
                 });

            }
        }

        /// <summary>
        /// Turns the two amount strings into the JSON the custom progress bar draws:
        /// {"bardata":[{"color":hex,"value":percent},…],"height":"25"}. For example, Utilized "250"
        /// and Available "750" give a total of 1000, so the bar has a NegativeTrand part of 25 and
        /// a PositiveTrand part of 75.
        /// </summary>
        private void CalculateProgressbarData(string Utilized, string Available)
        {
            JObject progess = new JObject();
            JArray barData = new JArray();
            // The nullable sum from ParseDouble is cast to double; a total of zero or below goes
            // to the else branch, which draws one grey part of 100.
            double totalAmount = (double)(Utility.ParseDouble(Utilized) + Utility.ParseDouble(Available));
            if (totalAmount > 0)
            {
                double usedPer = (Utility.ParseDouble(Utilized) * 100 / totalAmount).Value;
                double availablePer = (Utility.ParseDouble(Available) * 100 / totalAmount).Value;
                // A part whose share is not above zero is left out, so a fully used or fully free
                // limit draws a single part.
                if (usedPer > 0)
                {
                    JObject jUsed = new JObject();
                    jUsed.Add("color", Utility.ColorToHexCode("NegativeTrand"));
                    jUsed.Add("value", usedPer);
                    barData.Add(jUsed);
                }

                if (availablePer > 0)
                {
                    JObject jAvailable = new JObject();
                    jAvailable.Add("color", Utility.ColorToHexCode("PositiveTrand"));
                    jAvailable.Add("value", availablePer);
                    barData.Add(jAvailable);
                }

                if (Utilized.Equals("0.00") && Available.Equals("0.00"))
                {
                    JObject jNotAvailable = new JObject();
                    jNotAvailable.Add("color", Utility.ColorToHexCode("Light_Secondary_Text"));
                    jNotAvailable.Add("value", 100);
                    barData.Add(jNotAvailable);
                }
            }
            else
            {
                // For example, "0.00" and "0.00" add up to a total of 0, which lands here and
                // gives one Light_Secondary_Text part filling the bar.
                JObject jNotAvailable = new JObject();
                jNotAvailable.Add("color", Utility.ColorToHexCode("Light_Secondary_Text"));
                jNotAvailable.Add("value", 100);
                barData.Add(jNotAvailable);
            }

            string height = "25";
            progess.Add("bardata", barData);
            progess.Add("height", height);

            // The raw strings, not the percentages, are formatted for the two labels; the bar JSON
            // goes to DrowProgressBar as a string.
            Device.BeginInvokeOnMainThread(() =>
            {
                LimitNoDataLabel.IsVisible = false;
                AvailableLabelValue.Text = CurrencyConverter.FormatCurrencyValue(2, Available, null);
                UsedLabelValue.Text = CurrencyConverter.FormatCurrencyValue(2, Utilized, null);
                LimitProgressbar.DrowProgressBar(progess.ToString());
            });
        }


        /// <summary>
        /// Reads the primary and secondary index models as a tuple. Each one is applied only when
        /// it is not null, so a missing model leaves that side of the index tile as it was.
        /// </summary>
        private void TopExchange()
        {
            var (pindexmodel, sindexmodel) = Utility.SetTopExchangesIndices();
            Device.BeginInvokeOnMainThread(() =>
            {
                if (pindexmodel != null)
                {
                    IndexLayout.SetPrimaryExchangeData(pindexmodel);
                }
                if (sindexmodel != null)
                {
                    IndexLayout.SetSecondaryExchangeData(sindexmodel);
                }

            });
        }

        /// <summary>
        /// Hides the market and recommendation spinners and empties the recommendation list; it
        /// does not read any of its arguments.
        /// </summary>
        private void DashbaordDataResponse(ObservableCollection<NewsRecommendationModel> list, JArray IndexData, int code, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MarketIndicator.IsVisible = false;
                MarketIndicator.IsRunning = false;
                RecommendationIndicator.IsVisible = false;
                RecommendationIndicator.IsRunning = false;
                RecommendationLayout.Children.Clear();
            });
        }

        /// <summary>
        /// Handles the holdings response. Success depends on holdings being non-null, not on code.
        /// On success the gain/loss tile binds to the Holdings object, periodic updates start, and
        /// the pie chart is drawn from the supplied list. Otherwise the chart, icon and title are
        /// hidden and the tap-to-retry label is shown.
        /// </summary>
        private void HoldingDataResponse(ObservableCollection<PieChartData> HoldingPiechartList, Holdings holdings, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();

            Device.BeginInvokeOnMainThread(() =>
            {
                HoldingIndicator.IsVisible = false;
                HoldingIndicator.IsRunning = false;
            });

            if (holdings != null)
            {
                GainLossLayout.BindingContext = holdings;
                HoldingService.StartHoldingsUpdate();
                // Old bindings are removed before new ones are set, so the labels follow the
                // properties of the newly received Holdings object.
                GainLossValueText.RemoveBinding(Label.TextProperty);
                GainLossValueText.RemoveBinding(Label.TextColorProperty);
                TotalValueText.RemoveBinding(Label.TextProperty);
                GainLossValueText.SetBinding(Label.TextProperty, "TotalDayPNLStr");
                GainLossValueText.SetBinding(Label.TextColorProperty, "TotalDayColor");

                HoldingNSEList = HoldingPiechartList;
                IsHoldingCompleted = true;

                Device.BeginInvokeOnMainThread(() =>
                {
                    UnderLinePieChart.IsVisible = true;
                    UnderLinePieChartBox.IsVisible = true;
                    UnderLineNoDataLabel.IsVisible = false;
                    HoldingBagNameIcon.IsVisible = true;
                    HoldingTextNameLabel.IsVisible = true;
                    // The total-value binding is removed off the UI thread above and set again
                    // inside this main-thread block.
                    TotalValueText.SetBinding(Label.TextProperty, "TotalValueStr");
                    SetUnderLinePieChartData();
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UnderLinePieChart.IsVisible = false;
                    UnderLinePieChartBox.IsVisible = false;
                    UnderLineNoDataLabel.IsVisible = true;
                    HoldingBagNameIcon.IsVisible = false;
                    HoldingTextNameLabel.IsVisible = false;
                    UnderLineNoDataLabel.Text = L10n.Localize("UNABLE_TO_LOAD_DATA_TAB_TO_RETRY", "");
                });
            }
        }

        /// <summary>
        /// Binds the position tile to the position service and counts positions by the sign of
        /// NetQty. For example, NetQty values 10, -5, 0 and 0 give long 1, short 1 and closed 2.
        /// Code 1 shows the counts and code -1 shows the retry label. Any other code only hides the
        /// spinner.
        /// </summary>
        private void PositionDataResponse(ObservableCollection<PositionModel> positions, int code, string message)
        {
            PositionLayout.BindingContext = positionService;

            Device.BeginInvokeOnMainThread(() =>
            {
                PositionIndicator.IsVisible = false;
                PositionIndicator.IsRunning = false;
            });

            if (code == 1)
            {
                positionService.StartPositionsUpdate();
                IsPositionCompleted = true;
                positionLong = 0;
                positionShort = 0;
                positionClosed = 0;
                foreach (PositionModel positionOrder in positions)
                {
                    if (positionOrder.NetQty == 0)
                    {
                        positionClosed++;
                    }
                    else if (positionOrder.NetQty < 0)
                    {
                        positionShort++;
                    }
                    else
                    {
                        positionLong++;
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    PositionLayoutOne.IsVisible = true;
                    PositionNoDataLabel.IsVisible = false;
                    LongPosition.Text = positionLong.ToString();
                    ShortPosition.Text = positionShort.ToString();
                    ClosedPosition.Text = positionClosed.ToString();
                });
            }
            else if (code == -1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    PositionLayoutOne.IsVisible = false;
                    PositionNoDataLabel.IsVisible = true;
                    PositionNoDataLabel.Text = L10n.Localize("UNABLE_TO_LOAD_DATA_TAB_TO_RETRY", "");

                });
            }
        }

        /// <summary>
        /// Stores the CO flag on the shared RestClient before asking for orders, whatever the code,
        /// so the order request always follows.
        /// </summary>
        private void COPriceResponse(bool flag, int code, string message)
        {
            RestClient.Instance.CoFlag = flag;

            OrderService.GetAllOrders(filterType, null, OrderBookResponse);
        }

        /// <summary>
        /// Counts orders into pending, traded and other buckets by exact, case-sensitive status
        /// text. A status not listed in the switch is counted nowhere, so the three numbers can add
        /// up to fewer than the number of orders. For example, statuses open, complete and rejected
        /// give pending 1, traded 1 and others 1.
        /// </summary>
        private void OrderBookResponse(ObservableCollection<OrderModel> orders, int code, string message)
        {
            CustomActivityIndicatorManager.Hide();

            Device.BeginInvokeOnMainThread(() =>
            {
                OrderIndicator.IsVisible = false;
                OrderIndicator.IsRunning = false;
            });

            if (code == 1)
            {
                IsOrderCompleted = true;
                completed = 0; pending = 0; others = 0;
                foreach (OrderModel order in orders)
                {
                    Log.print("order.Status: " + order.Status);
                    switch (order.Status)
                    {
                        case "open":
                        case "validation pending":
                        case "trigger pending":
                        case "modify after market order req received":
                        case "after market order req received":
                            pending++;
                            break;
                        case "complete":
                            completed++;
                            break;
                        case "cancelled":
                        case "rejected":
                            others++;
                            break;
                    }
                }


                Device.BeginInvokeOnMainThread(() =>
                {
                    OrderNoDataLabel.IsVisible = false;
                    OderLayoutOne.IsVisible = true;
                    PendingOrder.Text = pending.ToString();
                    TradedOrder.Text = completed.ToString();
                    OtherOrder.Text = others.ToString();
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    OrderNoDataLabel.IsVisible = true;
                    OrderNoDataLabel.Text = L10n.Localize("UNABLE_TO_LOAD_DATA_TAB_TO_RETRY", "");
                    OderLayoutOne.IsVisible = false;
                    IsOrderCompleted = false;
                });
            }
        }

        /// <summary>
        /// Fills the recommendation tile with at most five subject labels. The first five items are
        /// checked, and an item with an empty description gets no label but still counts toward the
        /// five. For example, with seven items where the second is empty, labels appear for items
        /// 1, 3, 4 and 5.
        /// </summary>
        private void ResearchDetailResponse(ObservableCollection<OmneResearchCallModel> ResearchDetailList, int code, string message)
        {
            if (code == 1 && ResearchDetailList != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The clear is queued on the main thread before any label is added, so the new
                    // labels are not wiped out.
                    RecommendationLayout.Children.Clear();
                });

                int nolist = 0;
                foreach (OmneResearchCallModel model in ResearchDetailList)
                {
                    if (nolist == 5)
                    {
                        break;
                    }
                    OmneResearchCallModel model1 = model;
                    if (!model1.description.Equals(""))
                    {
                        Label title = new Label
                        {
                            Text = model1.subject,
                            TextColor = (Color)Application.Current.Resources["Primary_text"],
                            FontSize = 12,
                            MinimumHeightRequest = 30,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.StartAndExpand
                        };
                        // Labels are built on the calling thread, but each one is added to the
                        // layout through a main-thread call.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            RecommendationLayout.Children.Add(title);
                        });
                    }
                    nolist++;
                }
            }

            // Sets visibility separately from the list contents. A null list shows the retry text.
            // An empty list shows the no-data label without changing its text. A non-empty list
            // shows the layout, even if every item was skipped for an empty description.
            Device.BeginInvokeOnMainThread(() =>
            {
                TableLayout.IsVisible = true;
                if (ResearchDetailList != null)
                {
                    if (ResearchDetailList.Count > 0)
                    {
                        RecommendationNoDataLabel.IsVisible = false;
                        RecommendationLayout.IsVisible = true;
                    }
                    else
                    {
                        RecommendationNoDataLabel.IsVisible = true;
                        RecommendationLayout.IsVisible = false;
                    }
                }
                else
                {
                    RecommendationNoDataLabel.Text = L10n.Localize("UNABLE_TO_LOAD_DATA_TAB_TO_RETRY", "");
                    RecommendationNoDataLabel.IsVisible = true;
                    RecommendationLayout.IsVisible = false;
                }

            });
        }

        /// <summary>
        /// Registers this page as the radio group's listener, then builds CASH, FO and CUR buttons,
        /// plus MTF when it is enabled. Each segment title adds a button for every code it
        /// contains. The first match selects that button, sets SegmentType and requests that
        /// segment's limits, and flag stops later matches from doing the same. For example, titles
        /// ["FO","CASH"] select FO and then add CASH unselected.
        /// </summary>
        private void CreateSegment()
        {
            // Custom Radio button Group 
            segmentGroup.listner = this;
            segmentGroup.IsOrientationHorizontal(true);
            CustomRadioButton cashRadio = new CustomRadioButton();
            cashRadio.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
            cashRadio.RadioButtonLabelText = "CASH";
            cashRadio.ClassId = "CASH";

            CustomRadioButton foRadio = new CustomRadioButton();
            foRadio.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
            foRadio.RadioButtonLabelText = "FO";
            foRadio.ClassId = "FO";

            CustomRadioButton curRadio = new CustomRadioButton();
            curRadio.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
            curRadio.RadioButtonLabelText = "CUR";
            curRadio.ClassId = "CUR";

            if (IsMTFEnable)
            {
                MTFRadio = new CustomRadioButton();
                MTFRadio.PrepareRadioButton((Color)Application.Current.Resources["Dark_Secondary_Text"], 20, 30, (Style)Application.Current.Resources["App_RadioLabelStyle"]);
                MTFRadio.RadioButtonLabelText = "MTF";
                MTFRadio.ClassId = "MTF";
            }


            // Within a single title the checks run in the order CASH, FO, CUR, so a title
            // containing several codes selects CASH first.
            limitSegment = Utility.GetLimitSegment();
            foreach (string title in limitSegment)
            {
                if (title.Contains("CASH"))
                {
                    segmentGroup.AddRadioButton(cashRadio);
                    if (!flag)
                    {

                        SegmentType = "CASH";
                        segmentGroup.SetSelectedButton(cashRadio);
                        LimitService.GetAllLimits(Utility.LimitType.CASH, LimitResponse);
                        flag = true;
                    }
                }
                if (title.Contains("FO"))
                {
                    segmentGroup.AddRadioButton(foRadio);
                    if (!flag)
                    {
                        SegmentType = "FO";
                        segmentGroup.SetSelectedButton(foRadio);
                        LimitService.GetAllLimits(Utility.LimitType.FO, LimitResponse);
                        flag = true;
                    }

                }
                if (title.Contains("CUR"))
                {
                    segmentGroup.AddRadioButton(curRadio);
                    if (!flag)
                    {
                        SegmentType = "CUR";
                        segmentGroup.SetSelectedButton(curRadio);
                        LimitService.GetAllLimits(Utility.LimitType.CUR, LimitResponse);
                        flag = true;
                    }

                }
            }


            // The MTF button is added last and is never the initial selection, so no limit request
            // is sent for it here.
            if (IsMTFEnable)
            {
                segmentGroup.AddRadioButton(MTFRadio);
            }


        }
    }
}
