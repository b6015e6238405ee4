// Stands in for Syncfusion.Xamarin.SfChart: series, axes, legend, data markers and behaviours of SfChart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public enum LegendPlacement
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum ChartLegendOverflowMode
    {
        Wrap,
        Scroll
    }

    public enum ChartColorPalette
    {
        Metro,
        Custom
    }

    // A part of the chart: tells the chart when one of its values changes and hands its binding context on to its own parts.
    public abstract class ChartBindable : BindableObject
    {
        readonly List<BindableObject> parts = new List<BindableObject>();

        internal event EventHandler Changed;

        internal static BindableProperty Property<TOwner>(string name, Type type, object defaultValue)
        {
            return BindableProperty.Create(name, type, typeof(TOwner), defaultValue,
                propertyChanged: (bindable, oldValue, newValue) => ((ChartBindable)bindable).OnPartChanged(oldValue, newValue));
        }

        internal void OnPartChanged(object oldValue, object newValue)
        {
            if (oldValue is ChartBindable oldPart)
            {
                parts.Remove(oldPart);
                oldPart.Changed -= OnChanged;
            }
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= OnChanged;
            }
            if (newValue is ChartBindable newPart)
            {
                parts.Add(newPart);
                newPart.Changed += OnChanged;
                SetInheritedBindingContext(newPart, BindingContext);
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += OnChanged;
            }
            OnChanged(this, EventArgs.Empty);
        }

        void OnChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var part in parts)
            {
                SetInheritedBindingContext(part, BindingContext);
            }
        }
    }

    public class ChartAxisLabelStyle
    {
        public string LabelFormat { get; set; }
    }

    public class ChartAxisLabelEventArgs : EventArgs
    {
        public string LabelContent { get; set; }

        public ChartAxisLabelStyle LabelStyle { get; set; }
    }

    public abstract class ChartAxis : ChartBindable
    {
        public static readonly BindableProperty ShowMajorGridLinesProperty = Property<ChartAxis>(nameof(ShowMajorGridLines), typeof(bool), true);
        public static readonly BindableProperty ShowMinorGridLinesProperty = Property<ChartAxis>(nameof(ShowMinorGridLines), typeof(bool), true);

        public event EventHandler<ChartAxisLabelEventArgs> LabelCreated;

        public bool ShowMajorGridLines
        {
            get { return (bool)GetValue(ShowMajorGridLinesProperty); }
            set { SetValue(ShowMajorGridLinesProperty, value); }
        }

        public bool ShowMinorGridLines
        {
            get { return (bool)GetValue(ShowMinorGridLinesProperty); }
            set { SetValue(ShowMinorGridLinesProperty, value); }
        }

        // The text of the label for a value; LabelCreated may change the text or give a format for it.
        internal string LabelFor(object value)
        {
            string text = Format(value, null);
            var args = new ChartAxisLabelEventArgs { LabelContent = text };
            LabelCreated?.Invoke(this, args);
            if (args.LabelContent == text && args.LabelStyle?.LabelFormat != null)
            {
                return Format(value, args.LabelStyle.LabelFormat);
            }
            return args.LabelContent;
        }

        internal static string Format(object value, string format)
        {
            return format != null && value is IFormattable formattable
                ? formattable.ToString(format, CultureInfo.CurrentCulture)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public class DateTimeAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
        public static readonly BindableProperty IntervalProperty = Property<NumericalAxis>(nameof(Interval), typeof(double), double.NaN);

        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }
    }

    public class DataMarkerLabelStyle : ChartBindable
    {
        public static readonly BindableProperty TextColorProperty = Property<DataMarkerLabelStyle>(nameof(TextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty BackgroundColorProperty = Property<DataMarkerLabelStyle>(nameof(BackgroundColor), typeof(Color), Color.Default);
        public static readonly BindableProperty BorderColorProperty = Property<DataMarkerLabelStyle>(nameof(BorderColor), typeof(Color), Color.Default);
        public static readonly BindableProperty MarginProperty = Property<DataMarkerLabelStyle>(nameof(Margin), typeof(Thickness), default(Thickness));

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }
    }

    public class ChartDataMarker : ChartBindable
    {
        public static readonly BindableProperty ShowLabelProperty = Property<ChartDataMarker>(nameof(ShowLabel), typeof(bool), true);
        public static readonly BindableProperty LabelTemplateProperty = Property<ChartDataMarker>(nameof(LabelTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty LabelStyleProperty = Property<ChartDataMarker>(nameof(LabelStyle), typeof(DataMarkerLabelStyle), null);

        public bool ShowLabel
        {
            get { return (bool)GetValue(ShowLabelProperty); }
            set { SetValue(ShowLabelProperty, value); }
        }

        public DataTemplate LabelTemplate
        {
            get { return (DataTemplate)GetValue(LabelTemplateProperty); }
            set { SetValue(LabelTemplateProperty, value); }
        }

        public DataMarkerLabelStyle LabelStyle
        {
            get { return (DataMarkerLabelStyle)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }
    }

    public class ChartColorModel : ChartBindable
    {
        public static readonly BindableProperty PaletteProperty = Property<ChartColorModel>(nameof(Palette), typeof(ChartColorPalette), ChartColorPalette.Metro);
        public static readonly BindableProperty CustomBrushesProperty = Property<ChartColorModel>(nameof(CustomBrushes), typeof(List<Color>), null);

        public ChartColorPalette Palette
        {
            get { return (ChartColorPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        public List<Color> CustomBrushes
        {
            get { return (List<Color>)GetValue(CustomBrushesProperty); }
            set { SetValue(CustomBrushesProperty, value); }
        }

        internal Color ColorAt(int index, Color fallback)
        {
            var brushes = CustomBrushes;
            return Palette == ChartColorPalette.Custom && brushes != null && brushes.Count > 0 ? brushes[index % brushes.Count] : fallback;
        }
    }

    public abstract class ChartSeries : ChartBindable
    {
        public static readonly BindableProperty ItemsSourceProperty = Property<ChartSeries>(nameof(ItemsSource), typeof(object), null);
        public static readonly BindableProperty XBindingPathProperty = Property<ChartSeries>(nameof(XBindingPath), typeof(string), null);
        public static readonly BindableProperty YBindingPathProperty = Property<ChartSeries>(nameof(YBindingPath), typeof(string), null);
        public static readonly BindableProperty LabelProperty = Property<ChartSeries>(nameof(Label), typeof(string), null);
        public static readonly BindableProperty ColorProperty = Property<ChartSeries>(nameof(Color), typeof(Color), Color.Default);
        public static readonly BindableProperty EnableTooltipProperty = Property<ChartSeries>(nameof(EnableTooltip), typeof(bool), false);
        public static readonly BindableProperty TooltipTemplateProperty = Property<ChartSeries>(nameof(TooltipTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty DataMarkerProperty = Property<ChartSeries>(nameof(DataMarker), typeof(ChartDataMarker), null);
        public static readonly BindableProperty ColorModelProperty = Property<ChartSeries>(nameof(ColorModel), typeof(ChartColorModel), null);

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string XBindingPath
        {
            get { return (string)GetValue(XBindingPathProperty); }
            set { SetValue(XBindingPathProperty, value); }
        }

        public string YBindingPath
        {
            get { return (string)GetValue(YBindingPathProperty); }
            set { SetValue(YBindingPathProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public bool EnableTooltip
        {
            get { return (bool)GetValue(EnableTooltipProperty); }
            set { SetValue(EnableTooltipProperty, value); }
        }

        public DataTemplate TooltipTemplate
        {
            get { return (DataTemplate)GetValue(TooltipTemplateProperty); }
            set { SetValue(TooltipTemplateProperty, value); }
        }

        public ChartDataMarker DataMarker
        {
            get { return (ChartDataMarker)GetValue(DataMarkerProperty); }
            set { SetValue(DataMarkerProperty, value); }
        }

        public ChartColorModel ColorModel
        {
            get { return (ChartColorModel)GetValue(ColorModelProperty); }
            set { SetValue(ColorModelProperty, value); }
        }

        internal IList<object> Items => (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        internal static object ValueOf(object item, string path)
        {
            return path == null || item == null ? item : item.GetType().GetProperty(path)?.GetValue(item);
        }

        internal Color ColorAt(int index)
        {
            return ColorModel?.ColorAt(index, Color) ?? Color;
        }
    }

    public class FastLineSeries : ChartSeries
    {
        public static readonly BindableProperty TrackballLabelTemplateProperty = Property<FastLineSeries>(nameof(TrackballLabelTemplate), typeof(DataTemplate), null);

        public DataTemplate TrackballLabelTemplate
        {
            get { return (DataTemplate)GetValue(TrackballLabelTemplateProperty); }
            set { SetValue(TrackballLabelTemplateProperty, value); }
        }
    }

    public class PieSeries : ChartSeries
    {
        public static readonly BindableProperty CircularCoefficientProperty = Property<PieSeries>(nameof(CircularCoefficient), typeof(double), 1d);

        public double CircularCoefficient
        {
            get { return (double)GetValue(CircularCoefficientProperty); }
            set { SetValue(CircularCoefficientProperty, value); }
        }
    }

    public class ChartLegendLabelStyle : ChartBindable
    {
        public static readonly BindableProperty TextColorProperty = Property<ChartLegendLabelStyle>(nameof(TextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty MarginProperty = Property<ChartLegendLabelStyle>(nameof(Margin), typeof(Thickness), default(Thickness));
        public static readonly BindableProperty FontProperty = Property<ChartLegendLabelStyle>(nameof(Font), typeof(Font), Font.Default);

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }
    }

    public class ChartLegend : ChartBindable
    {
        public static readonly BindableProperty DockPositionProperty = Property<ChartLegend>(nameof(DockPosition), typeof(LegendPlacement), LegendPlacement.Top);
        public static readonly BindableProperty IsIconVisibleProperty = Property<ChartLegend>(nameof(IsIconVisible), typeof(bool), false);
        public static readonly BindableProperty IconWidthProperty = Property<ChartLegend>(nameof(IconWidth), typeof(double), 12d);
        public static readonly BindableProperty IconHeightProperty = Property<ChartLegend>(nameof(IconHeight), typeof(double), 12d);
        public static readonly BindableProperty LabelStyleProperty = Property<ChartLegend>(nameof(LabelStyle), typeof(ChartLegendLabelStyle), null);
        public static readonly BindableProperty OverflowModeProperty = Property<ChartLegend>(nameof(OverflowMode), typeof(ChartLegendOverflowMode), ChartLegendOverflowMode.Wrap);

        public LegendPlacement DockPosition
        {
            get { return (LegendPlacement)GetValue(DockPositionProperty); }
            set { SetValue(DockPositionProperty, value); }
        }

        public bool IsIconVisible
        {
            get { return (bool)GetValue(IsIconVisibleProperty); }
            set { SetValue(IsIconVisibleProperty, value); }
        }

        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        public ChartLegendLabelStyle LabelStyle
        {
            get { return (ChartLegendLabelStyle)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        public ChartLegendOverflowMode OverflowMode
        {
            get { return (ChartLegendOverflowMode)GetValue(OverflowModeProperty); }
            set { SetValue(OverflowModeProperty, value); }
        }
    }

    public abstract class ChartBehavior : ChartBindable
    {
    }

    // Shows the values under the user's finger; nothing is drawn until the user touches the chart.
    public class ChartTrackballBehavior : ChartBehavior
    {
        public static readonly BindableProperty ShowLabelProperty = Property<ChartTrackballBehavior>(nameof(ShowLabel), typeof(bool), true);
        public static readonly BindableProperty ShowLineProperty = Property<ChartTrackballBehavior>(nameof(ShowLine), typeof(bool), true);

        public bool ShowLabel
        {
            get { return (bool)GetValue(ShowLabelProperty); }
            set { SetValue(ShowLabelProperty, value); }
        }

        public bool ShowLine
        {
            get { return (bool)GetValue(ShowLineProperty); }
            set { SetValue(ShowLineProperty, value); }
        }
    }
}
