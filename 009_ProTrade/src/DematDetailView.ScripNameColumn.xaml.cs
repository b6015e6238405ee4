/*
 * Builds the templates for a column showing a security's name: a header template with the fixed
 * text "Security" and a cell template bound to each row's CSCRIPNAME. Both wrap a single
 * word-wrapping label in a StackLayout whose padding, background and text color come from dynamic
 * resources, so they follow theme changes at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class DematDetailView : WidgetView
	{
		private static DataTemplate CreateSecurityHeaderTemplate()
		{
			// The factory runs each time the template is instantiated, so every header gets its
			// own layout and label.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "Security",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

				layout.Children.Add(label);
				return layout;
			});
		}

		private static DataTemplate CreateSecurityCellTemplate()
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
				// Accent here, against EntryBG in the header, sets data cells apart from the
				// header row.
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 14d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// The path resolves against the cell's BindingContext, so the label stays empty if
				// the row item has no CSCRIPNAME property.
				label.SetBinding(Label.TextProperty, new Binding("CSCRIPNAME"));

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
