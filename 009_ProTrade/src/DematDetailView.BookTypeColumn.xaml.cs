/*
 * Builds in code the Xamarin.Forms views for a "Book Type" column: a fixed header cell and a data
 * cell bound to CBOOKTYPE. Each LoadDataTemplate returns a StackLayout wrapping one Label.
 * Padding, background and text color come from dynamic resource keys, so theme changes restyle
 * them. The two cells differ in background key, wrap mode, font size and text source.
 */
namespace ProTrade {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class DematDetailView : WidgetView {
        
        private sealed partial class BookTypeHeaderLayout {
            internal object LoadDataTemplate() {
                Label lbl = new Label();
                StackLayout grdRow = new StackLayout();
                grdRow.VerticalOptions = LayoutOptions.FillAndExpand;
                grdRow.HorizontalOptions = LayoutOptions.FillAndExpand;
                // A dynamic resource stays linked to the "CellPaddingRow" key, so replacing that
                // resource later updates existing rows too.
                grdRow.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                grdRow.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                grdRow.Spacing = 0;
                lbl.VerticalOptions = LayoutOptions.CenterAndExpand;
                lbl.HorizontalOptions = LayoutOptions.FillAndExpand;
                lbl.HorizontalTextAlignment = TextAlignment.Start;
                lbl.VerticalTextAlignment = TextAlignment.Center;
                lbl.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // Literal text, not a binding, so the header reads the same whatever the
                // BindingContext.
                lbl.Text = "Book Type";
                // The header wraps onto more lines at 16, while the data cell stays on one line at
                // 14.
                lbl.LineBreakMode = LineBreakMode.WordWrap;
                lbl.FontSize = 16;
                grdRow.Children.Add(lbl);
                return grdRow;
            }
        }
        
        private sealed class BookTypeCellLayout {
            internal object[] parentValues;
            internal DematDetailView root;
            
            public BookTypeCellLayout() {
            }
            internal object LoadDataTemplate() {
                Label lbl = new Label();
                StackLayout grdRow = new StackLayout();
                grdRow.VerticalOptions = LayoutOptions.FillAndExpand;
                grdRow.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                grdRow.HorizontalOptions = LayoutOptions.FillAndExpand;
                // "Accent" rather than the header's "EntryBG" sets data rows apart from the
                // header.
                grdRow.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                grdRow.Spacing = 0;
                lbl.VerticalOptions = LayoutOptions.CenterAndExpand;
                lbl.HorizontalOptions = LayoutOptions.FillAndExpand;
                lbl.HorizontalTextAlignment = TextAlignment.Start;
                lbl.VerticalTextAlignment = TextAlignment.Center;
                lbl.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path CBOOKTYPE is resolved against the BindingContext the cell receives;
                // without such a property the label shows no text.
                lbl.SetBinding(Label.TextProperty, "CBOOKTYPE");
                lbl.LineBreakMode = LineBreakMode.NoWrap;
                lbl.FontSize = 14;
                grdRow.Children.Add(lbl);
                return grdRow;
            }
        }
        
        private sealed partial class SettlementHeaderShell {
            internal object[] parentValues;
            internal DematDetailView root;
            
            public SettlementHeaderShell() {
            }
        }
    }
}
