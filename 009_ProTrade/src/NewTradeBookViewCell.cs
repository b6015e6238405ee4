/*
 * A trade book row: NewTradeBookViewLayout filled from the trade the row is bound to; an opened
 * row takes the context menu between the trade and its separator.
 */
namespace ProTrade
{
    public class NewTradeBookViewCell : ExpandableHSCell
    {
        private readonly NewTradeBookViewLayout tradeLayout = new NewTradeBookViewLayout();

        public NewTradeBookViewCell()
        {
            View = tradeLayout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            tradeLayout.SetupCell(BindingContext as TradeModel);
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            if (tradeLayout.CellLayout.Children.Count == 2)
                tradeLayout.CellLayout.Children.Insert(1, menu);
        }
    }
}
