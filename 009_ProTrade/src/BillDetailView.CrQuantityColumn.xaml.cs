/*
 * Builds the header and the per-row cell for a quantity column as two static factory methods. Each
 * wraps one right-aligned, word-wrapping label in a padded StackLayout whose padding and colours
 * come from theme resources. The header shows fixed text, while the cell takes its text from the
 * row's data.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.GridItemsLayout;

namespace ProTrade
{
    public partial class BillDetailView : WidgetView
    {
        /// <summary>
        /// The header differs from the cell only in its EntryBG background, its fixed text and its
        /// larger font size of 16.
        /// </summary>
        private static View CreateNcrQuantityHeader()
        {
            var container = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Dynamic resources are looked up by key at runtime, so a theme change to
            // CellPaddingRow or EntryBG restyles existing headers without rebuilding them.
            container.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            container.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
            container.Spacing = 0;

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            label.Text = "-Qty";
            label.LineBreakMode = LineBreakMode.WordWrap;
            label.FontSize = 16;

            container.Children.Add(label);
            return container;
        }

        /// <summary>
        /// No BindingContext is set here, so the cell inherits it from whatever item or row it is
        /// placed in.
        /// </summary>
        private static View CreateNcrQuantityCell()
        {
            var container = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            container.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            container.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The Accent background sets data cells apart from the EntryBG header.
            container.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            container.Spacing = 0;

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            // The path resolves against the inherited BindingContext. If that object has no
            // NCRQUANTITY property, Xamarin.Forms leaves the text empty rather than throwing.
            label.SetBinding(Label.TextProperty, new Binding("NCRQUANTITY"));
            label.LineBreakMode = LineBreakMode.WordWrap;
            label.FontSize = 14;

            container.Children.Add(label);
            return container;
        }
    }
}
