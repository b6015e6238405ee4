/*
 * Builds the two templates for a profit-and-loss column: a header showing the fixed text "Profit /
 * Loss" and a cell showing each row's NPROFITLOSS value. Both wrap one right-aligned,
 * word-wrapping label in a stretching StackLayout. They differ only in background resource
 * (EntryBG for the header, Accent for the cell), font size (16 against 14), and whether the text
 * is fixed or bound.
 */
#pragma warning disable IDE1006 // Naming Styles
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        private DataTemplate CreateProfitLossHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own new layout and label and no view is shared.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key at runtime, so a theme change that
                // replaces these keys restyles views that already exist.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Profit / Loss",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateProfitLossCellTemplate()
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
                // The path is resolved against the cell's BindingContext. There is no converter or
                // format string, so the value appears as its default text form.
                label.SetBinding(Label.TextProperty, new Binding("NPROFITLOSS"));

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
#pragma warning restore IDE1006 // Naming Styles
