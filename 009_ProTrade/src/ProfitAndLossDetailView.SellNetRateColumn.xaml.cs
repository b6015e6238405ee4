/*
 * Builds the header and cell templates for a sell-rate column, split into its own partial file of
 * the view. Each template yields a padded StackLayout holding one right-aligned, word-wrapped
 * label. Colours and padding come from dynamic resources, so they follow theme changes. The header
 * shows fixed text at 16pt, and the cell binds its text to NSELLNETRATE at 14pt.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class ProfitAndLossDetailView : WidgetView
	{
		DataTemplate CreateSellRateHeaderTemplate()
		{
			// The factory runs on each instantiation, so every header gets fresh layout and label
			// objects.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Dynamic resource keys are looked up at runtime and re-applied when the resource
				// dictionary changes.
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
				label.Text = "Sell rate";
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 16;

				layout.Children.Add(label);
				return layout;
			});
		}

		DataTemplate CreateSellRateCellTemplate()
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
				// The path resolves against the row's BindingContext with no converter or format
				// string, so the value appears as its default text.
				label.SetBinding(Label.TextProperty, "NSELLNETRATE");
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.FontSize = 14;

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
