/*
 * Builds, in code, the header and the per-row cell for an amount column in the transaction
 * statement detail view. The header template returns a padded stack holding a fixed "Amount"
 * label. The cell template returns a similar stack whose label shows the row item's NAMOUNT value.
 * Both look up padding and colors by resource key, so they follow resource changes.
 */
namespace ProTrade
{
	public partial class TransactionStatementDetailView : global::ProTrade.WidgetView
	{
		private sealed partial class AmountHeaderTemplate
		{
			/// <summary>
			/// Creates a new element tree on each call, so no header instance shares views with
			/// another.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var layout = new global::Xamarin.Forms.StackLayout {
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
				};
				layout.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				// The header's "EntryBG" background contrasts with the cells' "Accent" background.
				layout.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "EntryBG");
				layout.Spacing = 0;

				var label = new global::Xamarin.Forms.Label {
					// End alignment right-aligns the text, and vertical centering keeps it
					// centered in a taller row.
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End,
					VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center
				};
				label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
				label.Text = "Amount";
				label.LineBreakMode = global::Xamarin.Forms.LineBreakMode.WordWrap;
				// The header uses 16 against the cells' 14.
				label.FontSize = 16;

				layout.Children.Add(label);
				return layout;
			}
		}

		private sealed class AmountCellTemplate
		{
			internal object[] parentValues;
			internal TransactionStatementDetailView root;

			internal object LoadDataTemplate()
			{
				var layout = new global::Xamarin.Forms.StackLayout {
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
				};
				layout.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
				layout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
				layout.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "Accent");
				layout.Spacing = 0;

				var label = new global::Xamarin.Forms.Label {
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End,
					VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center
				};
				label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
				// The path is resolved against each row's binding context, so every cell shows its
				// own item's NAMOUNT.
				label.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("NAMOUNT"));
				label.LineBreakMode = global::Xamarin.Forms.LineBreakMode.WordWrap;
				label.FontSize = 14;

				layout.Children.Add(label);
				return layout;
			}
		}
	}
}
