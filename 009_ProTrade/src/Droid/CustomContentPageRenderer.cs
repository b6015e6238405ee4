/*
 * Renders the shared custom page on Android by changing the hosting activity's orientation
 * request: portrait while the page's window is gone, free rotation while it is visible.
 */
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ProTrade.CustomContentPage), typeof(ProTrade.Droid.CustomContentPageRenderer))]
namespace ProTrade.Droid
{
    public class CustomContentPageRenderer : PageRenderer
    {
        protected override void OnWindowVisibilityChanged([GeneratedEnum] ViewStates visibility)
        {
            base.OnWindowVisibilityChanged(visibility);

            // The cast throws if the context is not an Activity. The Invisible state leaves the
            // current orientation request unchanged.
            var activity = (Android.App.Activity)Context;
            if (visibility == ViewStates.Gone)
            {
                activity.RequestedOrientation = ScreenOrientation.Portrait;
            }
            else if (visibility == ViewStates.Visible)
            {
                activity.RequestedOrientation = ScreenOrientation.Unspecified;
            }
        }
    }
}
