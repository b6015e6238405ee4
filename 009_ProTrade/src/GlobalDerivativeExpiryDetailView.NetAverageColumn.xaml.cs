/*
 * Builds a net-average column for the expiry detail grid, and gives the page a view model that is
 * created on first use. Each of the two factories returns a DataTemplate whose lambda makes a
 * StackLayout that wraps one right-aligned, word-wrapping Label. The header shows the fixed
 * caption "N.Avg" on the "EntryBG" background. The cell binds its text to NNETAVERAGE and sits on
 * the "Accent" background. Colours and padding come from dynamic resource keys, so they follow
 * theme changes without rebuilding the template.
 */
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        /// <summary>
        /// The view model the page is bound to (made once if the view was built without one), so
        /// every read shares the loaded data and state.
        /// </summary>
        internal GlobalDerivativeExpiryDetailViewModel ViewModel
        {
            get
            {
                return globalDerivativeExpiryDetailViewModel ?? (globalDerivativeExpiryDetailViewModel = new GlobalDerivativeExpiryDetailViewModel());
            }
        }

        private static DataTemplate CreateNetAverageHeaderTemplate()
        {
            // The lambda runs each time the template is realised, so every header instance gets
            // its own layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // A dynamic resource is looked up by key and re-applied whenever that resource
                // changes; if the key is absent, the property keeps its default.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                layout.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The caption is fixed text, not bound, so it stays the same whatever the row data
                // is.
                label.Text = "N.Avg";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16d;

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateNetAverageCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                layout.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path is resolved against the cell's BindingContext, and a missing property
                // leaves the label empty.
                label.SetBinding(Label.TextProperty, "NNETAVERAGE");
                label.LineBreakMode = LineBreakMode.WordWrap;
                // The font is 14, below the header's 16, so values read smaller than the caption.
                label.FontSize = 14d;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
