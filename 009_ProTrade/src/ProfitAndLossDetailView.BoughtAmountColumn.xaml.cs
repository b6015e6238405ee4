/*
 * Builds the header and cell views for a column showing a bought amount, as two static factories
 * that each return a DataTemplate. Both produce a filling StackLayout holding one end-aligned,
 * word-wrapping label, with padding, background and text colour taken from dynamic resources. The
 * header shows fixed text at size 16 on the "EntryBG" background, while the cell binds its text to
 * NBOUGHTAMT of its binding context at size 14 on the "Accent" background.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        private static DataTemplate CreateBoughtAmountHeaderTemplate()
        {
            // The lambda runs each time the template is instantiated, so every header gets its own
            // layout and label rather than sharing one.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources follow later changes to the matching resource keys, so padding
                // and colours update without rebuilding the view.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Bought Amount",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateBoughtAmountCellTemplate()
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
                // The binding path is resolved against each cell's binding context, so every row's
                // label shows that row's NBOUGHTAMT value.
                label.SetBinding(Label.TextProperty, new Binding("NBOUGHTAMT"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
