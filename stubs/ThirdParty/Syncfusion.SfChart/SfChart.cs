// Stands in for Syncfusion.Xamarin.SfChart: SfChart, shown as its legend and one line per data point of each series.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : ContentView
    {
        public static readonly BindableProperty LegendProperty = Create(nameof(Legend), typeof(ChartLegend));
        public static readonly BindableProperty PrimaryAxisProperty = Create(nameof(PrimaryAxis), typeof(ChartAxis));
        public static readonly BindableProperty SecondaryAxisProperty = Create(nameof(SecondaryAxis), typeof(ChartAxis));

        readonly List<ChartBindable> parts = new List<ChartBindable>();

        public SfChart()
        {
            Series.CollectionChanged += OnPartsChanged;
            ChartBehaviors.CollectionChanged += OnPartsChanged;
            Refresh();
        }

        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();

        public ChartLegend Legend
        {
            get { return (ChartLegend)GetValue(LegendProperty); }
            set { SetValue(LegendProperty, value); }
        }

        public ChartAxis PrimaryAxis
        {
            get { return (ChartAxis)GetValue(PrimaryAxisProperty); }
            set { SetValue(PrimaryAxisProperty, value); }
        }

        public ChartAxis SecondaryAxis
        {
            get { return (ChartAxis)GetValue(SecondaryAxisProperty); }
            set { SetValue(SecondaryAxisProperty, value); }
        }

        static BindableProperty Create(string name, Type type)
        {
            return BindableProperty.Create(name, type, typeof(SfChart), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfChart)bindable).Replace((ChartBindable)oldValue, (ChartBindable)newValue));
        }

        void OnPartsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (ChartBindable part in e.OldItems ?? new ChartBindable[0])
            {
                Replace(part, null);
            }
            foreach (ChartBindable part in e.NewItems ?? new ChartBindable[0])
            {
                Replace(null, part);
            }
        }

        void Replace(ChartBindable oldPart, ChartBindable newPart)
        {
            if (oldPart != null)
            {
                parts.Remove(oldPart);
                oldPart.Changed -= OnPartChanged;
            }
            if (newPart != null)
            {
                parts.Add(newPart);
                newPart.Changed += OnPartChanged;
                SetInheritedBindingContext(newPart, BindingContext);
            }
            Refresh();
        }

        void OnPartChanged(object sender, EventArgs e) => Refresh();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var part in parts)
            {
                SetInheritedBindingContext(part, BindingContext);
            }
        }

        void Refresh()
        {
            var legend = Legend;
            var points = new StackLayout { Spacing = 0 };
            var entries = new List<View>();
            foreach (var series in Series)
            {
                var items = series.Items;
                for (int i = 0; i < items.Count; i++)
                {
                    object x = ChartSeries.ValueOf(items[i], series.XBindingPath);
                    object y = ChartSeries.ValueOf(items[i], series.YBindingPath);
                    var marker = series.DataMarker;
                    if (marker != null && marker.ShowLabel && marker.LabelTemplate != null)
                    {
                        var view = (View)marker.LabelTemplate.CreateContent();
                        view.BindingContext = items[i];
                        points.Children.Add(view);
                    }
                    else
                    {
                        // A pie has no axes; the other series label their points through them.
                        var xAxis = series is PieSeries ? null : PrimaryAxis;
                        var yAxis = series is PieSeries ? null : SecondaryAxis;
                        string text = (xAxis?.LabelFor(x) ?? ChartAxis.Format(x, null)) + ": " + (yAxis?.LabelFor(y) ?? ChartAxis.Format(y, null));
                        points.Children.Add(new Label { Text = text, TextColor = marker?.LabelStyle?.TextColor ?? Color.Default });
                    }
                    if (legend != null && series is PieSeries)
                    {
                        entries.Add(LegendEntry(ChartAxis.Format(x, null), series.ColorAt(i)));
                    }
                }
                if (legend != null && !(series is PieSeries))
                {
                    entries.Add(LegendEntry(series.Label, series.Color));
                }
            }
            if (legend == null)
            {
                Content = points;
                return;
            }
            bool across = legend.DockPosition == LegendPlacement.Top || legend.DockPosition == LegendPlacement.Bottom;
            var list = new StackLayout { Orientation = across ? StackOrientation.Horizontal : StackOrientation.Vertical };
            foreach (var entry in entries)
            {
                list.Children.Add(entry);
            }
            View legendView = legend.OverflowMode == ChartLegendOverflowMode.Scroll
                ? new ScrollView { Orientation = across ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical, Content = list }
                : (View)list;
            var root = new StackLayout { Orientation = across ? StackOrientation.Vertical : StackOrientation.Horizontal };
            bool legendFirst = legend.DockPosition == LegendPlacement.Top || legend.DockPosition == LegendPlacement.Left;
            root.Children.Add(legendFirst ? legendView : points);
            root.Children.Add(legendFirst ? points : legendView);
            Content = root;
        }

        View LegendEntry(string text, Color color)
        {
            var legend = Legend;
            var entry = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            if (legend.IsIconVisible)
            {
                entry.Children.Add(new BoxView { Color = color, WidthRequest = legend.IconWidth, HeightRequest = legend.IconHeight, VerticalOptions = LayoutOptions.Center });
            }
            var style = legend.LabelStyle;
            var label = new Label { Text = text, TextColor = style?.TextColor ?? Color.Default, Margin = style?.Margin ?? default(Thickness) };
            if (style != null && style.Font.FontSize > 0)
            {
                label.FontSize = style.Font.FontSize;
            }
            entry.Children.Add(label);
            return entry;
        }
    }
}
