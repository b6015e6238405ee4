/*
 * Popup list callbacks for toggling an item's selection and for its add button, both keyed by item
 * text.
 */
namespace ProTrade
{
    public interface IListPopUp
    {
        void ClickedOnitem(string SelectedItem, bool isSelected);
        void ClickedOnAddButton(string SelectedItem);

    }
}
