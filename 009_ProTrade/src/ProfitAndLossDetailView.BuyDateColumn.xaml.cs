/*
 * Builds, in code, the header and row cell views for a buy-date column in the profit and loss
 * detail view. The header shows fixed text, and each row cell shows its item's DBUYDATE value.
 * Both wrap one label in a zero-spacing StackLayout. They take padding, background and text colour
 * from dynamic resources, so theme changes reach views already created.
 */
using Xamarin.Forms;
namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        private sealed partial class BuyDateHeaderLayout
        {
            /// <summary>
            /// Each call returns a new header view, with 16-point text on the "EntryBG" background
            /// to set it apart from the 14-point "Accent" row cells.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout stackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0.0d
                };
                // SetDynamicResource looks the key up in the resource dictionaries and updates the
                // property whenever that resource changes. If no such key exists, the default
                // stays.
                stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                Label label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Buy Date",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                stackLayout.Children.Add(label);
                return stackLayout;
            }
        }
        private sealed class BuyDateCellLayout
        {
            internal object[] parentValues;
            internal ProfitAndLossDetailView root;
            public BuyDateCellLayout()
            {
            }

            /// <summary>
            /// Each call builds one row cell. The label has no fixed text and is filled only
            /// through the binding below.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout stackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0.0d
                };
                stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                Label label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path resolves against the cell's inherited BindingContext, which is the row
                // item. If the item has no DBUYDATE property, the label stays blank and no
                // exception is thrown.
                label.SetBinding(Label.TextProperty, new Binding("DBUYDATE"));

                stackLayout.Children.Add(label);
                return stackLayout;
            }
        }
    }
}
