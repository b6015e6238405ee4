/*
 * Runs a pre-login instrument search whose results can be added to a watchlist. Each text change
 * restarts a ScheduleTimer set to TimerDelay seconds. When it fires, OnEntryTextChanged either
 * resets the view for short input or calls ScripSearch, and the callback ScripSearchResponse fills
 * the HSTableView, shows the no-data label or offers a retry alert. Picking a row reaches
 * OnItemSelected, which adds the token and its segment to two parallel comma-separated preference
 * strings unless that pair is already stored. Back, cancel and selection all end in
 * backPressNvigation, which closes the widget and then notifies the listener given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreSearchPage : WidgetView, HSTableViewListener<StockSearchModel>
    {
        /// <summary>
        /// Debounce timer; Handle_TextChanged restarts it and backButtonPressed stops it.
        /// </summary>
        private ScheduleTimer timer;
        /// <summary>
        /// Delay in seconds, used once when the timer is built in the constructor.
        /// </summary>
        private int TimerDelay = 1;
        private IPreLoginService preLoginService;
        private FontIcon icon = FontIcon.getInstance();
        private IPreSearchListener Prelistner;
        /// <summary>
        /// Built and added to searchListView by PrapareHSTableView; it reports row taps back to
        /// this page as its listener.
        /// </summary>
        HSTableView<StockSearchModel, AllStockSearchViewCell> HSTableView;

        public PreSearchPage(IPreSearchListener listner)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            icon.setIcon(backButton, FontIcon.BACK_BOLD);
            clearButton.IsVisible = false;
            this.Prelistner = listner;
            preLoginService = PreLoginRest.GetInstance();
            // The callback is OnEntryTextChanged, so searching happens on the timer rather than on
            // each keystroke.
            timer = new ScheduleTimer(TimeSpan.FromSeconds(TimerDelay), OnEntryTextChanged);
            nodataView.Text = L10n.Localize("START_TYPING", "");
            searchListView.IsVisible = false;
            nodataView.IsVisible = true;
            PrapareHSTableView();
        }

        /// <summary>
        /// Focusing the entry on each appearance lets typing start at once.
        /// </summary>
        public override void onAppearing()
        {
           searchBarEntry.Focus();
        }

        public void HideNav()
        {
            if (Parent != null)
            {
                NavigationPage.SetHasNavigationBar(Parent, false);
            }
        }
        public override void onDisappearing()
        {
            searchBarEntry.Unfocus();
        }

        /// <summary>
        /// Only the button is hidden here; the list is reset when the text change goes through the
        /// timer.
        /// </summary>
        void clearButtonClicked(object sender, EventArgs e)
        {
            this.searchBarEntry.Text = "";
            clearButton.IsVisible = false;
        }

        void backButtonPressed(object sender, EventArgs e)
        {
            // Stopping first keeps a pending search from running after the page is closed.
            timer.Stop();
            backPressNvigation();
        }

        /// <summary>
        /// Shared exit for back, alert cancel and row selection: the widget closes before the
        /// listener hears of it.
        /// </summary>
        public void backPressNvigation()
        {
            ProTradeNavigation.CloseWidget();
            Prelistner.SelectedItem();
        }

        void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stop then Start restarts the countdown, so a burst of keystrokes ends in one
            // OnEntryTextChanged call.
            timer.Stop();
            timer.Start();
        }


        void OnEntryTextChanged()
        {
            preLoginService.IncreamentReqCount();
            if (searchBarEntry.Text.Length > 0)
            {
                clearButton.IsVisible = true;
            }
            else
            {
                clearButton.IsVisible = false;
            }

            // Two characters or fewer clear the results and show the typing hint; for example "ab"
            // resets the view, while "abc" goes to StartSearch.
            if (searchBarEntry.Text.Length <= 2)
            {

                this.HSTableView.LoadData(new ObservableCollection<StockSearchModel>());
                nodataView.Text = L10n.Localize("START_TYPING", "");
                nodataView.BackgroundColor = Color.Transparent;
                searchListView.IsVisible = false;
                nodataView.IsVisible = true;
            }
            else
            {
                StartSearch();
            }

        }
        void StartSearch()
        {
            // Always searches the entry's current text, so a retry picks up anything typed since
            // the failed request.
            preLoginService.ScripSearch(searchBarEntry.Text, ScripSearchResponse);
        }

        void ScripSearchResponse(ObservableCollection<StockSearchModel> searchList, int code, string message)
        {
            // Only code 1 counts as success; any other code shows the message in an alert.
            if (code == 1)
            {
                if (searchList.Count == 0)
                {
                    nodataView.Text = L10n.Localize("NO_DATA", "");
                    searchListView.IsVisible = false;
                    nodataView.IsVisible = true;
                }
                else
                {
                    HSTableView.LoadData(searchList);
                    searchListView.IsVisible = true;
                    nodataView.IsVisible = false;
                }
            }
            else
            {
                CustomAlert customAlert = new CustomAlert();
                customAlert.ShowAlert(message, (obj) =>
                {
                    // The positive button retries the same search; the other choice leaves the
                    // page.
                    if (obj.ToString().Equals(CustomAlertButtonType.PositiveButton.ToString()))
                    {
                        StartSearch();
                    }
                    else
                    {
                        backPressNvigation();
                    }
                }, L10n.Localize("Error", ""), L10n.Localize("RETRY", ""), L10n.Localize("Cancel", ""));
            }
          
        }

        public void OnItemSelected(int selectedItemIndex, StockSearchModel SearchModel)
        {
            searchBarEntry.Unfocus();
            // Disabling the list stops a second tap from adding another entry before the page
            // closes.
            searchListView.IsEnabled = false;
            
            if (SearchModel != null)
            {
             IPlatformPreferences platform = DependencyService.Get<IPlatformPreferences>(DependencyFetchTarget.GlobalInstance);         
              Boolean isInWatchList = false;
              string tokenList = "";
              string exhSegmentList = "";
              // Both keys must hold data; if either is missing, both strings stay empty and the
              // selection becomes the first entry.
              if(platform.GetInstance().GetData(Keys.PreLoginWatch, null) != null && platform.GetInstance().GetData(Keys.PreLoginWatchExchangeSegments, null) != null)
              {              
              tokenList = platform.GetInstance().GetData(Keys.PreLoginWatch, null);
              exhSegmentList = platform.GetInstance().GetData(Keys.PreLoginWatchExchangeSegments, null);
              
              string[] arrayOfTokens = tokenList.Split(',');
              string[] arrayOfExchSegments = exhSegmentList.Split(',');
              List<string> tokens = arrayOfTokens.ToList();
              List<string> segments = arrayOfExchSegments.ToList();

                    // Tokens and segments are matched by index, so position i in one string
                    // belongs with position i in the other. With tokens "A,B" and segments
                    // "S1,S2", picking B whose exchange maps to S2 matches at i = 1.
                    for (int i = 0; i < segments.Count; i++)
                    {
                        // If the token is absent from the list, no pair can match, so the loop
                        // ends early with false.
                        if (!tokens.Contains(SearchModel.token))
                        {
                            isInWatchList = false;
                            break;
                        }
                        if (tokens[i] == SearchModel.token && segments[i].Equals(Utility.ExchangeToSegment(SearchModel.exchange)))
                        {
                            isInWatchList = true;
                            break;
                        }
                    }
              }

              if (!isInWatchList)
              {
                    // The empty case avoids a leading comma; otherwise "A" plus B becomes "A,B".
                    if (tokenList.Equals(""))
                   {
                      tokenList = SearchModel.token;
                   }
                    else
                   {
                      tokenList = tokenList + "," + SearchModel.token;
                   }

                     platform.GetInstance().SaveData(Keys.PreLoginWatch, tokenList, null);

                    // Appends the segment in the same order as the token so the two lists stay
                    // aligned by index.
                    if (exhSegmentList.Equals(""))
                    {
                        exhSegmentList = Utility.ExchangeToSegment(SearchModel.exchange);
                    }
                    else
                    {
                        exhSegmentList = exhSegmentList + "," + Utility.ExchangeToSegment(SearchModel.exchange);
                    }

                 platform.GetInstance().SaveData(Keys.PreLoginWatchExchangeSegments, exhSegmentList, null);

                    isInWatchList = false;

                    // Format is token, a plus sign, then exchange; for example token B on exchange
                    // X gives "B+X".
                    MarketWatchListView.newSymbol = SearchModel.token + "+" + SearchModel.exchange;
                   
                    Utility.MakeToast(L10n.Localize("WATCHLIST_ADDED_SUCCESSFULLY", ""));
                    
                }
               else
                {
                     Utility.MakeToast(L10n.Localize("ALREADY_IN_WATCHLIST", ""));
                }

            // Only a non-null selection closes the page.
            backPressNvigation();
            }
          
        }

        /// <summary>
        /// Sets up the result list once from the constructor. Refresh is disabled, and listener is
        /// set to this page so row taps reach OnItemSelected.
        /// </summary>
        void PrapareHSTableView()
        {
            HSTableView = new HSTableView<StockSearchModel, AllStockSearchViewCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorColor((Color)(Application.Current.Resources["Divider"]));
            HSTableView.SetBackGroundColor(Xamarin.Forms.Color.Transparent);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.DisableRefresh();
            HSTableView.SetNoDataLabelText("No Data");
            HSTableView.SetNoDataLabelStyle((Style)(Application.Current.Resources["HST_NoDataLabelStyle"]));
            HSTableView.EnableSrollingDelegate(true);
            searchListView.Children.Add(HSTableView);
        }



        /// <summary>
        /// This method, OnTableRefreshSelected and ScrollToIndex complete the HSTableViewListener
        /// contract and do nothing here.
        /// </summary>
        public void OnRetryButtonClicked()
        {

        }
        public void OnTableRefreshSelected()
        {

        }

        public void ScrollToIndex(double x, double y)
        {

        }
    }
}
