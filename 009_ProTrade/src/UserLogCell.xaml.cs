/*
 * Code-behind for the log-entry cell, whose layout is compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserLogCell : ViewCell
	{
		public UserLogCell()
		{
			// Builds the bound label and divider declared in the markup.
			InitializeComponent();
		}
	}
}
