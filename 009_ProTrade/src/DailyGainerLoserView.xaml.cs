/*
 * Shows a pre-login list of top gainers or top losers for the NSE or BSE exchange, with row
 * actions that lead to registration, login or a stock detail page. The two-item segment control
 * sets segCurrentIndex and the exchange dropdown sets selectDropdown. Both changes end in
 * getUpdateData, which reads both fields, shows the spinner, sets the heading and asks the
 * pre-login service for the list. getResponseGainers then hides the spinner and fills the table.
 * The table must be built in the constructor before any reload, because the callback writes into
 * HSTableViewGainers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailyGainerLoserView : WidgetView, ExpandableHSTableViewListener<PLScripModel>, DropDownButtonClicked, ItemListener, IPopupClose
    {
        /// <summary>
        /// Optional hook raised before a retry or pull-to-refresh reload, so a host can react
        /// before the new request starts.
        /// </summary>
        public System.Action DailyGainerLoserViewIndexRetryclick;
        /// <summary>
        /// The single table used for both gainers and losers; each reload replaces its rows.
        /// </summary>
        ExpandableHSTableView<PLScripModel, PreWatchlistCell> HSTableViewGainers;
        DropDownView dropDownView;
        /// <summary>
        /// 0 means gainers and 1 means losers. It only changes through OnSegmentSelect, and every
        /// reload reads it.
        /// </summary>
        public int segCurrentIndex { get; private set; } = 0;
        /// <summary>
        /// The exchange used by the last request. Retry, refresh and onAppearing reuse it, and it
        /// starts as NSE to match the button text.
        /// </summary>
        private string selectDropdown = "NSE";
        IPreLoginService preLoginService;
        Button segmentButton;
        Button segmentIcon;
        public DailyGainerLoserView()
        {
            InitializeComponent();
            preLoginService = PreLoginRest.GetInstance();

            segmentDropdown.DropDownButtonClicked = this;
            segmentButton = segmentDropdown.dropButton;
            segmentButton.Text = "NSE";
            segmentDropdown.hideBorder();
            segmentIcon = segmentDropdown.iconButton;
            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relLayout, true);
            }
            dropDownView.listner = this;
            // Adds the two segments in index order, so index 0 is GAINERS and 1 is LOSERS,
            // matching the switch in getUpdateData.
            preprareSegment(marketWatchSegment, new string[] { "GAINERS", "LOSERS" });
            // Every segment change triggers a fresh request for the currently selected exchange.
            marketWatchSegment.SelectedSegmentChanged += (senderObj, segmentIndex) => OnSegmentSelect(segmentIndex);

            // Builds the table here so that HSTableViewGainers exists before any response callback
            // can call LoadData on it.
            PrepareTableViewG();

        }
        public void OnSegmentSelect(int index)
        {
            segCurrentIndex = index;
            getUpdateData(selectDropdown);
        }

        void preprareSegment(SegmentControl segment, string[] segmentNameArray)
        {
            foreach (string name in segmentNameArray)
            {
                segment.AddSegment(name);
            }
            // Starts on gainers, which matches the initial value of segCurrentIndex.
            segment.SetSelectedSegment(0);

            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public void PrepareTableViewG()
        {
            HSTableViewGainers = new ExpandableHSTableView<PLScripModel, PreWatchlistCell>(ListViewCachingStrategy.RecycleElement);

            ScripLayout.IsVisible = true;
            HeaderDivider.IsVisible = true;
            // The header row and placeholder company layout are set up next to the table.
            ScripLayout.setUpHeader(0);
            ScripLayout.setUpDummyCompany();

            HSTableViewGainers.ExpListener = this;
            HSTableViewGainers.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
            HSTableViewGainers.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableViewGainers.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableViewGainers.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableViewGainers.SetRetryButtonText("Try Again");
            HSTableViewGainers.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableViewGainers.SetHasUnevenRows(true);
            HSTableViewGainers.VerticalOptions = LayoutOptions.FillAndExpand;
            // Attaches the movers context menu. Its selections come back through
            // OnMenuItemSelected to ActionSelected.
            HSTableViewGainers.LoadMenu(ExpandableMenuOptionsManager.GetMoversContextOptions(), 70);
          
              segmentDataLayoutG.Children.Add(HSTableViewGainers);
        }
        /// <summary>
        /// Shared callback for both gainer and loser requests. The code and msg arguments are not
        /// read, so the table receives whatever list the service returns.
        /// </summary>
        void getResponseGainers(ObservableCollection<PLScripModel> gainerlist,int code, string msg)
        {
            CustomActivityIndicatorManager.Hide();
            HSTableViewGainers.LoadData(gainerlist);
        }

        /// <summary>
        /// Stores the exchange first, so later retries and appearances reuse it, and then shows the
        /// spinner until getResponseGainers hides it.
        /// </summary>
        public void getUpdateData(string exchange)
        {
            selectDropdown = exchange;
            CustomActivityIndicatorManager.Show();
            // Only indexes 0 and 1 send a request, and these are the only two segments the control
            // is given.
            switch (segCurrentIndex)
            {
                case 0:
                    heading.Text = L10n.Localize("TOPGAINERS");
                    preLoginService.GetTopGainer(exchange, getResponseGainers);
                    break;
                case 1:
                    heading.Text = L10n.Localize("TOPLOSERS");
                    preLoginService.GetTopLosers(exchange, getResponseGainers);
                    break;
            }

        }

        /// <summary>
        /// Reloads with the stored exchange and segment instead of resetting to defaults.
        /// </summary>
        public void OnRetryButtonClicked()
        {
            DailyGainerLoserViewIndexRetryclick?.Invoke();
            getUpdateData(selectDropdown);
        }

        /// <summary>
        /// Pull-to-refresh follows the same path as retry: it raises the hook and then reloads.
        /// </summary>
        public void OnTableRefreshSelected()
        {
            DailyGainerLoserViewIndexRetryclick?.Invoke();
            getUpdateData(selectDropdown);
        }


        public void ScrollToIndex(double x, double y)
        {

        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            dropDownView.showDropDown(segmentDropdown, new string[] { "NSE", "BSE" },null);
        }

        /// <summary>
        /// A dropdown choice becomes both the button label and the exchange for the request. For
        /// example, picking BSE sets the button to BSE and calls GetTopGainer or GetTopLosers with
        /// "BSE".
        /// </summary>
        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            segmentButton.Text = dropDownDataModel.topLblString;
            getUpdateData(segmentButton.Text);
            dropDownView.hideDropDown();
        }
        public void OnItemSelected(int selectedItemIndex, PLScripModel item)
        {

        }
        public void ActionSelected(int index, PLScripModel selectedItem)
        {

            // No action runs while offline; only a toast is shown.
            if (Utility.IsInternetAvailable())
            {
         

                // Indexes 0 and 1 behave the same way and differ only in the transaction_type they
                // store.
                if (index == 0)
                {
                    CustomAlert customAlert = new CustomAlert();

                    customAlert.ShowAlert(L10n.Localize("AlertMessage"), (clickedButton) =>
                    {
                        // The positive button is "Register" and opens the account form. Every other
                        // button, including "Login", goes to the login page.
                        if (clickedButton == CustomAlertButtonType.PositiveButton)
                        {
                            var dvc = new PreLoginOpenAccountView();
                            ProTradeNavigation.OpenWidget(dvc, L10n.Localize("OpenAnAccount"));
                        }
                        else
                        {
                            // Saves the chosen scrip and the buy side so the login flow can pick
                            // them up through PreLoginParameter before LoginPage is pushed.
                            Dictionary<String, String> PreLogin = new Dictionary<string, string>();
                            PreLogin.Add("transaction_type", "B");
                            PreLogin.Add("exchange", selectedItem.ExchangeName);
                            PreLogin.Add("scrip_token", selectedItem.ScripToken);
                            PreLogin.Add("scrip_name", selectedItem.TradingSymbol);
                            PreLoginParameter.SetPreLoginParameter(PreLogin);
                            this.Navigation.PushAsync(new LoginPage());
                        }

                    }, L10n.Localize("Sorry"),
                    L10n.Localize("Register"), L10n.Localize("Login").ToUpper());
                }
                else if (index == 1)
                {
                    CustomAlert customAlert = new CustomAlert();

                    customAlert.ShowAlert(L10n.Localize("AlertMessage"), (clickedButton) =>
                    {
                        if (clickedButton == CustomAlertButtonType.PositiveButton)
                        {
                            var dvc = new PreLoginOpenAccountView();
                            ProTradeNavigation.OpenWidget(dvc, L10n.Localize("OpenAnAccount"));
                        }
                        else
                        {
                            Dictionary<String, String> PreLogin = new Dictionary<string, string>();
                            // Same as the buy path, except that S marks a sell.
                            PreLogin.Add("transaction_type", "S");
                            PreLogin.Add("exchange", selectedItem.ExchangeName);
                            PreLogin.Add("scrip_token", selectedItem.ScripToken);
                            PreLogin.Add("scrip_name", selectedItem.TradingSymbol);
                            PreLoginParameter.SetPreLoginParameter(PreLogin);
                            this.Navigation.PushAsync(new LoginPage());
                        }

                    }, L10n.Localize("Sorry"),
                    L10n.Localize("Register"), L10n.Localize("Login").ToUpper());
                }
                else if (index == 2)
                {
                    // Index 2 opens the detail page without asking the user to log in, using the
                    // row's token, exchange and symbol.
                    PreLoginStockDetailPage preLoginStockDetailPage = new PreLoginStockDetailPage(selectedItem.ScripToken, selectedItem.ExchangeName, selectedItem.TradingSymbol);
                    ProTradeNavigation.OpenWidgetInModel(preLoginStockDetailPage, selectedItem.TradingSymbol);


                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE"));
            }
        }

        public override void onAppearing()
        {
            base.onAppearing();
            // On phones each appearance reloads the current segment, while tablets skip this
            // reload.
            if (DeviceInfo.Idiom != DeviceIdiom.Tablet)
                OnSegmentSelect(segCurrentIndex);
            // Restores the BSE label on the button; NSE needs no step because it is already the
            // constructor default.
            if (selectDropdown.Equals("BSE"))
            {
                segmentButton.Text = selectDropdown;
            }
        }

        public void OnPopupClose()
        {

        }

 

        //     Called when a menu item is selected
        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, PLScripModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            // Passes the menu position straight through, so menu order decides buy (0), sell (1)
            // or details (2).
            ActionSelected(SelectedIndex, DataModel);
        }
        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, PLScripModel item)
        {
        }
    }
}
