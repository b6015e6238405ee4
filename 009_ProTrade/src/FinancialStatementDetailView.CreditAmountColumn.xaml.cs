/*
 * Builds the header and cell templates for a credit amount column, each wrapping one end-aligned
 * Label in a StackLayout. Padding, background and text colours come from dynamic resource keys, so
 * they follow resource changes at runtime without rebuilding the templates. The header shows fixed
 * text, while each cell binds to its row's NCAMOUNT value.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class BackOfficeDetailView : WidgetView
    {
        private DataTemplate CreateCreditAmountHeaderTemplate()
        {
            // The factory delegate runs each time a header view is created, so every header gets
            // its own layout and label instead of sharing one view.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
                label.Text = "Cr.Amount";
                // WordWrap lets the header text break onto a second line in a narrow column; cells
                // use NoWrap instead.
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16d;

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateCreditAmountCellTemplate()
        {
            // As with the header, each realised cell gets a fresh layout from this delegate.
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
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
                // The path is resolved against each cell's binding context, so a row without
                // NCAMOUNT leaves the label blank rather than failing.
                label.SetBinding(Label.TextProperty, new Binding("NCAMOUNT"));
                label.LineBreakMode = LineBreakMode.NoWrap;
                label.FontSize = 14d;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
