/*
 * Shows the most active scrips before login, ranked by value or by volume, for the NSE or BSE
 * exchange. The constructor wires the exchange drop-down, a two-segment control and an expandable
 * table. A change of segment or exchange goes through getUpdateData, which shows a busy indicator
 * and asks the pre-login service for the list; the getMostActiveValue callback hides the indicator
 * and loads the table. Row menu actions go through ActionSelected, which either prompts to
 * register or log in or opens a detail page. The current segment and exchange are kept in
 * segCurrentIndex and selectDropdown, which refresh, retry and onAppearing reuse.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class MostActiveView : WidgetView, ExpandableHSTableViewListener<PLScripModel>, DropDownButtonClicked,ItemListener,IPopupClose
    {
        /// <summary>
        /// 0 requests the by-value list and 1 the by-volume list; any other value makes
        /// getUpdateData issue no request.
        /// </summary>
        public int segCurrentIndex { get; private set; }
        /// <summary>
        /// Current exchange sent to the service; it starts as "NSE" to match the button text set in
        /// the constructor.
        /// </summary>
        string selectDropdown = "NSE";
        /// <summary>
        /// Built once in PrepareTableViewG and refilled by every service response.
        /// </summary>
        private ExpandableHSTableView<PLScripModel, PreWatchlistCell> HSTableViewValue;
        private DropDownView dropDownView;
        IPreLoginService preLoginService;
        Button segmentIcon, segmentButton;
        public Action MostActiveViewIndexRetryclick;

        public MostActiveView()
        {
            InitializeComponent();
            preLoginService = PreLoginRest.GetInstance();
            segmentDropdown.DropDownButtonClicked = this;
            segmentButton = segmentDropdown.dropButton;
            segmentButton.Text = "NSE";
            segmentDropdown.hideBorder();
            segmentIcon = segmentDropdown.iconButton;


            // The drop-down is attached to relLayout, and setting listner to this routes picks
            // back into itemSelected.
            if (dropDownView == null) {
                dropDownView = new DropDownView (relLayout,true);
            }
            dropDownView.listner = this;


            // The order matters: segment 0 "BY VALUE" and segment 1 "BY VOLUME" line up with the
            // cases in getUpdateData.
            preprareSegment(marketWatchSegment, new string[]{
                "BY VALUE",
                "BY VOLUME"
            });
            // Every segment change triggers a fresh fetch for the current exchange.
            marketWatchSegment.SelectedSegmentChanged += (object senderObj, int segmentIndex) => {
                OnSegmentSelect(segmentIndex);
            };

            // The table must exist before any service callback calls LoadData on it.
            PrepareTableViewG();
        }

        public void OnSegmentSelect(int index)
        {
            segCurrentIndex = index;
            getUpdateData(selectDropdown);
        }

        void preprareSegment(SegmentControl segment, string[] segmentNameArray)
        {
            foreach (string item in segmentNameArray)
            {
                segment.AddSegment(item);
            }
            // The change handler is added only after this call in the constructor, so this initial
            // selection does not start a fetch through it.
            segment.SetSelectedSegment(0);

            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
        }



        public void getUpdateData(string exchange)
        {
            // The exchange is stored first so that retry, refresh and onAppearing later refetch
            // the same exchange.
            selectDropdown = exchange;
            CustomActivityIndicatorManager.Show();
            switch (segCurrentIndex)
            {
                case 0:
                    heading.Text = L10n.Localize("BYVALUE");
                    // Both cases pass the same callback, because both responses arrive as a
                    // collection of PLScripModel loaded into one table.
                    preLoginService.GetMostActiveValue(exchange, getMostActiveValue);
                    break;
                case 1:
                    heading.Text = L10n.Localize("BYVOLUME");
                    preLoginService.GetMostActiveVolume(exchange, getMostActiveValue);
                    break;
                default:
                    break;
            }
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            // The picked label becomes the exchange; for example, picking "BSE" sets the button to
            // BSE and fetches the BSE list for the current segment.
            segmentButton.Text = dropDownDataModel.topLblString;
            getUpdateData(segmentButton.Text);
            dropDownView.hideDropDown();
        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            // Only these two exchanges are offered, and the pick comes back through itemSelected.
            dropDownView.showDropDown(segmentDropdown, new string[]{
                "NSE",
                "BSE"
            });
        }
        public void OnItemSelected(int selectedItemIndex, PLScripModel item)
        {

        }
        /// <summary>
        /// Index 0 and index 1 show the same alert and differ only in the transaction_type they
        /// store ("B" or "S"). Index 2 opens the detail page, and any other index does nothing.
        /// With no internet, only a toast is shown.
        /// </summary>
        public void ActionSelected(int index, PLScripModel selectedItem)
        {
            if (Utility.IsInternetAvailable())
            {
                if (index == 0)
                {
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(L10n.Localize("AlertMessage"), (buttonIndex) =>
                    {
                        switch (buttonIndex)
                        {
                            // The positive button opens the account-opening view. Any other button
                            // stores the row's exchange, token and symbol through
                            // PreLoginParameter before LoginPage is pushed.
                            case CustomAlertButtonType.PositiveButton:
                                {
                                    PreLoginOpenAccountView openAccountPage = new PreLoginOpenAccountView();
                                    ProTradeNavigation.OpenWidget(openAccountPage, L10n.Localize("OpenAnAccount"), false);

                                }
                                break;
                            default:
                                {
                                    Dictionary<string, string> preLoginParameters = new Dictionary<string, string>();
                                    preLoginParameters.Add("transaction_type", "B");
                                    preLoginParameters.Add("exchange", selectedItem.ExchangeName);
                                    preLoginParameters.Add("scrip_token", selectedItem.ScripToken);
                                    preLoginParameters.Add("scrip_name", selectedItem.TradingSymbol);
                                    PreLoginParameter.SetPreLoginParameter(preLoginParameters);
                                    Navigation.PushAsync(new LoginPage());
                                }
                                break;
                        }
                    }, L10n.Localize("Sorry"), L10n.Localize("Register"), L10n.Localize("Login").ToUpper(), "");
                }
                else if (index == 1)
                {
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(L10n.Localize("AlertMessage"), (buttonIndex) =>
                    {
                        switch (buttonIndex)
                        {
                            case CustomAlertButtonType.PositiveButton:
                                {
                                    PreLoginOpenAccountView openAccountPage = new PreLoginOpenAccountView();
                                    ProTradeNavigation.OpenWidget(openAccountPage, L10n.Localize("OpenAnAccount"), false);

                                }
                                break;
                            default:
                                {
                                    Dictionary<string, string> preLoginParameters = new Dictionary<string, string>();
                                    preLoginParameters.Add("transaction_type", "S");
                                    preLoginParameters.Add("exchange", selectedItem.ExchangeName);
                                    preLoginParameters.Add("scrip_token", selectedItem.ScripToken);
                                    preLoginParameters.Add("scrip_name", selectedItem.TradingSymbol);
                                    PreLoginParameter.SetPreLoginParameter(preLoginParameters);
                                    Navigation.PushAsync(new LoginPage());
                                }
                                break;
                        }
                    }, L10n.Localize("Sorry"), L10n.Localize("Register"), L10n.Localize("Login").ToUpper(), "");

                }
                else if (index == 2)
                {
                    PreLoginStockDetailPage stockDetail = new PreLoginStockDetailPage(selectedItem.ScripToken, selectedItem.ExchangeName, selectedItem.TradingSymbol);
                    ProTradeNavigation.OpenWidgetInModel(stockDetail, selectedItem.TradingSymbol, false);
                }
            }
            else
            {
                Utility.MakeToast(L10n.Localize("NO_INTERNET_AVAILABLE"));
            }

        }

        public void OnRetryButtonClicked()
        {
            // The callback is raised before the refetch, which reuses the stored exchange and the
            // current segment.
            MostActiveViewIndexRetryclick?.Invoke();
			getUpdateData(selectDropdown);
        }
        public void OnTableRefreshSelected()
        {
            // A table refresh runs the same steps as retry.
            MostActiveViewIndexRetryclick?.Invoke();
			getUpdateData(selectDropdown);
        }


        public void ScrollToIndex(double x, double y)
        {
        }

        /// <summary>
        /// Styles and colour come from application resources by key; the casts assume those entries
        /// hold a Color and Style values.
        /// </summary>
        public void PrepareTableViewG()
        {
            HSTableViewValue = new ExpandableHSTableView<PLScripModel, PreWatchlistCell>(ListViewCachingStrategy.RecycleElement);
            ScripLayout.IsVisible = true;
            HeaderDivider.IsVisible = true;
            // The header and dummy company row are set up on ScripLayout, which is shown together
            // with its divider.
            ScripLayout.setUpHeader(0);
            ScripLayout.setUpDummyCompany();
            HSTableViewValue.ExpListener = this;
            HSTableViewValue.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);
            HSTableViewValue.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableViewValue.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableViewValue.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableViewValue.SetRetryButtonText("Try Again");
            HSTableViewValue.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            HSTableViewValue.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableViewValue.SetHasUnevenRows(true);
            HSTableViewValue.LoadMenu(ExpandableMenuOptionsManager.GetMoversContextOptions(), 70);
            segmentDataLayoutG.Children.Add(HSTableViewValue);
        }
        private void getMostActiveValue(ObservableCollection<PLScripModel> mostActiveValueList, int code, String msg)
        {
            CustomActivityIndicatorManager.Hide(false);
            // code and msg are not read; the list goes to the table as received.
            HSTableViewValue.LoadData(mostActiveValueList);
        }
        public override void onAppearing()
        {
            base.onAppearing();
            // On devices that are not tablets, the current segment and exchange are refetched each
            // time the view appears; tablets get no fetch here.
            if (DeviceInfo.Idiom != DeviceIdiom.Tablet)
            {
                OnSegmentSelect(segCurrentIndex);
            }
            // Only BSE needs restoring on the button, since NSE is the text the constructor
            // already sets.
            if (selectDropdown.Equals("BSE"))
            {
                segmentButton.Text = selectDropdown;
            }
        }
        #region IPopupClose
        public void OnPopupClose()
        {
        }
        #endregion
        #region ExpandableHSTableViewListener
        public void OnMenuItemSelected(MenuOption Item, int SelectedIndex, PLScripModel DataModel, ExpandableContextMenu ExpandableContextMenu)
        {
            // The menu's selected index is passed straight through, so it must follow the index
            // meanings in ActionSelected.
            ActionSelected(SelectedIndex, DataModel);
        }
        public void OnExpandableContextMenuDraw(ExpandableContextMenu menu, PLScripModel item)
        {
        }
        #endregion


    }
}
