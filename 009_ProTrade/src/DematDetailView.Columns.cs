using Xamarin.Forms;

namespace ProTrade
{
    public partial class DematDetailView : WidgetView
    {
        private sealed class TransferDateHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => new DateHeaderTemplate().LoadDataTemplate();
        }

        private sealed class TransferDateCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => new DateCellTemplate().LoadDataTemplate();
        }

        private sealed class ExchangeCodeHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => LoadExchangeHeaderTemplate();
        }

        private sealed class ExchangeCodeCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => LoadExchangeCellTemplate();
        }

        private sealed class BookTypeHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => new BookTypeHeaderLayout().LoadDataTemplate();
        }

        private sealed class BookTypeCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => new BookTypeCellLayout().LoadDataTemplate();
        }

        private sealed class SettlementNumberHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSettlementHeaderTemplate().CreateContent();
        }

        private sealed class SettlementNumberCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => root.CreateSettlementCellTemplate().CreateContent();
        }

        private sealed class ScripCodeHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => root.LoadScripCodeHeaderTemplate();
        }

        private sealed class ScripCodeCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => root.LoadScripCodeCellTemplate();
        }

        private sealed class ScripNameHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => CreateSecurityHeaderTemplate().CreateContent();
        }

        private sealed class ScripNameCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => CreateSecurityCellTemplate().CreateContent();
        }

        private sealed class IsinCodeHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => CreateIsinHeaderTemplate().CreateContent();
        }

        private sealed class IsinCodeCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => CreateIsinCellTemplate().CreateContent();
        }

        private sealed class DpCodeHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => CreateDpCodeHeaderTemplate().CreateContent();
        }

        private sealed class DpCodeCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => CreateDpCodeCellTemplate().CreateContent();
        }

        private sealed class DpIdHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => root.CreateDpIdHeaderTemplate().CreateContent();
        }

        private sealed class DpIdCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => root.CreateDpIdCellTemplate().CreateContent();
        }

        private sealed class TransferFlagHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => CreateTransferFlagHeader();
        }

        private sealed class TransferFlagCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => CreateTransferFlagCell();
        }

        private sealed class SerialHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => root.CreateChequeHeaderTemplate().CreateContent();
        }

        private sealed class SerialCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => root.CreateChequeCellTemplate().CreateContent();
        }

        private sealed class GivingDepositoryHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => new GivingDepositoryHeaderLayout().LoadDataTemplate();
        }

        private sealed class GivingDepositoryCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => new GivingDepositoryCellLayout().LoadDataTemplate();
        }

        private sealed class ReceivedQuantityHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => new ReceivedQuantityHeaderLayout().LoadDataTemplate();
        }

        private sealed class ReceivedQuantityCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => new ReceivedQuantityCellLayout().LoadDataTemplate();
        }

        private sealed class GivenQuantityHeaderTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => LoadGivenQtyHeaderTemplate();
        }

        private sealed class GivenQuantityCellTemplate : GridTemplateHolder<DematDetailView>
        {
            internal object LoadDataTemplate() => LoadGivenQtyCellTemplate();
        }

        // The transfer flag column has no header of its own elsewhere; it takes the shape of the other headers.
        private static View CreateTransferFlagHeader()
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
                Text = "Transfer Flag",
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 16
            };
            label.SetDynamicResource(Label.TextColorProperty, "Primary_text");
            layout.Children.Add(label);
            return layout;
        }

        // The transfer flag cell, as DematDetailView.xaml lays it out.
        private static View CreateTransferFlagCell()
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
            label.SetBinding(Label.TextProperty, new Binding("CTRANSFERFLAG"));
            layout.Children.Add(label);
            return layout;
        }
    }
}
