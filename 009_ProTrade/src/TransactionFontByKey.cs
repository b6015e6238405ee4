/*
 * Binding converter from a transaction type ("B" buy, "S" sell) to its icon glyph; other values
 * pass through.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    public class TransactionFontByKey : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string type = value?.ToString();
            if (type == "B")
            {
                return FontIcon.BUY;
            }
            if (type == "S")
            {
                return FontIcon.SELL;
            }
            return type;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
