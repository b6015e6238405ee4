/*
 * Builds the view trees for a settlement column: a header cell with the fixed text "Settlement"
 * and a data cell whose text comes from a binding. Each cell is a stack layout that fills its
 * space, with zero spacing and one label in it. The label is right-aligned and truncated at the
 * tail. Padding, background and text colour are looked up as dynamic resources rather than fixed
 * values.
 */
namespace ProTrade {
    public partial class BillDetailView : ProTrade.WidgetView {
        
        private sealed partial class SettlementHeaderTemplate {
            
            /// <summary>
            /// Creates a new label and layout on each call and returns the layout as object, so no
            /// view instance is shared between calls.
            /// </summary>
            internal object LoadDataTemplate() {
                Xamarin.Forms.Label __label1 = new Xamarin.Forms.Label();
                Xamarin.Forms.StackLayout __stacklayout1 = new Xamarin.Forms.StackLayout();
                __stacklayout1.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                __stacklayout1.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                // Dynamic resources stay linked to their keys, so replacing "CellPaddingRow" or
                // "EntryBG" at runtime restyles existing cells without rebuilding them.
                __stacklayout1.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                __stacklayout1.SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, "EntryBG");
                __stacklayout1.Spacing = ((double)(0));
                __label1.VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;
                __label1.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                __label1.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End;
                __label1.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
                __label1.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                __label1.Text = "Settlement";
                // Overlong text is cut off with an ellipsis instead of wrapping, which keeps the
                // row height fixed.
                __label1.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
                // The header uses size 16 and the value cells use 14.
                __label1.FontSize = 16;
                __stacklayout1.Children.Add(__label1);
                return __stacklayout1;
            }
        }
        
        private sealed class SettlementCellTemplate {
            
            internal object[] parentValues;
            
            internal BillDetailView root;

            public SettlementCellTemplate() {
            }

            internal object LoadDataTemplate() {
                Xamarin.Forms.Label __label2 = new Xamarin.Forms.Label();
                Xamarin.Forms.StackLayout __stacklayout2 = new Xamarin.Forms.StackLayout();
                __stacklayout2.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                __stacklayout2.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                __stacklayout2.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                // "Accent" here versus "EntryBG" in the header gives value cells a different
                // background from the header.
                __stacklayout2.SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, "Accent");
                __stacklayout2.Spacing = ((double)(0));
                __label2.VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;
                __label2.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                __label2.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End;
                __label2.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
                __label2.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                // The binding names no source, so "NSETTLEMENT" resolves against the
                // BindingContext the label inherits from its parent.
                __label2.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("NSETTLEMENT"));
                __label2.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
                __label2.FontSize = 14;
                __stacklayout2.Children.Add(__label2);
                return __stacklayout2;
            }
        }
    }
}
