/*
 * What one button of a CustomTabView shows: an icon glyph in its colour above a title, and a tag
 * of the caller's choosing.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class TabButtonData
    {
        public string title;
        public string icon;
        public Color iconColor;
        public int itemTag;
    }
}
