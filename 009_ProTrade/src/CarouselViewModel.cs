/*
 * The pages of a carousel and the one shown.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    public class CarouselViewModel : BaseViewModel
    {
        private int position;

        public CarouselViewModel(int position)
        {
            this.position = position;
        }

        public ObservableCollection<View> ItemsSource { get; } = new ObservableCollection<View>();

        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                OnPropertyChanged(nameof(Position));
            }
        }
    }
}
