/*
 * Decides which part of a back-office detail screen is shown, based on a response code and on
 * whether the ledger collection holds any rows. A view binds to the collection, to five visibility
 * flags and to OpenPageCommand. Each setter raises a change notice, so the bound layouts update as
 * soon as a flag is assigned. The collection has to be assigned before the command runs with code
 * 1, because OpenPage reads its Count.
 */
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Services;

namespace ProTrade
{
    public class BackOfficeDetailViewModel : BaseViewModel
    {

        /// <summary>
        /// Backing store for LedgerReportCollection. OpenPage reads it to choose between the
        /// no-data layout and the main layout.
        /// </summary>
        ObservableCollection<BOFinStatementModel> ledgerReportModel;

        bool _mainLayoutIsVisible;
        bool _noDataLayoutIsVisible;
        bool _errorresponselabel;
        bool _nodatalabel;
        bool _retrybuttonvisible;

        public ObservableCollection<BOFinStatementModel> LedgerReportCollection
        {
            get => ledgerReportModel;
            set
            {
                ledgerReportModel = value;
                OnPropertyChanged(nameof(LedgerReportCollection));
            }
        }

        public bool MainLayoutIsVisible
        {
            get => _mainLayoutIsVisible;
            set
            {
                _mainLayoutIsVisible = value;
                OnPropertyChanged(nameof(MainLayoutIsVisible));
            }
        }

        public bool NoDataLayoutIsVisible
        {
            get => _noDataLayoutIsVisible;
            set
            {
                _noDataLayoutIsVisible = value;
                OnPropertyChanged(nameof(NoDataLayoutIsVisible));
            }
        }
     
        public bool ErrorResponseLabel
        {
            get => _errorresponselabel;
            set
            {
                _errorresponselabel = value;
                OnPropertyChanged(nameof(ErrorResponseLabel));
            }
        }

        public bool NoDataLabel
        {
            get => _nodatalabel;
            set
            {
                _nodatalabel = value;
                OnPropertyChanged(nameof(NoDataLabel));
            }
        }

        public bool RetryButtonVisible
        {
            get => _retrybuttonvisible;
            set
            {
                _retrybuttonvisible = value;
                OnPropertyChanged(nameof(RetryButtonVisible));
            }
        }

        /// <summary>
        /// Wraps OpenPage as a command that takes an int parameter, so the view can pass the
        /// response code it received.
        /// </summary>
        public System.Windows.Input.ICommand OpenPageCommand { private set; get; }

        public BackOfficeDetailViewModel()
        {

            OpenPageCommand = new Xamarin.Forms.Command<int>(OpenPage);
        }

        /// <summary>
        /// Turns the code into flag settings. Code 0 shows the no-data layout with the error label
        /// and the retry button. Code 1 with zero rows shows the no-data layout with the no-data
        /// label and no retry button. Code 1 with rows shows the main layout.
        /// </summary>
        private void OpenPage(int code)
        {
            if (code != 1)
            {
              
                MainLayoutIsVisible = false;
                NoDataLayoutIsVisible = true;
                RetryButtonVisible = true;
                ErrorResponseLabel = true;
                NoDataLabel = false;

                return;
            }

            if (code == 1)
            {
                // Count is read on the current collection, so this path needs
                // LedgerReportCollection to have been set first.
                if (LedgerReportCollection.Count == 0)
                {
                    NoDataLayoutIsVisible = true;
                    MainLayoutIsVisible = false;
                    RetryButtonVisible = false;
                    ErrorResponseLabel = false;
                    NoDataLabel = true;
                    return;
                }
                else
                {
                    // Only the two layout flags change here. RetryButtonVisible,
                    // ErrorResponseLabel and NoDataLabel keep whatever an earlier call set.
                    NoDataLayoutIsVisible = false;
                    MainLayoutIsVisible = true;
                }
            }

        }
    }
}
