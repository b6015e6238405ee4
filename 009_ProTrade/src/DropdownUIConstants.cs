/*
 * Holds the colours for dropdown controls as static properties, so all code shares one palette;
 * each stays the default Color until something assigns it.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class DropdownUIConstants
    {
        public DropdownUIConstants()
        {
        }
        public static Color DDButtonColor { get; set; }
        public static Color DDButtonTextColor { get; set; }
        public static Color DDBGColor { get; set; }
        public static Color DDCellColor { get; set; }
        public static Color DDCellIconColor { get; set; }
        public static Color DDCellTextColor { get; set; }
        public static Color DDDividerColor { get; set; }
    }
}
