/*
 * Builds two DataTemplates for a scrip code grid column: a header showing the fixed text "Scrip
 * Code" and a cell showing each row's CSCRIPCODE value. Both wrap one word-wrapping Label in a
 * zero-spacing StackLayout and take padding, background and text colour from dynamic resources.
 * Because those resources are dynamic, changes to them reach views that already exist.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView: WidgetView
    {
        private DataTemplate CreateScripCodeHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own layout and label instead of sharing one view.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // Dynamic resource lookups stay live. If a key is missing from the resources, the
                // property keeps its default value.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Scrip Code",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateScripCodeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // Cells use the Accent background and the header uses EntryBG, so the two look
                // different.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The binding resolves against the cell's binding context, so the label shows that
                // data item's CSCRIPCODE property.
                label.SetBinding(Label.TextProperty, "CSCRIPCODE");

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
