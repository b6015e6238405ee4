/*
 * Builds the header view and the per-row cell view for a book-type column as nested template
 * classes of BillDetailView. Each LoadDataTemplate call creates a new StackLayout holding one
 * right-aligned, word-wrapped label, with colours and padding taken from dynamic resources. The
 * header shows fixed text, while the cell binds to CBOOKTYPE on whatever object it is bound to.
 */
namespace ProTrade {
	using System.Xml.Serialization;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.Xaml.Diagnostics;
	using Syncfusion.SfDataGrid.XForms;
	
	public partial class BillDetailView : global::ProTrade.WidgetView {
		private sealed class BookTypeHeaderTemplate {
			internal object LoadDataTemplate() {
				var header = new StackLayout {
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Dynamic resources are looked up in the resource dictionaries, and the property
				// updates if those entries change later.
				header.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				header.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
				header.Spacing = 0d;

				var label = new Label {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				label.Text = "Booktype";
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 16d;

				header.Children.Add(label);
				return header;
			}
		}

		private sealed class BookTypeCellTemplate {
			internal BillDetailView root;

			internal object LoadDataTemplate() {
				var cell = new StackLayout {
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				cell.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				cell.HorizontalOptions = LayoutOptions.FillAndExpand;
				// The cell uses "Accent" where the header uses "EntryBG", so rows and header get
				// different backgrounds.
				cell.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
				cell.Spacing = 0d;

				var label = new Label {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// The path is resolved against the cell's BindingContext, and the label stays
				// empty if that property is absent.
				label.SetBinding(Label.TextProperty, new Binding("CBOOKTYPE"));
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 14d;

				cell.Children.Add(label);
				return cell;
			}
		}

		private sealed class SettlementHeaderShell {
			internal BillDetailView root;
			public SettlementHeaderShell() {
			}
		}
	}
}
