/*
 * Loads the cell's XAML layout, then sets the check glyph on the CheckMark label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WatchlistSelectionCell : CustomCell
	{
		FontIcon icon;
		public WatchlistSelectionCell()
		{
			InitializeComponent();
			icon = FontIcon.getInstance();
			// Must follow InitializeComponent, which creates CheckMark from the XAML.
			icon.setIcon(CheckMark, FontIcon.CHECK);
		}
	}
}
