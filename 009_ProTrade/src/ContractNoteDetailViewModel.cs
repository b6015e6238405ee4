/*
 * Exposes the contract note records for binding; assigning a new collection raises a notification
 * under the property's name so the view picks it up.
 */
using System.Collections.ObjectModel;
namespace ProTrade
{
    class ContractNoteDetailViewModel : BaseViewModel
    {
        ObservableCollection<BODigiContractModel> contractNoteDetailViewModelCollection;
        public ObservableCollection<BODigiContractModel> ContractNoteDetailViewModelCollection
        {
            get { return contractNoteDetailViewModelCollection; }
            set
            {
                contractNoteDetailViewModelCollection = value;
                OnPropertyChanged("ContractNoteDetailViewModelCollection");
            }
        }
    }
}
