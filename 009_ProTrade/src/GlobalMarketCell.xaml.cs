/*
 * List row cell whose layout and bindings all come from InitializeComponent.
 */
using Xamarin.Forms;

namespace ProTrade
{
	public partial class GlobalMarketCell : ViewCell
	{
		public GlobalMarketCell()
		{
			InitializeComponent();
		}
	}
}
