/*
 * Builds the two Xamarin.Forms templates for the purchase-value column: a header cell with a fixed
 * caption and a data cell bound to NPURCHVALUE. Each template holds a factory, so every realized
 * cell gets its own StackLayout wrapping one Label, with colors and padding taken from dynamic
 * resources.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        /// <summary>
        /// Header cell for the purchase-value column; pairs with CreatePurchaseValueCellTemplate, and
        /// both use the same padding resource and end alignment so the caption lines up with the
        /// values beneath it.
        /// </summary>
        private DataTemplate CreatePurchaseValueHeaderTemplate()
        {
            // The lambda runs each time the template is realized, so no view instance is shared
            // between cells.
            return new DataTemplate(() =>
            {
                StackLayout headerLayout = new StackLayout();
                headerLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                // SetDynamicResource looks the key up at runtime and re-applies it if the resource
                // entry is replaced later.
                headerLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                headerLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The header uses EntryBG while data cells use Accent, which sets the header apart
                // from the rows.
                headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                headerLayout.Spacing = 0;
                Label headerLabel = new Label();
                headerLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                headerLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                headerLabel.HorizontalTextAlignment = TextAlignment.End;
                headerLabel.VerticalTextAlignment = TextAlignment.Center;
                headerLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                headerLabel.Text = "P.Value";
                // WordWrap lets the caption wrap in a narrow column, whereas data cells use
                // NoWrap.
                headerLabel.LineBreakMode = LineBreakMode.WordWrap;
                headerLabel.FontSize = 16;
                headerLayout.Children.Add(headerLabel);
                return headerLayout;
            }
            );
        }

        /// <summary>
        /// Data cell for the purchase-value column, built like the header apart from background,
        /// binding, wrapping and font size.
        /// </summary>
        private DataTemplate CreatePurchaseValueCellTemplate()
        {
            return new DataTemplate(() =>
            {
                StackLayout rowLayout = new StackLayout();
                rowLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                rowLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                rowLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                rowLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                rowLayout.Spacing = 0;
                Label rowLabel = new Label();
                rowLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                rowLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                rowLabel.HorizontalTextAlignment = TextAlignment.End;
                rowLabel.VerticalTextAlignment = TextAlignment.Center;
                rowLabel.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The binding names no source, so it reads NPURCHVALUE from the BindingContext the
                // cell inherits. With no converter or StringFormat, the value is displayed as its
                // plain string form.
                rowLabel.SetBinding(Label.TextProperty, new Binding("NPURCHVALUE"));
                // Values stay on one line and are not wrapped when the column is narrower than the
                // text.
                rowLabel.LineBreakMode = LineBreakMode.NoWrap;
                rowLabel.FontSize = 14;
                rowLayout.Children.Add(rowLabel);
                return rowLayout;
            }
            );
        }
    }
}
