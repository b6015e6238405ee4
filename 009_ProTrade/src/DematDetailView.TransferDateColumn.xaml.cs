/*
 * Loads this grid view's markup, then builds the header and per-row views for its transfer-date
 * column. __InitComponentRuntime must run first so that later code can reach the no-data labels,
 * the retry button and the grid by name. Each date template's LoadDataTemplate builds a new
 * StackLayout holding one Label on every call and keeps no state between calls. The header shows
 * fixed text, while the cell binds to the row item.
 */
namespace ProTrade
{
    using System.CodeDom.Compiler;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    
    
    public partial class DematDetailView : global::ProTrade.WidgetView {

		/// <summary>
		/// The markup is loaded first because the named elements are only registered once it has
		/// been parsed into this view, so each FindByName lookup depends on this call.
		/// </summary>
		void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(DematDetailView));
            this.NoDataLabel = this.FindByName<global::ProTrade.BaseLabel>("NoDataLabel");
            this.retry = this.FindByName<global::ProTrade.SimplePositiveButton>("retry");
            // Nodatalabel and NoDataLabel differ only in case, but they are looked up as distinct
            // names and fill separate fields.
            this.Nodatalabel = this.FindByName<global::ProTrade.BaseLabel>("Nodatalabel");
            this.dataGrid = this.FindByName<global::Syncfusion.SfDataGrid.XForms.SfDataGrid>("dataGrid");
        }

        /// <summary>
        /// Builds the column header: a full-size StackLayout wrapping a single label with the fixed
        /// text "Date".
        /// </summary>
        private sealed class DateHeaderTemplate {
            internal object[] parentValues;
            internal DematDetailView root;

            public DateHeaderTemplate() {
            }

            /// <summary>
            /// Each call returns a fresh view tree, so the header is never shared between rows.
            /// </summary>
            internal object LoadDataTemplate()  {
                global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout();
                stackLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                stackLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                // Padding and background are dynamic resources, so they follow the
                // "CellPaddingRow" and "EntryBG" entries and update if those entries change while
                // the view is shown.
                stackLayout.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "EntryBG");
                stackLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
                label.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
                label.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                // The converter turns "Start" and "Center" into TextAlignment values, the same way
                // the matching markup attribute strings are parsed.
                label.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start"));
                label.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                // The text is a literal, not a binding, so the header does not depend on any row's
                // binding context.
                label.SetValue(global::Xamarin.Forms.Label.TextProperty, "Date");
                label.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
                // The header uses 16-point text, while the cell template uses 14 for row values.
                label.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 16.0);
                stackLayout.Children.Add(label);
                return  stackLayout;
            }
        }

        /// <summary>
        /// Builds each data cell with the same layout as the header, but uses the "Accent"
        /// background and bound text.
        /// </summary>
        private sealed class DateCellTemplate {
            internal object[] parentValues;
            internal DematDetailView root;

            public DateCellTemplate() {
            }

            internal object LoadDataTemplate()  {
                global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout();
                stackLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                stackLayout.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                stackLayout.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "Accent");
                stackLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
                label.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
                label.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                label.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start"));
                label.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                // The path is resolved against the label's inherited binding context, which is the
                // row item, so each row shows its own DTRANSFERDATE value.
                label.SetBinding(global::Xamarin.Forms.Label.TextProperty, "DTRANSFERDATE");
                label.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
                label.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 14.0);
                stackLayout.Children.Add(label);
                return  stackLayout;
            }
        }

        private sealed partial class ExchangeHeaderShell {
            /// <summary>
            /// Carries the same parentValues and root pair as the two date templates.
            /// </summary>
            internal object[] parentValues;
            internal DematDetailView root;

            public ExchangeHeaderShell() {
            }
        }
    }
}
