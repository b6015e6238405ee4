/*
 * Code-behind for a list cell whose layout and bindings live in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketCell : CustomCell
    {
        public BasketCell()
        {
            // Builds the XAML layout; without it the cell shows nothing.
            InitializeComponent();
        }
    }
}
