/*
 * Builds Xamarin.Forms views for a depository column in a demat detail grid. A header template
 * shows the fixed caption "Dp", and a cell template shows each row's CGIVDEPOSITORY value. Both
 * templates return a StackLayout that wraps one word-wrapped label. They are styled through
 * dynamic resource keys, so theme changes restyle views that already exist. The received-quantity
 * header class here only declares state.
 */
namespace ProTrade {
    
    
    public partial class DematDetailView : WidgetView {
        private sealed partial class GivingDepositoryHeaderLayout {
            /// <summary>
            /// Returns a new layout on every call, so each header instance gets its own view tree;
            /// the caption is a literal string with no binding.
            /// </summary>
            internal global::System.Object LoadDataTemplate() {
                global::Xamarin.Forms.StackLayout layout = new global::Xamarin.Forms.StackLayout();
                layout.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                layout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                // Padding and background are looked up by resource key at runtime; if a key is
                // absent from the app resources, the property keeps its default.
                layout.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0d;

                global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
                label.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                label.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Start;
                label.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                label.Text = "Dp";
                label.LineBreakMode = global::Xamarin.Forms.LineBreakMode.WordWrap;
                // Header text is 16, two points larger than the 14 used by row cells.
                label.FontSize = 16d;
                layout.Children.Add(label);
                return layout;
            }
        }
        private sealed class GivingDepositoryCellLayout {
            internal global::System.Object[] parentValues;
            internal global::ProTrade.DematDetailView root;
            public GivingDepositoryCellLayout() {
            }
            /// <summary>
            /// Each call builds a new view for one row, and the label text comes from that row's
            /// binding context.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.StackLayout layout = new global::Xamarin.Forms.StackLayout();
                layout.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                layout.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                // Rows use the Accent background while the header uses EntryBG, so the two can be
                // told apart by color.
                layout.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "Accent");
                layout.Spacing = 0d;

                global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
                label.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                label.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Start;
                label.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
                label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                // The path names a property on the row object; if the object lacks that property,
                // the binding shows no text instead of throwing.
                label.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("CGIVDEPOSITORY"));
                label.LineBreakMode = global::Xamarin.Forms.LineBreakMode.WordWrap;
                label.FontSize = 14d;
                layout.Children.Add(label);
                return layout;
            }
        }
        private sealed partial class ReceivedQuantityHeaderLayout {
            internal global::System.Object[] parentValues;
            internal global::ProTrade.DematDetailView root;
            public ReceivedQuantityHeaderLayout() {
            }
        }
    }
}
