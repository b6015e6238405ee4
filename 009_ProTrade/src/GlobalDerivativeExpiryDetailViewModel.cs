/*
 * Runs a global derivative expiry detail page: it keeps the expiry records and the flags that
 * decide whether the list, an empty message or an error with retry is shown. Setters raise change
 * notifications using their property names. When a load completes, OpenPageCommand is executed
 * with a result code. OpenPage checks that code first and then the record count to pick one of the
 * three states.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    class GlobalDerivativeExpiryDetailViewModel : BaseViewModel
    {
        ObservableCollection<BOGlobalDeliveryModel> globalDerivativeExpiryCollection;
        /// <summary>
        /// When OpenPage gets code 1 it reads Count here, so a collection must already be assigned.
        /// Replacing the collection notifies bindings, while item changes only raise the
        /// collection's own events.
        /// </summary>
        public ObservableCollection<BOGlobalDeliveryModel> GlobalDerivativeExpiryCollection
        {
            get { return globalDerivativeExpiryCollection; }
            set
            {
                globalDerivativeExpiryCollection = value;
                OnPropertyChanged("GlobalDerivativeExpiryCollection");
            }
        }

        /// <summary>
        /// All flags start false, which keeps both layouts hidden until OpenPage sets them.
        /// </summary>
        bool _mainLayoutIsVisible;
        bool _noDataLayoutIsVisible;
        bool _errorresponselabel, _nodatalabel, _retrybuttonvisible;

        /// <summary>
        /// Set once in the constructor and only readable from outside.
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
        public GlobalDerivativeExpiryDetailViewModel()
        {
            // Command<int> hands its parameter to OpenPage as an int.
            OpenPageCommand = new Command<int>(OpenPage);
        }

        /// <summary>
        /// Any code except 1 is a failure; for instance, 0 shows retry and the error label. Code 1
        /// with an empty collection shows the no-data label only, and code 1 with 4 records shows
        /// the main layout.
        /// </summary>
        void OpenPage(int code)
        {
            if (code != 1)
            {
                // In this branch the main layout is hidden before the no-data layout is shown, so
                // bindings receive the two changes in that order.
                this.MainLayoutIsVisible = false;
                this.NoDataLayoutIsVisible = true;
                this.RetryButtonVisible = true;
                this.ErrorResponseLabel = true;
                this.NoDataLabel = false;
            }
            else if (code == 1)
            {
                // A null collection throws at this point, so it must be set before a success code
                // is passed.
                if (this.GlobalDerivativeExpiryCollection.Count == 0)
                {
                    this.NoDataLayoutIsVisible = true;
                    this.MainLayoutIsVisible = false;
                    this.RetryButtonVisible = false;
                    this.ErrorResponseLabel = false;
                    this.NoDataLabel = true;
                }
                else
                {
                    // The retry and label flags are not reset here and keep their earlier values.
                    this.NoDataLayoutIsVisible = false;
                    this.MainLayoutIsVisible = true;
                }
            }
        }
    }
}
