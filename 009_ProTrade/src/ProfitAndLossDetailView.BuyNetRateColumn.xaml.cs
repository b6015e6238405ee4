/*
 * Builds the two data templates for a right-aligned column in the profit-and-loss detail view: a
 * header with fixed text and a cell bound to each row's NBUYNETRATE value. Both use the same
 * shape, a padded zero-spacing stack holding one wrapping label, and take colors and padding from
 * dynamic resource keys so theme changes apply without rebuilding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ProTrade
{
	public partial class ProfitAndLossDetailView : WidgetView
	{
		private static DataTemplate CreateBoughtRateHeaderTemplate()
		{
			// The factory lambda runs each time the template is realized, so every header gets its
			// own layout and label rather than sharing one instance.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
				layout.Spacing = 0d;

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				label.Text = "Bought Rate";
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 16d;

				layout.Children.Add(label);
				return layout;
			});
		}

		private static DataTemplate CreateBoughtRateCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.HorizontalOptions = LayoutOptions.FillAndExpand;
				// Cells use the "Accent" background instead of the header's "EntryBG", so data
				// rows look different from the header.
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
				layout.Spacing = 0d;

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// The path is resolved against each cell's BindingContext.
				label.SetBinding(Label.TextProperty, new Binding("NBUYNETRATE"));
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 14d;

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
