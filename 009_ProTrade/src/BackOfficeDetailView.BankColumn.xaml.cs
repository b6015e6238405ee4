/*
 * Builds the header and per-row cell views for a bank column as two static factories, each
 * returning a new StackLayout on every call. Both use the same padding resource and the same
 * end-aligned, word-wrapping label. They differ in background and text colour resources, in font
 * size, and in whether the text is fixed or bound.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class BackOfficeDetailView : WidgetView
    {
        private static object LoadBankHeaderTemplate()
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            // Dynamic resources are looked up by key once the element sits in a resource scope,
            // and they follow later changes to that key, so a theme swap restyles the header
            // without rebuilding it.
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Bank",
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 16
            };
            label.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");

            layout.Children.Add(label);
            return layout;
        }

        /// <summary>
        /// A new layout is built on each call, so no cell shares a view instance with another.
        /// </summary>
        private static object LoadBankCellTemplate()
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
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
                FontSize = 14
            };
            label.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
            // The text comes from the CBANKCODE property of the cell's binding context, and the
            // label shows nothing until a binding context is set.
            label.SetBinding(Label.TextProperty, "CBANKCODE");

            layout.Children.Add(label);
            return layout;
        }
    }
}
