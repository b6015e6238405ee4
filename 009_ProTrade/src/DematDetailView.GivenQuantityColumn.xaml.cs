/*
 * Builds, in code, the header view and the per-row cell view for a right-aligned "Given Qty"
 * column. Each method returns a new StackLayout holding one word-wrapping label, with padding,
 * background and text colour taken from named theme resources. The header shows fixed text, while
 * the cell shows the NGIVQTY value of its binding context.
 */
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Services;
namespace ProTrade
{
    [XamlFilePath("Views/BackOffice/DematDetailView.xaml")]
public partial class DematDetailView : WidgetView
    {
        /// <summary>
        /// Header variant: it uses the EntryBG background and a 16-point fixed caption, so it
        /// stands apart from the 14-point data cells below it.
        /// </summary>
        private static object LoadGivenQtyHeaderTemplate()
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };
            // Dynamic resources follow the keyed value whenever the resource dictionary changes,
            // so a theme switch restyles views that have already been built.
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Given Qty",
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 16d
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            layout.Children.Add(label);

            return layout;
        }

        /// <summary>
        /// Cell variant: it uses the Accent background and has no fixed text, because each row
        /// fills the label from its own data.
        /// </summary>
        private static object LoadGivenQtyCellTemplate()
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
            // The label inherits its BindingContext from the layout, so it shows whatever row
            // object that context holds.
            label.SetBinding(Label.TextProperty, "NGIVQTY");
            layout.Children.Add(label);

            return layout;
        }
    }
}
