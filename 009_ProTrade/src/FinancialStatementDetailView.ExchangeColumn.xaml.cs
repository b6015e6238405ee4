/*
 * Builds the header and body cells of an exchange column as code-built Xamarin.Forms views, each a
 * full-size stack layout holding one label. The header shows the fixed text "Exchange", and each
 * body cell shows the value bound from its data item. Colours and padding come from dynamic
 * resource keys, so both follow the active resource dictionary.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class BackOfficeDetailView : WidgetView
    {
        
        private sealed partial class ExchangeHeaderTemplate
        {
            /// <summary>
            /// Each call creates a new layout tree, so no view instance is shared between header
            /// instances.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout stackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                // Dynamic resources are looked up by key and update the view if the resource value
                // changes at runtime, unlike a value copied once.
                stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                // Tail truncation keeps the label on one line and cuts overflow with an ellipsis,
                // so a narrow column does not grow taller.
                Label label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Exchange",
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 16d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Dark_Secondary_Text");

                stackLayout.Children.Add(label);
                return stackLayout;
            }
        }
        
        private sealed class ExchangeCellTemplate
        {
            internal object[] parentValues;
            internal BackOfficeDetailView root;

            public ExchangeCellTemplate()
            {
            }

            internal object LoadDataTemplate()
            {
                StackLayout stackLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d
                };
                stackLayout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // Body cells use "Accent" and "Light_Secondary_Text", where the header uses
                // "EntryBG" and "Dark_Secondary_Text", so the two rows differ in colour.
                stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                Label label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 14d
                };
                label.SetDynamicResource(Label.TextColorProperty, "Light_Secondary_Text");
                // The "CEXCHANGE" path resolves against the binding context inherited from the
                // cell's layout. If the item has no such property, the binding fails and the label
                // text stays unset.
                label.SetBinding(Label.TextProperty, new Binding("CEXCHANGE"));

                stackLayout.Children.Add(label);
                return stackLayout;
            }
        }
        
        private sealed partial class ChequeHeaderShell
        {
            internal object[] parentValues;
            internal BackOfficeDetailView root;

            public ChequeHeaderShell()
            {
            }
        }
    }
}
