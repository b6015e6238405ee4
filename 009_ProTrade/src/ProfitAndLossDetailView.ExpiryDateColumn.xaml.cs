/*
 * Builds the data templates for an expiry-date grid column: a header showing the fixed caption
 * "Expire Date" and a cell showing the row's DEXPIRYDATE value. Both templates produce the same
 * structure, a zero-spacing StackLayout that fills its space and holds one word-wrapping,
 * start-aligned label. Padding, background and text colour come from dynamic resources, so the
 * resource dictionary must define these keys.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        /// <summary>
        /// The factory lambda runs each time the template is instantiated, so every header gets its
        /// own new layout and label.
        /// </summary>
        DataTemplate CreateExpiryDateHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // A dynamic resource is looked up by key and follows later changes to that
                // resource, so a theme swap restyles cells already shown. If the key is missing,
                // the property keeps its default.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Expire Date",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// Differs from the header only in its "Accent" background, font size 14 instead of 16, and
        /// bound text instead of a fixed caption.
        /// </summary>
        DataTemplate CreateExpiryDateCellTemplate()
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
                // The path resolves against the cell's BindingContext, the row object. If that
                // object lacks the property, the binding fails quietly and the label stays blank.
                label.SetBinding(Label.TextProperty, "DEXPIRYDATE");

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
