/*
 * Builds the header and row-cell templates for a right-aligned "Dp Id" column. Both templates wrap
 * one Label in a StackLayout and take padding, background and text color from dynamic resources,
 * so these follow later changes to the resource dictionaries. The header shows fixed text, while
 * each cell shows the CDPID value of its row's item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class DematDetailView : WidgetView
    {
        private DataTemplate CreateDpIdHeaderTemplate()
        {
            // The factory lambda runs for every view the template creates, so each header gets its
            // own layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // A dynamic resource follows the key, so the view updates if the resource is
                // replaced at runtime.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Dp Id",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateDpIdCellTemplate()
        {
            // Each row gets fresh views from this lambda, so rows never share a label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // Cells use the Accent background, while the header uses EntryBG.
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
                // The path resolves against each row's BindingContext, so every row item needs a
                // CDPID property for the cell to show a value.
                label.SetBinding(Label.TextProperty, new Binding("CDPID"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
