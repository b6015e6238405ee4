/*
 * Defines how the DP code column looks, as two templates: a header with fixed text and a per-row
 * cell that shows each item's CDPCODE value. Both templates build the same structure, a
 * zero-spacing StackLayout that fills its space and wraps one right-aligned, word-wrapping Label,
 * with colours and padding drawn from dynamic resources. The header and the cell differ only in
 * background resource, text source and font size.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class DematDetailView : WidgetView
    {
        private static DataTemplate CreateDpCodeHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own StackLayout and Label instead of sharing one view.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Dynamic resources are resolved by key at runtime, so padding and background
                // follow the current "CellPaddingRow" and "EntryBG" entries and update if the
                // resource dictionary changes.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                label.Text = "Dp Code";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16d;

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// Mirrors the header template, with "Accent" as background, bound text and a 14-point
        /// font.
        /// </summary>
        private static DataTemplate CreateDpCodeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                layout.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path resolves against each cell's BindingContext, so row items need a
                // CDPCODE property; without one the label shows no text.
                label.SetBinding(Label.TextProperty, "CDPCODE");
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14d;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
