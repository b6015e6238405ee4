/*
 * Backs a capital gain detail page: it holds the capital gain records and the flags that pick
 * which layout shows. Every setter raises a change notification named after its property, so bound
 * views update. After a load, the caller executes OpenPageCommand with a result code. OpenPage
 * combines that code with the record count to choose an error view with retry, an empty-result
 * message, or the main list.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    class CapitalGainDetailViewModel : BaseViewModel
    {
        ObservableCollection<BOCapitalGainModel> capitalGainDataCollection;
        /// <summary>
        /// OpenPage reads Count from this collection when the code is 1, so it must not be null by
        /// then. Swapping in a new collection notifies the view, while in-place edits rely on the
        /// collection's own events.
        /// </summary>
        public ObservableCollection<BOCapitalGainModel> CapitalGainDataCollection
        {
            get { return capitalGainDataCollection; }
            set
            {
                capitalGainDataCollection = value;
                OnPropertyChanged("CapitalGainDataCollection");
            }
        }

        /// <summary>
        /// All flags default to false, leaving both layouts hidden until OpenPage sets them.
        /// </summary>
        bool _mainLayoutIsVisible;
        bool _noDataLayoutIsVisible;
        bool _errorresponselabel, _nodatalabel, _retrybuttonvisible;

        /// <summary>
        /// Created in the constructor and never replaced afterwards.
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
        public CapitalGainDetailViewModel()
        {
            // The command passes its parameter to OpenPage typed as int.
            OpenPageCommand = new Command<int>(OpenPage);
        }
        /// <summary>
        /// Code 1 means the data arrived; every other value is handled as an error. For example,
        /// code 2 shows retry and the error label, code 1 with no records shows the no-data label,
        /// and code 1 with 12 records shows the main layout.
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
                // Being empty is treated differently from a failure: retry stays hidden because
                // reloading is not offered for an empty result.
                if (this.CapitalGainDataCollection.Count == 0)
                {
                    this.NoDataLayoutIsVisible = true;
                    this.MainLayoutIsVisible = false;
                    this.RetryButtonVisible = false;
                    this.ErrorResponseLabel = false;
                    this.NoDataLabel = true;
                }
                else
                {
                    // The three label and retry flags are left untouched here, so they keep their
                    // previous values.
                    this.NoDataLayoutIsVisible = false;
                    this.MainLayoutIsVisible = true;
                }

            }
        }
    }
}
