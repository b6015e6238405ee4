/*
 * Binding converter that reads the bound text as Type (a date, for instance) and writes it with
 * FormatString; text that does not read as Type is shown as it is.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    public class FormatTextConverter : IValueConverter
    {
        public Type Type { get; set; }
        public string FormatString { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || Type == null || FormatString == null)
            {
                return value;
            }
            try
            {
                object typed = Type.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, Type, CultureInfo.InvariantCulture);
                return string.Format(CultureInfo.InvariantCulture, FormatString, typed);
            }
            catch (FormatException)
            {
                return value;
            }
            catch (InvalidCastException)
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
