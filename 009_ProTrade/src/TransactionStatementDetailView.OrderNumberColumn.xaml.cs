/*
 * Builds the Order Number column for the transaction statement grid as two Xamarin.Forms templates
 * that each return a single-label StackLayout. The header template shows fixed text on the EntryBG
 * background. The cell template binds its label to the row's CORDERNUMBER value on the Accent
 * background.
 */
using Xamarin.Forms;

namespace ProTrade;

public partial class TransactionStatementDetailView : WidgetView
{
	private sealed partial class OrderNumberHeaderTemplate
	{
		internal object LoadDataTemplate()
		{
			Label label = new Label();
			StackLayout stackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// Dynamic resources are looked up by key and re-applied whenever the resource changes,
			// so padding and colour follow theme switches without rebuilding the template.
			stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
			stackLayout.Spacing = 0.0;
			label.VerticalOptions = LayoutOptions.CenterAndExpand;
			label.HorizontalOptions = LayoutOptions.FillAndExpand;
			// Right-aligned text in a label that fills the width keeps the header flush with the
			// right-aligned cell values under it.
			label.HorizontalTextAlignment = TextAlignment.End;
			label.VerticalTextAlignment = TextAlignment.Center;
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
			label.Text = "Order Number ";
			label.LineBreakMode = LineBreakMode.WordWrap;
			label.FontSize = 16.0;
			stackLayout.Children.Add(label);
			return stackLayout;
		}
	}

	private sealed class OrderNumberCellTemplate
	{
		internal object[] parentValues;

		internal TransactionStatementDetailView root;

		internal object LoadDataTemplate()
		{
			Label label = new Label();
			StackLayout stackLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
			stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
			stackLayout.Spacing = 0.0;
			label.VerticalOptions = LayoutOptions.CenterAndExpand;
			label.HorizontalOptions = LayoutOptions.FillAndExpand;
			label.HorizontalTextAlignment = TextAlignment.End;
			label.VerticalTextAlignment = TextAlignment.Center;
			label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
			// The path resolves against the BindingContext that the label inherits from its row
			// item; if that item has no CORDERNUMBER property, the text stays unset.
			label.SetBinding(Label.TextProperty, new Binding("CORDERNUMBER"));
			label.LineBreakMode = LineBreakMode.WordWrap;
			// Cell text is 14 against the header's 16, so the heading stands out from the values.
			label.FontSize = 14.0;
			stackLayout.Children.Add(label);
			return stackLayout;
		}
	}

	private sealed partial class OrderTimeHeaderShell
	{
		internal object[] parentValues;

		internal TransactionStatementDetailView root;
	}
}
