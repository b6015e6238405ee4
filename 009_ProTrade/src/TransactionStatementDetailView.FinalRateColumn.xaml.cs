/*
 * Builds the header and cell views of a right-aligned final-rate column as Xamarin.Forms
 * DataTemplates, each wrapping one label in a padded StackLayout. The header shows fixed text on
 * the EntryBG color, and each cell shows its binding context's NFINALRATE on the Accent color.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class TransactionStatementDetailView : WidgetView
    {
        private DataTemplate CreateFinalRateHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own layout and label instead of sharing one view.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key and re-applied when the resource changes;
                // an unknown key leaves the default padding or color.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                // End alignment keeps the title on the same trailing edge as the cell values, and
                // WordWrap wraps it in narrow columns rather than truncating.
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Final rate",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateFinalRateCellTemplate()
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
                // The path resolves against the BindingContext the label inherits from its layout,
                // so each row object must expose NFINALRATE.
                label.SetBinding(Label.TextProperty, new Binding("NFINALRATE"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
