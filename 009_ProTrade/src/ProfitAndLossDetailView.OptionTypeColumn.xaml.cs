/*
 * Builds the two templates for one grid column: a header that shows the fixed caption "OT" and a
 * cell that shows each row's COPTIONTYPE value. Both build the same padded StackLayout around a
 * single wrapping Label. Padding, background and text colour come from dynamic resources, so they
 * follow later changes to the resource dictionaries. The header and cell differ only in background
 * key, font size and text source.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        private DataTemplate CreateOptionTypeHeaderTemplate()
        {
            // The factory lambda runs every time the template is instantiated, so each header gets
            // its own new layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // A dynamic resource is looked up by key and re-applied when that resource
                // changes; if the key is never defined, the property keeps its default.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "OT",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateOptionTypeCellTemplate()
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
                // Cells use "Accent" where the header uses "EntryBG", so the two backgrounds can
                // be themed apart.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path is resolved against each row's binding context; if that object lacks
                // COPTIONTYPE, the label stays empty.
                label.SetBinding(Label.TextProperty, new Binding("COPTIONTYPE"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
