/*
 * Gives view models a PropertyChanged event and a helper that raises it for a named property.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ProTrade
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public BaseViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Returns quietly when nothing has subscribed yet.
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
