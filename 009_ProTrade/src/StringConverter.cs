/*
 * Binding converter that shows any bound value as its text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    public class StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
