/*
 * Builds the header and cell templates for a rate column; each template, when inflated, creates a
 * StackLayout holding a single right-aligned Label. Padding and colors come from dynamic
 * resources, so they follow runtime changes to the resource dictionary. The header shows fixed
 * text, while each cell binds its text to the row's NCRRATE value.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class BillDetailView : WidgetView
    {
        private static DataTemplate CreateRateHeaderTemplate()
        {
            // The factory lambda runs each time the template is inflated, so every header gets its
            // own layout and label instead of sharing one instance.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // Dynamic resources are looked up by key, and if a key is absent the property
                // keeps its default until a matching resource appears.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                // End alignment inside a fill-width label pushes the text to the right edge,
                // lining the header up with the cells below.
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Rate",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateRateCellTemplate()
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
                // Cells use the "Accent" key rather than the header's "EntryBG", so header and
                // body backgrounds can be themed separately.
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
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path resolves against each cell's binding context at runtime, and a context
                // without NCRRATE leaves the text at its default.
                label.SetBinding(Label.TextProperty, "NCRRATE");

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
