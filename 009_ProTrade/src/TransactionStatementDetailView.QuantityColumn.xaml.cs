/*
 * Builds the header and cell templates for a quantity column in the transaction statement detail
 * view. Both templates produce a padded StackLayout holding one right-aligned, word-wrapping
 * label, with padding, background and text colour taken from app resources by key. The header
 * shows fixed "Qty" text at size 16 on the "EntryBG" background, while each cell shows a bound
 * quantity at size 14 on the "Accent" background.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class TransactionStatementDetailView : WidgetView
    {
        private static DataTemplate CreateQuantityHeaderTemplate()
        {
            // The lambda runs each time the template creates content, so every header gets its own
            // layout and label rather than sharing one view.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Dynamic resources are looked up by key and reapplied if the resource value is
                // later replaced, so restyling needs no rebuild.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0;

                // End alignment matches the cell label, so the heading sits over the right-aligned
                // numbers.
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                label.Text = "Qty";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16;

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateQuantityCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;
                // "Accent" instead of the header's "EntryBG" sets the data cells apart from the
                // heading.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                layout.Spacing = 0;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path is resolved against the BindingContext the layout passes down to the
                // label, so each cell shows that object's NQUANTITY value.
                label.SetBinding(Label.TextProperty, new Binding("NQUANTITY"));
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
