/*
 * Code-behind for a list cell whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class StockSearchResultCellView : ViewCell
	{
		public StockSearchResultCellView ()
		{
			// Builds the XAML layout and sets the CheckIcon field, so it must run first.
			InitializeComponent ();
		}
	}
}
