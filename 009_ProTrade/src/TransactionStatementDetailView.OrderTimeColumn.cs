/*
 * Builds the header and cell templates for an order-time column: the header shows a fixed caption,
 * and each cell shows the row item's CORDERTIME value. Both templates use the same padding and
 * text color, and differ only in background, font size and text source.
 */
using Xamarin.Forms;

namespace ProTrade;

public partial class TransactionStatementDetailView : WidgetView
{
	private static DataTemplate CreateOrderTimeHeaderTemplate()
	{
		return new DataTemplate(() =>
		{
			StackLayout layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0.0
			};
			// Dynamic resources are looked up by key at runtime, so a theme change updates padding
			// and colors on cells that already exist.
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

			Label label = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Text = "Order Time",
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 16.0
			};
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

			layout.Children.Add(label);
			return layout;
		});
	}

	private static DataTemplate CreateOrderTimeCellTemplate()
	{
		// The factory runs once per realized cell, so each row gets its own layout and label.
		return new DataTemplate(() =>
		{
			StackLayout layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0.0
			};
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

			Label label = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 14.0
			};
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
			// The path resolves against the cell's binding context, with no converter or format
			// string applied.
			label.SetBinding(Label.TextProperty, new Binding("CORDERTIME"));

			layout.Children.Add(label);
			return layout;
		});
	}
}
