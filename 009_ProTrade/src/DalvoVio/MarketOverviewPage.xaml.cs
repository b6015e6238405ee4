/*
 * Fetches market indices for the exchange chosen in the segment control and shows them in an
 * expandable table, where each row's menu can pin the index as primary or secondary or open its
 * constituents. The constructor builds the segment control and the table. Segment changes,
 * appearing, retry and refresh all call GetResponse, which asks the service for data and passes
 * Response as the callback (an older request's reply is dropped). Response moves the UI work
 * onto the main thread and then loads the table or shows a retry alert. The menu handlers depend
 * on shared state: selectExchange is set by the most recent GetResponse (or put back to the shown
 * rows' exchange on a status -2 reply), and selectName by the most recent menu tap.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DalvoVio
{
    public partial class MarketOverviewPage : WidgetView, ExpandableHSTableViewListener<MarketOverviewModel>, IPopupClose
    {
        /// <summary>
        /// Holds the last successful result. A status -2 reply reloads this list, so the table
        /// keeps showing the previous rows, or no rows if nothing has loaded yet.
        /// </summary>
        private ObservableCollection<MarketOverviewModel> marketList = new ObservableCollection<MarketOverviewModel>();

        protected ExpandableHSTableView<MarketOverviewModel, MarketOverviewCellView> hsTableView;

        private CustomAlert customAlert;

        private MarketOverviewCellView mt = new MarketOverviewCellView();

        public IndexConstituentView indexConstituentView;

        public object parent = null;

        private string[] arraySegmentsList;

        /// <summary>
        /// Only 0 maps to NSE; GetResponse treats any other value as BSE.
        /// </summary>
        private int segCurrentIndex = 0;

        private string selectName = "";

        private string selectExchange = "";

        private string marketListExchange = "";

        private int latestRequest;

        private MarketOverviewModel selectedIndexModel;

        IPlatformPreferences prefs;

        public MarketOverviewPage()
        {
            InitializeComponent();
            prefs = DependencyService.Get<IPlatformPreferences>();
            arraySegmentsList = new string[2] { "NSE", "BSE" };
            customAlert = new CustomAlert();
            marketOverviewSegment.SetSelectedSegment(segCurrentIndex);
            marketOverviewSegment.AddSegments(arraySegmentsList, 100);
            // The new segment index goes straight to GetResponse, so each switch triggers a fresh
            // request.
            marketOverviewSegment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                GetResponse(segmentIndex);
            };
            PrepareTableView();
        }

        //Created the tableview
        public void PrepareTableView()
        {
            hsTableView = new ExpandableHSTableView<MarketOverviewModel, MarketOverviewCellView>(ListViewCachingStrategy.RetainElement);
            hsTableView.ExpListener = this;
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetSeparatorColor(UIConstants.FinTabDividerColor);
            hsTableView.SetBackGroundColor(Color.Transparent);
            hsTableView.SetHasUnevenRows(true);
            hsTableView.SetRetryButtonText("Try Again");
            hsTableView.SetNoDataLabelText("No Data");
            hsTableView.SetNoDataLabelStyle(UIConstants.HST_NoDataLabelStyle);

            List<MenuOption> mList;
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                mList = ExpandableMenuOptionsManager.GetMarketContextMenuOptions();
            }
            else{
                mList = ExpandableMenuOptionsManager.GetMarketContextMenuOptions();
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                hsTableView.LoadMenu(mList, -1);                
            });            

            // Row 3 is the star-height row in the XAML, so the table fills the space below the
            // header labels and the divider.
            gridLayout.Children.Add(hsTableView, 0, 3);
        }

        //segment index
        public void GetResponse(int type)
        {
            // The indicator is hidden in Response whatever the status, so every request must end
            // in a callback or the indicator stays up.
            CustomActivityIndicatorManager.Show();
            segCurrentIndex = type;
            string exchangGroup = "";
            // Example: type 1 gives exchange group "bse_cm" and stores "BSE" for the menu actions
            // that follow.
            if(segCurrentIndex == 0)
            {
                exchangGroup = "nse_cm";
                selectExchange = "NSE";
            }
            else
            {
                exchangGroup = "bse_cm";
                selectExchange = "BSE";
            }
            IMarketOverviewService service = ServiceManager.GetInstance().GetMarketOverviewService();
            int request = ++latestRequest;
            service.GetMarketOverviewData(exchangGroup, (datalist, status, message) =>
            {
                if (request == latestRequest)
                    Response(datalist, status, message);
            });
        }

        //response from server
        private void Response(ObservableCollection<MarketOverviewModel> datalist, int status, string message)
        {
            // The callback's thread is not guaranteed, so table and alert work is posted to the
            // main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
                // Status 1 replaces the stored list, -2 reloads the old one, and any other status
                // shows the server message with a retry button.
                if (status == 1)
                {
                    marketList = datalist;                    
                    marketListExchange = selectExchange;
                    hsTableView.LoadData(marketList);
                }
                //no data
                else if (status == -2)
                {
                    selectExchange = marketListExchange;
                    hsTableView.LoadData(marketList);
                }
                else
                {
                    customAlert.ShowAlert(message, (CustomAlertButtonType obj) => {
                       // This reads segCurrentIndex when the button is tapped, so it retries
                       // whichever segment is current at that moment.
                       GetResponse(segCurrentIndex);
                    }, 
                    "Error", "Try again");                    
                }
            });
        }

        //Row click
        public void OnItemSelected(int selectedItemIndex, MarketOverviewModel item)
        {
            
        }

        /// <summary>
        /// On a phone the view is pushed as a full page. On other devices it goes into the open
        /// popup when one exists and isNavigateInPopup is true; otherwise a new popup is created.
        /// </summary>
        public async void OpenWidget(object page, string title, bool isNavigateInPopup = false, IPopupClose iPopupClose = null, bool closeOnBackgroundClicked = false)
        {
            if (page is WidgetView)
            {
                WidgetView widgetView = page as WidgetView;
                if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                {
                    var widgetPage = new WidgetPage(widgetView, true);
                    widgetPage.Title = title;

                    if (Utility.HasNotch)
                    {
                        // The padding is applied to this page, not to the page being pushed.
                        this.Padding = (OnPlatform<Thickness>)Application.Current.Resources["App_BottomPadding"];
                    }
                    await Navigation.PushAsync(widgetPage, true);
                }
                else if (WidgetPopup.Current != null && isNavigateInPopup)
                {
                    WidgetPopup.Current.Push(widgetView, title);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var widgetBopup = new WidgetPopup(
                                widgetView,
                                ModelType.PARENT,
                                title,
                                iPopupClose ?? this,
                                closeOnBackgroundClicked
                            );
                        widgetBopup.popupView.GetTitleHeader().BackgroundColor = (Color)Application.Current.Resources["Nav_Background"];
                        widgetBopup.popupView.GetSeperatorView().BackgroundColor = (Color)Application.Current.Resources["Nav_Background"];
                        widgetBopup.Title = title;

                        DebugInfo.Log((this.GetType()) + "__OpenWidget_3 -> " + (widgetView.GetType()));
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(widgetBopup);
                    });
                
                
                }
            }
        }

        //Retry 
        public void OnRetryButtonClicked()
        {
            // Retry and refresh both reload the segment that is currently selected.
            GetResponse(segCurrentIndex);
        }

        //Refresh
        public void OnTableRefreshSelected()
        {
            GetResponse(segCurrentIndex);
        }

        //Scroll
        public void ScrollToIndex(double x, double y)
        {
            
        }

        //whe page appear
        public override void onAppearing()
        {
            base.onAppearing();
            // Each appearance re-requests data, so returning to the page refreshes the list.
            GetResponse (segCurrentIndex);
        }

        public void OnPopupClose()
        {
        }

        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, MarketOverviewModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            // ActionSelected reads the symbol from selectName, not from its model argument, so
            // this assignment must happen first.
            selectName = DataModel.tSymbol;
            ActionSelected(SelectedIndex, DataModel);
        }

        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, MarketOverviewModel item)
        {
            
        }

        public void ActionSelected(int index, MarketOverviewModel selectedItem)
        {
            // Builds the symbol-exchange key, for example symbol "ABC" on the NSE segment gives
            // "ABC-NSE".
            string Exchange = selectName + "-" + selectExchange;
            // Only the two pin actions are checked. Each compares against the opposite slot, so
            // one index cannot be both primary and secondary.
            if (index < 2 && IsExchangeAlreadyListed(index, Exchange))
            {
                Utility.MakeToast(L10n.Localize("INDEX_ALREADY_LISTED"));
                return;
            }
            if (index == 0)
            {
                // A symbol of "-" is rejected with a toast and nothing is saved.
                if (!selectName.Equals("-"))
                {
                    prefs.GetInstance().SaveExchanges(selectName, selectExchange, "primaryExchange", null);
                    // Along with the stored exchange, a flag is set to "True" on every successful
                    // pin.
                    prefs.GetInstance().SaveData(Keys.TopExchangeFlag, "True");
                    Utility.MakeToast(String.Format(L10n.Localize("INDEX_SELECTION"), selectName, "primary"));
                }
                else
                {
                    Utility.MakeToast(String.Format(L10n.Localize("CAN_NOT_SET_EXCHANGE"), "primary"));
                }
            }
            else if (index == 1)
            {
                if (!selectName.Equals("-"))
                {
                    prefs.GetInstance().SaveExchanges(selectName, selectExchange, "secondryExchange", null);
                    prefs.GetInstance().SaveData(Keys.TopExchangeFlag, "True");
                    Utility.MakeToast(String.Format(L10n.Localize("INDEX_SELECTION"), selectName, "secondary"));
                }
                else
                {
                    Utility.MakeToast(String.Format(L10n.Localize("CAN_NOT_SET_EXCHANGE"), "secondary"));
                }
            }
            else
            {
                // Any menu index of 2 or more opens the constituent view. When parent is set, it
                // must implement IndexConstituentDelegate or the cast throws.
                indexConstituentView = new IndexConstituentView(selectedItem);
                OpenWidget(indexConstituentView, selectedItem.displayName);
                if (parent != null)
                    indexConstituentView.indexDelegate = (IndexConstituentDelegate)parent;
            }
        }

        /// <summary>
        /// Index 0 reads the stored secondary value and any other index reads the primary. Example:
        /// pinning "ABC-NSE" as primary while the secondary holds "ABC-NSE" returns true; a null
        /// stored value returns false.
        /// </summary>
        bool IsExchangeAlreadyListed(int index, string checkstring)
        {
            string exchangeType = (index == 0) ? "secondryExchange" : "primaryExchange";
            string exchange = prefs.GetInstance().GetExchange(exchangeType);
            if (exchange != null && exchange == checkstring)
            {
                return true;
            }
            return false;
        }
    }
}
