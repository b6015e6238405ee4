using Android.Content;
using Android.Util;

namespace ProTrade.Droid
{ 
	public interface IViewPager
	{
		/// <summary>
		/// Passing false stops the user from swiping between pages of the pager.
		/// </summary>
		void SetPagingEnabled(bool enabled);
	}

}
