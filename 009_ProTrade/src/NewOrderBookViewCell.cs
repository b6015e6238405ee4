/*
 * An order book row: NewOrderBookViewLayout filled from the order the row is bound to; an opened
 * row takes the context menu between the order and its separator.
 */
namespace ProTrade
{
    public class NewOrderBookViewCell : ExpandableHSCell
    {
        private readonly NewOrderBookViewLayout orderLayout = new NewOrderBookViewLayout();

        public NewOrderBookViewCell()
        {
            View = orderLayout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            orderLayout.SetupCell(BindingContext as OrderModel);
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            if (orderLayout.CellLayout.Children.Count == 2)
                orderLayout.CellLayout.Children.Insert(1, menu);
        }
    }
}
