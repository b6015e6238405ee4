/*
 * Builds a widget from its XAML layout and exposes the chart defined there through a public field;
 * the lifecycle overrides and exchange click handlers take no action.
 */
using System;

using Xamarin.Forms;
using Syncfusion.SfChart.XForms;

namespace ProTrade
{
    public partial class ExchangeOverviewView : WidgetView
    {
        /// <summary>
        /// Set once in the constructor, so it stays null until construction finishes.
        /// </summary>
        public StockChartView stockChartView;

        public ExchangeOverviewView()
        {
            InitializeComponent();
            // This must come after InitializeComponent, which is what assigns the XAML-named
            // chartView; copying it earlier would store null.
            stockChartView = chartView;

        }

        public override void onAdd()
        {}

        public override void onMaximize()
        {}

        public override void onMinimize()
        {

        }

        public override void onPause()
        {

        }

        public override void onRemove()
        {

        }

        public override void onResize()
        {

        }

        public override void onResume()
        {

        }
        public override void onLandscapeChange()
        {
        }
        public override void onPotraitChange()
        {

        }

        public override void onAppearing()
        {

        }
        public override void onDisappearing()
        {

        }
        /// <summary>
        /// Each of these three click handlers leaves the view and chart unchanged.
        /// </summary>
        public void NSEClicked(object sender, EventArgs arg)
        {

        }
        public void BSEClicked(object sender, EventArgs arg)
        {

        }
        public void USMarketClicked(object sender, EventArgs arg)
        {

        }
    }
}
