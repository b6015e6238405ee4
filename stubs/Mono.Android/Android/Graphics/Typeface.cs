// Stands in for Android.Graphics.Typeface of Xamarin.Android: a font loaded from the app's assets.
namespace Android.Graphics
{
	public sealed class Typeface : Java.Lang.Object
	{
		Typeface ()
		{
		}

		public static Typeface CreateFromAsset (Content.Res.AssetManager mgr, string path)
		{
			using (mgr.Open (path))
				return new Typeface ();
		}
	}
}
