/*
 * The app's text field (drawn with only a bottom line by the platform). On Android the keyboard's
 * action key moves on to the next field, which the form hears as NextPressed; other platforms
 * use Completed.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class BottomLineEntry : BaseEntry
    {
        public event EventHandler NextPressed;

        public BottomLineEntry()
        {
            Completed += (sender, e) =>
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    NextPressed?.Invoke(this, EventArgs.Empty);
                }
            };
        }
    }
}
