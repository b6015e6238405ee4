/*
 * Builds two Xamarin.Forms data templates for a cheque-number column: a header showing fixed
 * "Cheque #" text and a cell that shows each row's NSERIAL value. Both wrap one end-aligned label
 * in a zero-spacing StackLayout. Padding, colours and text colour come from dynamic resource keys,
 * so they follow the current resource dictionary.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class DematDetailView : WidgetView
    {
        /// <summary>
        /// The factory lambda runs each time the template is created, so every header gets its own
        /// layout and label, not a shared instance.
        /// </summary>
        private DataTemplate CreateChequeHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // Dynamic resources are looked up at runtime and re-applied when the dictionary
                // entry changes. Restyling the theme therefore updates headers that are already on
                // screen.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Cheque #",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// Same structure as the header, but with a 14-point font instead of 16 and no fixed text.
        /// </summary>
        private DataTemplate CreateChequeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // "Accent" rather than the header's "EntryBG" gives cells a different background
                // from the header.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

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
                // The path is resolved against each cell's BindingContext. If that object has no
                // NSERIAL property, the binding fails quietly and the label stays blank.
                label.SetBinding(Label.TextProperty, new Binding("NSERIAL"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
