/*
 * Builds the Xamarin.Forms views for a long-term column: a header cell with the fixed caption
 * "Long Term" and a data cell whose label shows each row's NLONGPRLO value. Both are a
 * zero-spacing StackLayout holding one end-aligned, word-wrapping label, with padding and colours
 * taken from dynamic resources so theme changes also restyle views already built.
 */
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        private sealed partial class LongTermHeaderTemplate
        {
            /// <summary>
            /// Each call builds a new layout and label, and nothing is cached, so every header
            /// instance gets its own view tree.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // A dynamic resource follows later changes to the keyed value; if the key is
                // absent, the property keeps its default.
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
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The header text is fixed, whereas the data cell binds its text.
                label.Text = "Long Term";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16d;

                layout.Children.Add(label);
                return layout;
            }
        }

        private sealed class LongTermCellTemplate
        {
            internal object[] parentValues;
            internal CapitalGainDetailView root;

            /// <summary>
            /// Unlike the header, it uses the "Accent" background and 14-point text instead of
            /// "EntryBG" and 16 points.
            /// </summary>
            internal object LoadDataTemplate()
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
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path is resolved against the cell's BindingContext, the row object. No
                // string format is given, so the value is shown as its plain ToString text.
                label.SetBinding(Label.TextProperty, "NLONGPRLO");
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14d;

                layout.Children.Add(label);
                return layout;
            }
        }

        private sealed partial class StockQuantityHeaderShell
        {
            internal object[] parentValues;
            internal CapitalGainDetailView root;
        }
    }
}
