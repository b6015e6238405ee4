/*
 * Shows a table of baskets and opens a detail widget for a chosen one, with the view model doing
 * the loading. The constructor builds the table and makes this view its listener. onAppearing
 * starts the list load and subscribes to the view model's list and detail events, and
 * onDisappearing removes both handlers. Selecting a row goes to the view model, whose detail event
 * opens the detail view.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Localization;

namespace ProTrade
{
    public partial class BasketView : WidgetView, HSTableViewListener<BasketModel>
    {
        HSTableView<BasketModel, BasketCell> HSTableView;
        /// <summary>
        /// Replaced as a whole by each detail event, not appended to.
        /// </summary>
        ObservableCollection<BasketStockModel> basketStockModel = new ObservableCollection<BasketStockModel>();
        BasketViewModel basketViewModel;
        BasketModel model;
        public BasketView()
        {
            InitializeComponent();
            basketViewModel = new BasketViewModel();
            this.BindingContext = basketViewModel;

            HSTableView = new HSTableView<BasketModel, BasketCell>(ListViewCachingStrategy.RecycleElement)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Row selection and retry taps come back to this view through the listener methods
            // below.
            HSTableView.listener = this;
            HSTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            HSTableView.SetBackGroundColor(Color.Transparent);
            HSTableView.SetHasUnevenRows(true);
            HSTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetInfoLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            HSTableView.SetRetryButtonText("Try Again");
            HSTableView.SetRetryButtonStyle((Style)Application.Current.Resources["HST_RetryButtonStyle"]);

            HSTableView.HorizontalOptions = LayoutOptions.FillAndExpand;
            HSTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            basketListView.Children.Add(HSTableView);
        }

        public override void onAppearing()
        {
            // Results come back through LoadBasketListEvent, not a return value.
            basketViewModel.LoadBasketListCommand.Execute(this);
            // Matched by the removals in onDisappearing, so one appear/disappear cycle leaves no
            // extra handlers.
            this.basketViewModel.LoadBasketListEvent += LoadBasketList;
            this.basketViewModel.LoadBasketDetailEvent += LoadBasket;
            // The home menu icon is switched only on phones.
            if (DeviceIdiom.Phone == DeviceInfo.Idiom)
            {
                MainPage.MenuItems.HomeMainPageIcon();
            }
        }

        public override void onDisappearing()
        {
            base.onDisappearing();
            this.basketViewModel.LoadBasketListEvent -= LoadBasketList;
            this.basketViewModel.LoadBasketDetailEvent -= LoadBasket;
        }

        /// <summary>
        /// Status and message are ignored; the list is loaded into the table as given.
        /// </summary>
        void LoadBasketList(int status, string message, ObservableCollection<BasketModel> basketList)
        {
            HSTableView.LoadData(basketList);
        }

        /// <summary>
        /// Each event opens a new detail widget built from the basket and stock list it carries.
        /// </summary>
        void LoadBasket(int status,string message, BasketModel basketModel,  ObservableCollection<BasketStockModel> basket)
        {
            basketStockModel = basket;
            model = basketModel;
            BasketDetailView basketDetailView = new BasketDetailView(model, basketStockModel);        
            MainPage.ProTradeNavigation.OpenWidget(basketDetailView, L10n.Localize("BASKET_DETAIL",""),true);  
        }

        #region HSTableView Listener Methods

        public void OnItemSelected(int selectedItemIndex, BasketModel item)
        {
            // The detail arrives later through LoadBasketDetailEvent, which opens the widget.
            basketViewModel.OnItemSelectedCommand.Execute(item);
        }

        public void OnRetryButtonClicked()
        {
            // Reruns the same load that onAppearing starts.
            basketViewModel.LoadBasketListCommand.Execute(this);
        }

        /// <summary>
        /// Pull-to-refresh has no effect in this view.
        /// </summary>
        public void OnTableRefreshSelected()
        {
        }

        public void ScrollToIndex(double x, double y)
        {
        }

        #endregion


    }
}
