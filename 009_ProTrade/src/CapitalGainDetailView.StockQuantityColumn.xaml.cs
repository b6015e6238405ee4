/*
 * Builds two column templates for a detail grid: a header showing the fixed text "Spec P/L" and a
 * cell showing each row's NSTOCKQUANTITY value, each a right-aligned, word-wrapping label inside a
 * zero-spacing StackLayout styled through dynamic resources.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{        
	public partial class CapitalGainDetailView : WidgetView
	{
		private DataTemplate CreateSpecProfitLossHeaderTemplate()
		{
			// The factory runs on each instantiation, so every header gets its own layout and
			// label rather than sharing one.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d
				};
				// Dynamic resources are resolved by key at runtime, so changing the resource
				// dictionary restyles headers already shown.
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "Spec P/L",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

				layout.Children.Add(label);
				return layout;
			});
		}

		private DataTemplate CreateStockQuantityCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				// The "Accent" background and 14-point font set data cells apart from the
				// "EntryBG", 16-point header.
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 14d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// Resolves against the row item set as BindingContext, with no converter or format
				// string applied.
				label.SetBinding(Label.TextProperty, new Binding("NSTOCKQUANTITY"));

				layout.Children.Add(label);
				return layout;
			});
		}
       }
}
