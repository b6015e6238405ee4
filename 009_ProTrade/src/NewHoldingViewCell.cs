/*
 * Turns a flag into a row height (44 absolute units when true, zero when false or null) and shows
 * a holding in an expandable cell. The cell builds a NewHoldingLayout in code, makes it the cell's
 * view, and refills it from the bound HoldingModel on every binding-context change.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class GridVisiblityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (Object.Equals(value, null))
            {
                return new GridLength(0);
            }
            // Any non-null value that is not a bool makes this cast throw InvalidCastException.
            bool cond = (bool)value;
            if(cond)
            {
                return new GridLength(44, GridUnitType.Absolute);
            }
            else
            {
                return new GridLength(0);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Only one way bindings are supported with this converter");
        }
    }

    public partial class NewHoldingViewCell : ExpandableHSCell
    {
        NewHoldingLayout HoldingLayout;

        public NewHoldingViewCell()
        {
            InitializeComponent();
            HoldingLayout = new NewHoldingLayout();
            this.View = HoldingLayout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            HoldingModel viewModel = this.BindingContext as HoldingModel;
            // A binding context that is not a HoldingModel reaches SetupCell as null.
            HoldingLayout.SetupCell(viewModel); 
        }

        public override void AttachContextMenu(ExpandableContextMenu menu)
        {
            // The menu goes between the layout's two children; after one insert the count is
            // three, so later calls add nothing.
            if (HoldingLayout.CellLayout.Children.Count == 2)
                HoldingLayout.CellLayout.Children.Insert(1, menu);
        }

    }
}
