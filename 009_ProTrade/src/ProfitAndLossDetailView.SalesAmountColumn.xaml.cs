/*
 * Builds the two Xamarin.Forms data templates for a right-aligned "Sell Amount" column. The header
 * template shows fixed text at 16 points on the "EntryBG" background. The cell template binds its
 * label to each row's NSALESAMT value at 14 points on the "Accent" background. Both share the same
 * padding and text-color resource keys, so they line up and follow theme changes together.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        private DataTemplate CreateSellAmountHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own layout and label rather than sharing one view.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key in the resource dictionaries and
                // re-applied if the resource is later replaced; an absent key leaves the property
                // at its default.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Sell Amount",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateSellAmountCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path resolves against the cell's BindingContext; with no converter or
                // StringFormat, the label shows the value's plain string form.
                label.SetBinding(Label.TextProperty, new Binding("NSALESAMT"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
