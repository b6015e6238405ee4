/*
 * Builds, in code, the header and cell views for a date column of the bill detail grid. The header
 * shows a fixed "Date" caption, and each cell shows the DCREDITDATE value of its binding context.
 * Both share padding, text colour and layout, differing in background resource, font size and text
 * source.
 */
using Xamarin.Forms;
#pragma warning disable 1591

namespace ProTrade {
	public partial class BillDetailView : global::ProTrade.WidgetView {
		
		private sealed partial class DateHeaderTemplate {
			internal object LoadDataTemplate() {
				var stackLayout = new StackLayout {
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0.0
				};
				// SetDynamicResource looks up the key in the resource dictionaries at runtime and
				// re-applies it if that resource is replaced, so themes can restyle the header
				// without rebuilding it.
				stackLayout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				stackLayout.SetDynamicResource (VisualElement.BackgroundColorProperty, "EntryBG");
				var label = new Label {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "Date",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16
				};
				label.SetDynamicResource (Label.TextColorProperty, "Primary_text");
				stackLayout.Children.Add (label);
				return stackLayout;
			}
		}
		
		private sealed class DateCellTemplate {
			internal object[] parentValues;
			internal BillDetailView root;
			public DateCellTemplate () {
			}
			internal object LoadDataTemplate() {
				var stackLayout = new StackLayout {
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0.0
				};
				stackLayout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				// Cells use the Accent background while the header uses EntryBG, setting the data
				// rows apart from the caption.
				stackLayout.SetDynamicResource (VisualElement.BackgroundColorProperty, "Accent");
				var label = new Label {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 14
				};
				label.SetDynamicResource (Label.TextColorProperty, "Primary_text");
				// Binds by path against the binding context the cell inherits from its row.
				label.SetBinding (Label.TextProperty, "DCREDITDATE");
				stackLayout.Children.Add (label);
				return stackLayout;
			}
		}
		
		private sealed partial class ScripCodeHeaderShell {
			internal object[] parentValues;
			internal BillDetailView root;
			public ScripCodeHeaderShell () {
			}
		}
	}
}
#pragma warning restore 1591
