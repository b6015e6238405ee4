/*
 * The bar at the bottom of the screen that tells the internet connection came back or went away,
 * with a retry button while it is gone.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SnackBar : PopupPage
    {
        public SnackBar()
        {
            InitializeComponent();
        }
    }
}
