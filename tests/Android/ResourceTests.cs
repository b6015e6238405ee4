using System.Reflection;
using Xamarin.RangeSlider;
using Xunit;

[assembly: global::Android.Runtime.ResourceDesigner ("Tests.Android.AppResource", IsApplication = true)]

namespace Tests.Android
{
	// The app's designer class, as an app build generates it: gives a library id the app's value.
	public static class AppResource
	{
		public const int AppName = 0x7f0b0001;

		public static void UpdateIdValues ()
		{
			Resource.String.app_name = AppName;
		}
	}

	public class ResourceTests
	{
		[Fact]
		public void StringIdsTakeTheAppsValuesOnFirstRead ()
		{
			Assert.Equal (AppResource.AppName, Resource.String.app_name);
			Assert.Equal (2130837506, Resource.String.demo_max_label);
		}

		[Fact]
		public void EachStyleableIndexPointsAtItsAttribute ()
		{
			var indices = typeof (Resource.Styleable).GetFields (BindingFlags.Public | BindingFlags.Static);
			Assert.Equal (Resource.Styleable.RangeSliderControl.Length + 1, indices.Length);
			foreach (var index in indices)
			{
				if (index.FieldType != typeof (int))
					continue;
				var attribute = typeof (Resource.Attribute).GetField (index.Name.Substring ("RangeSliderControl_".Length));
				Assert.Equal ((int) attribute.GetValue (null), Resource.Styleable.RangeSliderControl [(int) index.GetValue (null)]);
			}
		}
	}
}
