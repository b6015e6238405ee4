/*
 * Binding converter that shows the icon glyph named by the converter parameter (a FontIcon field
 * name such as "INFO2").
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    public class FontByKey : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return parameter == null ? null : FontIcon.GetFontByName(parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
