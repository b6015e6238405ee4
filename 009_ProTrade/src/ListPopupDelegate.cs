/*
 * Callback contract that reports a selected popup list item by its integer position.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ProTrade
{
	public interface ListPopupDelegate {
		
		void onPopupItemSelected(int position);
	}
}
