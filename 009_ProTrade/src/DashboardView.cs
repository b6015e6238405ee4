/*
 * A dashboard: the widgets a config lists ({"widget_config":[{"className","title","position":
 * [x, y, width, height]}]}), each in a WidgetViewContainer placed by its proportional position.
 * The colours set before loadConfig go to every container. The widgets get the appearing and
 * disappearing of the page the dashboard is on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class DashboardView : ContentView, ViewHolder
    {
        private readonly AbsoluteLayout layout = new AbsoluteLayout();
        private readonly List<WidgetView> widgets = new List<WidgetView>();
        private readonly List<WidgetViewContainer> containers = new List<WidgetViewContainer>();
        private Color titleColor = Color.Transparent, titleTextColor = Color.Default, iconColor = Color.Default, containerColor = Color.Transparent;

        public DashboardView()
        {
            Content = layout;
            // The widgets appear and disappear with the page the dashboard is on.
            if (Application.Current != null)
            {
                Application.Current.PageAppearing += (sender, page) => { if (IsOn(page)) widgets.ForEach(w => w.OnAppearing()); };
                Application.Current.PageDisappearing += (sender, page) => { if (IsOn(page)) widgets.ForEach(w => w.onDisappearing()); };
            }
        }

        private bool IsOn(Page page)
        {
            Element e = Parent;
            while (e != null && !(e is Page))
            {
                e = e.Parent;
            }
            return e == page;
        }

        public void SetTitleColor(string hex) { titleColor = Color.FromHex(hex); }

        public void SetTitleTextColor(string hex) { titleTextColor = Color.FromHex(hex); }

        public void SetIconColor(string hex) { iconColor = Color.FromHex(hex); }

        public void SetContainerColor(string hex) { containerColor = Color.FromHex(hex); }

        /// <summary>
        /// Reads an embedded config by its full resource name from the assembly of the namespace
        /// the caller names.
        /// </summary>
        public JObject readFile(string resourceName, string nameSpace)
        {
            using (Stream stream = typeof(DashboardView).GetTypeInfo().Assembly.GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        public void loadConfig(string resourceName, string nameSpace, object owner, int defaultSegmentIndex = 0, bool enableLazyCaching = true)
        {
            loadConfig(readFile(resourceName, nameSpace), nameSpace, owner, defaultSegmentIndex, enableLazyCaching);
        }

        /// <summary>
        /// Builds each listed widget by its class name (qualified, or in nameSpace); a class that
        /// doesn't exist is skipped.
        /// </summary>
        public void loadConfig(JObject config, string nameSpace, object owner, int defaultSegmentIndex = 0, bool enableLazyCaching = true)
        {
            layout.Children.Clear();
            widgets.Clear();
            containers.Clear();
            Assembly assembly = typeof(DashboardView).GetTypeInfo().Assembly;
            foreach (JObject item in (JArray)config["widget_config"])
            {
                string className = item["className"].ToString();
                Type type = assembly.GetType(className.Contains(".") ? className : nameSpace + "." + className);
                if (type == null)
                {
                    continue;
                }
                WidgetView widget = (WidgetView)Activator.CreateInstance(type);
                widget.WidgetConfig = item;
                WidgetViewContainer container = getWidgetVC(item["title"] != null, item["title"]?.ToString(), item["icon"]?.ToString());
                container.SetWidget(widget);
                JArray position = item["position"] as JArray;
                Rectangle bounds = position == null ? new Rectangle(0, 0, 1, 1) : new Rectangle((double)position[0], (double)position[1], (double)position[2], (double)position[3]);
                AbsoluteLayout.SetLayoutBounds(container, bounds);
                AbsoluteLayout.SetLayoutFlags(container, AbsoluteLayoutFlags.All);
                layout.Children.Add(container);
                widgets.Add(widget);
            }
        }

        public List<WidgetView> GetAllDashboardWidgets()
        {
            return new List<WidgetView>(widgets);
        }

        public void addClasses(List<WidgetView> vws)
        {
            widgets.AddRange(vws);
        }

        public WidgetViewContainer getWidgetVC(bool hasHeader, string title = null, string icon = null)
        {
            WidgetViewContainer container = new WidgetViewContainer(hasHeader, title, icon);
            container.SetColors(titleColor, titleTextColor, iconColor, containerColor);
            containers.Add(container);
            return container;
        }
    }
}
