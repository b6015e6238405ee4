/*
 * Builds the header and data cells of a book-type column as Xamarin.Forms views, each one a
 * full-size StackLayout that wraps a single label styled through dynamic resources. The header
 * shows fixed text on the "EntryBG" background, and each data cell binds its label to CBOOKTYPE on
 * the "Accent" background.
 */
using Xamarin.Forms;

namespace ProTrade {
	public partial class TransactionStatementDetailView: global::ProTrade.WidgetView {
		private sealed partial class BookTypeHeaderLayout
		{
			internal object LoadDataTemplate()
			{
				Label __Label1 = new Label();
				StackLayout __StackLayout1 = new StackLayout();
				__StackLayout1.VerticalOptions = LayoutOptions.FillAndExpand;
				__StackLayout1.HorizontalOptions = LayoutOptions.FillAndExpand;
				// SetDynamicResource keeps padding and colours linked to the resource keys, so
				// changing the resource dictionary at runtime restyles cells already built.
				__StackLayout1.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				__StackLayout1.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
				__StackLayout1.Spacing = 0;
				__Label1.VerticalOptions = LayoutOptions.CenterAndExpand;
				__Label1.HorizontalOptions = LayoutOptions.FillAndExpand;
				__Label1.HorizontalTextAlignment = TextAlignment.Start;
				__Label1.VerticalTextAlignment = TextAlignment.Center;
				__Label1.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				__Label1.Text = "Book type";
				// Word wrap lets the fixed caption grow to more lines in a narrow column instead
				// of being cut off.
				__Label1.LineBreakMode = LineBreakMode.WordWrap;
				__Label1.FontSize = 16;
				__StackLayout1.Children.Add(__Label1);
				return __StackLayout1;
			}
		}

		private sealed class BookTypeCellLayout
		{
			/// <summary>
			/// Callers are left to set these fields; LoadDataTemplate below reads neither of them.
			/// </summary>
			internal object[] parentValues;
			internal TransactionStatementDetailView root;
			public BookTypeCellLayout()
			{
			}

			internal object LoadDataTemplate()
			{
				Label __Label1 = new Label();
				StackLayout __StackLayout1 = new StackLayout();
				__StackLayout1.VerticalOptions = LayoutOptions.FillAndExpand;
				__StackLayout1.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				__StackLayout1.HorizontalOptions = LayoutOptions.FillAndExpand;
				__StackLayout1.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
				__StackLayout1.Spacing = 0;
				__Label1.VerticalOptions = LayoutOptions.CenterAndExpand;
				__Label1.HorizontalOptions = LayoutOptions.FillAndExpand;
				__Label1.HorizontalTextAlignment = TextAlignment.Start;
				__Label1.VerticalTextAlignment = TextAlignment.Center;
				__Label1.SetDynamicResource(Label.TextColorProperty, "Primary_text");
				// The binding sets no source, so it resolves CBOOKTYPE against the BindingContext
				// that the cell inherits.
				__Label1.SetBinding(Label.TextProperty, new Binding("CBOOKTYPE"));
				// NoWrap keeps each value on one line, unlike the word-wrapped header.
				__Label1.LineBreakMode = LineBreakMode.NoWrap;
				__Label1.FontSize = 14;
				__StackLayout1.Children.Add(__Label1);
				return __StackLayout1;
			}
		}

		private sealed partial class ValanHeaderLayout
		{
			internal object[] parentValues;
			internal TransactionStatementDetailView root;
			public ValanHeaderLayout()
			{
			}
		}
	}
}
