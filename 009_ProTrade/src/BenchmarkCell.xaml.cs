/*
 * Code-behind for a list cell whose layout and bindings live in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BenchmarkCell : CustomCell
    {
        public BenchmarkCell()
        {
            // Builds the XAML controls, whose bindings read the cell's BindingContext.
            InitializeComponent();
        }
    }
}
