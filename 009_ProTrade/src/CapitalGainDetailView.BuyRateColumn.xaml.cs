/*
 * Builds the two pieces of a right-aligned "Bought Rate" column: a fixed header cell and a value
 * cell whose text comes from data binding. Both wrap one label in a zero-spacing StackLayout.
 * Their padding, background and text colour come from dynamic resource keys, so the look follows
 * the app's resource dictionaries.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class CapitalGainDetailView
		: WidgetView
	{
		/// <summary>
		/// Builds the header cell of the bought rate column.
		/// </summary>
		private static View CreateBoughtRateHeader()
		{
			var layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0d
			};
			// Dynamic resources are looked up by key and applied again when the dictionary entry
			// changes. A missing key leaves the property at its default.
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

			var label = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				Text = "Bought Rate",
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 16d
			};
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

			layout.Children.Add(label);
			return layout;
		}

		/// <summary>
		/// Builds a value cell of the bought rate column.
		/// </summary>
		private static View CreateBoughtRateCell()
		{
			var layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0d
			};
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			// The value cell uses "Accent" rather than the header's "EntryBG", so values stand
			// apart from the header.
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
			// The NBUYNETRATE path is resolved against the BindingContext the label inherits from
			// its row. With no converter or format string, the value is shown as its plain string
			// form.
			label.SetBinding(Label.TextProperty, new Binding("NBUYNETRATE"));

			layout.Children.Add(label);
			return layout;
		}
	}
}
