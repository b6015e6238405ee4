/*
 * A named choice in a popup list. Setting its selected flag notifies bound views.
 */
namespace ProTrade
{
    public class SelectionListPopupModel : BaseViewModel
    {
        private bool isSelected;

        public string name { get; set; }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                // Fires on every assignment, even when the value is unchanged.
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
