using Xamarin.Forms;

namespace ProTrade
{
    public partial class GlobalDerivativeExpiryDetailView : WidgetView
    {
        private sealed class ScripCodeHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.CreateScripCodeHeaderTemplate().CreateContent();
        }

        private sealed class ScripCodeCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.CreateScripCodeCellTemplate().CreateContent();
        }

        private sealed class ScripNameHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateScripNameHeaderTemplate().CreateContent();
        }

        private sealed class ScripNameCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateScripNameCellTemplate().CreateContent();
        }

        private sealed class StrikePriceHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.headerTemplatePrice.CreateContent();
        }

        private sealed class StrikePriceCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.infoTemplateStrike.CreateContent();
        }

        private sealed class ExpiryDateHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateExpiryDateHeaderTemplate().CreateContent();
        }

        private sealed class ExpiryDateCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateExpiryDateCellTemplate().CreateContent();
        }

        private sealed class PurchaseAverageHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreatePurchaseAverageHeaderTemplate().CreateContent();
        }

        private sealed class PurchaseAverageCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreatePurchaseAverageCellTemplate().CreateContent();
        }

        private sealed class PurchaseValueHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.CreatePurchaseValueHeaderTemplate().CreateContent();
        }

        private sealed class PurchaseValueCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.CreatePurchaseValueCellTemplate().CreateContent();
        }

        private sealed class SalesQuantityHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateSalesQuantityHeaderTemplate().CreateContent();
        }

        private sealed class SalesQuantityCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateSalesQuantityCellTemplate().CreateContent();
        }

        private sealed class SalesAverageHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSalesAverageHeaderTemplate().CreateContent();
        }

        private sealed class SalesAverageCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSalesAverageCellTemplate().CreateContent();
        }

        private sealed class SalesValueHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSalesValueHeaderTemplate().CreateContent();
        }

        private sealed class SalesValueCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSalesValueCellTemplate().CreateContent();
        }

        private sealed class NetQuantityHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => LoadNetQuantityHeaderTemplate();
        }

        private sealed class NetQuantityCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => LoadNetQuantityCellTemplate();
        }

        private sealed class NetAverageHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateNetAverageHeaderTemplate().CreateContent();
        }

        private sealed class NetAverageCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateNetAverageCellTemplate().CreateContent();
        }

        private sealed class NetValueHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateNetValueHeaderTemplate().CreateContent();
        }

        private sealed class NetValueCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateNetValueCellTemplate().CreateContent();
        }

        private sealed class MarketRateHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateMarketHeaderTemplate().CreateContent();
        }

        private sealed class MarketRateCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateMarketCellTemplate().CreateContent();
        }

        private sealed class MarketValueHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateMarketValueHeaderTemplate().CreateContent();
        }

        private sealed class MarketValueCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateMarketValueCellTemplate().CreateContent();
        }

        private sealed class ProfitLossHeaderTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateProfitLossHeader();
        }

        private sealed class ProfitLossCellTemplate : GridTemplateHolder<GlobalDerivativeExpiryDetailView>
        {
            internal object LoadDataTemplate() => CreateProfitLossCell();
        }

        // The profit/loss column, as GlobalDerivativeExpiryDetailView.xaml lays it out.
        private static View CreateProfitLossHeader()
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
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Profit/Loss",
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 16
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            layout.Children.Add(label);
            return layout;
        }

        private static View CreateProfitLossCell()
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Accent");
            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.RuntimePlatform == Device.iOS ? 16 : 14
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            label.SetBinding(Label.TextProperty, new Binding("NPROLOSS"));
            layout.Children.Add(label);
            return layout;
        }
    }
}
