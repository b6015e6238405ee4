/*
 * Code-behind for a list row whose layout and bindings come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsCell : ViewCell
    {
        public NewsCell()
        {
            // Builds the row's views from the XAML; without it the cell stays empty.
            InitializeComponent();
        }
    }
}
