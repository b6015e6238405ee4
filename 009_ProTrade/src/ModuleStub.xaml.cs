/*
 * Shows the spread order book: a segment control picks a status filter and a table view lists
 * orders fetched from the spread order service. onAppearing resets the segment and filter to All
 * and does a full load. Later segment changes call the service's FilterOrderBook instead of
 * GetSpreadOrders. The view is the table's listener, so row taps open a detail widget and retry or
 * refresh reload with the current filter. The place-order button stays disabled after one tap
 * until the next onAppearing.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpreadOrderView : WidgetView, HSTableViewListener<SpreadOrderModel>
    {
        HSTableView<SpreadOrderModel, SpreadOrderBookViewCell> HSTableView;
        ISpreadOrderService OrderService;
        OrderFilterType filterType = OrderFilterType.All;

        /// <summary>
        /// Cleared by onAppearing just before it resets the segment, so a change event raised by
        /// that reset does not call FilterOrderBook on top of the full load; OnSegmetChanged sets
        /// it back to true on every call.
        /// </summary>
        bool applyFilter = true;

        public SpreadOrderView()
        {
            InitializeComponent();
            AddSegments(OrderStatusSegment, new string[] { L10n.Localize("SPREAD_ORDERVIEW_ALL", ""), L10n.Localize("SPREAD_ORDERVIEW_OPEN", ""), L10n.Localize("SPREAD_ORDERVIEW_COMP", ""), L10n.Localize("SPREAD_ORDERVIEW_CAN", "") });

            OrderStatusSegment.SelectedSegmentChanged += OnSegmetChanged;

            OrderService = RestClient.Instance.GetSpreadOrderService();

            HSTableView = new HSTableView<SpreadOrderModel, SpreadOrderBookViewCell>(ListViewCachingStrategy.RecycleElement);
            HSTableView.listener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            HSTableView.SetSeparatorColor((Color)Application.Current.Resources["Divider"]);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetHasUnevenRows(true);

            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);

            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);
            tableContainer.Children.Add(HSTableView, 0, 1);

            PlaceOrder.Text = L10n.Localize("PLACE_SPREAD_ORDER", "").ToUpper();
        }

        void LoarOrderBook()
        {
            CustomActivityIndicatorManager.Show();
            // OrderBookResponse is the callback; it hides the indicator shown here and hands the
            // orders to the table, ignoring the code and message.
            OrderService.GetSpreadOrders(filterType, OrderBookResponse);
        }

        void OrderBookResponse(ObservableCollection<SpreadOrderModel> orders, int code, String message)
        {
            CustomActivityIndicatorManager.Hide(false);
            HSTableView.LoadData(orders);
        }

        public override void onAppearing()
        {
            applyFilter = false;
            MainPage.MenuItems.HomeMainPageIcon();
            // The filter is also set directly below, so the load uses All whether or not this
            // reset raises SelectedSegmentChanged.
            OrderStatusSegment.SetSelectedSegment(0);
            filterType = OrderFilterType.All;
            LoarOrderBook();

            PlaceOrder.IsEnabled = true;
        }

        public override void onDisappearing()
        {

        }

        void AddSegments(SegmentControl segment, String[] segmentNameArray)
        {
            foreach (string seg in segmentNameArray)
            {
                segment.AddSegment(seg);
            }

            // The first segment is preselected to match the initial All filter.
            segment.SetSelectedSegment(0);
            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public void OnItemSelected(int selectedItemIndex, SpreadOrderModel item)
        {
            // Opening the detail widget is posted to the main thread, so the navigation runs there
            // whatever thread delivers the selection.
            Device.BeginInvokeOnMainThread(() =>
            {
                MainPage.ProTradeNavigation.OpenWidget(new SpreadOrderDetail(item), String.Format(L10n.Localize("ORDER_DETAIL", "")), true);
            });
        }

        public void OnRetryButtonClicked()
        {
            LoarOrderBook();
        }

        public void OnTableRefreshSelected()
        {
            LoarOrderBook();
        }

        public void ScrollToIndex(double x, double y)
        {

        }

        void OnSegmetChanged(object senderObj, int segmentIndex)
        {
            // Preset to All so any index outside 0 to 3 falls back to All.
            filterType = OrderFilterType.All;
            switch (segmentIndex)
            {
                case 0:
                    filterType = OrderFilterType.All;
                    break;
                case 1:
                    filterType = OrderFilterType.open;
                    break;
                case 2:
                    filterType = OrderFilterType.complete;
                    break;
                case 3:
                    filterType = OrderFilterType.cancelled;
                    break;
            }
            if (applyFilter)
            {
                OrderService.FilterOrderBook(filterType);
            }

            applyFilter = true;
        }

        void PlaceSpreadOrder(object sender, EventArgs args)
        {
            // The first tap disables the button inside the lock, and any later tap returns here.
            // onAppearing re-enables it, so one tap opens one place-order widget per appearance.
            lock (this)
            {
                if (!PlaceOrder.IsEnabled)
                {
                    return;
                }

                PlaceOrder.IsEnabled = false;
            }

            PlaceSpreadOrder placeSpreadOrder = new PlaceSpreadOrder();

            MainPage.ProTradeNavigation.OpenWidget(placeSpreadOrder, L10n.Localize("PLACE_SPREAD_ORDER", ""), true);
        }
    }
}
