/*
 * Holds the year bill records for a detail page and decides which of its layouts is visible. The
 * view binds to the collection and to five visibility flags, and each setter raises a change
 * notification under the property's own name. Once a load finishes, OpenPageCommand is run with a
 * result code. OpenPage turns that code, together with the item count, into one of three states:
 * an error with retry, an empty result, or the data shown.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    class BillDetailViewModel : BaseViewModel
    {
        ObservableCollection<BOYearBillModel> billDetailViewModelCollections;
        /// <summary>
        /// Must be assigned before OpenPageCommand runs with code 1, because OpenPage reads its
        /// Count. Replacing the whole collection raises this notification, while adding items only
        /// raises the collection's own change events.
        /// </summary>
        public ObservableCollection<BOYearBillModel> BillDetailViewModelCollections
        {
            get { return billDetailViewModelCollections; }
            set
            {
                billDetailViewModelCollections = value;
                OnPropertyChanged("BillDetailViewModelCollections");
            }
        }

        /// <summary>
        /// Backing fields for the visibility flags. They start false, so both layouts stay hidden
        /// until OpenPage runs or a binding sets them.
        /// </summary>
        bool _mainLayoutIsVisible;
        bool _noDataLayoutIsVisible;
        bool _errorresponselabel, _nodatalabel, _retrybuttonvisible;

        /// <summary>
        /// Assigned once in the constructor; the private setter keeps other code from replacing it.
        /// </summary>
        public ICommand OpenPageCommand { get; private set; }

        public bool MainLayoutIsVisible
        {
            get { return _mainLayoutIsVisible; }
            set
            {
                _mainLayoutIsVisible = value;
                OnPropertyChanged("MainLayoutIsVisible");
            }
        }

        public bool NoDataLayoutIsVisible
        {
            get { return _noDataLayoutIsVisible; }
            set
            {
                _noDataLayoutIsVisible = value;
                OnPropertyChanged("NoDataLayoutIsVisible");
            }
        }

        public bool ErrorResponseLabel
        {
            get { return _errorresponselabel; }
            set
            {
                _errorresponselabel = value;
                OnPropertyChanged("ErrorResponseLabel");
            }
        }
        public bool NoDataLabel
        {
            get { return _nodatalabel; }
            set
            {
                _nodatalabel = value;
                OnPropertyChanged("NoDataLabel");
            }
        }
        public bool RetryButtonVisible
        {
            get { return _retrybuttonvisible; }
            set
            {
                _retrybuttonvisible = value;
                OnPropertyChanged("RetryButtonVisible");
            }
        }
        public BillDetailViewModel()
        {
            // Command<int> hands its parameter to OpenPage as an int.
            OpenPageCommand = new Command<int>(OpenPage);
        }
        /// <summary>
        /// Any code other than 1 counts as a failed load, so 0 and -1 both show the error label and
        /// the retry button. With code 1 the item count decides: 0 items shows the no-data label
        /// with retry hidden, and 5 items shows the main layout.
        /// </summary>
        void OpenPage(int code)
        {
            if(code != 1)
            {
                this.NoDataLayoutIsVisible = true;
                this.MainLayoutIsVisible = false;
                this.RetryButtonVisible = true;
                this.ErrorResponseLabel = true;
                this.NoDataLabel = false;
            }
            else if(code == 1)
            {
                // A null collection would throw here, so it has to be set before a success code
                // arrives.
                if(this.BillDetailViewModelCollections.Count == 0)
                {
                    this.NoDataLayoutIsVisible = true;
                    this.MainLayoutIsVisible = false;
                    this.RetryButtonVisible = false;
                    this.ErrorResponseLabel = false;
                    this.NoDataLabel = true;
                }
                else
                {
                    // Only the two layout flags change in this branch. The label and retry flags
                    // keep whatever values an earlier call left.
                    this.NoDataLayoutIsVisible = false;
                    this.MainLayoutIsVisible = true;
                }
                
            }
        }
    }
}
