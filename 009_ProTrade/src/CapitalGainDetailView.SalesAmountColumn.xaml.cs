/*
 * Builds the Xamarin.Forms views for a sold-value column: a header with a fixed caption and a data
 * cell whose text comes from a binding. Each LoadDataTemplate call creates a new StackLayout
 * holding one end-aligned, word-wrapping Label. Padding, background and text colour come from
 * dynamic resource keys, so replacing those resources restyles cells that already exist.
 */
using Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        private sealed partial class SoldValueHeaderTemplate
        {
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key through the element's resource hierarchy
                // and applied again if the entry is replaced later.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                // The caption is fixed text at size 16, two points above the data cells, and is
                // end-aligned like the values beneath it.
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Sold Value",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            }
        }

        private sealed class SoldValueCellTemplate
        {
            internal object[] parentValues;
            internal CapitalGainDetailView root;

            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // The Accent key, rather than the header's EntryBG, sets data cells apart from the
                // header.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The path resolves against the BindingContext the label inherits from its layout.
                // With no converter or StringFormat, the value appears in its default string form.
                label.SetBinding(Label.TextProperty, "NSALESAMT");

                layout.Children.Add(label);
                return layout;
            }
        }

        private sealed partial class ShortTermHeaderShell
        {
            internal object[] parentValues;
            internal CapitalGainDetailView root;
        }
    }
}
