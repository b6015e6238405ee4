/*
 * Shows a home screen whose layout depends on the device type, loads the chart once at
 * construction, and opens trade widgets from tap handlers. Each handler builds a new view and
 * hands it, with a localized title, to one helper that logs it and passes it to the shared
 * navigation.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageLite : ContentPage
    {
        bool isTablet;

        public HomePageLite()
        {
            InitializeComponent();

            // Checked once here; only one section is switched on, and the other keeps its
            // visibility from the markup.
            isTablet = DeviceInfo.Idiom == DeviceIdiom.Tablet;
            if (isTablet)
            {
                TableSection.IsVisible = true;
            }
            else
            {
                MobileSection.IsVisible = true;
            }

            // The chart is filled during construction, before the page first appears.
            GraphView.stockChartView.loadData(null, Keys.Index);
        }

        /// <summary>
        /// A new view is made on every tap, so no widget state carries over between openings.
        /// </summary>
        public void OpenTradeBook(object sender, EventArgs args)
        {
            OpenWidget(new TradeBookView(), L10n.Localize("TRADE_BOOK"));
        }

        public void OpenLimit(object sender, EventArgs args)
        {
            OpenWidget(new LimitsView(), L10n.Localize("HOME_LIMIT"));
        }

        public void OpenHoldings(object sender, EventArgs args)
        {
            OpenWidget(new HoldingsView(), L10n.Localize("HOLDINGS"));
        }

        public void OpenExLinks(object sender, EventArgs args)
        {
            OpenWidget(new ExternalLinksView(), L10n.Localize("PAYINPAYOUT"));
        }

        public void OpenOrderBook(object sender, EventArgs args)
        {
            OpenWidget(new OrderView(), L10n.Localize("ORDER_BOOK"));
        }

        public void OpenPosition(object sender, EventArgs args)
        {
            OpenWidget(new PositionView(), L10n.Localize("POSITION"));
        }

        private void OpenWidget(WidgetView widgetView, String title)
        {
            // Logs the view's full type name before handing it to navigation.
            DebugInfo.Log(widgetView.GetType().ToString());
            MainPage.ProTradeNavigation.OpenWidget(widgetView, title, false);
        }

        /// <summary>
        /// The body is empty, so nothing runs when the page disappears.
        /// </summary>
        protected override void OnDisappearing()
        {
        }
    }
}
