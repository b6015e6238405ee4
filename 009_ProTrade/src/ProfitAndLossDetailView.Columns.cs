namespace ProTrade
{
    public partial class ProfitAndLossDetailView : WidgetView
    {
        private sealed class ScripCodeHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateScripCodeHeaderTemplate().CreateContent();
        }

        private sealed class ScripCodeCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateScripCodeCellTemplate().CreateContent();
        }

        private sealed class ScripNameHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateScripNameHeaderTemplate();
        }

        private sealed class ScripNameCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateScripNameCellTemplate();
        }

        private sealed class BuyQuantityHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtQtyHeaderTemplate().CreateContent();
        }

        private sealed class BuyQuantityCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtQtyCellTemplate().CreateContent();
        }

        private sealed class BuyNetRateHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtRateHeaderTemplate().CreateContent();
        }

        private sealed class BuyNetRateCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtRateCellTemplate().CreateContent();
        }

        private sealed class BoughtAmountHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtAmountHeaderTemplate().CreateContent();
        }

        private sealed class BoughtAmountCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateBoughtAmountCellTemplate().CreateContent();
        }

        private sealed class SellQuantityHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateSellQuantityHeaderTemplate().CreateContent();
        }

        private sealed class SellQuantityCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateSellQuantityCellTemplate().CreateContent();
        }

        private sealed class SellNetRateHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSellRateHeaderTemplate().CreateContent();
        }

        private sealed class SellNetRateCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSellRateCellTemplate().CreateContent();
        }

        private sealed class SalesAmountHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSellAmountHeaderTemplate().CreateContent();
        }

        private sealed class SalesAmountCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSellAmountCellTemplate().CreateContent();
        }

        private sealed class ProfitLossHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateProfitLossHeaderTemplate().CreateContent();
        }

        private sealed class ProfitLossCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateProfitLossCellTemplate().CreateContent();
        }

        private sealed class OptionTypeHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateOptionTypeHeaderTemplate().CreateContent();
        }

        private sealed class OptionTypeCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateOptionTypeCellTemplate().CreateContent();
        }

        private sealed class StrikePriceHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => new StrikePriceHeaderLayout().LoadDataTemplate();
        }

        private sealed class StrikePriceCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => new StrikePriceCellLayout().LoadDataTemplate();
        }

        private sealed class ExpiryDateHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateExpiryDateHeaderTemplate().CreateContent();
        }

        private sealed class ExpiryDateCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => root.CreateExpiryDateCellTemplate().CreateContent();
        }

        private sealed class BuyDateHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => new BuyDateHeaderLayout().LoadDataTemplate();
        }

        private sealed class BuyDateCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => new BuyDateCellLayout().LoadDataTemplate();
        }

        private sealed class SellDateHeaderTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateSellDateHeader();
        }

        private sealed class SellDateCellTemplate : GridTemplateHolder<ProfitAndLossDetailView>
        {
            internal object LoadDataTemplate() => CreateSellDateCell();
        }
    }
}
