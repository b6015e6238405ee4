/*
 * Builds the header and row templates for a trade-time column of the transaction statement detail
 * view. Both templates wrap one word-wrapping label in a zero-spacing stack layout whose padding,
 * background and text colour come from dynamic resources, so theme changes restyle them. The
 * header shows fixed text at size 16 on the EntryBG background, and each row binds its text to
 * CTRADETIME at size 14 on Accent.
 */
namespace ProTrade;

using Xamarin.Forms;
using System.Xml.Serialization;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json;
using Plugin.Connectivity;

public partial class TransactionStatementDetailView : WidgetView
{
    private DataTemplate CreateTradeTimeHeaderTemplate()
    {
        // The factory runs once per instantiation, so every header or cell gets its own layout and
        // label rather than sharing one view.
        return new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");
            layout.Spacing = 0;

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            label.Text = "Trade Time";
            label.LineBreakMode = LineBreakMode.WordWrap;
            label.FontSize = 16;

            layout.Children.Add(label);
            return layout;
        });
    }

    private DataTemplate CreateTradeTimeCellTemplate()
    {
        return new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.HorizontalOptions = LayoutOptions.FillAndExpand;
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            layout.Spacing = 0;

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            // The path is resolved against each cell's binding context, so the row item must
            // expose a CTRADETIME property for any text to appear.
            label.SetBinding(Label.TextProperty, "CTRADETIME");
            label.LineBreakMode = LineBreakMode.WordWrap;
            label.FontSize = 14;

            layout.Children.Add(label);
            return layout;
        });
    }
}
