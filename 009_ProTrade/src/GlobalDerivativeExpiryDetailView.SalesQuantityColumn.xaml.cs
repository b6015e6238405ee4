/*
 * Builds the header and cell templates for a right-aligned sales quantity column in an SfDataGrid.
 * Both templates wrap one label in a stack layout whose padding, background and text colour come
 * from dynamic resources, so they follow the app's resource dictionaries. The header shows fixed
 * text, while each cell binds its label to the row's NSALESQTY value.
 */
using Localization;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        private static DataTemplate CreateSalesQuantityHeaderTemplate()
        {
            // The factory lambda runs each time the grid needs header content, so every instance
            // gets its own layout and label rather than sharing one.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources re-apply when the keyed resource changes, so theme switches
                // reach headers that already exist.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                // End alignment keeps the header text over the right-aligned numbers in the cells
                // below.
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "S.Qty",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateSalesQuantityCellTemplate()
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
                // Accent here versus EntryBG in the header is what sets data cells apart from the
                // header row.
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
                // The path resolves against the row object the grid sets as BindingContext, and
                // with no converter or format string the value's default text form is shown.
                label.SetBinding(Label.TextProperty, "NSALESQTY");

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
