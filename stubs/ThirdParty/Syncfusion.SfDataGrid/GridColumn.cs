// Stands in for Syncfusion.Xamarin.SfDataGrid: the grid's columns, style, selection controller and enums.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.Data
{
    public enum LiveDataUpdateMode
    {
        Default,
        AllowDataShaping
    }
}

namespace Syncfusion.SfDataGrid.XForms
{
    public enum ColumnSizer
    {
        None,
        Auto,
        Star,
        LastColumnFill,
        AutoWithLastColumnFill
    }

    public enum VerticalOverScrollMode
    {
        Bounce,
        None
    }

    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    public class GridColumn : BindableObject
    {
        public static readonly BindableProperty MappingNameProperty = BindableProperty.Create(nameof(MappingName), typeof(string), typeof(GridColumn), null);
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(GridColumn), null);
        public static readonly BindableProperty HeaderFontSizeProperty = BindableProperty.Create(nameof(HeaderFontSize), typeof(double), typeof(GridColumn), 14d);
        public static readonly BindableProperty HorizontalHeaderContentAlignmentProperty = BindableProperty.Create(nameof(HorizontalHeaderContentAlignment), typeof(LayoutOptions), typeof(GridColumn), LayoutOptions.Center);
        public static readonly BindableProperty TextAlignmentProperty = BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(GridColumn), TextAlignment.Center);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(GridColumn), Color.Default);
        public static readonly BindableProperty ColumnSizerProperty = BindableProperty.Create(nameof(ColumnSizer), typeof(ColumnSizer), typeof(GridColumn), ColumnSizer.None);

        public string MappingName
        {
            get { return (string)GetValue(MappingNameProperty); }
            set { SetValue(MappingNameProperty, value); }
        }

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        public double HeaderFontSize
        {
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        public LayoutOptions HorizontalHeaderContentAlignment
        {
            get { return (LayoutOptions)GetValue(HorizontalHeaderContentAlignmentProperty); }
            set { SetValue(HorizontalHeaderContentAlignmentProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        // None leaves the width to the grid's ColumnSizer.
        public ColumnSizer ColumnSizer
        {
            get { return (ColumnSizer)GetValue(ColumnSizerProperty); }
            set { SetValue(ColumnSizerProperty, value); }
        }
    }

    public class GridTemplateColumn : GridColumn
    {
        public static readonly BindableProperty CellTemplateProperty = BindableProperty.Create(nameof(CellTemplate), typeof(DataTemplate), typeof(GridTemplateColumn), null);
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(GridTemplateColumn), null);
        public static readonly BindableProperty LoadUIViewProperty = BindableProperty.Create(nameof(LoadUIView), typeof(bool), typeof(GridTemplateColumn), false);

        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public bool LoadUIView
        {
            get { return (bool)GetValue(LoadUIViewProperty); }
            set { SetValue(LoadUIViewProperty, value); }
        }
    }

    // Colours the grid gives its header and rows; Color.Default leaves a part uncoloured.
    public class DataGridStyle
    {
        public virtual Color GetHeaderBackgroundColor() => Color.Default;

        public virtual Color GetHeaderForegroundColor() => Color.Default;

        public virtual Color GetRecordBackgroundColor() => Color.Default;

        public virtual Color GetRecordForegroundColor() => Color.Default;

        public virtual Color GetAlternatingRowBackgroundColor() => GetRecordBackgroundColor();

        public virtual Color GetSelectionBackgroundColor() => Color.Default;
    }

    public class GridSelectionChangedEventArgs : EventArgs
    {
        public GridSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    public class GridSelectionController
    {
        public GridSelectionController(SfDataGrid dataGrid)
        {
            DataGrid = dataGrid;
        }

        public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;

        protected SfDataGrid DataGrid { get; }

        // A tap on a row: selects it, or with SingleDeselect and Multiple clears it when it is already selected.
        public virtual void HandleTap(object item)
        {
            if (DataGrid.SelectionMode == SelectionMode.None)
            {
                return;
            }
            var added = new List<object>();
            var removed = new List<object>();
            object old = DataGrid.SelectedItem;
            if (Equals(old, item))
            {
                if (DataGrid.SelectionMode == SelectionMode.Single)
                {
                    return;
                }
                removed.Add(item);
                DataGrid.SelectedItem = null;
            }
            else
            {
                if (old != null)
                {
                    removed.Add(old);
                }
                added.Add(item);
                DataGrid.SelectedItem = item;
            }
            SelectionChanged?.Invoke(DataGrid, new GridSelectionChangedEventArgs(added, removed));
        }
    }
}
