/*
 * Shows and hides the app-wide busy indicator through the main page's IsBusy, which the platform
 * draws as an activity indicator over the screen.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public static class CustomActivityIndicatorManager
    {
        private static bool IsShowing;

        public static void Show()
        {
            IsShowing = true;
            Device.BeginInvokeOnMainThread(Apply);
        }

        /// <summary>
        /// onMainThread: the caller already runs on the main thread, so the indicator goes at once.
        /// </summary>
        public static void Hide(bool onMainThread = false)
        {
            IsShowing = false;
            if (onMainThread)
            {
                Apply();
            }
            else
            {
                Device.BeginInvokeOnMainThread(Apply);
            }
        }

        private static void Apply()
        {
            Page page = Application.Current?.MainPage;
            if (page != null)
            {
                page.IsBusy = IsShowing;
            }
        }
    }
}
