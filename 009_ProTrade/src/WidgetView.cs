/*
 * Base of every screen part. A widget is a ContentView that a WidgetPage (phone), a WidgetPopup
 * (tablet) or a dashboard hosts; the host passes on the page events through the lower-case hooks,
 * which do nothing unless a widget overrides them. WidgetConfig holds the JSON node a dashboard
 * built the widget from.
 */
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class WidgetView : ContentView
    {
        private bool widgetLoaded;

        public JObject WidgetConfig { get; set; }

        /// <summary>
        /// Called by the host each time it appears: WidgetLoad runs on the first call only, then
        /// onAppearing.
        /// </summary>
        public virtual void OnAppearing()
        {
            if (!widgetLoaded)
            {
                widgetLoaded = true;
                WidgetLoad();
            }
            onAppearing();
        }

        protected virtual void WidgetLoad()
        {
        }

        /// <summary>
        /// True when the widget handled the back button itself; the host then does not navigate.
        /// </summary>
        public virtual bool OnBackButtonPressed()
        {
            return false;
        }

        public virtual void onAppearing()
        {
        }

        public virtual void onDisappearing()
        {
        }

        public virtual void onLandscapeChange()
        {
        }

        public virtual void onPotraitChange()
        {
        }

        public virtual void onMaximize()
        {
        }

        public virtual void onMinimize()
        {
        }

        public virtual void onAdd()
        {
        }

        public virtual void onRemove()
        {
        }

        public virtual void onResize()
        {
        }

        public virtual void onPause()
        {
        }

        public virtual void onResume()
        {
        }
    }
}
