/*
 * One action of a row's context menu: an icon glyph and a text, each in its colour, and the
 * identifier the handler checks.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class MenuOption
    {
        public string Text { get; set; }
        public string Identifier { get; set; }
        public string Icon { get; set; }
        public Color IconColor { get; set; }
        public Color TextColor { get; set; }
        public double FontSize { get; set; }
    }
}
