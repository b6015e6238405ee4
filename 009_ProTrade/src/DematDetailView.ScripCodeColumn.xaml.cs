/*
 * Builds the two views of a scrip code column, a header label with the fixed text "Code" and a
 * cell label bound to each row's CSCRIPCODE value. Both wrap a single label in a zero-spacing
 * StackLayout and take padding, background and text colour from dynamic resources.
 */
namespace ProTrade {
    using Newtonsoft.Json;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    using global::Syncfusion.SfDataGrid.XForms;
    
    
    public partial class DematDetailView : WidgetView {
        
        /// <summary>
        /// Returns a new layout on each call, so callers never share one header instance.
        /// </summary>
        private View LoadScripCodeHeaderTemplate() {
            StackLayout stackLayout = new StackLayout();
            stackLayout.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            stackLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            // Dynamic resources are looked up by key at runtime and follow later changes to the
            // resource dictionary; a missing key leaves the property at its default.
            stackLayout.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            stackLayout.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "EntryBG");
            stackLayout.Spacing = 0;
            Label _Col0_Label = new Label();
            _Col0_Label.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
            _Col0_Label.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            _Col0_Label.HorizontalTextAlignment = TextAlignment.Start;
            _Col0_Label.VerticalTextAlignment = TextAlignment.Center;
            _Col0_Label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
            _Col0_Label.Text = "Code";
            // WordWrap moves long text onto further lines instead of cutting it off.
            _Col0_Label.LineBreakMode = LineBreakMode.WordWrap;
            _Col0_Label.FontSize = 16;
            stackLayout.Children.Add(_Col0_Label);
            return stackLayout;
        }
        
        /// <summary>
        /// Returns a fresh cell view on each call, and the same layout as the header except for the
        /// Accent background and the smaller 14 font.
        /// </summary>
        private View LoadScripCodeCellTemplate() {
            StackLayout stackLayout = new StackLayout();
            stackLayout.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            stackLayout.SetDynamicResource(global::Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            stackLayout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            stackLayout.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "Accent");
            stackLayout.Spacing = 0;
            Label _Col1_Label = new Label();
            _Col1_Label.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
            _Col1_Label.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
            _Col1_Label.HorizontalTextAlignment = TextAlignment.Start;
            _Col1_Label.VerticalTextAlignment = TextAlignment.Center;
            _Col1_Label.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "Primary_text");
            // The path resolves against the BindingContext the label inherits, so the row object
            // must expose CSCRIPCODE; otherwise the text stays empty.
            _Col1_Label.SetBinding(global::Xamarin.Forms.Label.TextProperty, "CSCRIPCODE");
            _Col1_Label.LineBreakMode = LineBreakMode.WordWrap;
            _Col1_Label.FontSize = 14;
            stackLayout.Children.Add(_Col1_Label);
            return stackLayout;
        }
    }
}
