/*
 * Builds the cell's XAML layout, whose bindings show one holding and drive its sell command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortfolioDetailCell : CustomCell
    {
		public PortfolioDetailCell() => InitializeComponent();
	}
}
