/*
 * Builds the header and cell templates for a Sales Value column. Each template wraps one
 * end-aligned label in a zero-spacing StackLayout and takes its padding and colours from dynamic
 * resources, so a theme swap restyles existing cells. The header shows fixed text at size 16 that
 * may wrap, while each cell shows its row's NSALESVALUE on one line at size 14.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Localization;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using Refractored.XamForms.PullToRefresh;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        private DataTemplate CreateSalesValueHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own layout and label rather than sharing one instance.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // A dynamic resource follows later replacements of the keyed value; if the key is
                // absent, the property keeps its default.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    Text = "Sales Value",
                    LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateSalesValueCellTemplate()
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
                // Accent here versus EntryBG in the header sets cells apart from the header row.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.NoWrap,
                    FontSize = 14
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path resolves against the binding context the label inherits from the
                // layout, with no converter or StringFormat, so the value shows unformatted.
                label.SetBinding(Label.TextProperty, new Binding("NSALESVALUE"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
