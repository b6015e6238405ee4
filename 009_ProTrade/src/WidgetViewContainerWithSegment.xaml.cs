/*
 * Builds a tabbed panel of widget views from a JSON layout and keeps a segment bar in step with
 * whichever display is active. The constructors read the layout, getAllWidgets walks it
 * recursively into parallel lists of titles and views, and those views go either into a stack
 * toggled by show or into the carousel view model's items. On Android with a build number at or
 * below tapSupportVersion the stack is used and segment taps call show; otherwise segment taps set
 * the view model's Position and carousel swipes come back through PositionSelected. With lazy
 * caching, tabs start as hidden placeholders that receive their real widget on first selection,
 * and the Listener hears of creation, appearance and disappearance. wvList gathers every widget
 * built, group members included, and getWidgetViews hands out a copy of it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;


namespace ProTrade {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WidgetViewContainerWithSegment : WidgetView {
        private DashboardView dashboardView;
        private DashboardView iDashboardViewDelegate;
        public SegmentControl SegementControls;
        public CarouselViewControl CarouselViewControl;
        private CarouselViewModel _vm;
        /// <summary>
        /// Only assigned on Android by the constructors; every read follows a RuntimePlatform
        /// check, so the &amp;&amp; stops before it is touched on other platforms.
        /// </summary>
        private IDeviceVersion info;
        /// <summary>
        /// When true, single tabs are created as EmptyWidgetView placeholders and filled in only
        /// when they are first selected.
        /// </summary>
        private bool enableLazyCaching;
        private int DefaultSegmentIndex;
        public WidgetViewContainerWithSegmentListener Listener;
        /// <summary>
        /// Placeholder shown last in carousel mode, kept so its disappear notification can be sent
        /// before the next tab's appear notification.
        /// </summary>
        private EmptyWidgetView preView;
        /// <summary>
        /// Evaluated once per instance; getViewVisiblity uses it to choose between "M" (phone) and
        /// "T" (any other idiom).
        /// </summary>
        private bool isRunningInMobile = DeviceInfo.Idiom == DeviceIdiom.Phone;
        /// <summary>
        /// Taken from the global config's handlerSize and used as grid spacing for groups, so it
        /// must be set before getAllWidgets runs.
        /// </summary>
        double handlerSize;


        /// <summary>
        /// Filled by getAllWidgets in creation order; each group's members come before their
        /// ParentWidget, so it does not line up with carousel positions.
        /// </summary>
        private List<WidgetView> wvList = new List<WidgetView>();

        /// <summary>
        /// Android devices whose build number parses to this value or lower get the tab-toggled
        /// stack instead of the carousel.
        /// </summary>
        private int tapSupportVersion = 20;

        public WidgetViewContainerWithSegment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// config must contain global_config and widget_config objects; the cast of handlerSize
        /// throws if that key is missing or not numeric. DefaultSegmentIndex is only applied in
        /// stack mode.
        /// </summary>
        public WidgetViewContainerWithSegment(JObject config, Assembly assembly, DashboardView dashboardView, bool enableLazyCaching, int DefaultSegmentIndex)
        {
            
            InitializeComponent();

            this.enableLazyCaching = enableLazyCaching;
            this.DefaultSegmentIndex = DefaultSegmentIndex;

            if (Device.RuntimePlatform == Device.Android)
                info = DependencyService.Get<IDeviceVersion>();

            // The view model is the binding context, so its ItemsSource and Position drive the
            // carousel's bindings declared in the XAML.
            BindingContext = _vm = new CarouselViewModel(0);
            iDashboardViewDelegate = this.dashboardView = dashboardView;
            SegementControls = segementControls;
            this.CarouselViewControl = CarouselView;

            JObject globalConfig = config.GetValue("global_config") as JObject;
            JObject widgetConfig = config.GetValue("widget_config") as JObject;
            handlerSize = (double)globalConfig.GetValue("handlerSize");

            WidgetViewContainerWithSegmentData wvsData = getAllWidgets(widgetConfig, globalConfig, assembly);
            // The dashboard receives only the top-level tab views, not the members placed inside
            // groups.
            dashboardView.addClasses(wvsData.Classes);

            foreach (WidgetView widgetView in wvsData.Classes)
            {
                widgetView.HorizontalOptions = LayoutOptions.FillAndExpand;
                widgetView.VerticalOptions = LayoutOptions.FillAndExpand;
                if (Device.RuntimePlatform == Device.Android
                    && Utility.ParseInt(info.BuildNumber) <= tapSupportVersion)
                {
                    containerView.Children.Add(widgetView);
                }
                else
                {
                    _vm.ItemsSource.Add(widgetView);
                }
            }

            if (Device.RuntimePlatform == Device.Android
                && Utility.ParseInt(info.BuildNumber) <= tapSupportVersion)
            {
                containerView.IsVisible = true;
                CarouselView.IsVisible = false;
                // Every stack child is added first, then this hides all of them except the default
                // tab.
                OnSegmentSelect(DefaultSegmentIndex);
            }
            else
            {
                CarouselView.IsVisible = true;
                containerView.IsVisible = false;
                // The carousel reports each new position through this delegate, which also updates
                // the segment bar.
                CarouselView.PositionSelected = PositionSelected;
            }

            // Segments are added after the views, in the same order, so segment i always names
            // view i.
            preprareSegment(segementControls, wvsData.Titles);
        }

        /// <summary>
        /// e is the carousel position just selected. In lazy mode the previous placeholder is
        /// reported as disappearing, the placeholder at carousel position e records its position and title,
        /// and if it is still hidden it gets a freshly created widget as Content and becomes
        /// visible, which fires OnWidgetViewCreate once; OnWidgetViewAppear fires on every
        /// selection.
        /// </summary>
        private void PositionSelected(object sender, int e)
        {
            if (enableLazyCaching)
            {
                if (this.preView != null && Listener != null)
                {
                    this.Listener.OnWidgetViewDisappear(this.preView.getViewPosition(), this.preView.getViewTitle(), (WidgetView)this.preView.Content);
                }

                int pos = e;

                var preView = _vm.ItemsSource[pos] as EmptyWidgetView;
                this.preView = preView;
                if (preView != null)
                {
                    string viewTitle = preView.getViewObject().GetValue("title").ToString();
                    preView.setViewPosition(pos);
                    preView.setViewTitle(viewTitle);
                    WidgetView widgetView = preView.IsVisible ? (WidgetView)preView.Content : getWidgetViewForClassName(preView.getViewObject());
                    if (!preView.IsVisible)
                    {
                        preView.Content = widgetView;
                        preView.IsVisible = true;
                        if (Listener != null)
                            Listener.OnWidgetViewCreate(pos, viewTitle, widgetView);
                    }

                    if (Listener != null)
                    {
                        this.Listener.OnWidgetViewAppear(pos, viewTitle, widgetView);
                    }
                }
            }

            // Keeps the segment bar highlighting the tab the user swiped to, whether or not lazy
            // caching is on.
            segementControls.SelectedSegment = e;
        }

        /// <summary>
        /// Takes the widget config and global config separately; enableLazyCaching stays false and
        /// DefaultSegmentIndex stays 0 on this path.
        /// </summary>
        public WidgetViewContainerWithSegment(JObject config, JObject gConfig, Assembly assembly, DashboardView dashboardView)
        {
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
                info = DependencyService.Get<IDeviceVersion>();
            BindingContext = _vm = new CarouselViewModel(0);
            CreateDashboard(config, gConfig, assembly, dashboardView);
        }

        /// <summary>
        /// Repeats the JSON constructor's build steps against an already split config, attaching
        /// the views to whichever display the platform check picks.
        /// </summary>
        public void CreateDashboard(JObject config, JObject gConfig, Assembly assembly, DashboardView dashboardView)
        {
            iDashboardViewDelegate = this.dashboardView = dashboardView;
            SegementControls = segementControls;
            handlerSize = (double)gConfig.GetValue("handlerSize");

            var config1 = config;
            WidgetViewContainerWithSegmentData wvsData = getAllWidgets(config1, gConfig, assembly);
            dashboardView.addClasses(wvsData.Classes);

            foreach (WidgetView widgetView in wvsData.Classes)
            {
                widgetView.HorizontalOptions = LayoutOptions.FillAndExpand;
                widgetView.VerticalOptions = LayoutOptions.FillAndExpand;
                if (Device.RuntimePlatform == Device.Android
                    && Utility.ParseInt(info.BuildNumber) <= tapSupportVersion)
                {
                    containerView.Children.Add(widgetView);
                }
                else
                {
                    _vm.ItemsSource.Add(widgetView);
                }
            }

            if (Device.RuntimePlatform == Device.Android
                && Utility.ParseInt(info.BuildNumber) <= tapSupportVersion)
            {
                containerView.IsVisible = true;
                CarouselView.IsVisible = false;
                OnSegmentSelect(DefaultSegmentIndex);
            }
            else
            {
                CarouselView.IsVisible = true;
                containerView.IsVisible = false;
                CarouselView.PositionSelected = PositionSelected;
            }

            preprareSegment(segementControls, wvsData.Titles);
        }



        /// <summary>
        /// Adds one segment per title in list order and subscribes a handler; each call adds
        /// another subscription to SelectedSegmentChanged.
        /// </summary>
        private void preprareSegment(SegmentControl segment, List<string> segmentNameArray)
        {
            foreach (string tabTitle in segmentNameArray)
            {
                segment.AddSegment(tabTitle);
            }

            segment.HorizontalOptions = LayoutOptions.FillAndExpand;
            segment.SelectedSegmentChanged += (senderObj, segmentIndex) =>
            {
                OnSegmentSelect(segmentIndex);
            };
        }

        /// <summary>
        /// Routes a tab index to the active display: show in stack mode, or the bound Position,
        /// which scrolls the carousel.
        /// </summary>
        void OnSegmentSelect(int index)
        {
            if (Device.RuntimePlatform == Device.Android
                    && Utility.ParseInt(info.BuildNumber) <= tapSupportVersion)
            {
                show(index);
            }
            else
            {
                _vm.Position = index;
            }
        }

        /// <summary>
        /// Makes only the child at this index visible. With three children, show(1) leaves index 1
        /// visible and 0 and 2 hidden; an index outside the range hides them all.
        /// </summary>
        public void show(int child)
        {
            int childCount;
            childCount = containerView.Children.Count;
            for (int i = 0; i < childCount; i++)
            {
                WidgetView widgetView = containerView.Children[i] as WidgetView;
                if (i == child)
                {
                    EmptyWidgetView emptyView = widgetView as EmptyWidgetView;
                    if (emptyView != null && emptyView.Content == null)
                        emptyView.Content = getWidgetViewForClassName(emptyView.getViewObject());
                    widgetView.IsVisible = true;
                }
                else
                {
                    widgetView.IsVisible = false;
                }
            }
        }


        /// <summary>
        /// Parallel lists: Titles[i] is the segment label for Classes[i].
        /// </summary>
        private class WidgetViewContainerWithSegmentData
        {
            public List<string> Titles = new List<string>();
            public List<WidgetView> Classes = new List<WidgetView>();
        }


        /// <summary>
        /// Handles three shapes. type "tab" treats each child as a group or a single tab; a node
        /// with child recurses into children that have their own child and builds the visible ones
        /// without it; anything else is itself one tab.
        /// </summary>
        private WidgetViewContainerWithSegmentData getAllWidgets(JObject config, JObject gConfig, Assembly assembly)
        {
            WidgetViewContainerWithSegmentData wcsData = new WidgetViewContainerWithSegmentData();

            if (config.HasValues)
            {
                if (config.GetValue("type") != null &&
                    config.GetValue("type").ToString().Equals("tab"))
                {
                    JArray segmentData = config.GetValue("child") as JArray;
                    foreach (JObject segment in segmentData)
                    {
                        if (segment.GetValue("type") != null &&
                            segment.GetValue("type").ToString().Equals("group"))
                        {
                            JArray group = segment.GetValue("child") as JArray;
                            // divide missing or "H" lays three members out in columns 0, 1 and 2
                            // of row 0; any other value stacks them in rows 0, 1 and 2.
                            Grid gridView = new Grid();
                            gridView.ColumnSpacing = handlerSize;
                            gridView.RowSpacing = handlerSize;
                            int i = 0;
                            foreach (JObject groupElement in group)
                            {
                                string title = groupElement.GetValue("title").ToString();

                                bool titleBar = groupElement.GetValue("titleBar") != null ?
                                    (bool)groupElement.GetValue("titleBar") : false;

                                // Each member is wrapped in the dashboard's container with its
                                // actions hidden, so the whole group shows as a single tab.
                                WidgetViewContainer vc = dashboardView.getWidgetVC(titleBar, title, null);
                                vc.hideAllActions();

                                WidgetView widgetView = getWidgetViewForClassName(groupElement);
                                vc.SetWidget(widgetView);
                                widgetView.WidgetConfig = groupElement;
                                if (segment.GetValue("divide") == null || segment.GetValue("divide").ToString().Equals("H"))
                                {
                                    gridView.Children.Add(vc, i, 0);
                                }
                                else
                                {
                                    gridView.Children.Add(vc, 0, i);
                                }
                                wvList.Add(widgetView);
                                i++;
                            }

                            // The grid becomes one tab under the group's title, and its
                            // ParentWidget joins wvList after its members.
                            WidgetView parentWidget = new ParentWidget();
                            parentWidget.Content = gridView;
                            wcsData.Titles.Add(segment.GetValue("title").ToString());
                            wcsData.Classes.Add(parentWidget);
                            wvList.Add(parentWidget);
                        }
                        else
                        {
                            WidgetView widgetView;
                            // In lazy mode the tab starts as a hidden placeholder that holds its
                            // config until it is selected.
                            if (enableLazyCaching)
                            {
                                widgetView = getEmptyWidgetViews(segment);
                            }
                            else
                            {
                                widgetView = getWidgetViews(segment);
                            }
                            widgetView.WidgetConfig = segment;
                            wvList.Add(widgetView);
                            wcsData.Titles.Add(segment.GetValue("title").ToString());
                            wcsData.Classes.Add(widgetView);
                        }
                    }
                }
                else if (config.GetValue("child") != null)
                {
                    JArray segmentNames = config.GetValue("child") as JArray;
                    foreach (JObject segmentName in segmentNames)
                    {
                        if (segmentName.GetValue("child") != null)
                        {
                            // Recursion flattens nested layouts into one tab list while keeping
                            // document order.
                            WidgetViewContainerWithSegmentData wcsData2 = getAllWidgets(segmentName, gConfig, assembly);
                            wcsData.Titles.AddRange(wcsData2.Titles);
                            wcsData.Classes.AddRange(wcsData2.Classes);
                        }
                        else if (getViewVisiblity(segmentName.GetValue("visibility")))
                        {
                            // mobileDefault must be present and boolean or this cast throws; both
                            // branches build the tab the same way.
                            if ((bool)segmentName.GetValue("mobileDefault"))
                            {
                                WidgetView widgetView = null;

                                // A dotted name such as "Pkg.Widget" goes through getWidgetViews,
                                // which yields a placeholder when lazy, while an undotted "Widget"
                                // is looked up in the assembly that was passed in.
                                if(((segmentName.GetValue("className")).ToString()).Split('.').Length >1)
                                {
                                    widgetView = getWidgetViews(segmentName);
                                } else {
                                    widgetView = (WidgetView)System.Activator.CreateInstance(assembly.GetType(segmentName.GetValue("className").ToString()));
                                }

                                widgetView.WidgetConfig = segmentName;
                                wcsData.Titles.Add(segmentName.GetValue("title").ToString());
                                wcsData.Classes.Add(widgetView);
                                wvList.Add(widgetView);
                            }
                            else
                            {
                                WidgetView widgetView = null;

                                if(((segmentName.GetValue("className")).ToString()).Split('.').Length >1)
                                {
                                    widgetView = getWidgetViews(segmentName);
                                } else {
                                    widgetView = (WidgetView)System.Activator.CreateInstance(assembly.GetType(segmentName.GetValue("className").ToString()));
                                }
                                widgetView.WidgetConfig = segmentName;
                                wcsData.Titles.Add(segmentName.GetValue("title").ToString());
                                wcsData.Classes.Add(widgetView);
                                wvList.Add(widgetView);
                            }
                        }
                    }
                }
                else
                {
                    // A leaf config becomes a single tab built straight from the passed assembly,
                    // with no placeholder even in lazy mode.
                    if (getViewVisiblity(config.GetValue("visibility")))
                    {
                        if ((bool)config.GetValue("mobileDefault"))
                        {
                            WidgetView widgetView = (WidgetView)System.Activator.CreateInstance(assembly.GetType(config.GetValue("className").ToString()));
                            widgetView.WidgetConfig = config;
                            wcsData.Titles.Add(config.GetValue("title").ToString());
                            wcsData.Classes.Add(widgetView);
                            wvList.Add(widgetView);
                        }
                        else
                        {
                            WidgetView widgetView = (WidgetView)System.Activator.CreateInstance(assembly.GetType(config.GetValue("className").ToString()));
                            widgetView.WidgetConfig = config;
                            wcsData.Titles.Add(config.GetValue("title").ToString());
                            wcsData.Classes.Add(widgetView);
                            wvList.Add(widgetView);
                        }
                    }
                }
            }
            else
            {
                // An empty config yields empty lists, so no tabs or segments are added.
                Log.Println("No Childs!!!!");
            }

            return wcsData;
        }

        /// <summary>
        /// A missing value shows everywhere. On a phone "M" returns true and "T" returns false;
        /// "M|T" or "T|M" is always true, and any other string, including an empty one, returns
        /// false.
        /// </summary>
        private bool getViewVisiblity(JToken visiblity)
        {
            if (visiblity != null)
            {
                string v = visiblity.ToString();
                if (v.Equals("M") && isRunningInMobile)
                {
                    return true;
                }
                else if (v.Equals("T") && !isRunningInMobile)
                {
                    return true;
                }
                else if (v.Equals("M|T") || v.Equals("T|M"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns a copy, so callers can reorder or clear it without changing wvList.
        /// </summary>
        public List<WidgetView> getWidgetViews()
        {
            List<WidgetView> widgetViews = new List<WidgetView>();
            widgetViews.AddRange(wvList);
            return widgetViews;
        }

        /// <summary>
        /// Lazy mode defers creation to PositionSelected by returning a placeholder instead.
        /// </summary>
        private WidgetView getWidgetViews(JObject segment)
        {
            if (enableLazyCaching)
            {
                return getEmptyWidgetViews(segment);
            }

            return getWidgetViewForClassName(segment);
        }

        /// <summary>
        /// The segment before the first dot names the assembly: "A.B.Widget" loads assembly "A",
        /// then resolves the full name "A.B.Widget" inside it, so the type must live in that
        /// assembly.
        /// </summary>
        private WidgetView getWidgetViewForClassName(JObject segment)
        {
            string classPath = segment.GetValue("className").ToString();
            string[] assemblyNames = classPath.Split('.');
            if (assemblyNames.Length < 1)
            {
                throw new Exception("Assembly not found in class name :\n" + segment.ToString());
            }
            Assembly assembly = Assembly.Load(new AssemblyName(assemblyNames[0]));

            WidgetView widgetView = (WidgetView)Activator.CreateInstance(assembly.GetType(classPath));
           
            return widgetView;
        }

        /// <summary>
        /// IsVisible false is the flag PositionSelected reads as "not yet filled", so the
        /// placeholder must start hidden.
        /// </summary>
        private WidgetView getEmptyWidgetViews(JObject segment)
        {
            EmptyWidgetView widgetView = new EmptyWidgetView();
            widgetView.setViewObject(segment);
            widgetView.IsVisible = false;
            widgetView.HorizontalOptions = LayoutOptions.FillAndExpand;
            widgetView.VerticalOptions = LayoutOptions.FillAndExpand;

            return widgetView;
        }
    }
}
