/*
 * Defines the header and cell templates for a "Terminal" column of the transaction statement
 * detail view. Each template builds a full-width StackLayout holding one right-aligned,
 * word-wrapping label. Colours and padding come from dynamic resources, so both templates follow
 * changes to those resource keys. The header shows fixed text, while each cell binds to its own
 * data item.
 */
using Xamarin.Forms;
using static System.Net.WebRequestMethods;
using Localization;

namespace ProTrade
{
    public partial class TransactionStatementDetailView : WidgetView
    {
        private static DataTemplate CreateTerminalHeaderTemplate()
        {
            // The factory lambda runs once for each header created, so every header gets its own
            // layout and label and none are shared.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // SetDynamicResource resolves the key from the resource dictionaries and tracks
                // later changes to it, so replacing the resource restyles existing headers.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                label.Text = "Terminal";
                label.LineBreakMode = LineBreakMode.WordWrap;
                // The header uses 16 against the cells' 14, so the heading stands out from the
                // values below it.
                label.FontSize = 16;

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateTerminalCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Cells use the "Accent" background, which sets them apart from the header's
                // "EntryBG".
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                layout.Spacing = 0;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The "STERMINAL" path is resolved against each cell's BindingContext, so the
                // label shows that item's terminal value.
                label.SetBinding(Label.TextProperty, "STERMINAL");
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
