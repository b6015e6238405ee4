/*
 * Builds the header and data-cell views for an exchange column. Each method returns a fresh
 * StackLayout holding one word-wrapping label, styled through dynamic resource keys. The header
 * shows fixed text on the "EntryBG" color, and the cell binds its text on the "Accent" color.
 */
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms;

namespace ProTrade
{
	public partial class BillDetailView : WidgetView
	{
		/// <summary>
		/// Each call builds a new view tree, so no instance is shared between uses.
		/// </summary>
		private static object LoadExchangeHeaderTemplate()
		{
			var layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0
			};
			// Dynamic rather than static lookups, so padding and color follow later changes to
			// these resource keys.
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

			var label = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				Text = "Exchange",
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 16
			};
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

			layout.Children.Add(label);
			return layout;
		}

		private static object LoadExchangeCellTemplate()
		{
			var layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0
			};
			layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

			var label = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				FontSize = 14
			};
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
			// The binding resolves against the BindingContext the layout inherits. Until one is
			// set, or if it has no CEXCHCODE, the label shows nothing.
			label.SetBinding(Label.TextProperty, new Binding("CEXCHCODE"));

			layout.Children.Add(label);
			return layout;
		}
	}
}
