/*
 * Builds two static DataTemplate factories for a Market column: a header showing the fixed text
 * "Market" and a cell showing each row's NMARKET value. Both have the same shape, a padded
 * StackLayout holding one end-aligned label, with colors and padding taken from named dynamic
 * resources. The cell differs from the header in background key, font size, wrapping and its data
 * binding.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Localization;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        private static DataTemplate CreateMarketHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own new layout and label; no view is shared between instances.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key and follow later changes to that key, so
                // a resource swap restyles existing headers without rebuilding them.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                // Word wrapping lets the header text break onto more lines instead of being cut
                // off when the column is narrow.
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Market",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateMarketCellTemplate()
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
                // The Accent key gives data cells a different background from the header's
                // EntryBG.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 14d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path is resolved against the label's BindingContext, which it inherits from
                // the layout; if that object has no NMARKET property, the text stays unset.
                label.SetBinding(Label.TextProperty, "NMARKET");

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
