/*
 * Builds the two Xamarin.Forms data templates for a quantity column: a header showing the fixed
 * text "+Qty" and a cell showing each row's NDRQUANTITY value. Both wrap one right-aligned,
 * word-wrapping label in a stack layout with zero spacing. Padding and colors come from dynamic
 * resources, so theme changes reach views already created.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class BillDetailView : WidgetView
    {
        /// <summary>
        /// Each call returns a new template, and its factory builds fresh views every time the
        /// template is used.
        /// </summary>
        private static DataTemplate CreateAddQuantityHeaderTemplate()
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
                // The header takes its background from "EntryBG" while data cells use "Accent",
                // which sets the header apart visually.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "+Qty",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateAddQuantityCellTemplate()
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
                // The path resolves against each cell's BindingContext, so the row object must
                // expose an NDRQUANTITY property.
                label.SetBinding(Label.TextProperty, new Binding("NDRQUANTITY"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
