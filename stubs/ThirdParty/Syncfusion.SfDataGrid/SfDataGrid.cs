// Stands in for Syncfusion.Xamarin.SfDataGrid: SfDataGrid, laid out as a Grid with a header row and one row per item of ItemsSource.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Syncfusion.Data;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Create(nameof(ItemsSource), typeof(object), null, OnItemsSourceChanged);
        public static readonly BindableProperty AllowSortingProperty = Create(nameof(AllowSorting), typeof(bool), false, OnLayoutChanged);
        public static readonly BindableProperty AutoGenerateColumnsProperty = Create(nameof(AutoGenerateColumns), typeof(bool), true, OnLayoutChanged);
        public static readonly BindableProperty ColumnSizerProperty = Create(nameof(ColumnSizer), typeof(ColumnSizer), ColumnSizer.None, OnLayoutChanged);
        public static readonly BindableProperty GridStyleProperty = Create(nameof(GridStyle), typeof(DataGridStyle), null, OnLayoutChanged);
        public static readonly BindableProperty HeaderRowHeightProperty = Create(nameof(HeaderRowHeight), typeof(double), 40d, OnLayoutChanged);
        public static readonly BindableProperty SelectionModeProperty = Create(nameof(SelectionMode), typeof(SelectionMode), SelectionMode.None, OnLayoutChanged);
        public static readonly BindableProperty SelectedItemProperty = Create(nameof(SelectedItem), typeof(object), null, OnLayoutChanged, BindingMode.TwoWay);
        public static readonly BindableProperty FrozenColumnsCountProperty = Create(nameof(FrozenColumnsCount), typeof(int), 0, null);
        public static readonly BindableProperty FrozenRowsCountProperty = Create(nameof(FrozenRowsCount), typeof(int), 0, null);
        public static readonly BindableProperty ExpanderColumnIndexProperty = Create(nameof(ExpanderColumnIndex), typeof(int), 0, null);
        public static readonly BindableProperty VerticalOverScrollModeProperty = Create(nameof(VerticalOverScrollMode), typeof(VerticalOverScrollMode), VerticalOverScrollMode.Bounce, null);
        public static readonly BindableProperty LiveDataUpdateModeProperty = Create(nameof(LiveDataUpdateMode), typeof(LiveDataUpdateMode), LiveDataUpdateMode.Default, null);

        GridSelectionController selectionController;
        GridColumn sortColumn;
        bool sortDescending;

        public SfDataGrid()
        {
            Columns.CollectionChanged += OnColumnsChanged;
            Refresh();
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public bool AllowSorting
        {
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        public ColumnSizer ColumnSizer
        {
            get { return (ColumnSizer)GetValue(ColumnSizerProperty); }
            set { SetValue(ColumnSizerProperty, value); }
        }

        public DataGridStyle GridStyle
        {
            get { return (DataGridStyle)GetValue(GridStyleProperty); }
            set { SetValue(GridStyleProperty, value); }
        }

        public double HeaderRowHeight
        {
            get { return (double)GetValue(HeaderRowHeightProperty); }
            set { SetValue(HeaderRowHeightProperty, value); }
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int FrozenColumnsCount
        {
            get { return (int)GetValue(FrozenColumnsCountProperty); }
            set { SetValue(FrozenColumnsCountProperty, value); }
        }

        public int FrozenRowsCount
        {
            get { return (int)GetValue(FrozenRowsCountProperty); }
            set { SetValue(FrozenRowsCountProperty, value); }
        }

        public int ExpanderColumnIndex
        {
            get { return (int)GetValue(ExpanderColumnIndexProperty); }
            set { SetValue(ExpanderColumnIndexProperty, value); }
        }

        public VerticalOverScrollMode VerticalOverScrollMode
        {
            get { return (VerticalOverScrollMode)GetValue(VerticalOverScrollModeProperty); }
            set { SetValue(VerticalOverScrollModeProperty, value); }
        }

        public LiveDataUpdateMode LiveDataUpdateMode
        {
            get { return (LiveDataUpdateMode)GetValue(LiveDataUpdateModeProperty); }
            set { SetValue(LiveDataUpdateModeProperty, value); }
        }

        public GridSelectionController SelectionController
        {
            get { return selectionController ?? (selectionController = new GridSelectionController(this)); }
            set { selectionController = value; }
        }

        static BindableProperty Create(string name, System.Type type, object defaultValue, BindableProperty.BindingPropertyChangedDelegate changed, BindingMode mode = BindingMode.OneWay)
        {
            return BindableProperty.Create(name, type, typeof(SfDataGrid), defaultValue, mode, propertyChanged: changed);
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (SfDataGrid)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= grid.OnItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += grid.OnItemsChanged;
            }
            grid.Refresh();
        }

        static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfDataGrid)bindable).Refresh();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e) => Refresh();

        void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (GridColumn column in e.OldItems ?? new GridColumn[0])
            {
                column.PropertyChanged -= OnColumnPropertyChanged;
            }
            foreach (GridColumn column in e.NewItems ?? new GridColumn[0])
            {
                column.PropertyChanged += OnColumnPropertyChanged;
            }
            Refresh();
        }

        void Refresh()
        {
            var items = (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            List<GridColumn> columns = Columns.Count > 0 || !AutoGenerateColumns ? Columns.ToList() : GenerateColumns(items);
            if (sortColumn != null && columns.Contains(sortColumn))
            {
                var sorted = items.OrderBy(item => ValueOf(item, sortColumn.MappingName), Comparer<object>.Default);
                items = (sortDescending ? sorted.Reverse() : sorted).ToList();
            }
            var style = GridStyle ?? new DataGridStyle();
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = HeaderRowHeight });
            AddBackground(grid, 0, columns.Count, style.GetHeaderBackgroundColor());
            for (int c = 0; c < columns.Count; c++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = WidthOf(columns[c], c == columns.Count - 1) });
                grid.Children.Add(Header(columns[c], style), c, 0);
            }
            for (int r = 0; r < items.Count; r++)
            {
                object item = items[r];
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Color background = Equals(item, SelectedItem) && item != null ? style.GetSelectionBackgroundColor()
                    : r % 2 == 1 ? style.GetAlternatingRowBackgroundColor() : style.GetRecordBackgroundColor();
                AddBackground(grid, r + 1, columns.Count, background);
                for (int c = 0; c < columns.Count; c++)
                {
                    View cell = Cell(columns[c], item, style);
                    cell.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectionController.HandleTap(item)) });
                    grid.Children.Add(cell, c, r + 1);
                }
            }
            Content = new ScrollView { Orientation = ScrollOrientation.Both, Content = grid };
        }

        static void AddBackground(Grid grid, int row, int columns, Color color)
        {
            if (color != Color.Default && columns > 0)
            {
                grid.Children.Add(new BoxView { Color = color }, 0, columns, row, row + 1);
            }
        }

        GridLength WidthOf(GridColumn column, bool last)
        {
            switch (column.ColumnSizer != ColumnSizer.None ? column.ColumnSizer : ColumnSizer)
            {
                case ColumnSizer.Auto:
                    return GridLength.Auto;
                case ColumnSizer.Star:
                    return GridLength.Star;
                case ColumnSizer.LastColumnFill:
                    return last ? GridLength.Star : new GridLength(100);
                case ColumnSizer.AutoWithLastColumnFill:
                    return last ? GridLength.Star : GridLength.Auto;
                default:
                    return new GridLength(100);
            }
        }

        View Header(GridColumn column, DataGridStyle style)
        {
            var template = (column as GridTemplateColumn)?.HeaderTemplate;
            View header = template != null ? Create(template, column) : new Label
            {
                Text = column.HeaderText ?? column.MappingName,
                FontSize = column.HeaderFontSize,
                HorizontalOptions = column.HorizontalHeaderContentAlignment,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = style.GetHeaderForegroundColor()
            };
            if (AllowSorting)
            {
                header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Sort(column)) });
            }
            return header;
        }

        View Cell(GridColumn column, object item, DataGridStyle style)
        {
            var template = (column as GridTemplateColumn)?.CellTemplate;
            if (template != null)
            {
                View view = Create(template, item);
                view.BindingContext = item;
                return view;
            }
            var label = new Label
            {
                BindingContext = item,
                HorizontalTextAlignment = column.TextAlignment,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = column.TextColor != Color.Default ? column.TextColor : style.GetRecordForegroundColor()
            };
            label.SetBinding(Label.TextProperty, column.MappingName ?? ".");
            return label;
        }

        View Create(DataTemplate template, object item)
        {
            var selector = template as DataTemplateSelector;
            object content = (selector != null ? selector.SelectTemplate(item, this) : template).CreateContent();
            return content is ViewCell cell ? cell.View : (View)content;
        }

        void Sort(GridColumn column)
        {
            sortDescending = sortColumn == column && !sortDescending;
            sortColumn = column;
            Refresh();
        }

        static List<GridColumn> GenerateColumns(List<object> items)
        {
            var first = items.FirstOrDefault(item => item != null);
            if (first == null)
            {
                return new List<GridColumn>();
            }
            return first.GetType().GetProperties()
                .Where(property => property.CanRead && property.GetIndexParameters().Length == 0)
                .Select(property => new GridColumn { MappingName = property.Name })
                .ToList();
        }

        static object ValueOf(object item, string path)
        {
            return path == null || item == null ? item : item.GetType().GetProperty(path)?.GetValue(item);
        }
    }
}
