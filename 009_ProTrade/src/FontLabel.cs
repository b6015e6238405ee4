/*
 * Label subclass that starts in the icon font, so FontIcon glyph strings assigned to Text render
 * as icons.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class FontLabel : Label
    {
        public FontLabel()
        {
            FontFamily = FontIcon.Typeface;
        }
    }
}
