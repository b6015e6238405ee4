/*
 * Builds the header and data-cell views of a right-aligned "Bought Value" grid column and wraps
 * each builder in a static DataTemplate, so the grid can create views on demand. Both builders
 * make a padded StackLayout holding one word-wrapping label, with padding, background and text
 * colour drawn from dynamic resources; the cell differs by binding its text to NBOUGHTAMT.
 */
using Xamarin.Forms;
using ProTrade.Droid;
using Syncfusion.SfDataGrid.XForms;
using Localization;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using Syncfusion.SfDataGrid;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        // Header of the "Bought Value" column.
        private static View CreateBoughtValueHeader()
        {
            var header = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            // Dynamic resources are looked up by key and reapplied whenever that resource changes,
            // so a theme switch restyles existing headers without rebuilding them.
            header.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            header.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Bought Value",
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 16
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            header.Children.Add(label);

            return header;
        }

        // Cell of the "Bought Value" column.
        private static View CreateBoughtValueCell()
        {
            var cell = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            cell.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            // The cell background uses a different key from the header, so rows stand apart from
            // the header.
            cell.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            // The path resolves against the cell's BindingContext; with no converter or format,
            // the value's default string is shown.
            label.SetBinding(Label.TextProperty, new Binding("NBOUGHTAMT"));
            cell.Children.Add(label);

            return cell;
        }

        /// <summary>
        /// A factory-based DataTemplate calls its method each time content is created, so every
        /// header and cell gets its own view rather than one shared instance.
        /// </summary>
        private static readonly DataTemplate BoughtValueHeaderTemplate = new DataTemplate(CreateBoughtValueHeader);

        private static readonly DataTemplate BoughtValueCellTemplate = new DataTemplate(CreateBoughtValueCell);
	}
}
