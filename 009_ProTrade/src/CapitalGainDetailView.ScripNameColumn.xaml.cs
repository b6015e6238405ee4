/*
 * Builds the header and cell templates for the scrip name column of the capital gain detail grid.
 * Each wraps a word-wrapped, start-aligned label in a zero-spacing stack, and takes padding,
 * colours and background from dynamic resources so a theme change restyles them in place.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        #region DataGrid

        DataTemplate LoadScripNameHeaderTemplate()
        {
            // The lambda runs each time the template creates content, so every header instance
            // gets its own label and stack rather than sharing one view.
            return new DataTemplate(() =>
            {
                Label scripName = new Label()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = "Scrip Name",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // A dynamic resource is looked up by key and tracked, so the text colour follows
                // later changes to "Primary_text" without rebuilding the view.
                scripName.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                StackLayout StackR = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                };
                StackR.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                StackR.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                StackR.Children.Add(scripName);

                return StackR;
            });
        }

        /// <summary>
        /// Unlike the header, this template carries no fixed text; each row's label gets its value
        /// from the row item's binding context.
        /// </summary>
        DataTemplate LoadScripNameCellTemplate()
        {
            return new DataTemplate(() =>
            {
                Label scripName = new Label()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                scripName.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path is resolved against the row item's BindingContext; if that item has no
                // CSCRIPNAME property, the label stays empty and no exception is thrown.
                scripName.SetBinding(Label.TextProperty, "CSCRIPNAME");

                StackLayout StackR = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                };
                StackR.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // Rows use "Accent" where the header uses "EntryBG", so the header and data rows
                // can be themed apart.
                StackR.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
                StackR.Children.Add(scripName);

                return StackR;
            });
        }

        #endregion
    }
}
