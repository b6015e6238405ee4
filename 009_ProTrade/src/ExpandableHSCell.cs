/*
 * Base of the cells of an ExpandableHSTableView: the derived cell places the context menu in its
 * layout when its row is opened.
 */
namespace ProTrade
{
    public abstract class ExpandableHSCell : CustomCell
    {
        public abstract void AttachContextMenu(ExpandableContextMenu menu);
    }
}
