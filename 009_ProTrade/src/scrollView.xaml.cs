/*
 * A ScrollView subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public class TabsScrollView : ScrollView
    {
    }
}
