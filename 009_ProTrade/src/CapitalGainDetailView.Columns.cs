using Xamarin.Forms;

namespace ProTrade
{
    public partial class CapitalGainDetailView : WidgetView
    {
        private sealed class ScripCodeHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateScripCodeHeaderTemplate().CreateContent();
        }

        private sealed class ScripCodeCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateScripCodeCellTemplate().CreateContent();
        }

        private sealed class ScripNameHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => root.LoadScripNameHeaderTemplate().CreateContent();
        }

        private sealed class ScripNameCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => root.LoadScripNameCellTemplate().CreateContent();
        }

        private sealed class BuyDateHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateBuyDateHeaderTemplate().CreateContent();
        }

        private sealed class BuyDateCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateBuyDateCellTemplate().CreateContent();
        }

        private sealed class BuyQuantityHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtQtyHeaderTemplate().CreateContent();
        }

        private sealed class BuyQuantityCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtQtyCellTemplate().CreateContent();
        }

        private sealed class BuyRateHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtRateHeader();
        }

        private sealed class BuyRateCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtRateCell();
        }

        private sealed class BoughtAmountHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => BoughtValueHeaderTemplate.CreateContent();
        }

        private sealed class BoughtAmountCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => BoughtValueCellTemplate.CreateContent();
        }

        private sealed class SellDateHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateSellDateHeaderTemplate().CreateContent();
        }

        private sealed class SellDateCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => CreateSellDateCellTemplate().CreateContent();
        }

        private sealed class SellQuantityHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => LoadSoldQtyHeaderTemplate();
        }

        private sealed class SellQuantityCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => LoadSoldQtyCellTemplate();
        }

        private sealed class SellRateHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSoldRateHeaderTemplate().CreateContent();
        }

        private sealed class SellRateCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSoldRateCellTemplate().CreateContent();
        }

        private sealed class SalesAmountHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => new SoldValueHeaderTemplate().LoadDataTemplate();
        }

        private sealed class SalesAmountCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => new SoldValueCellTemplate().LoadDataTemplate();
        }

        private sealed class ShortTermHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => new ShortTermHeaderLayout().LoadDataTemplate();
        }

        private sealed class ShortTermCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => new ShortTermCellLayout().LoadDataTemplate();
        }

        private sealed partial class LongTermHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
        }

        private sealed class StockQuantityHeaderTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSpecProfitLossHeaderTemplate().CreateContent();
        }

        private sealed class StockQuantityCellTemplate : GridTemplateHolder<CapitalGainDetailView>
        {
            internal object LoadDataTemplate() => root.CreateStockQuantityCellTemplate().CreateContent();
        }

        private static DataTemplate CreateScripCodeHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var header = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // Dynamic resources are resolved when applied and follow later changes to the
                // resource, so theme switches restyle the header.
                header.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                header.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Scrip Code",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                header.Children.Add(label);
                return header;
            });
        }

        private static DataTemplate CreateScripCodeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                cell.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                // Uses the Accent background, unlike the header's EntryBG, so data cells are set
                // apart from the header.
                cell.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 14
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // Each row item must expose a CSCRIPCODE property for the cell to show text.
                label.SetBinding(Label.TextProperty, new Binding("CSCRIPCODE"));

                cell.Children.Add(label);
                return cell;
            });
        }


        // Header template of the "Sold Qty" column.
        private static View LoadSoldQtyHeaderTemplate()
        {
            // Built fresh on every call, so each header gets its own view tree.
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };
            // Dynamic resources follow theme changes at run time; a missing key leaves the default
            // value in place.
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Sold Qty",
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 16d
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

            layout.Children.Add(label);
            return layout;
        }

        // Cell template of the "Sold Qty" column.
        private static View LoadSoldQtyCellTemplate()
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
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
            // Binds to the row object's NSELLQUANTITY property by name, so renaming that property
            // silently empties the cell.
            label.SetBinding(Label.TextProperty, new Binding("NSELLQUANTITY"));

            layout.Children.Add(label);
            return layout;
        }
    }
}
