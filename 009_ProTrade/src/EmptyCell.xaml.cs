/*
 * Partial ContentView whose constructor only applies its compiled XAML, which declares no child
 * views.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyCell : ContentView
    {
        public EmptyCell()
        {
            InitializeComponent();
        }
    }
}
