/*
 * Shows an account overview widget of six image tiles, each given a font-based icon when the view
 * is built. The widget lifecycle overrides and the click handlers do nothing when called.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class AccountOverviewView : WidgetView
    {
        /// <summary>
        /// Icon helper obtained through getInstance; only the constructor uses it.
        /// </summary>
        private FontIcon font = FontIcon.getInstance();
        public AccountOverviewView()
        {
            // Must run before the setIcon calls, because it creates the img1 to img6 elements that
            // they target.
            InitializeComponent();
            font.setIcon(img1, FontIcon.PNL);
            font.setIcon(img2, FontIcon.LIMITS);
            font.setIcon(img3, FontIcon.ORDER);
            font.setIcon(img4, FontIcon.WATCHLISTICON);
            font.setIcon(img5, FontIcon.TOPGL);
            font.setIcon(img6, FontIcon.ORDERICON);
        }
        /// <summary>
        /// These overrides satisfy WidgetView's lifecycle hooks and leave all events unhandled.
        /// </summary>
        public override void onAdd() { }
        public override void onMaximize() { }
        public override void onMinimize() { }
        public override void onPause() { }
        public override void onRemove() { }
        public override void onResize() { }
        public override void onResume() { }
        public override void onLandscapeChange() { }
        public override void onPotraitChange() { }
        public override void onAppearing()
        {
        }

        public override void onDisappearing() { }
        /// <summary>
        /// Click handlers take the standard event signature and perform no action.
        /// </summary>
        public void PNLClicked(object sender, EventArgs arg)
        {
            
        }
        public void LimitClicked(object sender, EventArgs arg)
        {
         
        }
        public void OrderClicked(object sender, EventArgs arg)
        {
        }

        public void WatchListClicked(object sender, EventArgs arg)
        {
        }
        public void TopGLClicked(object sender, EventArgs arg)
        {
        }
        public void Order1Clicked(object sender, EventArgs arg)
        {
        }
    }
}
