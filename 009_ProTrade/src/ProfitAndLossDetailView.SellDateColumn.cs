/*
 * Builds the two views of a sell date column: a header with fixed "Sell Date" text, and a cell
 * whose text is bound to DSELLDATE on its binding context. Each method returns a full-width
 * StackLayout with zero spacing that holds one word-wrapping label. Colors and padding come from
 * dynamic resource keys rather than fixed values.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

namespace ProTrade
{
	public partial class ProfitAndLossDetailView : WidgetView
	{
		private static View CreateSellDateHeader()
		{
			var layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// A dynamic resource stays linked to its key, so changing "CellPaddingRow" in the
			// resources restyles existing views without rebuilding them.
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			layout.SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, "EntryBG");
			layout.Spacing = 0d;

			var label = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
			label.Text = "Sell Date";
			label.LineBreakMode = LineBreakMode.WordWrap;
			label.FontSize = 16d;

			layout.Children.Add(label);
			return layout;
		}

		/// <summary>
		/// Each call builds a new, unshared view tree.
		/// </summary>
		private static View CreateSellDateCell()
		{
			var layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			layout.HorizontalOptions = LayoutOptions.FillAndExpand;
			layout.SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, "Accent");
			layout.Spacing = 0d;

			var label = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
			// The text updates whenever DSELLDATE on the current BindingContext changes.
			label.SetBinding(Label.TextProperty, new Binding("DSELLDATE"));
			label.LineBreakMode = LineBreakMode.WordWrap;
			label.FontSize = 14d;

			layout.Children.Add(label);
			return layout;
		}
	}
}
