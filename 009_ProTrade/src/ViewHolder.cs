/*
 * Declares a contract for adding WidgetViews and building a WidgetViewContainer, and a contract
 * for create, appear and disappear callbacks keyed by position and title. It also defines two
 * plain data structs for tab buttons and side-menu buttons.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public interface ViewHolder
    {
        void addClasses(List<WidgetView> vws);
        WidgetViewContainer getWidgetVC(bool hasHeader, String title = null, String icon = null);
    }

    public interface WidgetViewContainerWithSegmentListener
    {
        void OnWidgetViewCreate(int position, string title, WidgetView view);
        void OnWidgetViewAppear(int position, string title,WidgetView view);
        void OnWidgetViewDisappear(int position,string title, WidgetView view);
    }
    /// <summary>
    /// As a struct, this is copied on assignment, so changing a field on a copy leaves the original
    /// unchanged.
    /// </summary>
    public struct TabButtonData
    {
        public string title;
        public string icon;
        public Color iconColor;
        public double height;
        public int itemTag;
    }

    public struct SideMenuActionData
    {
        public Color ButtonBgColor;
        public Color ButtontextColor;
        public string fontIcon;
        public string text;
        /// <summary>
        /// Typed as object, so readers must cast it back to whatever type was stored.
        /// </summary>
        public object carried;
    }
}
