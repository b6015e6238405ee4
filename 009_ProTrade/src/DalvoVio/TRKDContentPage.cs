/*
 * Derives a page type from WidgetView and adds a protected flag, initially false, that derived
 * pages can read or set.
 */
using Xamarin.Forms;

namespace DalvoVio
{
    public class TRKDContentPage : WidgetView
    {
        protected bool showLogoutOnBackPress = false;

        private async void ShowLogoutActionSheet()
        {
        }

        public TRKDContentPage()
            : base()
        {

        }
    }
}
