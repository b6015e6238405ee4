/*
 * The frame of one dashboard widget: an optional title bar (title and icon) above the widget, in
 * the dashboard's colours.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class WidgetViewContainer : ContentView
    {
        private readonly StackLayout titleBar;
        private readonly Label titleLabel;
        private readonly FontLabel iconLabel;
        private readonly Frame frame;

        public WidgetView Widget { get; private set; }

        public WidgetViewContainer(bool hasHeader, string title = null, string icon = null)
        {
            titleLabel = new Label { Text = title, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            iconLabel = new FontLabel { Text = icon, VerticalOptions = LayoutOptions.Center, IsVisible = icon != null };
            titleBar = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(8, 4), IsVisible = hasHeader, Children = { titleLabel, iconLabel } };
            frame = new Frame { Padding = 0, HasShadow = false, Content = new StackLayout { Spacing = 0, Children = { titleBar } } };
            Content = frame;
        }

        public void SetWidget(WidgetView widget)
        {
            Widget = widget;
            widget.VerticalOptions = LayoutOptions.FillAndExpand;
            ((StackLayout)frame.Content).Children.Add(widget);
        }

        public void hideAllActions()
        {
            iconLabel.IsVisible = false;
        }

        public void SetColors(Color titleColor, Color titleTextColor, Color iconColor, Color containerColor)
        {
            titleBar.BackgroundColor = titleColor;
            titleLabel.TextColor = titleTextColor;
            iconLabel.TextColor = iconColor;
            frame.BorderColor = containerColor;
        }
    }
}
