/*
 * Shows research items grouped by category: a segmented control with one segment per category, and
 * an expandable table listing the items of the chosen category. The constructor builds the table,
 * wires segment changes and requests the data; the response callback rebuilds the segments from
 * the returned dictionary. A row's context-menu pick goes through ActionSelected, which stores the
 * picked index and asks the search service for the item's scrip. The scrip callback stores the
 * scrip, and getScripResponse uses both stored fields to open watchlist selection, stock detail or
 * order placement.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using ProTrade;

namespace ProTrade
{
    public partial class ResearchCategories : WidgetView, ExpandableHSTableViewListener<ResearchModel>
    {
        IResearchService researchRest;

        ExpandableHSTableView<ResearchModel, ResearchDetailCell> HSTableView;

        /// <summary>
        /// Set only by a successful, non-empty response, so it is null before then. Segment
        /// positions map to this dictionary's key enumeration order, because both the segment
        /// labels and the key list come from enumerating it.
        /// </summary>
        Dictionary<string, ObservableCollection<ResearchModel>> ResearchDataMap;

        /// <summary>
        /// Written by the scrip lookup callback and read by getScripResponse and
        /// PrepareNavigationForPlaceOrder.
        /// </summary>
        ScripModel selectedModel;

        /// <summary>
        /// Holds the index passed to ActionSelected until the scrip reply arrives; getScripResponse
        /// reads whatever value the field holds at that moment.
        /// </summary>
        int selectedIndexInContextMenu;

        public ResearchCategories()
        {
            InitializeComponent();

            researchRest = ResearchServiceRest.GetInstance();

            HSTableView = new ExpandableHSTableView<ResearchModel, ResearchDetailCell>(
                ListViewCachingStrategy.RecycleElement);

            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            // With FillAndExpand, this minimal height request lets the layout grow the table into
            // the space left in the container.
            HSTableView.HeightRequest = 1;
            // The resource must be stored as an int, or this cast throws InvalidCastException.
            int cellHeight = (int)Application.Current.Resources["App_TwoLabelCellSize"];
            HSTableView.SetRowHeight(cellHeight);
            HSTableView.SetSelectionHighLight(false);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            // Registering this instance routes row menu picks to OnMenuItemSelected and the other
            // listener callbacks below.
            HSTableView.ExpListener = this;
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            tableContainer.Children.Add(HSTableView);

            segementControls.HorizontalOptions = LayoutOptions.FillAndExpand;
            segementControls.SelectedSegmentChanged += (senderObj, segmentIndex) => {
                onSegmentSelected(segmentIndex);
            };

            // Data is requested once per instance, at construction; appearing again does not
            // reload it.
            GetData();
        }

        public override void onAppearing()
        {
            List<MenuOption> expandableList = ExpandableMenuOptionsManager.GetRecommendationsContextMenuOptions();
            // The row context-menu options are reloaded every time the view appears.
            HSTableView.LoadMenu(expandableList, -1);
        }


        void GetData()
        {
            // Without a connection only a toast is shown: no indicator, no request, and
            // ResearchDataMap stays as it was.
            if(Utility.IsInternetAvailable())
            {
                CustomActivityIndicatorManager.Show();
                researchRest.GetResearchDetails(ResearchDetailResponse);

            } else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE"));
            }
        }

        void ResearchDetailResponse(Dictionary<string, ObservableCollection<ResearchModel>>ResearchDetailList, int code, string message)
        {
            // The reply may arrive off the UI thread, so all segment, header and indicator changes
            // are marshaled to the main thread.
            Device.BeginInvokeOnMainThread(() =>{
                segementControls.clearSegments();


                // A non-success reply hides the loading indicator and shows the service message.
                // The segments have already been cleared by this point.
                if (message.Equals("SUCCESS"))
                {
                    // An empty dictionary takes the else branch, which hides the header and the
                    // segment control but leaves the table untouched.
                    if (ResearchDetailList.Count > 0)
                    {
                        ResearchDataMap = ResearchDetailList;

                        foreach (var item in ResearchDetailList)
                        {           
                            string preFix = item.Key;
                            int NumOfItems = item.Value.Count;

                            // For example, a key "equity" holding 5 items becomes the label
                            // "EQUITY (5)".
                            var text = preFix.ToUpper() + " (" + NumOfItems.ToString() + ")";
                            segementControls.AddSegment(text);
                        }
                        headerRow.IsVisible = true;
                        CustomActivityIndicatorManager.Hide();
              
                        // Segments were added in key order, so segment 0 corresponds to the
                        // dictionary's first key.
                        segementControls.SetSelectedSegment(0);
                    } else
                    {
                        headerRow.IsVisible = false;
                        segementControls.IsVisible = false;
                        CustomActivityIndicatorManager.Hide();
                    }
                }
                else
                {
                    // Any message other than "SUCCESS" is shown to the user as is; the segments
                    // stay cleared.
                    CustomActivityIndicatorManager.Hide();
                    Utility.MakeToast(message);
                }
            });

        }

        void onSegmentSelected(int index)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Show();
                // The key list is rebuilt on every selection because Dictionary keys cannot be
                // indexed by position.
                List<string> keys = new List<string>();                            //list to store all keys
                Dictionary<string, ObservableCollection<ResearchModel>>.KeyCollection keyList = ResearchDataMap.Keys;

                foreach (string key in keyList)
                {
                    keys.Add(key);              //Add keys into the list
                }

                // For keys [a, b, c], index 1 selects "b". An index beyond the key count throws
                // ArgumentOutOfRangeException inside the main-thread action.
                var selectedKey = keys[index];

                ObservableCollection<ResearchModel> SelectedTableData = ResearchDataMap[selectedKey];
                // The indicator is hidden before LoadData, so it covers only the dictionary
                // lookup.
                CustomActivityIndicatorManager.Hide();
                HSTableView.LoadData(SelectedTableData);
            });

        }

        public void OnItemSelected(int selectedItemIndex, ResearchModel item)
        {
        }

        void ShowContextMenu(ResearchModel item)
        {
               // action button -> list
               List<ActionData> actionItemsList = new List<ActionData>();
               actionItemsList.Add(new ActionData { ButtonBgColor = (Color)Application.Current.Resources["CMButtonBGColor"], ButtontextColor = (Color)Application.Current.Resources["PositiveTrand"], text = L10n.Localize("BUY_STOCK") });
               actionItemsList.Add(new ActionData { ButtonBgColor = (Color)Application.Current.Resources["CMButtonBGColor"], ButtontextColor = (Color)Application.Current.Resources["NegativeTrand"], text = L10n.Localize("SELL_STOCK") });

               actionItemsList.Add(new ActionData { ButtonBgColor = (Color)Application.Current.Resources["CMButtonBGColor"], ButtontextColor = (Color)Application.Current.Resources["CMButtonTextColor"], text = L10n.Localize("STOCK_DETAIL") });
               actionItemsList.Add(new ActionData { ButtonBgColor = (Color)Application.Current.Resources["CMButtonBGColor"], ButtontextColor = (Color)Application.Current.Resources["CMButtonTextColor"], text = L10n.Localize("ADD_TO_WATCHLIST").ToUpper() });

               CustomContextMenu menu = new CustomContextMenu(actionItemsList, o => ActionSelected(o, item), item.symbol);
        }

        public void ActionSelected(int index, ResearchModel selectedResearchModel)
        {
            CustomActivityIndicatorManager.Show();
            // Stored so the scrip callback knows which action to perform once the lookup returns.
            selectedIndexInContextMenu = index;
            // The lookup resolves the research item to a ScripModel; the action continues in
            // ResearchDeatilScripResponse.
            RestClient.Instance.GetSearchService().EquityScripSearchForResearchDetail(selectedResearchModel, ResearchDeatilScripResponse);


        }

        void ResearchDeatilScripResponse(ScripModel model, int code, string message)
        {
            // Neither code nor message is checked, so whatever model the search returns is used.
            selectedModel = model;
            getScripResponse();

        }

        void getScripResponse()
        {
            CustomActivityIndicatorManager.Hide();
            
            // Index mapping: 0 opens a buy order, 1 opens a sell order, 2 opens watchlist
            // selection, 3 opens stock detail; any other index only hides the indicator.
            if (selectedIndexInContextMenu == 2)
            {
                //Add To WatchList
                Utility.OpenWatchListSelection(selectedModel, AddToWatchListCallback);
            }
            else if (selectedIndexInContextMenu == 3)
            {
                //stock detail 
                if (DeviceIdiom.Phone == DeviceInfo.Idiom)
                {
                    // On phones the lazy-loading detail page is used, with an empty title and the
                    // watchlist and alert icons added.
                    var Page = new StockDetailLazyLoadPage(selectedModel, 0);
                    Page.Title = "";
                    Page.isFromWatchlist = true;
                    MainPage.ProTradeNavigation.StockDetailPageIcons();
                    Page.AddAddToWatchlistIcon();
                    Page.AddAlertMenuIcon();

                    MainPage.ProTradeNavigation.OpenWidget(Page, selectedModel.TradingSymbol, false, null, false, true);

                }
                else
                {
                    // On tablets the currently open widget is closed before the detail page is
                    // opened.
                    if (DeviceInfo.Idiom.Equals(DeviceIdiom.Tablet))
                    {
                        MainPage.ProTradeNavigation.CloseWidget();
                    }
                    var page = new StockDetailPage(selectedModel);
                    page.Title = selectedModel.TradingSymbol;
                    page.isFromWatchlist = true;
                    MainPage.ProTradeNavigation.OpenWidget(page, selectedModel.TradingSymbol, false, null, false, true);
                }
            }
            else if (selectedIndexInContextMenu == 0)
            {
                PrepareNavigationForPlaceOrder("B");
            }
            else if (selectedIndexInContextMenu == 1)
            {
                PrepareNavigationForPlaceOrder("S");

            }
        }

        void AddToWatchListCallback(int code, string message)
        {
            // Code 1 counts as success and shows nothing; any other code shows the returned
            // message.
            if (code != 1)
            {
                Utility.MakeToast(message);
            }
        }

        void PrepareNavigationForPlaceOrder(string transactionType)
        {
            PlaceOrderWidget fragment = new PlaceOrderWidget();
            fragment.setScript(selectedModel);
            // The transaction type is "B" for buy or "S" for sell, as passed from
            // getScripResponse.
            fragment.setTransactionType(transactionType, true);
            MainPage.ProTradeNavigation.OpenWidget(fragment, L10n.Localize("PLACE_ORDER_CAPS_OFF"), true, null, false, true);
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

        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, ResearchModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            // The menu's selected index is forwarded unchanged, so its position in the loaded menu
            // options decides the action in getScripResponse.
            ActionSelected(SelectedIndex, DataModel);
        }

        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, ResearchModel item)
        {
        }
    }
}
