/*
 * What an ExpandableHSTableView tells its owner besides the plain table events: the context menu
 * being opened on a row (to hide actions that do not apply) and an action picked from it.
 */
namespace ProTrade
{
    public interface ExpandableHSTableViewListener<T> : HSTableViewListener<T>
    {
        void OnExpandableContextMenuDraw(ExpandableContextMenu menu, T item);
        void OnMenuItemSelected(MenuOption Item, int SelectedIndex, T DataModel, ExpandableContextMenu ExpandableContextMenu);
    }
}
