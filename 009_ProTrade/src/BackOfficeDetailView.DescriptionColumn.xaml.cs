/*
 * Builds two data templates for a grid's description column in code: a header with the fixed text
 * "Description" and a cell that shows each row's CDESCRIPT value. Each template wraps one
 * word-wrapped label in a stretched stack layout. The padding, background and text color come from
 * dynamic resources, so they update when those resources change.
 */
using System;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackOfficeDetailView : WidgetView
    {
        private static DataTemplate CreateDescriptionHeaderTemplate()
        {
            // The factory lambda runs each time the template is instantiated, so every header gets
            // its own new layout and label.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
                // Zero spacing keeps the single label flush inside the padding.
                layout.Spacing = 0d;

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");
                // The header text is a fixed literal, unlike the cell, which is bound.
                label.Text = "Description";
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 16d;

                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateDescriptionCellTemplate()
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
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
                // Binds through the cell's binding context to the row's CDESCRIPT property. The
                // path is a string, so a property with a different name produces an empty label
                // rather than an exception.
                label.SetBinding(Label.TextProperty, new Binding("CDESCRIPT"));
                // Word wrap lets long descriptions grow the row height instead of being cut off.
                label.LineBreakMode = LineBreakMode.WordWrap;
                label.FontSize = 14d;

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
