/*
 * Builds two reusable data templates for a sell-quantity column: one for the header and one for
 * each cell. The header shows the fixed text "Sell Qty" at size 16 on the "EntryBG" background.
 * The cell shows the bound "NSELLQUANTITY" value at size 14 on the "Accent" background. Both
 * right-align their text and take padding and colours from dynamic resources, so theme changes
 * reach views that already exist.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfDataGrid.XForms;
using System.Collections.Concurrent;
using Xamarin.Forms;
using Newtonsoft.Json;
using Syncfusion.Data;
using System.Runtime.CompilerServices;
using Syncfusion.SfDataGrid;

namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        /// <summary>
        /// The lambda runs each time the template is instantiated, so every header gets its own
        /// layout and label and no view is shared.
        /// </summary>
        private static Xamarin.Forms.DataTemplate CreateSellQuantityHeaderTemplate()
        {
            return new Xamarin.Forms.DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Dynamic resources are looked up by key and re-applied if that dictionary entry
                // is replaced. A missing key leaves the property at its default.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0;

                var label = new Xamarin.Forms.Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                label.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                // The text is fixed and not bound, so it does not depend on any binding context.
                label.Text = "Sell Qty";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16;

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// Same structure as the header template, with a different background key, a smaller font
        /// and bound text.
        /// </summary>
        private static Xamarin.Forms.DataTemplate CreateSellQuantityCellTemplate()
        {
            return new Xamarin.Forms.DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                layout.Spacing = 0;

                var label = new Xamarin.Forms.Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                label.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "Primary_text");
                // The path resolves against the view's BindingContext. If that object has no
                // "NSELLQUANTITY" property, the label stays empty.
                label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("NSELLQUANTITY"));
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
