/*
 * Builds the header and cell templates for a scrip name grid column: a fixed "Scrip Name" header
 * and a cell whose label shows each row's CSCRIPNAME value. Both wrap one word-wrapping label in a
 * stack layout that fills its space. Padding, background and text colour come from dynamic
 * resources, so they follow theme changes at runtime.
 */
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        private static DataTemplate CreateScripNameHeaderTemplate()
        {
            // The factory lambda runs each time the template is inflated, so every header gets its
            // own layout and label rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key and re-applied whenever the dictionary
                // entry for that key is replaced.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Scrip Name",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateScripNameCellTemplate()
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
                // Cells take the "Accent" background while the header uses "EntryBG", which sets
                // the header apart from the rows.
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
                // The path resolves against each row's binding context; a row without that
                // property leaves the label empty.
                label.SetBinding(Label.TextProperty, new Binding("CSCRIPNAME"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
