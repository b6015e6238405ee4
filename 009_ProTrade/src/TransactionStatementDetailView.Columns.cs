using Xamarin.Forms;

namespace ProTrade
{
    public partial class TransactionStatementDetailView : WidgetView
    {
        private sealed class TransactionDateHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateTransactionDateHeaderTemplate().CreateContent();
        }

        private sealed class TransactionDateCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateTransactionDateCellTemplate().CreateContent();
        }

        private sealed class ScripCodeHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateScripCodeHeaderTemplate().CreateContent();
        }

        private sealed class ScripCodeCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateScripCodeCellTemplate().CreateContent();
        }

        private sealed class ScripNameHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateScripNameHeaderTemplate().CreateContent();
        }

        private sealed class ScripNameCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateScripNameCellTemplate().CreateContent();
        }

        private sealed class ExchangeCodeHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateExchangeHeaderTemplate().CreateContent();
        }

        private sealed class ExchangeCodeCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateExchangeCellTemplate().CreateContent();
        }

        private sealed class BookTypeHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => new BookTypeHeaderLayout().LoadDataTemplate();
        }

        private sealed class BookTypeCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => new BookTypeCellLayout().LoadDataTemplate();
        }

        private sealed class ValanHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => new ValanHeaderLayout { root = root, parentValues = parentValues }.LoadDataTemplate();
        }

        private sealed class ValanCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => new ValanCellLayout { root = root, parentValues = parentValues }.LoadDataTemplate();
        }

        private sealed class ProductDescriptionHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => new ProductDescriptionHeaderLayout().LoadDataTemplate();
        }

        private sealed class ProductDescriptionCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => new ProductDescriptionCellLayout().LoadDataTemplate();
        }

        private sealed partial class OrderNumberHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
        }

        private sealed class OrderTimeHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateOrderTimeHeaderTemplate().CreateContent();
        }

        private sealed class OrderTimeCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateOrderTimeCellTemplate().CreateContent();
        }

        private sealed class TradeNumberHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateTradeNumberHeaderTemplate().CreateContent();
        }

        private sealed class TradeNumberCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateTradeNumberCellTemplate().CreateContent();
        }

        private sealed class TradeTimeHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateTradeTimeHeaderTemplate().CreateContent();
        }

        private sealed class TradeTimeCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateTradeTimeCellTemplate().CreateContent();
        }

        private sealed class TerminalHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateTerminalHeaderTemplate().CreateContent();
        }

        private sealed class TerminalCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateTerminalCellTemplate().CreateContent();
        }

        private sealed class CtclTerminalIdHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateCtclTerminalHeaderTemplate().CreateContent();
        }

        private sealed class CtclTerminalIdCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateCtclTerminalCellTemplate().CreateContent();
        }

        private sealed class OperationHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateOperationHeaderTemplate().CreateContent();
        }

        private sealed class OperationCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateOperationCellTemplate().CreateContent();
        }

        private sealed class QuantityHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateQuantityHeaderTemplate().CreateContent();
        }

        private sealed class QuantityCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateQuantityCellTemplate().CreateContent();
        }

        private sealed class MarketRateHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateMarketHeaderCell();
        }

        private sealed class MarketRateCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => CreateMarketRateCell();
        }

        private sealed class FinalRateHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateFinalRateHeaderTemplate().CreateContent();
        }

        private sealed class FinalRateCellTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
            internal object LoadDataTemplate() => root.CreateFinalRateCellTemplate().CreateContent();
        }

        private sealed partial class AmountHeaderTemplate : GridTemplateHolder<TransactionStatementDetailView>
        {
        }

        /// <summary>
        /// This is a header template for the transaction date column. The padding and background
        /// come from dynamic resources, so they follow theme changes.
        /// </summary>
        private static DataTemplate CreateTransactionDateHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // "CellPaddingRow" is resolved at runtime, so it must be present in the resource
                // lookup chain.
                layout.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CellPaddingRow");
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBG");

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Txn Dt",
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = 16
                };
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// This is the cell template for the transaction date. It binds its text to the DDTOFTRAN
        /// column of the row.
        /// </summary>
        private static DataTemplate CreateTransactionDateCellTemplate()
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
                label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
                // The binding path must match the DataTable column name exactly.
                label.SetBinding(Label.TextProperty, "DDTOFTRAN");

                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
