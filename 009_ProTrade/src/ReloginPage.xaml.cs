/*
 * Waiting page: its running spinner and translated relogin message are all declared in XAML.
 */
using ProTrade;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReloginPage : ContentPage
    {
        public ReloginPage()
        {
            InitializeComponent();
        }
    }
}
