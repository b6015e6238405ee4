namespace ProTrade {
    using Xamarin.Forms;
    
    
    public partial class ProfitAndLossDetailView : ProTrade.WidgetView {
        
        private static View CreateScripNameHeaderTemplate() {
            var layout = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
            
            var label = new Label {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Scrip Name",
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 16d
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            
            layout.Children.Add(label);
            return layout;
        }
        
        private static View CreateScripNameCellTemplate() {
            var layout = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            
            var label = new Label {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 14d
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            label.SetBinding(Label.TextProperty, "CSCRIPNAME");
            
            layout.Children.Add(label);
            return layout;
        }
    }
}
