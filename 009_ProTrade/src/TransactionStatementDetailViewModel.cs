/*
 * Controls a transaction statement detail page, holding the transaction records and the flags that
 * switch between the main layout and a no-data layout. Setters raise change notifications named
 * after their properties. Once the data request finishes, OpenPageCommand is executed with a
 * result code. OpenPage uses the code, and for a success also the item count, to show an error
 * with retry, an empty message, or the statement list.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    class TransactionStatementDetailViewModel : BaseViewModel
    {
        ObservableCollection<BOGlobalTransactionModel> transactionStatementDetailCollection;
        /// <summary>
        /// Must be assigned before OpenPage runs with code 1, because it reads Count. A replacement
        /// collection raises this notification, while adding or removing items only raises the
        /// collection's own events.
        /// </summary>
        public ObservableCollection<BOGlobalTransactionModel> TransactionStatementDetailCollection
        {
            get { return transactionStatementDetailCollection; }
            set
            {
                transactionStatementDetailCollection = value;
                OnPropertyChanged("TransactionStatementDetailCollection");
            }
        }

        /// <summary>
        /// These flags start false, so both layouts stay hidden until OpenPage sets them.
        /// </summary>
        bool _mainLayoutIsVisible;
        bool _noDataLayoutIsVisible;
        bool _errorresponselabel, _nodatalabel, _retrybuttonvisible;

        /// <summary>
        /// Assigned in the constructor and not replaceable from outside.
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
        public TransactionStatementDetailViewModel()
        {
            // Command<int> forwards its parameter to OpenPage as an int.
            OpenPageCommand = new Command<int>(OpenPage);
        }
        /// <summary>
        /// Every code other than 1 is treated as a failure, so -1 and 0 both show the error label
        /// with retry. For code 1, an empty collection shows the no-data label without retry, and
        /// 10 transactions show the main layout.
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
                // An empty result is shown as "no data" rather than as an error; a null collection
                // would throw here instead.
                if (this.TransactionStatementDetailCollection.Count == 0)
                {
                    this.NoDataLayoutIsVisible = true;
                    this.MainLayoutIsVisible = false;
                    this.RetryButtonVisible = false;
                    this.ErrorResponseLabel = false;
                    this.NoDataLabel = true;
                }
                else
                {
                    // The label and retry flags are left unchanged, so they keep the values from
                    // any earlier call.
                    this.NoDataLayoutIsVisible = false;
                    this.MainLayoutIsVisible = true;
                }

            }
        }
    }
}
