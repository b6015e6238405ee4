/*
 * Builds two data templates for one text column: a header that shows a fixed caption and a cell
 * that shows each bound item's CSCRIPNAME value. Both wrap a single word-wrapping label in a
 * padded stack layout and take padding and colours from dynamic resources, so changing those
 * resource keys restyles views already created.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class BillDetailView : WidgetView
	{
		private DataTemplate CreateScripNameHeaderTemplate()
		{
			// The lambda runs each time the template is instantiated, so every header gets its own
			// layout and label instead of sharing one view.
			return new DataTemplate(() =>
			{
				var headerLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};
				headerLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

				var headerLabel = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "Scrip Name",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16
				};
				headerLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");

				headerLayout.Children.Add(headerLabel);
				return headerLayout;
			});
		}

		private DataTemplate CreateScripNameCellTemplate()
		{
			return new DataTemplate(() =>
			{
				var cellLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};
				cellLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				// Cells take the Accent background, while the header above uses EntryBG.
				cellLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

				var cellLabel = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 14
				};
				cellLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// The path resolves against the cell's binding context; if that object lacks a
				// CSCRIPNAME property, the label stays empty.
				cellLabel.SetBinding(Label.TextProperty, "CSCRIPNAME");

				cellLayout.Children.Add(cellLabel);
				return cellLayout;
			});
		}
	}
}
