/*
 * A mutable rectangle of float position and size, passed along with a cell tap to the list's
 * selection delegate. Each property reads and writes its backing field directly, with no checks,
 * so zero or negative sizes are kept as given. All values start at zero.
 */
namespace ProTrade
{
    public class HSCellRect
    {
        private float x;
        private float y;
        private float height;
        private float width;

        public float X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public float Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public float Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }
        public float Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }
    }
}
