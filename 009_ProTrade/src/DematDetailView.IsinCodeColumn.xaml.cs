/*
 * Builds the two templates for an ISIN code column: a header showing fixed text, and a row cell
 * that shows each item's ISIN code. Padding, background and text colour come from dynamic resource
 * keys rather than fixed values, so both templates follow whichever theme dictionary is loaded.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace ProTrade
{
    public partial class DematDetailView : WidgetView
    {
        /// <summary>
        /// Each call returns a new template. Its factory lambda runs once for every view it
        /// produces, so no StackLayout or Label is shared between views.
        /// </summary>
        private static DataTemplate CreateIsinHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // A dynamic resource is looked up by key and re-applied if that resource is later
                // replaced. If the key is missing, the property keeps its default.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "ISIN Code",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateIsinCellTemplate()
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
                // The cell uses the "Accent" background, while the header uses "EntryBG", so rows
                // look different from the header.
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
                // The path is resolved against the BindingContext of the created view, which is
                // the row item. If the item has no CISINCODE property, the label stays empty.
                label.SetBinding(Label.TextProperty, new Binding("CISINCODE"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
