/*
 * A Button subclass with no members of its own, as a separate type.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class TransparentButton : Button
    {
    }
}
