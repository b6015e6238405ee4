/*
 * Builds the header and cell templates for a right-aligned debit-amount column; each returns a
 * DataTemplate whose factory creates a fresh padded StackLayout holding one Label. Padding,
 * background and text colour are set as dynamic resources, so they follow the resource
 * dictionary's values at those keys, including later changes. The header shows fixed text, while
 * the cell shows the row's NDAMOUNT value.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class BackOfficeDetailView : WidgetView
    {
        private DataTemplate CreateDebitAmountHeaderTemplate()
        {
            // The factory runs on every instantiation, so each header gets its own layout and
            // label rather than a shared view.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // If a key is absent from the resources, the property keeps its default value.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Dr.Amount",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateDebitAmountCellTemplate()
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
                // Cells use the Accent background and light text colour, unlike the header's
                // EntryBG background and dark text.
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
                label.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
                // The path resolves against the cell's BindingContext, so the shown value depends
                // on whichever row object is assigned.
                label.SetBinding(Label.TextProperty, new Binding("NDAMOUNT"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
