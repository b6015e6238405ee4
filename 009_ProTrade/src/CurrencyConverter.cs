/*
 * Formats amounts with the given decimals, grouped the Indian way, or in the culture named by
 * country data (a culture name such as "hi-IN") when that is given.
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class CurrencyConverter : IValueConverter
    {
        private readonly int decimals;

        public CurrencyConverter() : this(2)
        {
        }

        public CurrencyConverter(int? decimals)
        {
            this.decimals = decimals ?? 2;
        }

        public static string FormatCurrencyValue(int? decimals, object value, JToken cultureName = null)
        {
            double? number = NumberFormatConverter.ToDouble(value);
            if (number == null)
            {
                return value?.ToString() ?? "";
            }
            NumberFormatInfo format = NumberFormatConverter.IndianFormat;
            if (cultureName != null && cultureName.Type == JTokenType.String)
            {
                try
                {
                    format = CultureInfo.GetCultureInfo(cultureName.ToString()).NumberFormat;
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return number.Value.ToString("N" + (decimals ?? 2), format);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return FormatCurrencyValue(decimals, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
