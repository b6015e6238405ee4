/*
 * Selection popup callback that passes an item's text and its new selected state.
 */
namespace ProTrade
{
    public interface ISelectionPopup
    {
        void ClickedOnItem(string SelectedItem, bool isSelected);
    }
}
