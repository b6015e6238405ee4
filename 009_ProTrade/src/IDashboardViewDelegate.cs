/*
 * Dashboard callbacks for maximizing or minimizing, removing and adding widget containers, widget
 * orientation changes, and a generic interaction hook.
 */
using System;

namespace ProTrade
{
    public interface IDashboardViewDelegate
    {
        void onMaxMin(WidgetViewContainer widgetViewContainer);
        void onMaxMin(WidgetViewCarouselContainer widgetViewContainer);
        void onRemove(WidgetViewContainer widgetViewContainer);
        void onAdd(WidgetViewContainer widgetViewContainer);
        void onOrientationChanged(WidgetView widgetView, bool isOrientationLandscape);

        /// <summary>
        /// Omitting widgetNavigationType passes WidgetNavigationType.None, and args is an untyped
        /// object whose meaning depends on type.
        /// </summary>
        void WidgetInteraction(Type type, object args, WidgetNavigationType widgetNavigationType = WidgetNavigationType.None);
    }
}
