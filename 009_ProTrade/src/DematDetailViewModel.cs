/*
 * Drives a demat detail page, holding its records and the flags that choose between the main
 * layout and a no-data layout. Each property setter raises a change notification carrying the
 * property's name. A loader fills the collection and then runs OpenPageCommand with a result code.
 * OpenPage maps that code and the number of records to an error state with retry, an empty state,
 * or the list.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    class DematDetailViewModel : BaseViewModel
    {
        ObservableCollection<BODematDetailModel> dematDetailViewModelCollection;
        /// <summary>
        /// Must hold a collection, even an empty one, before OpenPage runs with code 1, since that
        /// path reads Count. A new collection triggers this notification, while added items only
        /// fire the collection's own events.
        /// </summary>
        public ObservableCollection<BODematDetailModel> DematDetailViewModelCollection
        {
            get { return dematDetailViewModelCollection; }
            set
            {
                dematDetailViewModelCollection = value;
                OnPropertyChanged("DematDetailViewModelCollection");
            }
        }

        /// <summary>
        /// These flags start false, so neither layout shows until OpenPage or a binding changes
        /// them.
        /// </summary>
        bool _mainLayoutIsVisible;
        bool _noDataLayoutIsVisible;
        bool _errorresponselabel, _nodatalabel, _retrybuttonvisible;

        /// <summary>
        /// Built in the constructor; the private setter prevents it from being replaced later.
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
        public DematDetailViewModel()
        {
            // Command<int> forwards its parameter to OpenPage as an int.
            OpenPageCommand = new Command<int>(OpenPage);
        }
        /// <summary>
        /// Only 1 means success; any other code, such as 0, shows the no-data layout with the error
        /// label and retry button. For code 1, zero records shows the no-data label without retry,
        /// and three records shows the main layout.
        /// </summary>
        void OpenPage(int code)
        {
            if (code != 1)
            {
                this.NoDataLayoutIsVisible = true;
                this.MainLayoutIsVisible = false;
                this.RetryButtonVisible = true;
                this.ErrorResponseLabel = true;
                this.NoDataLabel = false;
            }
            else if (code == 1)
            {
                // This throws if the collection was never assigned, so set it before signalling
                // success.
                if (this.DematDetailViewModelCollection.Count == 0)
                {
                    this.NoDataLayoutIsVisible = true;
                    this.MainLayoutIsVisible = false;
                    this.RetryButtonVisible = false;
                    this.ErrorResponseLabel = false;
                    this.NoDataLabel = true;
                }
                else
                {
                    // Only the layout flags are updated; the error, no-data and retry flags stay
                    // as they were.
                    this.NoDataLayoutIsVisible = false;
                    this.MainLayoutIsVisible = true;
                }

            }
        }
    }
}
