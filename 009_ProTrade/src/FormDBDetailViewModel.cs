/*
 * Exposes the form records for binding; replacing the collection raises a change notification
 * under the property's name so the view refreshes.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    class FormDBDetailViewModel : BaseViewModel
    {
        ObservableCollection<BOForm10Model> formDBDetailViewModelCollection;
        public ObservableCollection<BOForm10Model> FormDBDetailViewModelCollection
        {
            get { return formDBDetailViewModelCollection; }
            set
            {
                formDBDetailViewModelCollection = value;
                OnPropertyChanged("FormDBDetailViewModelCollection");
            }
        }
    }
}
