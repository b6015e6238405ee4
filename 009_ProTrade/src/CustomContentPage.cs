/*
 * A ContentPage subclass that adds nothing; its constructor is empty.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomContentPage : ContentPage
    {
        public CustomContentPage()
        {
        }
    }
}
