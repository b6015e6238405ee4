/*
 * Builds the header and cell templates for a trade-number grid column. Each template makes a
 * padded StackLayout holding one right-aligned, word-wrapped label, with padding and colors taken
 * from dynamic resources. The header shows fixed text at size 16, and the cell binds its text to
 * CTRADENUMBER at size 14.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	public partial class TransactionStatementDetailView : WidgetView
	{
		private DataTemplate CreateTradeNumberHeaderTemplate()
		{
			// The lambda runs each time the grid creates content from this template, so every
			// header gets its own layout and label instead of sharing one.
			return new DataTemplate(() =>
			{
				StackLayout layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d
				};
				// Dynamic resources follow later changes to the resource dictionary entry, so a
				// theme switch restyles the column without rebuilding it.
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

				Label label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "Trade Number",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

				layout.Children.Add(label);
				return layout;
			});
		}

		private DataTemplate CreateTradeNumberCellTemplate()
		{
			return new DataTemplate(() =>
			{
				StackLayout layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0d
				};
				layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				// Cells use Accent while the header uses EntryBG, so the header stands apart from
				// the rows.
				layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

				Label label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 14d
				};
				label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// The path is resolved against each row's binding context, so every cell shows its
				// own row's trade number.
				label.SetBinding(Label.TextProperty, new Binding("CTRADENUMBER"));

				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
