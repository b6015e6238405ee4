/*
 * Builds the header and row templates for a sell-date column. Each template is a padded
 * StackLayout holding one word-wrapping label. Padding and colors come from dynamic resources, so
 * a theme change also updates cells that already exist. The header shows fixed text, and each row
 * cell shows the row's DSELLDATE value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CapitalGainDetailView : WidgetView
	{
		private static DataTemplate CreateSellDateHeaderTemplate()
		{
			// The factory runs once for each instance, so every header gets its own views.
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
					Text = "Sell Date",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

				layout.Children.Add(label);
				return layout;
			});
		}

		private static DataTemplate CreateSellDateCellTemplate()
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
				// Row cells use Accent as the background, while the header uses EntryBG.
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
				// The path resolves against each row's binding context. With no converter or
				// format, the value's default string form is shown.
				label.SetBinding(Label.TextProperty, new Binding("DSELLDATE"));

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
