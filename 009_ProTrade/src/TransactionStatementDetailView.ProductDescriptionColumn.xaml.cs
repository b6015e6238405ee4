/*
 * Builds the Xamarin.Forms views for a product description header and for its data cells: a fixed
 * "Product Desc" heading and a label bound to each item's CPRODUCTDESCRIPTION value. Both layouts
 * take padding, background and text colour from dynamic resource keys, so they follow theme
 * changes at runtime. OrderNumberHeaderShell only carries parentValues and root fields.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class TransactionStatementDetailView : WidgetView
	{
		private sealed partial class ProductDescriptionHeaderLayout
		{
			/// <summary>
			/// Builds a new StackLayout each call, so separate callers never share one header
			/// instance.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var headerLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};
				// A dynamic resource keeps updating when the keyed resource is replaced; if the
				// key is missing, the property keeps its default.
				headerLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

				var headerLabel = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center
				};
				headerLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				headerLabel.Text = "Product Desc";
				headerLabel.LineBreakMode = LineBreakMode.WordWrap;
				headerLabel.FontSize = 16;

				headerLayout.Children.Add(headerLabel);
				return headerLayout;
			}
		}

		private sealed class ProductDescriptionCellLayout
		{
			internal object[] parentValues;
			internal TransactionStatementDetailView root;

			public ProductDescriptionCellLayout()
			{
			}

			/// <summary>
			/// Each call returns a fresh layout, so every row gets its own label.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cellLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				cellLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				cellLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
				cellLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
				cellLayout.Spacing = 0;

				var cellLabel = new Label
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center
				};
				cellLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// No Source is set, so the path resolves against the label's inherited
				// BindingContext, the row's item.
				cellLabel.SetBinding(Label.TextProperty, new Binding("CPRODUCTDESCRIPTION"));
				// Word wrapping lets a long description grow the row's height instead of cutting
				// off the text.
				cellLabel.LineBreakMode = LineBreakMode.WordWrap;
				cellLabel.FontSize = 14;

				cellLayout.Children.Add(cellLabel);
				return cellLayout;
			}
		}

		private sealed partial class OrderNumberHeaderShell
		{
			internal object[] parentValues;
			internal TransactionStatementDetailView root;

			public OrderNumberHeaderShell()
			{
			}
		}
	}
}
