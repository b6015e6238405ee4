/*
 * Builds two Xamarin.Forms DataTemplates for a scrip name column. The header template shows the
 * fixed text "Scrip Name", and the cell template shows each row's CSCRIPNAME value. Both wrap one
 * word-wrapping label in a zero-spacing StackLayout. That layout takes its padding and colours
 * from dynamic resources, so theme changes reach it. The header uses the "EntryBG" background at
 * 16pt, and cells use "Accent" at 14pt.
 */
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;


namespace ProTrade
{
    public partial class TransactionStatementDetailView : WidgetView
    {
        private DataTemplate CreateScripNameHeaderTemplate()
        {
            // The factory lambda runs on each instantiation, so every header gets its own fresh
            // layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Dynamic resources are looked up by key and reapplied whenever the resource
                // dictionary entry changes.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0d;

                var label = new Xamarin.Forms.Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                label.Text = "Scrip Name";
                // Word wrapping lets long names grow the row height instead of being cut off.
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16d;

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateScripNameCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                layout.Spacing = 0d;

                var label = new Xamarin.Forms.Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                // The path resolves against the cell's BindingContext, so the row object needs a
                // readable CSCRIPNAME property for text to appear.
                label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("CSCRIPNAME"));
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14d;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
