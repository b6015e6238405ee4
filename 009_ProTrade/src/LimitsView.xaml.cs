/*
 * Shows the account's fund and margin limits in a table, either for all segments or for the one
 * picked in the segment control at the top. The constructor wires the table, segment control and
 * optional phone tabs, and loads two column layouts from JSON: one for all segments and one for a
 * single segment. Appearing, changing segment, retry and refresh all end in LoadLimits, which
 * shows a busy indicator and asks the limit service. LimitResponse then hides the indicator and
 * fills the table on the main thread. lType and HSConfigModelList are shared state:
 * SegmentValueChanged sets them together, and each later load and response reads them.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
namespace ProTrade
{
    public partial class LimitsView : WidgetView, ICustomTabView,HSTableViewListener<LimitModel>
    {
        HSTableView<LimitModel, DetailCell> HSTableView;
        ILimitService LimitService;
        /// <summary>
        /// HSConfigModelList is the layout in use and always points at one of the other two lists,
        /// which are read once in the constructor.
        /// </summary>
        List<HSTableCellConfigModel> HSConfigModelList=null, HSConfigModelList_All = null, HSConfigModelList_Segment = null;
        /// <summary>
        /// Holds the last requested limit type so onAppearing can reload the same segment.
        /// </summary>
        Utility.LimitType lType;
        /// <summary>
        /// Segment labels, in the same order as the control's indexes, so SelectedSegment can index
        /// straight into this array.
        /// </summary>
        String[] limitSegment;
        /// <summary>
        /// Counts limit requests so that only the response to the latest one is shown.
        /// </summary>
        int limitRequestId;
        public LimitsView()
        {
            InitializeComponent();

            LimitService = RestClient.Instance.GetLimitService();
            HSTableView = new HSTableView<LimitModel, DetailCell>();
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.listener = this;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.HeightRequest = 1;
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            // Row 1 is the star row, so the table fills the space between the segment bar (row 0)
            // and the tab view (row 2).
            MainGrid.Children.Add(HSTableView, 0, 1);

             limitSegment = Utility.GetLimitSegment();
            segementControls.AddSegments(limitSegment);
            segementControls.SelectedSegmentChanged += (senderObj, segmentIndex) => {
                SegmentValueChanged();
            };
            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;

            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                tabView.IsVisible = true;
                prepareNavigationBtn();
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                tabView.IsVisible = false;
            }
            // Both layouts are parsed up front, so switching segments only swaps a reference and
            // never reads the files again.
            HSConfigModelList_All = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.Limit.json"));
            HSConfigModelList_Segment = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.SegmentLimit.json"));
            HSConfigModelList = HSConfigModelList_All;
            // This runs last, so after construction the tab view is shown only on phones,
            // whose tabs were just prepared.
            tabView.IsVisible = DeviceInfo.Idiom == DeviceIdiom.Phone;
        }

        /// <summary>
        /// Renames in place only the first entry whose title matches exactly (case-sensitive).
        /// Because it changes the list object itself, the change stays for every later load that
        /// uses that list.
        /// </summary>
        private void FilterList(List<HSTableCellConfigModel> list)
        {
            for(int i=0;i<list.Count;i++)
            {
                if(list[i].Title.Equals("Net Cash Available"))
                {
                    list[i].Title = "Net Limit Available";
                    break;
                }
            }
        }
        /// <summary>
        /// The order of buttons added here sets the tags that onTabClicked checks, from 0 for
        /// positions to 3 for holdings.
        /// </summary>
        void prepareNavigationBtn()
        {
            tabView.customTabView = this;
            var list = new List<TabButtonData>();
            TabButtonData button_1 = new TabButtonData();
            
            button_1.title = L10n.Localize("TAB_POSITIONS", "");
            button_1.icon = FontIcon.POSITION;
            button_1.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            list.Add(button_1);

            TabButtonData button_2 = new TabButtonData();
            
            button_2.title = L10n.Localize("TAB_TRADE_BOOK", "");
            button_2.icon = FontIcon.TRADE_BOOK;
            button_2.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            list.Add(button_2);

            TabButtonData button_3 = new TabButtonData();
            
            button_3.title = L10n.Localize("POSITION_ORDER_BOOK", "");
            button_3.icon = FontIcon.ORDER_BOOK;
            button_3.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            list.Add(button_3);

            TabButtonData button_4 = new TabButtonData();
           
            button_4.title = L10n.Localize("TAB_HOLDINGS", "");
            button_4.icon = FontIcon.HOLDINGS;
            button_4.iconColor = (Color)Application.Current.Resources["TBIconColor"];
            list.Add(button_4);

            tabView.prepareTabs(list);
        }
         public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            // The cast throws if the application's main page is not a MainPage.
            MainPage mainPage = (MainPage)Application.Current.MainPage;
            // A tag outside 0–3 does nothing.
            if(navigationButtonView.tag == 0)
                {
                    mainPage.expandableListView.SelectItem("Trade","PositionView");
                }
                else if(navigationButtonView.tag == 1)
                {
                    mainPage.expandableListView.SelectItem("Trade","TradeBookView");
                }
                else if(navigationButtonView.tag == 2)
                {
                    mainPage.expandableListView.SelectItem("Trade","OrderView");
                }
                else if(navigationButtonView.tag == 3)
                {
                    mainPage.expandableListView.SelectItem("Trade","HoldingsView");
                }
           
        }

        /// <summary>
        /// The code and message arguments are ignored. A failed call still passes its model to the
        /// table, which handles a no-data or retry state.
        /// </summary>
        private void LimitResponse(LimitModel limitModel, int code , string message)
        {
            CustomActivityIndicatorManager.Hide();
            Device.BeginInvokeOnMainThread(()=>
            {
                // HSConfigModelList is read when the queued action runs, not when the request was
                // made. If the segment changes in between, the newer layout is used.
                HSTableView.LoadModel(limitModel, HSConfigModelList);
            });

        }

        public void SegmentValueChanged()
        {
            // Resets to ALL first, so a label outside the four cases falls back to the
            // all-segments layout.
            lType = Utility.LimitType.ALL;
            HSConfigModelList = HSConfigModelList_All;
            // For example, if index 2 holds "CUR", the request uses LimitType.CUR and the
            // single-segment layout.
            switch (limitSegment[segementControls.SelectedSegment])
            {
                case "CASH":
                    lType = Utility.LimitType.CASH;
                    HSConfigModelList = HSConfigModelList_Segment;
                    break;
                case "FO":
                    lType = Utility.LimitType.FO;
                    HSConfigModelList = HSConfigModelList_Segment;
                    break;
                case "CUR":
                    lType = Utility.LimitType.CUR;
                    HSConfigModelList = HSConfigModelList_Segment;
                    break;
                case "COM":
                    lType = Utility.LimitType.COM;
                    HSConfigModelList = HSConfigModelList_Segment;
                    break;
            }
            LoadLimits(lType);
        }

        private void LoadLimits(Utility.LimitType limit)
        {
            // The indicator is hidden only in LimitResponse, so it stays up until the service
            // calls back.
            CustomActivityIndicatorManager.Show();
            int requestId = ++limitRequestId;
            LimitService.GetAllLimits(limit, (model, code, message) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (requestId == limitRequestId)
                        LimitResponse(model, code, message);
                    else
                        CustomActivityIndicatorManager.Hide();
                });
            });
        }
        public override void onAdd()
        {

        }

        public override void onMaximize()
        {

        }

        public override void onMinimize()
        {

        }

        public override void onPause()
        {

        }

        public override void onRemove()
        {

        }

        public override void onResize()
        {

        }

        public override void onResume()
        {

        }
        public override void onLandscapeChange()
        {

        }
        public override void onPotraitChange()
        {

        }
        public override void onAppearing()
        {
            MainPage.MenuItems.HomeMainPageIcon();
            // Until a segment change sets lType, the first load uses the enum's default value
            // together with the all-segments layout set in the constructor.
            LoadLimits(lType);
        }
        public override void onDisappearing()
        {

        }
        public void OnItemSelected(int selectedItemIndex, LimitModel item)
        {

        }
        public void OnRetryButtonClicked()
        {
            // Works out the type again from the current selection instead of reusing lType, so the
            // data and the layout match what is shown.
            SegmentValueChanged();
        }

        public void OnTableRefreshSelected()
        {
           SegmentValueChanged();
        }

        public void ScrollToIndex(double x, double y)
        {
        }
    }
}
