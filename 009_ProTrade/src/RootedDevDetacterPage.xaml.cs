/*
 * Shows a caller-supplied message in a centered label filling the page.
 */
namespace ProTrade
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootedDevDetacterPage : ContentPage
    {
        public RootedDevDetacterPage(string msg)
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which creates rootedLbl from the XAML.
            this.rootedLbl.Text = msg;
        }
    }
}
