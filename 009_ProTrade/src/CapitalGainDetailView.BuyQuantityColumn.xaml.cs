/*
 * Builds the two templates for the bought-quantity column of the capital gain detail view: a
 * header showing the fixed caption "Bought Qty" and a cell bound to each row's quantity. Both lay
 * out a right-aligned, word-wrapping label in a filling StackLayout, and take padding and colours
 * from dynamic resources.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        private static DataTemplate CreateBoughtQtyHeaderTemplate()
        {
            // The factory lambda runs each time the template is inflated, so every header gets its
            // own StackLayout and Label rather than sharing one instance.
            return new DataTemplate(() =>
            {
                StackLayout stackLayout = new StackLayout();
                stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Dynamic resources are looked up by key in the resource dictionaries and
                // re-applied when those entries change, so theme switches restyle existing
                // headers.
                stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                stackLayout.Spacing = 0.0;

                Label label = new Label();
                label.VerticalOptions = LayoutOptions.CenterAndExpand;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.End;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                label.Text = "Bought Qty";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16;
                stackLayout.Children.Add(label);
                return stackLayout;
            });
        }

        /// <summary>
        /// Mirrors the header template, but uses the "Accent" background instead of "EntryBG" and a
        /// bound label instead of fixed text.
        /// </summary>
        private static DataTemplate CreateBoughtQtyCellTemplate()
        {
            return new DataTemplate(() =>
            {
                StackLayout stackLayout = new StackLayout();
                stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                stackLayout.Spacing = 0.0;

                Label label = new Label();
                label.VerticalOptions = LayoutOptions.CenterAndExpand;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.End;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // Resolves against each row's BindingContext with no converter or format string,
                // so the raw value's text is shown.
                label.SetBinding(Label.TextProperty, new Binding("NBUYQUANTITY"));
                label.LineBreakMode = LineBreakMode.WordWrap;
                // Set two points below the header's 16, so the caption stands out above the
                // values.
                label.FontSize = 14;
                stackLayout.Children.Add(label);
                return stackLayout;
            });
        }
    }
}
