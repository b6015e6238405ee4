/*
 * Builds the header and cell templates for a right-aligned market value column, both as
 * theme-aware StackLayouts wrapping one Label. The header shows fixed text at size 16 on the
 * EntryBG background. Each cell binds its text to the row item's NMARKVALUE at size 14 on the
 * Accent background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{	
	public partial class GlobalDerivativeExpiryDetailView : WidgetView
	{	
		private static DataTemplate CreateMarketValueHeaderTemplate()
		{
			// The lambda runs each time the template is instantiated, so every header gets its own
			// layout and label instead of sharing one.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Dynamic resources track their keys, so changing these resources at runtime
				// restyles headers already on screen.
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
				// Header text is fixed and not bound.
				label.Text = "Mkt Value";
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 16;

				layout.Children.Add(label);
				return layout;
			});
		}

		private static DataTemplate CreateMarketValueCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.HorizontalOptions = LayoutOptions.FillAndExpand;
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
				// Text comes from the NMARKVALUE property of whatever row object is the cell's
				// BindingContext.
				label.SetBinding(Label.TextProperty, new Binding("NMARKVALUE"));
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 14;

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
