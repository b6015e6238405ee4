/*
 * Builds the header and row cell templates for the scrip code column of the bill detail grid. Each
 * template pairs a filling StackLayout with one wrapping, start-aligned label. The header shows
 * fixed text at size 16 on the EntryBG background. Row cells show each item's CSCRIPCODE at size
 * 14 on the Accent background.
 */
using Newtonsoft.Json;
using Plugin.Messaging;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ProTrade
{
	public partial class BillDetailView : WidgetView
	{
		// Header cell of the scrip code column
		private DataTemplate CreateScripCodeHeaderTemplate ()
		{
			// The factory runs on each instantiation of the template, so every header gets its own
			// layout and label.
			return new DataTemplate (() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};
				// Padding and colours are looked up by resource key and follow later changes to
				// those resources.
				layout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource (VisualElement.BackgroundColorProperty, "EntryBG");

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					Text = "Scrip Code",
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 16
				};
				label.SetDynamicResource (Label.TextColorProperty, "Primary_text");

				layout.Children.Add (label);
				return layout;
			});
		}

		// Row cell of the scrip code column
		private DataTemplate CreateScripCodeCellTemplate ()
		{
			// Each row's label binds against the data item that the grid assigns to that row.
			return new DataTemplate (() =>
			{
				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};
				layout.SetDynamicResource (Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.SetDynamicResource (VisualElement.BackgroundColorProperty, "Accent");

				var label = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 14
				};
				label.SetDynamicResource (Label.TextColorProperty, "Primary_text");
				label.SetBinding (Label.TextProperty, new Binding ("CSCRIPCODE"));

				layout.Children.Add (label);
				return layout;
			});
		}
   }
}
