/*
 * Builds the two cells of a right-aligned "Market" column: a header cell with fixed text and a
 * data cell that shows the bound market rate. Both are a full-filling StackLayout with zero
 * spacing around one label. Padding, background and text colour come from named theme resources,
 * so each cell restyles when those resources change.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class TransactionStatementDetailView : global::ProTrade.WidgetView
    {
        /// <summary>
        /// The header cell shows the fixed word "Market" at size 16 on the "EntryBG" background.
        /// </summary>
        private static View CreateMarketHeaderCell()
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };
            // SetDynamicResource links the property to the resource key, so replacing the resource
            // later updates the cell; a missing key leaves the default value.
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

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
        }

        /// <summary>
        /// The data cell matches the header cell except for the "Accent" background, size 14 text
        /// and text that comes from a binding rather than a fixed value.
        /// </summary>
        private static View CreateMarketRateCell()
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
            // The path is resolved against the label's BindingContext. If that context has no
            // NMARKETRATE property, the binding fails quietly and the label stays empty.
            label.SetBinding(Label.TextProperty, "NMARKETRATE");

            layout.Children.Add(label);
            return layout;
        }
    }
}
