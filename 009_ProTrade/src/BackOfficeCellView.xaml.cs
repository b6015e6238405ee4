/*
 * Code-behind for a list cell whose layout comes from its XAML.
 */
namespace ProTrade
{
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

public  partial class BackOfficeCellView : CustomCell
	{
		public BackOfficeCellView ()
		{
			// Builds the XAML-declared views; without this call the cell stays empty.
			InitializeComponent ();
		}
	}
}
