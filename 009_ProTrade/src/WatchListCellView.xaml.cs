/*
 * Code-behind for a list cell whose layout, bindings and converters all come from the compiled
 * XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WatchListCellView : ViewCell
    {
        public WatchListCellView()
        {
            // Builds the controls declared in XAML; without this call the cell has no View to
            // show.
            InitializeComponent();
        }
    }
}
