/*
 * One button of a CustomTabView: the icon over the title. tag is its position in the bar.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomNavigationButtonView : ContentView
    {
        public int tag;
        public TabButtonData TabButtonData;
        public Label headerlabel;
        internal readonly FontLabel iconLabel;

        public CustomNavigationButtonView(TabButtonData data, int tag)
        {
            this.tag = tag;
            TabButtonData = data;
            iconLabel = new FontLabel { Text = data.icon, TextColor = data.iconColor, HorizontalOptions = LayoutOptions.Center };
            headerlabel = new Label { Text = data.title, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
            Content = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.Center, Children = { iconLabel, headerlabel } };
        }
    }
}
