/*
 * Builds two DataTemplates that share one layout: a StackLayout with no spacing, holding a single
 * right-aligned, word-wrapping label. The header template shows the fixed text "S.Avg" at size 16,
 * and the cell template shows each item's NSALESAVG value at size 14 on a different background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ProTrade;
using System.Runtime.CompilerServices;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Plugin.Connectivity;

namespace ProTrade
{
	public partial class GlobalDerivativeExpiryDetailView : WidgetView
	{
		private DataTemplate CreateSalesAverageHeaderTemplate()
		{
			// The factory runs once per realised element, so each header gets its own layout and
			// label, never shared instances.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d
				};
				// Dynamic resources follow later changes to the resource dictionary, such as a
				// theme swap; a missing key leaves the default padding or colour.
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "S.Avg",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

				layout.Children.Add(label);
				return layout;
			});
		}

		private DataTemplate CreateSalesAverageCellTemplate()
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
				// "Accent" here against the header's "EntryBG" makes data cells stand apart from
				// the header.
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
				// The path resolves against each item's binding context; an item without NSALESAVG
				// leaves the label blank.
				label.SetBinding(Label.TextProperty, new Binding("NSALESAVG"));

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
