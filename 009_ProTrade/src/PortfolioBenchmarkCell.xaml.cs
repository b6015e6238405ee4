/*
 * Code-behind for a list cell whose layout and bindings come from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade {
	public partial class PortfolioBenchmarkCell : CustomCell {
		public PortfolioBenchmarkCell () {
			// Loads the markup's row and divider; without this call the cell has no content.
			InitializeComponent ();
		}
	}
}
