/*
 * Backs pull-to-refresh. RefreshCommand sets IsBusy and runs the caller's callback. IsBusy stays
 * true until the owner calls StopRefresh, and until then further refreshes are ignored.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    public class PullToRefreshViewModel : BaseViewModel
    {
        private bool isBusy;
        private ICommand refreshCommand;

        Action ResponseCallback = null;
        public PullToRefreshViewModel(Action responseCallback)
        {
            ResponseCallback = responseCallback;
        }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                // Skipping equal values avoids raising a redundant IsBusy notification.
                if (isBusy == value)
                    return;

                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Created on first read and cached, so every binding shares one command.
                return refreshCommand ?? (refreshCommand = new Command(async () => await ExecuteRefreshCommand()));
            }
        }

        /// <summary>
        /// Nothing here is awaited, so the callback runs synchronously on the command's thread.
        /// </summary>
        private async Task ExecuteRefreshCommand()
        {
            // Drops overlapping pulls while a refresh is still marked busy.
            if (IsBusy)
                return;

            IsBusy = true;
            
            if(ResponseCallback != null)
            {
                ResponseCallback();
            }
        }

        public void StopRefresh()
        {
            IsBusy = false;
        }
    }
}
