/*
 * Converts a bound value to a double and returns one colour for values of zero or more and another
 * for negative values; converting back always throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    public class CellLabelColor : IValueConverter
    {
        #region IValueConverter implementation

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double valueCheck = System.Convert.ToDouble(value);
            // Zero falls on the non-negative side, so a value of 0 gets the first colour.
            if (valueCheck >= 0)
            {
                return Color.FromHex("#09D209");
            }
            return Color.FromHex("#FF3C31");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Log.print("ConvertBack :)");
            throw new NotSupportedException();
        }

        #endregion
    }
}
