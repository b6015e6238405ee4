/*
 * Builds the header and cell templates for a date column, each a padded StackLayout holding a
 * single word-wrapping Label. Padding, background and text colour come from dynamic resources, so
 * a change to those resource values restyles live views. The header shows fixed text, while each
 * cell binds its text to the row item's DDTOFTRAN property.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class BackOfficeDetailView : WidgetView
    {
        /// <summary>
        /// This is an expression-bodied property, so every read returns a new DataTemplate, and its
        /// lambda runs once for each header view created from it.
        /// </summary>
        DataTemplate DateHeaderTemplate => new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            // The header uses the EntryBG background while cells use Accent, which sets the header
            // row apart.
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Date",
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 16d
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

            layout.Children.Add(label);
            return layout;
        });

        DataTemplate DateCellTemplate => new DataTemplate(() =>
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
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14d
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            // The path resolves against the cell's BindingContext. If that object lacks this
            // property, the label stays blank.
            label.SetBinding(Label.TextProperty, "DDTOFTRAN");

            layout.Children.Add(label);
            return layout;
        });
    }
}
