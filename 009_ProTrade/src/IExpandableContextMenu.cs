/*
 * What a screen does when an option of its ExpandableContextMenu is tapped.
 */
namespace ProTrade
{
    public interface IExpandableContextMenu
    {
        void OnExpandableItemSelected(MenuOption item, int SelectedIndex, ExpandableContextMenu ExpandableContextMenu);
    }
}
