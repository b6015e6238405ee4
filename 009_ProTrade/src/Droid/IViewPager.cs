/*
 * Contract that lets callers switch paging on or off on an implementing view through one boolean.
 */
using Android.Content;

namespace ProTrade.Droid
{ 
	public interface IViewPager
	{
		void SetPagingEnabled(bool enabled);
	}

}
