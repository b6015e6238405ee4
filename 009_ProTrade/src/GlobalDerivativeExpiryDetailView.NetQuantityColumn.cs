
/*
 * Builds the header and cell views for a net-quantity grid column, each a StackLayout holding one
 * end-aligned label. Padding and colours are set as dynamic resources, so they follow later
 * changes to those resource entries. The header shows fixed text at 16pt, while the cell binds its
 * text to NNETQTY at 14pt.
 */
using Syncfusion.SfDataGrid.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static Xamarin.Essentials.Permissions;

namespace ProTrade
{
	public partial class GlobalDerivativeExpiryDetailView : WidgetView
	{
		private static object LoadNetQuantityHeaderTemplate()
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
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				Text = "N.Qty",
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 16d
			};
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

			layout.Children.Add(label);
			return layout;
		}

		private static object LoadNetQuantityCellTemplate()
		{
			var layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0d
			};
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			// Same layout as the header, but the background uses the Accent key instead of
			// EntryBG, which sets data rows apart from the header.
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
			// The path resolves against the inherited BindingContext, so each row shows its own
			// item's value, unformatted.
			label.SetBinding(Label.TextProperty, new Binding("NNETQTY"));

			layout.Children.Add(label);
			return layout;
		}
	}
}
