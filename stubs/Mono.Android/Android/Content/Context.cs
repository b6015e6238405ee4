// Stands in for the Android context classes of Xamarin.Android (Android.Content.Context, Android.App.Activity, the asset manager, screen orientations).
using System.IO;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		protected Context (Res.AssetManager assets)
		{
			Assets = assets;
		}

		public Res.AssetManager Assets { get; }
	}
}

namespace Android.Content.Res
{
	/// <summary>
	/// The app's packaged assets, read from a folder.
	/// </summary>
	public sealed class AssetManager : Java.Lang.Object
	{
		readonly string root;

		public AssetManager (string root)
		{
			this.root = root;
		}

		public Stream Open (string fileName)
		{
			var path = Path.Combine (root, fileName);
			if (!File.Exists (path))
				throw new Java.Lang.Exception ("java.io.FileNotFoundException: " + fileName);
			return File.OpenRead (path);
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Unspecified = -1,
		Portrait = 1,
	}
}

namespace Android.App
{
	public class Activity : Content.Context
	{
		public Activity (Content.Res.AssetManager assets)
			: base (assets)
		{
		}

		public Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Content.PM.ScreenOrientation.Unspecified;
	}
}
