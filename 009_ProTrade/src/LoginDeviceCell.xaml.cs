/*
 * A list cell built from compiled XAML whose remove button shows the WATCHLISTCANCEL icon.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginDeviceCell : ViewCell
    {
        FontIcon icon = FontIcon.getInstance();
        public LoginDeviceCell()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which assigns removeBtn.
            icon.setIcon(removeBtn, FontIcon.WATCHLISTCANCEL);
        }
    }
}
