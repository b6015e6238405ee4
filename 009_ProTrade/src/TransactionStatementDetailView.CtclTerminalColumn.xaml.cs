/*
 * Builds the two Xamarin.Forms templates for the "Ctcl Terminal" column of the transaction
 * statement detail grid: a header showing fixed text and a cell showing each row's terminal id.
 * Both use the same layout of a right-aligned label inside a padded StackLayout, with colors and
 * padding taken from dynamic resources.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class TransactionStatementDetailView : WidgetView
    {
        private static DataTemplate CreateCtclTerminalHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own StackLayout and Label instead of sharing one view.
            return new DataTemplate(() =>
            {
                var rootView = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // Dynamic resources are looked up by key at runtime and re-applied when the
                // resource dictionary changes, so padding and colors follow theme changes without
                // rebuilding the view.
                rootView.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                rootView.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Ctcl Terminal",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                rootView.Children.Add(label);
                return rootView;
            });
        }

        private static DataTemplate CreateCtclTerminalCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var rootView = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                rootView.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // Cells use "Accent" as background where the header uses "EntryBG", so the header
                // row stands apart from the data rows.
                rootView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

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
                // The path resolves against the BindingContext that the label inherits from
                // rootView, which is whatever row object the host assigns to the cell.
                label.SetBinding(Label.TextProperty, new Binding("CCTCLTERMINALID"));

                rootView.Children.Add(label);
                return rootView;
            });
        }
    }
}
