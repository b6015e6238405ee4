/*
 * Builds the two templates for a voucher column: a header that always shows the fixed text
 * "Voucher", and a cell whose label shows the row's CVOUCHER value. Both use dynamic resource
 * keys, so padding and colours follow the current resource dictionaries.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class BackOfficeDetailView : WidgetView
	{
		static DataTemplate CreateVoucherHeaderTemplate ()
		{
			// The factory runs once for each view the template creates, so every header gets its
			// own layout and label.
			return new DataTemplate (() => {
				var layout = new StackLayout {
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0.0
				};
				layout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				// The header uses EntryBG and dark text, while the cell uses Accent and light
				// text.
				layout.SetDynamicResource (VisualElement.BackgroundColorProperty, "EntryBG");

				var label = new Label {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "Voucher",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16
				};
				label.SetDynamicResource (Label.TextColorProperty, "Dark_Secondary_Text");

				layout.Children.Add (label);
				return layout;
			});
		}

		static DataTemplate CreateVoucherCellTemplate ()
		{
			return new DataTemplate (() => {
				var layout = new StackLayout {
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0.0
				};
				layout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource (VisualElement.BackgroundColorProperty, "Accent");

				var label = new Label {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 14
				};
				label.SetDynamicResource (Label.TextColorProperty, "Light_Secondary_Text");
				// The path resolves against the cell's binding context, so the label stays empty
				// when that object lacks CVOUCHER.
				label.SetBinding (Label.TextProperty, new Binding ("CVOUCHER"));

				layout.Children.Add (label);
				return layout;
			});
		}
	}
}
