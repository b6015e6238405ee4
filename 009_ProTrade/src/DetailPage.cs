/*
 * The widget that shows one detail view (a news story, a report) under a title; lists keep it to
 * pass the selected row to its detailView.
 */
namespace ProTrade
{
    public class DetailPage : WidgetView
    {
        public DetailView detailView;

        public string Title { get; private set; }

        public DetailPage(DetailView detailView, string title)
        {
            this.detailView = detailView;
            Title = title;
            Content = detailView;
        }
    }
}
