/*
 * Hosts the market dashboard as a segment bar above a horizontal carousel, with one page per
 * widget name. The constructor builds the name list and fills both controls with one spinner
 * placeholder per name, then wires the two events. Choosing a segment moves the carousel, and a
 * carousel position change selects the matching segment and swaps the placeholder for the real
 * widget view. Each widget view is created on its first visit and reused afterwards, with
 * onAppearing called on every visit.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class MarketHomeView : WidgetView
    {
        CarouselViewModel carouselviewmodel;
        MainPage Page;
        List<string> WidgetViewsList;
        MarketOverviewPage MarketOverview;
        TopMarketView TopMarketView;
        BulkBlockView BulkBlockView;
        FiiDiiView FiiDiiView;
        CorporateActionsPage CorporateActionsPage;
        MarketMainPage MarketMainPage;
        IndianMarketMainPage IndianMarketMainPage;
        ExchangeMessageView ExchangeMessageView;
        MarketStatusView MarketStatusView;

        /// <summary>
        /// PrepareWidgetViewList and carouselviewmodel must both exist before loadUI, which
        /// iterates the list. The handlers are attached last, so LoadDashboard sets Position to 0
        /// before either handler is subscribed.
        /// </summary>
        public MarketHomeView(MainPage page)
        {
            Page = page;
            InitializeComponent();
            PrepareWidgetViewList();
            carouselviewmodel = new CarouselViewModel(0);
            loadUI();
            segementControls.SelectedSegmentChanged += OnSegmentSelect;
            CarouselView.PositionSelected += OnPositionSelected;
            OnPositionSelected(CarouselView, CarouselView.Position);
        }

        void loadUI()
        {
            LoadDashboard();
        }

        /// <summary>
        /// Adds each name as a segment together with a ContentView holding a running
        /// ActivityIndicator, so segment i and carousel item i always refer to the same widget
        /// name.
        /// </summary>
        void LoadDashboard()
        {
            foreach (var widget in WidgetViewsList)
            {
                segementControls.AddSegment(widget);

                var stckLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = {
                    new ActivityIndicator
                    {
                        IsVisible = true,
                        IsRunning = true,
                        BackgroundColor = Color.Transparent,
                        Color = (Color)Application.Current.Resources["Primary"]
                    }
                }
                };

                carouselviewmodel.ItemsSource.Add(new ContentView { Content = stckLayout });
            }
            CarouselView.ItemsSource = carouselviewmodel.ItemsSource;
            CarouselView.Position = 0;
        }

         void OnSegmentSelect(object senderObj, int segmentIndex)
        {
            CarouselView.Position = segmentIndex;
        }

        /// <summary>
        /// The name and the placeholder are both looked up by the same index. Only Top Market,
        /// Exchange Messages and Market Status get real content; any other name keeps its spinner.
        /// </summary>
        void OnPositionSelected(object senderObj, int segmentIndex)
        {
            var widgetName = WidgetViewsList[segmentIndex];

            var content = (ContentView)CarouselView.ItemsSource.GetItem(segmentIndex);
            // Keeps the segment bar in step when the carousel is swiped rather than tapped.
            segementControls.SelectedSegment = segmentIndex;

            if (widgetName == "Top Market")
            {
                if (TopMarketView == null)
                {
                    TopMarketView = new TopMarketView();
                }
                TopMarketView.onAppearing();

                // Assigning the cached view replaces the spinner, and the same instance is
                // reassigned on later visits.
                content.Content = TopMarketView;
            }
            else if (widgetName == "Exchange Messages")
            {
                if (ExchangeMessageView == null)
                {
                    ExchangeMessageView = new ExchangeMessageView();
                }
                ExchangeMessageView.onAppearing();

                content.Content = ExchangeMessageView;
            }
            else if (widgetName == "Market Status")
            {
                if (MarketStatusView == null)
                {
                    MarketStatusView = new MarketStatusView();
                }
                MarketStatusView.onAppearing();

                content.Content = MarketStatusView;
            }
        }

        /// <summary>
        /// Reads the text through Utility.ReadFile and parses it with JObject.Parse, which throws
        /// if the text is not a JSON object.
        /// </summary>
        JObject readFile(string fileName)
        {
            string sampleFile = Utility.ReadFile(fileName);
            var data = JObject.Parse(sampleFile);
            return data;
        }

        void PrepareWidgetViewList()
        {
            WidgetViewsList 
                    = new List<string>() {
                                    "Market Overview",
                                    "Top Market",
                                    "Bulk/Block Deals",
                                    "FII/DII",
                                    "Corporate Actions",
                                    "Global Market",
                                    "Indian Market",
                                    "Exchange Messages",
                                    "Market Status"
                        };
            // After these removals the list holds Top Market, Exchange Messages and Market Status,
            // which become segments and carousel positions 0, 1 and 2.
            WidgetViewsList.Remove("Global Market");
            WidgetViewsList.Remove("Indian Market");
            WidgetViewsList.Remove("Corporate Actions");
            WidgetViewsList.Remove("FII/DII");
            WidgetViewsList.Remove("Bulk/Block Deals");
            WidgetViewsList.Remove("Market Overview");
        }
    }
}
