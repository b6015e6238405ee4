/*
 * Builds two templates for one column of the expiry detail view: a header cell titled Price and a
 * data cell showing each row's NSTRIKEPRICE. Both wrap a right-aligned label in a zero-spacing
 * stack whose padding, text color and background come from dynamic resources, so theme changes
 * restyle cells already shown.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        /// <summary>
        /// The factory runs each time the template is instantiated, so every header gets its own
        /// label and stack.
        /// </summary>
        DataTemplate headerTemplatePrice = new DataTemplate(() =>
        {
            Label headerCell = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Price",
                FontSize = 16,
            };
            headerCell.SetDynamicResource(Label.TextColorProperty, "Primary_text");

            var stack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };
            stack.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            // The header uses the EntryBG background while data cells use Accent, which sets the
            // header row apart.
            stack.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
            stack.Children.Add(headerCell);
            return stack;
        });

        DataTemplate infoTemplateStrike = new DataTemplate(() =>
        {
            Label column = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14
            };
            column.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            // Binds by property name to the row's NSTRIKEPRICE, with no string format, so its
            // default text form is shown.
            column.SetBinding(Label.TextProperty, "NSTRIKEPRICE");

            var stack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };
            stack.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            stack.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            stack.Children.Add(column);
            return stack;
        });
    }
}
