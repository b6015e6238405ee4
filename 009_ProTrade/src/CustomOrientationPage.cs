/*
 * The page type of the screens that turn with the device (the stock detail pages); the turning
 * itself is asked for through the orientation services.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomOrientationPage : ContentPage
    {
    }
}
