/*
 * Shows one spread order on two tabs: a detail table and a history table, with Cancel and Edit
 * buttons for open orders. The constructor builds the detail table from a JSON row config,
 * dropping rows for absent legs, and puts it in grid cell (0,1). The history table is built up
 * front but filled only on the first switch to the history segment; the result is cached in
 * ordersHistory. Switching segments swaps which table sits in that one grid cell. The CanClick
 * flag, taken under a lock on this, stops repeated Edit taps from opening more than one editor
 * until onAppearing clears it.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Xamarin.Forms;

namespace ProTrade
{
    public partial class SpreadOrderDetail : WidgetView, ICustomTabView
    {
        /// <summary>
        /// The order being shown; its legs, status, priceType and order numbers decide the rows,
        /// the buttons and the service calls.
        /// </summary>
        SpreadOrderModel orderModel;
        HSTableView<SpreadOrderModel, VerticalDetailCell> HSTableView;
        List<HSTableCellConfigModel> HSConfigModelList;

        HSTableView<SpreadOrderHistoryModel, SpreadOrderHistoryViewCell> HSTableHistoryView;

        ISpreadOrderService OrderService;

        /// <summary>
        /// Stays null until the first history response arrives; after that, switching to history
        /// reuses it without a new request.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SpreadOrderHistoryModel> ordersHistory;

        /// <summary>
        /// Cleared when the editor opens and set back to true in onAppearing, so only one editor
        /// opens per visit to this page.
        /// </summary>
        bool CanClick = true;

        public SpreadOrderDetail(SpreadOrderModel orderModel)
        {
            InitializeComponent();
            this.orderModel = orderModel;

            OrderService = RestClient.Instance.GetSpreadOrderService();

            //Segments on top            
            segementControls.AddSegment(L10n.Localize("DETAIL", "").ToUpper());
            segementControls.AddSegment(L10n.Localize("HISTORY", "").ToUpper());

            segementControls.SelectedSegmentChanged += (sender, segmentIndex) =>
            {
                SegmentValueChanged();
            };
            // The selection starts at 0, so this raises no SelectedSegmentChanged; HSTableView is
            // added to the grid below, once it exists.
            segementControls.SelectedSegment = 0;

            //Setup Layout
            HSTableView = new HSTableView<SpreadOrderModel,VerticalDetailCell>(ListViewCachingStrategy.RetainElement);

            // Each config entry describes one row; its PropertyName names a property of the order
            // model.
            var HSConfigList = JsonConvert.DeserializeObject<List<HSTableCellConfigModel>>(Utility.ReadFile("Config.SpreadOrderDetail.json"));

            HSConfigModelList = new List<HSTableCellConfigModel>();

            // A row is skipped when its PropertyName starts with "leg3" or "leg4" and that leg is
            // null; for a two-leg order with both null, every leg3 and leg4 row is dropped and the
            // rest keep their config order.
            for (int i = 0; i < HSConfigList.Count; i++)
            {
                if (orderModel.leg3 == null && HSConfigList[i].PropertyName.StartsWith("leg3"))
                    continue;

                if (orderModel.leg4 == null && HSConfigList[i].PropertyName.StartsWith("leg4"))
                    continue;

                HSConfigModelList.Add(HSConfigList[i]);
            }

            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);

            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetSelectionHighLight(false);
            
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);

            // Column 0, row 1 is the cell both tables share; the segment handlers swap the history
            // table in and out of it.
            MainGrid.Children.Add(HSTableView, 0, 1);
            
            HSTableView.DisableRefresh();

            // OnModelDataCallback runs per cell, so status colouring and transaction-type text can
            // be changed after binding.
            HSTableView.LoadModel(orderModel, HSConfigModelList, true, OnModelDataCallback);

            // HISTORY TABLE 
            HSTableHistoryView = new HSTableView<SpreadOrderHistoryModel, SpreadOrderHistoryViewCell>(ListViewCachingStrategy.RetainElement);

            HSTableHistoryView.SetBackGroundColor(Color.Transparent);
            HSTableHistoryView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableHistoryView.SetHasUnevenRows(true);
            HSTableHistoryView.SetSeparatorVisibility(SeparatorVisibility.None);

            HSTableHistoryView.SetBackGroundColor((Color)Application.Current.Resources["Accent"]);

            HSTableHistoryView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableHistoryView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableHistoryView.SetRetryButtonText("Try Again");
            HSTableHistoryView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            // Button choice reads orderModel.status, so this must run after orderModel is
            // assigned.
            prepareNavigationBtn();
        }

        public override void onAppearing()
        {
            // Runs when the page shows again, for example on returning from the editor, so Edit
            // works once more.
            lock (this)
            {
                CanClick = true;
            }
        }

        void OnModelDataCallback(HSTModelBaseCell cell, HSTableCellConfigModel config, Object model)
        {
            // Only the row whose Title is exactly "Status" gets its value coloured with the
            // model's statusColor.
            if (config.Title.Equals("Status"))
            {
                cell._ValueLabel.TextColor = ((SpreadOrderModel)model).statusColor;
            }

            else if (config.Title2.Equals("Transaction Type"))
            {
                // "B" maps to the localized DETAIL_B text; any other value, including an empty
                // one, maps to DETAIL_S.
                cell._ValueLabel2.Text = cell._ValueLabel2.Text == "B" ? L10n.Localize("DETAIL_B", "") : L10n.Localize("DETAIL_S", "");
            }
        }

        void prepareNavigationBtn()
        {
            tabView.customTabView = this;

            List<TabButtonData> tabData = new List<TabButtonData>();

            // Only orders whose status is "open" in any letter case get buttons: Cancel always,
            // and Edit only when priceType is exactly "SP". For other orders prepareTabs is never
            // called.
            if (orderModel.status.ToLower().Equals("open"))
            {
                tabData.Add(new TabButtonData()
                {
                    title = L10n.Localize("Cancel", ""),
                    icon = FontIcon.CLOSE,
                    iconColor = (Color)Application.Current.Resources["TBIconColor"]
                });
                if (orderModel.priceType.Equals("SP"))
                {
                    tabData.Add(new TabButtonData()
                    {
                        title = L10n.Localize("ORDER_DETAIL_EDIT", ""),
                        icon = FontIcon.EDIT,
                        iconColor = (Color)Application.Current.Resources["TBIconColor"]
                    });
                }
                tabView.prepareTabs(tabData);                
            }
        }

        public void onTabClicked(CustomNavigationButtonView navigationButtonView, CustomTabView tabView)
        {
            MainPage app = (MainPage)Application.Current.MainPage;

            // Tag 0 cancels and tag 1 edits. Cancel first asks for confirmation; only a
            // PositiveButton result calls the service, and the activity indicator stays up until
            // CancelOrderResponse hides it.
            if (navigationButtonView.tag == 0)
            {
                //CANCEL
                CustomAlert alert = new CustomAlert();
                string alertTitle = L10n.Localize("DO_YOU_WANT_TO_CANCAL_ORDER", "");

                alert.ShowAlert(alertTitle, (customAlertButtonType) =>
                {

                    var message = customAlertButtonType.ToString();

                    if (message.Equals("PositiveButton"))
                    {
                        //Cancel the Order                        
                        CustomActivityIndicatorManager.Show();                       
                        OrderService.CancelSpreadOrder(orderModel.nestOrderNumber, orderModel.nestOrderReqid, CancelOrderResponse);
                    }

                }, L10n.Localize("WARNING", ""), 
                   L10n.Localize("Yes", ""),
                   L10n.Localize("No", ""),
                   null);
            }
            else if (navigationButtonView.tag == 1)
            {
                // The lock and the flag together stop rapid taps from opening a second editor
                // before onAppearing resets CanClick.
                lock (this)
                {
                    if (CanClick)
                    {
                        CanClick = false;

                        // EDIT ORDER

                        EditSpreadOrder editOrder = new EditSpreadOrder(orderModel);
                        OpenWidget(editOrder, L10n.Localize("MODIFY_ORDER_CAPS_OFF", ""), true);
                    }
                }
            }
        }

        private void CancelOrderResponse(Newtonsoft.Json.Linq.JObject response, int responseCode, string message)
        {
            CustomActivityIndicatorManager.Hide(false);

            // A responseCode of 1 counts as success: it shows a toast and closes this widget. Any
            // other code shows the server message and leaves the screen open.
            if (responseCode == 1)
            {
                //Closing the Screen   
                Utility.MakeToast(L10n.Localize("ORDER_CANCELLED", ""));
                CloseWidget();
            }
            else
            {
                Utility.MakeToast(message);
            }
        }

        public void SegmentValueChanged()
        {
            // Index 0 shows the details and 1 shows the history; any other index changes nothing.
            switch (segementControls.SelectedSegment)
            {
                case 0:
                {
                    LoadOrderDetailData();
                    break;
                }
                case 1:
                {
                    LoadOrderHistoryData();
                    break;
                }
            }
        }

        // ORDER DETAILS

        private void LoadOrderDetailData()
        {
            // Removing before adding keeps exactly one table in the shared grid cell.
            MainGrid.Children.Remove(HSTableHistoryView);
            MainGrid.Children.Add(HSTableView, 0, 1);
        }

        // ORDER HISTORY DETAILS

        private void LoadOrderHistoryData()
        {
            // The first visit fetches history behind the activity indicator; later visits reload
            // the cached collection and swap the view at once.
            if (ordersHistory == null)
            {
                CustomActivityIndicatorManager.Show();                
                OrderService.GetSpreadOrderHistory(orderModel, OrderHistoryResponse);
            }
            else
            {
                HSTableHistoryView.LoadData(ordersHistory);

                //Replace the View
                MainGrid.Children.Remove(HSTableView);
                MainGrid.Children.Add(HSTableHistoryView, 0, 1);
            }
        }

        private void OrderHistoryResponse(System.Collections.ObjectModel.ObservableCollection<SpreadOrderHistoryModel> orders, int code, string message)
        {
            // The returned collection is cached and shown whatever the code; code and message are
            // not checked here.
            ordersHistory = orders;

            CustomActivityIndicatorManager.Hide(false);
            HSTableHistoryView.LoadData(ordersHistory);

            //Replace the View
            MainGrid.Children.Remove(HSTableView);
            MainGrid.Children.Add(HSTableHistoryView, 0, 1);
        }

        private void OpenWidget(WidgetView widgetView, string title, bool IsNavigateInPopup)
        {
            // Both navigation helpers pass straight through to the shared ProTradeNavigation
            // instance.
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, IsNavigateInPopup);
        }

        private void CloseWidget()
        {
            MainPage.ProTradeNavigation.CloseWidget();
        }
    }
}
