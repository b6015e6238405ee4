/*
 * Extends a Xamarin.Forms tabbed page with a hook that RemoveNavigationBar fires; attached
 * handlers do the actual work.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomTabbedPage : TabbedPage
    {

        /// <summary>
        /// A plain delegate field, not an event, so outside code can replace or invoke it.
        /// </summary>
        public EventHandler<TabEventArgs> TabEventRequested;

        public void RemoveNavigationBar()
        {
            // Does nothing when no handler is attached.
            TabEventRequested?.Invoke(this, new TabEventArgs());
        }

        public class TabEventArgs : EventArgs
        {
            public TabEventArgs()
            {

            }
        }
    }
}
