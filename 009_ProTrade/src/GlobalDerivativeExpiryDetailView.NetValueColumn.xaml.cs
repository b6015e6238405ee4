/*
 * Builds the two Xamarin.Forms data templates for a net value column: a header with fixed text and
 * a cell bound to each row's NNETVALUE. Each template wraps one right-aligned, tail-truncated
 * label in a zero-spacing StackLayout, taking padding and colours from dynamic resources.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class GlobalDerivativeExpiryDetailView : WidgetView
	{
		private static DataTemplate CreateNetValueHeaderTemplate()
		{
			// The factory lambda runs each time a view is created from the template, so every
			// header gets its own layout and label.
			return new DataTemplate(() =>
			{
				StackLayout layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				// Dynamic resources follow theme changes at runtime; the header's "EntryBG"
				// background differs from the cells' "Accent".
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
				layout.Spacing = 0.0;

				Label label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				label.Text = "Net Value";
				label.LineBreakMode = LineBreakMode.TailTruncation;
				label.FontSize = 16;

				layout.Children.Add(label);
				return layout;
			});
		}

		private static DataTemplate CreateNetValueCellTemplate()
		{
			return new DataTemplate(() =>
			{
				StackLayout layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.HorizontalOptions = LayoutOptions.FillAndExpand;
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
				layout.Spacing = 0.0;

				Label label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// The binding resolves against each row's BindingContext, so this template needs
				// rows with a NNETVALUE property.
				label.SetBinding(Label.TextProperty, new Binding("NNETVALUE"));
				label.LineBreakMode = LineBreakMode.TailTruncation;
				label.FontSize = 14;

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
