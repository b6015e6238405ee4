/*
 * Builds the two Xamarin.Forms data templates for an exchange column in the transaction statement
 * detail view: a header showing fixed text and a cell showing a code bound from each row's data.
 * Both wrap a single truncating label in a padded stack layout whose colours and padding come from
 * named resources, so the two differ only in background, font size and text source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class TransactionStatementDetailView : WidgetView
    {
        private static DataTemplate CreateExchangeHeaderTemplate()
        {
            // The factory lambda runs every time the template is instantiated, so each header gets
            // its own new layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Dynamic resources are looked up by key at runtime and follow later changes to
                // the resource, for example a theme swap.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                label.Text = "Exchange";
                // Long text stays on one line and is cut at the end with an ellipsis.
                label.LineBreakMode = LineBreakMode.TailTruncation;
                label.FontSize = 16d;

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateExchangeCellTemplate()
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

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path is resolved against each cell's binding context; a missing property
                // leaves the label empty rather than throwing.
                label.SetBinding(Label.TextProperty, new Binding("CEXCHCODE"));
                label.LineBreakMode = LineBreakMode.TailTruncation;
                label.FontSize = 14d;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
