/*
 * Builds the header and the per-row cell for an exchange column. Each call returns a new
 * StackLayout holding one label, typed as object. The header shows fixed text, while the cell
 * binds its text to the row's data. Padding and colours come from dynamic resources, so they
 * follow later changes to those resource entries.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class DematDetailView : WidgetView
	{
		private static object LoadExchangeHeaderTemplate () {
			StackLayout stackLayout = new StackLayout {
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			stackLayout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			// The header takes its background from "EntryBG" and the cell from "Accent", which
			// sets the header apart from the data rows.
			stackLayout.SetDynamicResource (VisualElement.BackgroundColorProperty, "EntryBG");
			stackLayout.Spacing = 0.0;
			Label label = new Label {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetDynamicResource (Label.TextColorProperty, "Primary_text");
			label.Text = "Exch";
			// Tail truncation keeps a long value on one line and ends it with an ellipsis.
			label.LineBreakMode = LineBreakMode.TailTruncation;
			label.FontSize = 16;
			stackLayout.Children.Add (label);
			return stackLayout;
		}

		private static object LoadExchangeCellTemplate () {
			StackLayout stackLayout = new StackLayout {
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			stackLayout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			stackLayout.SetDynamicResource (VisualElement.BackgroundColorProperty, "Accent");
			stackLayout.Spacing = 0.0;
			Label label = new Label {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetDynamicResource (Label.TextColorProperty, "Primary_text");
			// The path is resolved against the BindingContext the layout inherits, so each row
			// shows its own item's value.
			label.SetBinding (Label.TextProperty, "CEXCHCODE");
			label.LineBreakMode = LineBreakMode.TailTruncation;
			// The cell uses 14, slightly smaller than the header's 16.
			label.FontSize = 14;
			stackLayout.Children.Add (label);
			return stackLayout;
		}
	}
}
