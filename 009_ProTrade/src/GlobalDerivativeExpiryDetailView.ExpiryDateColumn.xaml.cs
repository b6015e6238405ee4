/*
 * Builds the header and per-row cell templates for an expiry date column, each a padded
 * StackLayout holding one left-aligned, word-wrapping label. The header shows fixed text, while
 * each cell binds its label to the row item's DEXPIRYDATE property; a DataTemplate built from a
 * factory like these creates fresh views each time it is inflated.
 */
using Rg.Plugins.Popup.Pages; 
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        private static DataTemplate CreateExpiryDateHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Padding and background are dynamic resources, so replacing those keys in the
                // app's resources restyles headers that are already shown, without rebuilding
                // them.
                header.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                header.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                // Zero spacing keeps the single label flush inside the padding.
                header.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // Unlike the cells, the header text is fixed rather than bound.
                label.Text = "Exp Date";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16d;

                header.Children.Add(label);
                return header;
            });
        }

        /// <summary>
        /// Cell template: it uses the "Accent" background and a 14-point font where the header uses
        /// "EntryBG" and 16 points, so rows stand apart from the header.
        /// </summary>
        private static DataTemplate CreateExpiryDateCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                cell.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                cell.HorizontalOptions = LayoutOptions.FillAndExpand;
                cell.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                cell.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path resolves against the cell's BindingContext, the row item; if the item
                // lacks DEXPIRYDATE, the label stays blank.
                label.SetBinding(Label.TextProperty, "DEXPIRYDATE");
                // Word wrapping lets long date text wrap within the column width.
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14d;

                cell.Children.Add(label);
                return cell;
            });
        }
    }
}
