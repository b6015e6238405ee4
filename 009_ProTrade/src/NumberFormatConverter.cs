/*
 * Formats numbers for display with Indian digit grouping (12,34,567.89) and a given number of
 * decimals. The format type adds to that: "NoDecimal" drops the decimals, "NoComma" the grouping,
 * "Signed" and "Change" put a plus before positive values, "Percentage" appends a percent sign.
 * As a binding converter the parameter is the format type; back, it reads the number out of the text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ProTrade
{
    public class NumberFormatConverter : IValueConverter
    {
        private readonly int decimals;

        public NumberFormatConverter() : this(2)
        {
        }

        public NumberFormatConverter(int? decimals)
        {
            this.decimals = decimals ?? 2;
        }

        public static string FormatNumberValue(int? decimals, object value, string type = null)
        {
            double? number = ToDouble(value);
            if (number == null)
            {
                return value?.ToString() ?? "";
            }
            int places = type == "NoDecimal" ? 0 : decimals ?? 2;
            string text = number.Value.ToString((type == "NoComma" ? "F" : "N") + places, IndianFormat);
            if ((type == "Signed" || type == "Change") && number.Value > 0)
            {
                text = "+" + text;
            }
            if (type == "Percentage")
            {
                text += "%";
            }
            return text;
        }

        internal static readonly NumberFormatInfo IndianFormat = new NumberFormatInfo
        {
            NumberGroupSizes = new[] { 3, 2 },
            NumberGroupSeparator = ",",
            NumberDecimalSeparator = "."
        };

        internal static double? ToDouble(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is IConvertible && !(value is string))
            {
                return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            double parsed;
            return double.TryParse(value.ToString().Replace(",", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : (double?)null;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return FormatNumberValue(decimals, value, parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ToDouble(value);
        }
    }
}
