/*
 * Shows the user's trading positions in an expandable table, with a TODAY/OVERALL segment, a
 * filter popup and a per-row context menu of actions. Loading runs as a chain: appearing, retry,
 * refresh and filter changes first request lot weight, and ProcessGetLotWeight calls
 * loadPositionsData on success. loadPositionsData maps the selected segment to a PositionType and
 * asks the position service for positions. Its callback, PositionDataResponse, fills the table on
 * the main thread and starts live updates, which onDisappearing stops. Row actions arrive through
 * OnMenuItemSelected and are dispatched by menu index in ActionSelected to detail, conversion,
 * square-off or exercise widgets.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using ProTrade;
using Rg.Plugins.Popup.Services;
using static ProTrade.Utility;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ProTrade
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class PositionView : WidgetView, ExpandableHSTableViewListener<PositionModel>, ICustomTabView, IPositionFilterDelegate
    {
        /// <summary>
        /// Built in the constructor and placed into MainGrid by HandleTableView, so it has no XAML
        /// declaration of its own.
        /// </summary>
        private ExpandableHSTableView<PositionModel, NewPositionViewCell> HSTableView;

        /// <summary>
        /// Also used as the BindingContext, so XAML bindings read their values from this service.
        /// </summary>
        private IPositionService positionService;
        /// <summary>
        /// Selected segment index, 0 for TODAY and 1 for OVERALL; loadPositionsData turns it into a
        /// PositionType.
        /// </summary>
        private int CurrenPositionIndex;
        /// <summary>
        /// Context menu options, fetched on the first onAppearing and reused on later appearances.
        /// </summary>
        private List<MenuOption> mListWithPPConversion;
        private List<ActionData> action = new List<ActionData>();
        /// <summary>
        /// Swaps the segment mapping in loadPositionsData: when false, index 0 gives DAY and 1
        /// gives NET; when true, the two are reversed.
        /// </summary>
        private bool IsNetPositionDefault;
        private PositionType positionType;
        /// <summary>
        /// Last filter reported by the popup; it stays null until OnFilterApplied runs and is
        /// passed as is to GetAllPositions.
        /// </summary>
        private FilterDataModel FilterPosition;
        /// <summary>
        /// One popup instance is kept so FilterButtonClicked can check whether this same page is
        /// already on the popup stack.
        /// </summary>
        private PositionFilterView _PositionFilter = new PositionFilterView();

        private FontIcon icon = FontIcon.getInstance();

        public PositionView()
        {
            // Must run before the named XAML elements (btn_1, PositionTypeSegment, MainGrid and
            // others) are touched below.
            InitializeComponent();
            CurrenPositionIndex = 0;
            positionService = RestClient.Instance.GetPositionService();
            BindingContext = positionService;

            icon.setIcon(btn_1, FontIcon.FILTER);
            // The popup reports the chosen filter back through OnFilterApplied.
            _PositionFilter.PositionFilterListener = this;

            MTMValueLabel.IsBoldFont = true;

            HSTableView = new ExpandableHSTableView<PositionModel, NewPositionViewCell>(ListViewCachingStrategy.RecycleElement); // Add in grid
            // AddSegments selects segment 0 before the change handler is attached on the next
            // lines, so that initial selection cannot start a load here.
            AddSegments(PositionTypeSegment, new string[] { "TODAY", "OVERALL" });
            PositionLayout.IsVisible = true;
            PositionTypeSegment.SelectedSegmentChanged += (senderObj, segmentIndex) => { OnPositionTypeValueChanged(); };
            // Lets the table call the listener methods implemented below, such as retry, refresh,
            // menu drawing and menu selection.
            HSTableView.ExpListener = this;

            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryMessageLabelText("Error data loading,\nSomething went wrong !!");
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            // Both branches hide the tab bar, so phones, desktops and tablets all get the same
            // result here.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom) // mobile
            {
                tabView.IsVisible = false;
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet) //Desktop or Tablet
            {
                tabView.IsVisible = false;
            }

            HandleTableView();
            PositionFilterLayout.IsVisible = true;
        }

        /// <summary>
        /// Callback for the lot-weight request; it is marshalled to the main thread because it
        /// updates the table.
        /// </summary>
        private void ProcessGetLotWeight(JObject data, int responseCode, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // A response code of 1 counts as success and continues the chain into loading
                // positions; any other code loads null into the table instead.
                if (responseCode == 1)
                {
                    loadPositionsData();
                }
                else
                {
                    HSTableView.LoadData(null);
                }
            });
        }

        /// <summary>
        /// Adds one segment per name in array order, then selects the first, so segment indexes
        /// follow the order of the names passed in.
        /// </summary>
        void AddSegments(SegmentControl segment, string[] segmentNameArray)
        {
            foreach (var i in segmentNameArray)
            {
                segment.AddSegment(i);
            }

            segment.SetSelectedSegment(0);
            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        void OnPositionTypeValueChanged()
        {
            CurrenPositionIndex = PositionTypeSegment.SelectedSegment;
            loadPositionsData();
        }

        /// <summary>
        /// Shows the activity indicator that PositionDataResponse hides once the service answers.
        /// </summary>
        void loadPositionsData()
        {
            CustomActivityIndicatorManager.Show();

            // Example: with IsNetPositionDefault false, index 1 (OVERALL) gives PositionType.NET.
            if (CurrenPositionIndex == 0)
            {
                this.positionType = IsNetPositionDefault ? PositionType.NET : PositionType.DAY;
            }
            else if (CurrenPositionIndex == 1)
            {
                this.positionType = IsNetPositionDefault ? PositionType.DAY : PositionType.NET;
            }
            else
            {
                Utility.MakeToast(L10n.Localize("SOMETHING_WRONG"));
                return;
            }

            positionService.GetAllPositions(positionType, FilterPosition, PositionDataResponse);
        }

        /// <summary>
        /// Builds four tabs in the order Trade Book, Order Book, Holdings and Limits; onTabClicked
        /// maps tags 0 to 3 to those same views in that order, so the two must be kept in step.
        /// </summary>
        private void prepareNavigationBtn()
        {
            tabView.customTabView = this;
            List<TabButtonData> dataArray = new List<TabButtonData>();

            var tabButton4_data = new TabButtonData()
            {
                title = L10n.Localize("TAB_TRADE_BOOK"),
                icon = FontIcon.TRADE_BOOK,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
            };
            dataArray.Add(tabButton4_data);

            var tabButton2_data = new TabButtonData()
            {
                title = L10n.Localize("POSITION_ORDER_BOOK"),
                icon = FontIcon.ORDER_BOOK,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
            };
            dataArray.Add(tabButton2_data);

            var tabButton3_data = new TabButtonData()
            {
                title = L10n.Localize("TAB_HOLDINGS"),
                icon = FontIcon.HOLDINGS,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
            };
            dataArray.Add(tabButton3_data);

            var tabButton5_data = new TabButtonData()
            {
                title = L10n.Localize("TAB_LIMITS"),
                icon = FontIcon.LIMITS,
                iconColor = (Color)Application.Current.Resources["TBIconColor"],
            };
            dataArray.Add(tabButton5_data);

            tabView.prepareTabs(dataArray);
        }

        /// <summary>
        /// Casts the app's main page to MainPage to reach its menu; a tag outside 0 to 3 does
        /// nothing.
        /// </summary>
        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            MainPage mainPage = (MainPage)Application.Current.MainPage;

            if (navigationButtonView.tag == 0)
            {
                mainPage.expandableListView.SelectItem("Trade", "TradeBookView");
            }
            else if (navigationButtonView.tag == 1)
            {
                mainPage.expandableListView.SelectItem("Trade", "OrderView");
            }
            else if (navigationButtonView.tag == 2)
            {
                mainPage.expandableListView.SelectItem("Trade", "HoldingsView");
            }
            else if (navigationButtonView.tag == 3)
            {
                mainPage.expandableListView.SelectItem("Trade", "LimitsView");
            }
        }

        public void OnNavigationBtnClicked(CustomNavigationButtonView navigationButtonView)
        {
            return;
        }

        /// <summary>
        /// Runs on the main thread because it changes the layout and the table.
        /// </summary>
        private void PositionDataResponse(ObservableCollection<PositionModel> positions, int code, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide(false);
                MTMLayout.IsVisible = true;
                PositionLayout.IsVisible = true;
                // Rebuilds the header each time data arrives, before the rows are loaded.
                PositionLayout.SetupHeader();

                // Live updates start only on code 1, yet the table is loaded with whatever
                // collection arrived even when the code differs.
                if (code == 1)
                {
                    positionService.StartPositionsUpdate();
                }

                HSTableView.LoadData(positions);
            });
        }

        /// <summary>
        /// Each appearance restarts the load chain through GetLotWeight, so positions are refetched
        /// rather than kept from the last visit.
        /// </summary>
        public override void onAppearing()
        {
            if (DeviceIdiom.Phone == DeviceInfo.Idiom) // mobile
            {
                MainPage.MenuItems.HomeMainPageIcon();
            }
            RestClient.Instance.GetUserDetailService().GetLotWeight(ProcessGetLotWeight, false);

            if (mListWithPPConversion == null)
            {
                mListWithPPConversion = ExpandableMenuOptionsManager.GetPositionContextMenuOptions();
            }
            // Hands the cached menu options to the table; -1 is passed as the second argument.
            HSTableView.LoadMenu(mListWithPPConversion, -1);
        }

        /// <summary>
        /// Places the table in row 4, column 0 of MainGrid and spans it across two columns.
        /// </summary>
        private void HandleTableView()
        {
            MainGrid.Children.Add(HSTableView, 0, 4);
            Grid.SetColumnSpan(HSTableView, 2);

            if (DeviceIdiom.Phone == DeviceInfo.Idiom) // mobile
            {
                tabView.IsVisible = false;
            }
        }

        public override void onDisappearing()
        {
            // Stops the live updates that PositionDataResponse started when a load succeeded.
            positionService.StopPositionsUpdate();
        }

        public override void onAdd()
        {
            //Do nothing.
        }

        public override void onMaximize()
        {
            //Do nothing.
        }

        public override void onMinimize()
        {
            //Do nothing.
        }

        public override void onPause()
        {
            //Do nothing.
        }

        public override void onRemove()
        {
            //Do nothing.
        }

        public override void onResize()
        {
            //Do nothing.

        }
        public override void onResume()
        {
            //Do nothing.
        }

        public override void onLandscapeChange()
        {
        }

        public override void onPotraitChange()
        {
        }

        //Listener method of Expandable Grid view when an item is selected
        public void OnItemSelected(int selectedItemIndex, PositionModel item)
        {
            
        }

        /// <summary>
        /// Menu index meaning: 0 opens detail, 1 opens partial conversion, 2 opens square-off, and
        /// 3 opens the exercise order when MCX is available.
        /// </summary>
        public void ActionSelected(int index, PositionModel selectedPositionModel)
        {
            // BO and CO rows only allow index 0; example: a BO row with index 2 shows "Please exit
            // BO Positions from order book", while index 1 shows the conversion message.
            if (index != 0 && (selectedPositionModel.PCode.Equals("BO") || selectedPositionModel.PCode.Equals("CO")))
            {
                if (index == 1)
                {
                    Utility.MakeToast("Position conversion is not allowed on " + selectedPositionModel.PCode + " product type");
                    return;
                }
                else
                {
                    Utility.MakeToast("Please exit " + selectedPositionModel.PCode + " Positions from order book");
                    return;
                }
            }
            if (index == 0)
            {
                this.OpenPositionDetail(selectedPositionModel);
            }
            else if (index == 1)
            {
                this.OpenPartialPositionConversion(selectedPositionModel);
            }
            else if (index == 2)
            {
                this.OpenPlaceOrderWidget(selectedPositionModel);
            }
            else if (RestClient.Instance.UserParameter.isExchangeAvailable("MCX"))
            {
                if (index == 3)
                {
                    //open place exercise widget
                    ScripModel scripModel = RestClient.Instance.OmneFeeder.GetScripModels(selectedPositionModel.Token, selectedPositionModel.ExchangeSeg, true);
                    if (scripModel != null)
                    {
                        scripModel.ExchangeName = selectedPositionModel.Exchange;
                        PlaceExerciseOrder placeExerciseOrderWidgetView = new PlaceExerciseOrder();
                        placeExerciseOrderWidgetView.setScript(scripModel);
                        // NetQty is nullable, so a missing value is passed to the widget as 0.
                        placeExerciseOrderWidgetView.setPositionOrder(selectedPositionModel.NetQty.GetValueOrDefault());
                        OpenWidget(placeExerciseOrderWidgetView, L10n.Localize("MODIFY_ORDER_CAPS_OFF"));
                    }
                    else
                    {
                        Utility.MakeToast(L10n.Localize("POSITION_UNABLE"));
                    }
                }
            }
        }
        /// <summary>
        /// Opens the detail widget with streaming always turned on.
        /// </summary>
        private void OpenPositionDetail(PositionModel selectedPositionModel)
        {
            bool isPositionStreamingAvailable = true;
            PositionDetailView placeOrderWidgetView = new PositionDetailView(selectedPositionModel, isPositionStreamingAvailable);
            OpenWidget(placeOrderWidgetView, L10n.Localize("POSITION_DETAIL"));
        }

        /// <summary>
        /// Retry restarts the full chain from the lot-weight request rather than calling
        /// loadPositionsData directly.
        /// </summary>
        public void OnRetryButtonClicked()
        {
            RestClient.Instance.GetUserDetailService().GetLotWeight(ProcessGetLotWeight, false);
        }

        public void OnTableRefreshSelected()
        {
            RestClient.Instance.GetUserDetailService().GetLotWeight(ProcessGetLotWeight, false);
        }

        public void ScrollToIndex(double x, double y)
        {
        }

        /// <summary>
        /// Every widget from this view opens through the main navigation, with the popup flag false
        /// and bottom padding on unless told otherwise.
        /// </summary>
        private void OpenWidget(WidgetView widgetView, string title, bool isNavigateInPopup = false, bool addBottomPadding = true)
        {
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, isNavigateInPopup, null, addBottomPadding);
        }

        /// <summary>
        /// Forwards only the index and the row; the menu option and the menu object are not used.
        /// </summary>
        public void OnMenuItemSelected(MenuOption Item, int index, PositionModel selectedPositionModel, ExpandableContextMenu ExpandableContextMenu)
        {
            ActionSelected(index, selectedPositionModel);
        }

        /// <summary>
        /// Checks run in order, and the first one that fails shows its own toast: some quantity, a
        /// non-zero average price, conversion allowed by OrderRest, and then Posflag.
        /// </summary>
        private void OpenPartialPositionConversion(PositionModel selectedPositionModel)
        {
            // Any non-zero buy, sell or carried-forward quantity passes; for example, a row with
            // only CFSellQty 10 continues to the next check.
            if (selectedPositionModel.BQty > 0 || selectedPositionModel.SQty > 0 || selectedPositionModel.CFBuyQty > 0 || selectedPositionModel.CFSellQty > 0)
            {
                if (selectedPositionModel.BuyAvgPrc != 0 || selectedPositionModel.SellAvgPrc != 0)
                {
                    if (OrderRest.IsPositionConversionPossiable(selectedPositionModel.PCode, selectedPositionModel.Exchange, selectedPositionModel.Token, selectedPositionModel.ExchangeSeg))
                    {
                        if (selectedPositionModel.Posflag)
                        {
                            PositionConversionWidget partialPositionConversionWidget = new PositionConversionWidget();
                            partialPositionConversionWidget.setPosition(selectedPositionModel);
                            OpenWidget(partialPositionConversionWidget, L10n.Localize("PARTIAL_POSITION_CONVERSION"));
                        }
                        else
                        {
                            Utility.MakeToast(L10n.Localize("PARTIAL_POSITION_DISABLED"));
                        }
                    }
                    else
                    {
                        Utility.MakeToast(L10n.Localize("POSITION_CONVERSION_DENIAL"));
                    }
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("POSITION_CONVERSION_NOT_ALLOWED"));
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("QUANTITY_NOT_0"));
            }
        }

        //open a new widget to place order to square off current position.
        private void OpenPlaceOrderWidget(PositionModel selectedPositionModel)
        {
            ScripModel scripModel = RestClient.Instance.OmneFeeder.GetScripModels(selectedPositionModel.Token, selectedPositionModel.ExchangeSeg, true);
            if (scripModel != null)
            {
                scripModel.ExchangeName = selectedPositionModel.Exchange;
                PlaceOrderWidget placeOrderWidgetView = new PlaceOrderWidget();
                // The sign of NetQty picks the side; example: NetQty 25 becomes a sell of 25, and
                // NetQty -50 becomes a buy of 50.
                if (selectedPositionModel.NetQty > 0)
                {
                    placeOrderWidgetView.setSquareOffData(scripModel, "S", (int)selectedPositionModel.NetQty, selectedPositionModel.PCode, "MKT", true, "Y");
                    OpenWidget(placeOrderWidgetView, L10n.Localize("SQUARE_OFF_POSSITIONS"));
                }
                else if (selectedPositionModel.NetQty < 0)
                {
                    placeOrderWidgetView.setSquareOffData(scripModel, "B", (int)selectedPositionModel.NetQty * -1, selectedPositionModel.PCode, "MKT", true, "Y");
                    OpenWidget(placeOrderWidgetView, L10n.Localize("SQUARE_OFF_POSSITIONS"));
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("SQUARE_OFF_NOT_ALLOWED"));
                }
            } else {
                Utility.MakeToast(L10n.Localize("POSITION_UNABLE"));
            }
        }

        //listener method of Expandable grid for drawing context menu
        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, PositionModel item)
        {
            // Hides menu item 3 (exercise) unless the user has MCX, the row is on MCX, its net
            // quantity is non-zero and its InstName is OPTFUT; this matches the index-3 branch in
            // ActionSelected.
            if (!RestClient.Instance.UserParameter.isExchangeAvailable("MCX") || !item.Exchange.Equals("MCX") || item.NetQty.GetValueOrDefault() == 0
                || !item.InstName.Equals("OPTFUT"))
            {
                menu.SetMenuItemVisibility(3, false);
            }
        }

        private async void FilterButtonClicked(object sender, EventArgs e)
        {
            // Skips pushing when the same popup instance is already shown, so repeated taps do not
            // stack it twice.
            if (!PopupNavigation.Instance.PopupStack.Contains(_PositionFilter))
            {
                await PopupNavigation.Instance.PushAsync(_PositionFilter);
            }
        }

        public void OnFilterApplied(FilterDataModel filter)
        {
            // Stored before the reload so that loadPositionsData sends this filter to the service.
            FilterPosition = filter;

            // && binds tighter than ||, so a null filter short-circuits before any field is read;
            // a null filter or all three fields set to "ALL" shows the neutral colour, and
            // anything else highlights the button.
            if (filter == null || filter.Exchange.Equals("ALL") && filter.ProductType.Equals("ALL") && filter.Outcome.Equals("ALL"))
            {
                btn_1.TextColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            }
            else
            {
                btn_1.TextColor = (Color)Application.Current.Resources["Primary"];
            }

            // Reloads through the lot-weight chain so the list reflects the new filter.
            RestClient.Instance.GetUserDetailService().GetLotWeight(ProcessGetLotWeight, false);
        }
    }
}
