/*
 * Builds, in code, the header and cell controls for the debit amount column of BillDetailView.
 * Each LoadDataTemplate call returns a new StackLayout holding one right-aligned Label, so every
 * call yields its own controls. Padding and colours come from dynamic resource keys rather than
 * fixed values, and the cell text comes from a binding, so both follow the resources and binding
 * context the layout ends up under.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class BillDetailView : WidgetView
    {
        /// <summary>
        /// Header template of the debit amount column
        /// </summary>
        private sealed partial class DrAmountHeaderTemplate
        {
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key in the enclosing resource dictionaries
                // and re-applied whenever that resource changes; if the key is not found, the
                // property keeps its default value.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Dr Amount",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            }
        }

        /// <summary>
        /// Cell template of the debit amount column
        /// </summary>
        private sealed class DrAmountCellTemplate
        {
            internal object[] parentValues;
            internal BillDetailView root;

            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // The cell uses the Accent key while the header uses EntryBG, so header and data
                // rows can be coloured differently.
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
                // The path is resolved against the BindingContext the layout inherits, so each row
                // shows its own NDRAMOUNT. No converter or string format is given, so the value
                // appears in its default text form.
                label.SetBinding(Label.TextProperty, new Binding("NDRAMOUNT"));

                layout.Children.Add(label);
                return layout;
            }
        }

        private sealed partial class DrQuantityHeaderShell
        {
            internal object[] parentValues;
            internal BillDetailView root;
        }
    }
}
