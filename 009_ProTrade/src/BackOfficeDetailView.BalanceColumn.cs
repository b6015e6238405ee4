/*
 * Builds the header and per-row views for a balance column, each a zero-spacing StackLayout
 * holding one end-aligned, tail-truncated label. Padding, background and text colours are looked
 * up with SetDynamicResource, so they follow the named resources if those change at runtime. The
 * header shows fixed text, while the row view shows a bound running balance.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class BackOfficeDetailView : global::ProTrade.WidgetView
	{
		/// <summary>
		/// Each call builds a new layout and returns it as object.
		/// </summary>
		private object CreateBalanceHeaderTemplate ()
		{
			var stackLayout = new StackLayout {
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			stackLayout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			stackLayout.SetDynamicResource (VisualElement.BackgroundColorProperty, "EntryBG");
			stackLayout.Spacing = 0;

			var label = new Label {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetDynamicResource (Label.TextColorProperty, "Dark_Secondary_Text");
			label.Text = "Balance";
			label.LineBreakMode = LineBreakMode.TailTruncation;
			label.FontSize = 16;

			stackLayout.Children.Add (label);
			return stackLayout;
		}

		private object CreateRunningBalanceCellTemplate ()
		{
			var stackLayout = new StackLayout {
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			stackLayout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			// The row uses the Accent background and light text, whereas the header uses EntryBG
			// and dark text.
			stackLayout.SetDynamicResource (VisualElement.BackgroundColorProperty, "Accent");
			stackLayout.Spacing = 0;

			var label = new Label {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetDynamicResource (Label.TextColorProperty, "Light_Secondary_Text");
			// Reads NRUNNINGBALANCE from whatever BindingContext the view receives.
			label.SetBinding (Label.TextProperty, new Binding ("NRUNNINGBALANCE"));
			label.LineBreakMode = LineBreakMode.TailTruncation;
			label.FontSize = 14;

			stackLayout.Children.Add (label);
			return stackLayout;
		}
	}
}
