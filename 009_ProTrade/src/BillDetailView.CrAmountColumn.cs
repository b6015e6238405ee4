/*
 * Part of the partial BillDetailView class: one method loads the view's XAML and copies its named
 * elements into fields, and two others build the header and cell DataTemplates for a credit-amount
 * column. Both templates stack one end-aligned label inside a padded StackLayout whose colours and
 * padding come from dynamic resources.
 */
namespace ProTrade {
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class BillDetailView : WidgetView {
        
        private void __InitComponentRuntime() {
            // LoadFromXaml must run first, because the named elements only exist once the XAML has
            // been parsed, so every FindByName below depends on it.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::ProTrade.BillDetailView));
            this.NoDataLabel = ((global::ProTrade.BaseLabel)(this.FindByName("NoDataLabel")));
            this.retry = ((global::ProTrade.SimplePositiveButton)(this.FindByName("retry")));
            // Nodatalabel is looked up separately from NoDataLabel; the two names differ only in
            // letter case.
            this.Nodatalabel = ((global::ProTrade.BaseLabel)(this.FindByName("Nodatalabel")));
            this.dataGrid = ((global::Syncfusion.SfDataGrid.XForms.SfDataGrid)(this.FindByName("dataGrid")));
        }
        
        private DataTemplate BuildCreditAmountHeaderTemplate() {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own StackLayout and Label.
            return new DataTemplate(() => {
                StackLayout stackLayout = new StackLayout();
                stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Dynamic resources are looked up by key at runtime and follow later changes to
                // that resource, so theme switches recolour existing headers.
                stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                stackLayout.Spacing = 0;
                
                Label label = new Label();
                label.VerticalOptions = LayoutOptions.CenterAndExpand;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.End;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The header text is fixed and drawn at size 16, while cells use size 14.
                label.Text = "Cr.Amount";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16;
                stackLayout.Children.Add(label);
                return stackLayout;
            });
        }
        
        private DataTemplate BuildCreditAmountCellTemplate() {
            return new DataTemplate(() => {
                StackLayout stackLayout = new StackLayout();
                stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Cells take the Accent background, unlike the header's EntryBG.
                stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                stackLayout.Spacing = 0;
                
                Label label = new Label();
                label.VerticalOptions = LayoutOptions.CenterAndExpand;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.End;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path NCRAMOUNT is resolved against the label's BindingContext, which it
                // inherits from the StackLayout, so the cell shows that property of the bound row
                // object.
                label.SetBinding(Label.TextProperty, "NCRAMOUNT");
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14;
                stackLayout.Children.Add(label);
                return stackLayout;
            });
        }
    }
}
