using System.IO;
using global::Android.App;
using global::Android.Content.PM;
using global::Android.Content.Res;
using global::Android.Views;
using ProTrade.Droid;
using Xunit;

namespace Tests.Android
{
	// Forms.Context is one per process, so these run one after another in one class.
	public class DroidTests
	{
		static Activity Start (string assets)
		{
			var activity = new Activity (new AssetManager (assets));
			global::Xamarin.Forms.Forms.Init (activity);
			return activity;
		}

		[Fact]
		public void CustomPageLocksPortraitWhileGoneAndFreesItWhenVisible ()
		{
			var activity = Start (Path.GetTempPath ());
			var renderer = new CustomContentPageRenderer ();

			renderer.DispatchWindowVisibilityChanged (ViewStates.Gone);
			Assert.Equal (ScreenOrientation.Portrait, activity.RequestedOrientation);
			renderer.DispatchWindowVisibilityChanged (ViewStates.Invisible);
			Assert.Equal (ScreenOrientation.Portrait, activity.RequestedOrientation);
			renderer.DispatchWindowVisibilityChanged (ViewStates.Visible);
			Assert.Equal (ScreenOrientation.Unspecified, activity.RequestedOrientation);
		}

		[Fact]
		public void FontInitializerFallsBackToThePrimaryFontAndAlwaysLoadsTheIcons ()
		{
			var assets = Directory.CreateTempSubdirectory ().FullName;
			try
			{
				Directory.CreateDirectory (Path.Combine (assets, "Fonts"));
				File.WriteAllBytes (Path.Combine (assets, "Fonts", "icomoon.ttf"), new byte [] { 1 });
				File.WriteAllBytes (Path.Combine (assets, "Regular.ttf"), new byte [] { 2 });
				File.WriteAllBytes (Path.Combine (assets, "Light.ttf"), new byte [] { 3 });
				Start (assets);

				LibCoreDroidInitializer.Init ("Regular.ttf", "Light.ttf");
				Assert.NotNull (LibCoreDroidInitializer.getPrimaryFont ());
				Assert.NotSame (LibCoreDroidInitializer.getPrimaryFont (), LibCoreDroidInitializer.getSecondaryFont ());
				Assert.Same (LibCoreDroidInitializer.getPrimaryFont (), LibCoreDroidInitializer.getBoldFont ());
				Assert.NotNull (LibCoreDroidInitializer.getIconFont ());

				var icons = LibCoreDroidInitializer.getIconFont ();
				LibCoreDroidInitializer.Init (null);
				Assert.Same (icons, LibCoreDroidInitializer.getIconFont ());
			}
			finally
			{
				Directory.Delete (assets, true);
			}
		}
	}
}
