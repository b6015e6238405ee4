/*
 * Builds the two templates for the grid's buy/sell column: a header with a fixed "B/S" label and a
 * cell showing each row's COPERATION value. Both wrap one left-aligned, word-wrapping label in a
 * filling StackLayout whose padding, background and text colour come from dynamic resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

namespace ProTrade
{
	public partial class TransactionStatementDetailView : WidgetView
	{
		// Header of the buy/sell column.
		private static DataTemplate CreateOperationHeaderTemplate()
		{
			// The factory runs each time the template's content is created, so every header gets
			// its own layout and label.
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d
				};
				// Dynamic resources keep tracking their keys, so replacing these entries in the
				// resource dictionary restyles headers already on screen.
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "B/S",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

				layout.Children.Add(label);
				return layout;
			});
		}

		// Cell of the buy/sell column.
		private static DataTemplate CreateOperationCellTemplate()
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
				// Differs from the header only in the "Accent" background and the 14-point font
				// below.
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
				// The path resolves against the row object set as binding context, and the text
				// refreshes when that object raises a change notification for COPERATION.
				label.SetBinding(Label.TextProperty, "COPERATION");

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
