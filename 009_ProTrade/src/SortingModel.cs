/*
 * One choice of the watchlist sort popup: its name, the sort it stands for and whether it is
 * ticked (the cell's check mark follows IsSelected).
 */
using System.ComponentModel;

namespace ProTrade
{
    public class SortingModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isSelected;

        public string name { get; set; }

        public SortWatchlistEnum SortEnum { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
    }
}
