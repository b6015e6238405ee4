/*
 * Where a tapped view sits on the screen; CustomContextMenu opens its menu beside it.
 */
namespace ProTrade
{
    public class ScreenRect
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
