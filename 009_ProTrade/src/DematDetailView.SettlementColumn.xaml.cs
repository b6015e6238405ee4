/*
 * Builds two DataTemplates that share one layout: a padded StackLayout holding a single
 * end-aligned, word-wrapping label. The header template shows the fixed text "Settle", and the
 * cell template binds its label to the row's NSETTLEMENTNUMBER. Padding and colours come from
 * dynamic resources, so they follow changes to those resource keys.
 */
using Syncfusion.SfDataGrid.XForms;

using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class DematDetailView : WidgetView
    {
        private DataTemplate CreateSettlementHeaderTemplate()
        {
            // The factory runs each time the template is instantiated, so every header gets its
            // own layout and label, and nothing is shared between instances.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // A dynamic resource updates when the keyed resource is replaced, and leaves the
                // property at its default while the key is absent.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Settle",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateSettlementCellTemplate()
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
                // The header uses "EntryBG" and the cell uses "Accent", which sets the data cells
                // apart from the header.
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
                // The path resolves against each cell's BindingContext, and a row without this
                // property shows an empty label.
                label.SetBinding(Label.TextProperty, new Binding("NSETTLEMENTNUMBER"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
