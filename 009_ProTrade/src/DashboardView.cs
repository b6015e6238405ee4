/*
 * A dashboard: the widgets a config lists ({"widget_config":[{"className","title","position":
 * [x, y, width, height]}]}), each in a WidgetViewContainer placed by its proportional position.
 * The colours set before loadConfig go to every container. The widgets get the appearing and
 * disappearing of the page the dashboard is on. A config whose widget_config is {"child":[{"className",
 * "title"}]} is shown as tabs: a segment per widget above a carousel showing one widget at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
        private SegmentControl segmentControl;
        private CarouselViewControl carouselView;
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
            if (config["widget_config"] is JObject tabs)
            {
                LoadSegments((JArray)tabs["child"], nameSpace, defaultSegmentIndex);
                return;
            }
            foreach (JObject item in (JArray)config["widget_config"])
            {
                WidgetView widget = NewWidget(item, nameSpace);
                if (widget == null)
                {
                    continue;
                }
                WidgetViewContainer container = getWidgetVC(item["title"] != null, item["title"]?.ToString(), item["icon"]?.ToString());
                container.SetWidget(widget);
                JArray position = item["position"] as JArray;
                Rectangle bounds = position == null ? new Rectangle(0, 0, 1, 1) : new Rectangle((double)position[0], (double)position[1], (double)position[2], (double)position[3]);
                AbsoluteLayout.SetLayoutBounds(container, bounds);
                AbsoluteLayout.SetLayoutFlags(container, AbsoluteLayoutFlags.All);
                layout.Children.Add(container);
            }
        }

        private WidgetView NewWidget(JObject item, string nameSpace)
        {
            string className = item["className"]?.ToString() ?? "";
            Type type = typeof(DashboardView).GetTypeInfo().Assembly.GetType(className.Contains(".") ? className : nameSpace + "." + className);
            if (type == null)
            {
                return null;
            }
            WidgetView widget = (WidgetView)Activator.CreateInstance(type);
            widget.WidgetConfig = item;
            widgets.Add(widget);
            return widget;
        }

        /// <summary>
        /// The tabbed form: a tap on a segment turns the carousel to its widget, and a swipe of the
        /// carousel selects the segment of the widget shown.
        /// </summary>
        private void LoadSegments(JArray tabs, string nameSpace, int selected)
        {
            segmentControl = new SegmentControl { HorizontalOptions = LayoutOptions.FillAndExpand };
            carouselView = new CarouselViewControl { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            var pages = new ObservableCollection<View>();
            foreach (JObject item in tabs)
            {
                WidgetView widget = NewWidget(item, nameSpace);
                if (widget != null)
                {
                    segmentControl.AddSegment(item["title"]?.ToString());
                    pages.Add(widget);
                }
            }
            segmentControl.SelectedSegmentChanged += (sender, index) => carouselView.Position = index;
            carouselView.PositionSelected += (sender, index) => segmentControl.SelectedSegment = index;
            carouselView.ItemsSource = pages;
            setSelectedSegmentIndex(selected);
            Content = new StackLayout { Spacing = 0, Children = { segmentControl, carouselView } };
        }

        public SegmentControl GetSegmentControl()
        {
            return segmentControl;
        }

        public CarouselViewControl getCarouselViewControl()
        {
            return carouselView;
        }

        public void setSelectedSegmentIndex(int index)
        {
            segmentControl.SelectedSegment = index;
            carouselView.Position = index;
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
