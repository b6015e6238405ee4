/*
 * Creates the basket stock cell; its XAML layout supplies every label through data bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalvoVio
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BasketStockCell : CustomCell
	{
		public BasketStockCell()
		{
			InitializeComponent();
		}
	}
}
