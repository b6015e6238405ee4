/*
 * The phone's home tabs: takes over the content of the page it wraps and passes the page events on
 * to that page, so a wrapped WidgetPage still drives its widget.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class PageWithFooter : ContentPage
    {
        private readonly Page page;

        public PageWithFooter(Page page)
        {
            this.page = page;
            if (page is ContentPage contentPage)
            {
                View view = contentPage.Content;
                contentPage.Content = null;
                Content = view;
            }
        }

        public WidgetView GetWidgetView()
        {
            return (page as WidgetPage)?.widgetView;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            page.SendAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            page.SendDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            return page.SendBackButtonPressed();
        }
    }
}
