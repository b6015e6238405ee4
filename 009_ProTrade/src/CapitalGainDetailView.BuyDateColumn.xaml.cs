/*
 * Builds the two data templates for a "Buy Date" grid column: a header with fixed text and a cell
 * showing each row's buy date. Both produce a StackLayout holding one word-wrapped Label, with
 * padding and colors set through dynamic resources so they follow the app's resource dictionary,
 * including runtime changes. The header differs only in its static text, EntryBG background and
 * 16-point font, where the cell has bound text, an Accent background and a 14-point font.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        private static DataTemplate CreateBuyDateHeaderTemplate()
        {
            // The lambda runs once for each view the template creates, so every header gets its
            // own layout and label instead of sharing one instance.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                // Zero spacing keeps the single label flush with the padding, matching the cell
                // template.
                layout.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                label.Text = "Buy Date";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16d;

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateBuyDateCellTemplate()
        {
            // Each cell built here takes the row item as its binding context.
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

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The row item must expose a DBUYDATE property, and its value is shown without a
                // format string.
                label.SetBinding(Label.TextProperty, new Binding("DBUYDATE"));
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14d;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
