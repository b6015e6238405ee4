/*
 * Builds the header and per-row cell templates for a "Sold Rate" column. Each template creates one
 * StackLayout holding a single right-aligned, word-wrapped label, with padding and colours taken
 * from dynamic resources; the header shows fixed text, while each cell binds its text to the row's
 * NSELLNETRATE value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class CapitalGainDetailView : WidgetView
	{
		private DataTemplate CreateSoldRateHeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Dynamic resources are resolved by key at runtime, so theme changes to these keys
				// restyle existing headers.
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
				layout.Spacing = 0;

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				label.Text = "Sold Rate";
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 16;

				layout.Children.Add(label);
				return layout;
			});
		}

		private DataTemplate CreateSoldRateCellTemplate()
		{
			// The factory runs for each cell created, so rows never share layout or label
			// instances.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.HorizontalOptions = LayoutOptions.FillAndExpand;
				// Cells use Accent where the header uses EntryBG, setting data rows apart
				// visually.
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
				layout.Spacing = 0;

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// The path resolves against each row's BindingContext, and no StringFormat is
				// applied, so the value appears as its default text form.
				label.SetBinding(Label.TextProperty, new Binding("NSELLNETRATE"));
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 14;

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
