// Stands in for AndroidX.ViewPager.Widget.ViewPager of the Xamarin.AndroidX.ViewPager binding.
namespace AndroidX.ViewPager.Widget
{
	public class ViewPager : Android.Views.View
	{
		public ViewPager (Android.Content.Context context)
			: base (context)
		{
		}

		public interface IOnPageChangeListener
		{
		}
	}
}
