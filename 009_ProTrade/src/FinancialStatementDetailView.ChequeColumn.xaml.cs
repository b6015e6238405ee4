/*
 * Builds the two templates for a cheque column: a header cell showing fixed text and a data cell
 * showing each row's CCHEQUE value. Both use the same stack-and-label layout and differ only in
 * background, text colour, font size and where the text comes from. Colours and padding are set as
 * dynamic resources, so built views follow later changes to the app's resource dictionary.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Image = Xamarin.Forms.Image;

namespace ProTrade
{
    public partial class BackOfficeDetailView : WidgetView
    {
        private DataTemplate CreateChequeHeaderTemplate()
        {
            // The lambda runs once for each view the template creates, so every header gets its
            // own layout and label instead of sharing one instance.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Cheque",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateChequeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // Accent background with light text sets data rows apart from the header's EntryBG
                // background and dark text.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14
                };
                label.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
                // The path is resolved against each row's binding context; if that object has no
                // CCHEQUE property, the label stays empty and no exception is thrown.
                label.SetBinding(Label.TextProperty, "CCHEQUE");

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
