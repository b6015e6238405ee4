/*
 * Builds the header and cell templates for a purchase-quantity column as static DataTemplates.
 * Each factory method makes a new StackLayout holding one right-aligned Label every time its
 * template is instantiated. The header shows fixed text at size 16 on the "EntryBG" background,
 * while cells bind their text to the row's NPURCHQTY value at size 14 on "Accent". Padding and
 * colors come from dynamic resources, so they follow changes to those resource keys at runtime.
 */
using Xamarin.Forms;
namespace ProTrade;
public partial class GlobalDerivativeExpiryDetailView : WidgetView
{
	/// <summary>
	/// Being static, one template is shared by all views of this class, but each use still gets its
	/// own layout from the factory.
	/// </summary>
	private static readonly DataTemplate PurchaseQuantityHeaderTemplate = new DataTemplate(LoadPurchaseQuantityHeader);

	private static readonly DataTemplate PurchaseQuantityCellTemplate = new DataTemplate(LoadPurchaseQuantityCell);

	private static object LoadPurchaseQuantityHeader()
	{
		global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout
		{
			VerticalOptions = LayoutOptions.FillAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand
		};
		stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
		stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
		stackLayout.Spacing = 0.0;
		global::Xamarin.Forms.Label @label = new global::Xamarin.Forms.Label
		{
			VerticalOptions = LayoutOptions.CenterAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			HorizontalTextAlignment = TextAlignment.End,
			VerticalTextAlignment = TextAlignment.Center
		};
		@label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
		@label.Text = "P.Qty";
		@label.LineBreakMode = LineBreakMode.WordWrap;
		@label.FontSize = 16.0;
		stackLayout.Children.Add(@label);
		return stackLayout;
	}

	private static object LoadPurchaseQuantityCell()
	{
		global::Xamarin.Forms.StackLayout stackLayout = new global::Xamarin.Forms.StackLayout
		{
			VerticalOptions = LayoutOptions.FillAndExpand
		};
		stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
		stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
		stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
		stackLayout.Spacing = 0.0;
		global::Xamarin.Forms.Label @label = new global::Xamarin.Forms.Label
		{
			VerticalOptions = LayoutOptions.CenterAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			HorizontalTextAlignment = TextAlignment.End,
			VerticalTextAlignment = TextAlignment.Center
		};
		@label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
		// The path is resolved against each row's BindingContext, so every cell shows its own
		// row's value.
		@label.SetBinding(global::Xamarin.Forms.Label.TextProperty, "NPURCHQTY");
		@label.LineBreakMode = LineBreakMode.WordWrap;
		@label.FontSize = 14.0;
		stackLayout.Children.Add(@label);
		return stackLayout;
	}
}
