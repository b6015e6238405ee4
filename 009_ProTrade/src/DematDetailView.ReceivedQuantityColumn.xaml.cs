/*
 * Builds the views for a quantity column of a grid: a header layout holding a fixed "Rec Qty"
 * caption, and a cell layout whose label shows the row's NRECQTY value. Each LoadDataTemplate call
 * creates a new StackLayout with one right-aligned label, taking padding, background and text
 * colour from resource keys. The header and the cell differ only in background key, font size and
 * whether the text is fixed or bound.
 */
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms.Xaml;
using Localization;

namespace ProTrade
{
    public partial class DematDetailView : WidgetView
    {
        private sealed partial class ReceivedQuantityHeaderLayout
        {
            internal object LoadDataTemplate()
            {
                StackLayout layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key at runtime and re-applied when that
                // resource entry changes, so a theme switch also reaches views already built.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                Label header = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Rec Qty",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                header.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(header);
                return layout;
            }
        }

        private sealed class ReceivedQuantityCellLayout
        {
            internal object[] parentValues;
            internal DematDetailView root;

            public ReceivedQuantityCellLayout()
            {
            }

            internal object LoadDataTemplate()
            {
                StackLayout layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // Accent here, against EntryBG on the header, gives the cells a different
                // background from the header.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                Label value = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14d
                };
                value.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path resolves against the BindingContext the cell receives, so the row
                // object needs a property named NRECQTY; if it has none, the label stays empty.
                value.SetBinding(Label.TextProperty, new Binding("NRECQTY"));

                layout.Children.Add(value);
                return layout;
            }
        }

        private sealed partial class GivenQuantityHeaderShell
        {
            internal object[] parentValues;
            internal DematDetailView root;

            public GivenQuantityHeaderShell()
            {
            }
        }
    }
}
