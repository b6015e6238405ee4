/*
 * Builds the two templates for a bought-quantity column: a header cell with fixed caption text and
 * a data cell that shows each row's buy quantity, both styled through dynamic theme resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfitAndLossDetailView : WidgetView
    {
        private static DataTemplate CreateBoughtQtyHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up in the resource dictionary at runtime, so
                // changing a theme entry restyles cells that already exist without rebuilding
                // them.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // The header takes the EntryBG background, while the data cells below use Accent.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Bought Qty",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// Each data cell takes its BindingContext from the row it renders.
        /// </summary>
        private static DataTemplate CreateBoughtQtyCellTemplate()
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
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // No converter or format string is given, so the NBUYQUANTITY value appears as its
                // default string form.
                label.SetBinding(Label.TextProperty, new Binding("NBUYQUANTITY"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
