/*
 * Code-behind for a list cell whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingCell : CustomCell
    {
        public SettingCell()
        {
            // Loads the compiled XAML, building the bound name label, arrow and divider.
            InitializeComponent();
        }
    }
}
