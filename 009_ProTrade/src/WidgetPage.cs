/*
 * Hosts one WidgetView as a page on phones and passes the page's appearing, disappearing, back
 * button and orientation changes on to it.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class WidgetPage : ContentPage
    {
        internal readonly WidgetView widgetView;
        private bool? isLandscape;

        public WidgetPage(WidgetView widgetView, bool hasNavigationBar = true, bool hasBackButton = true, string title = null)
        {
            this.widgetView = widgetView;
            NavigationPage.SetHasNavigationBar(this, hasNavigationBar);
            NavigationPage.SetHasBackButton(this, hasBackButton);
            if (title != null)
            {
                Title = title;
            }
            Content = widgetView;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            widgetView.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            widgetView.onDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            return widgetView.OnBackButtonPressed() || base.OnBackButtonPressed();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width <= 0 || height <= 0)
            {
                return;
            }
            bool landscape = width > height;
            if (isLandscape != landscape)
            {
                isLandscape = landscape;
                if (landscape)
                {
                    widgetView.onLandscapeChange();
                }
                else
                {
                    widgetView.onPotraitChange();
                }
            }
            widgetView.onResize();
        }
    }
}
