/*
 * A tap recogniser handed out through TapGestureRecognizer, whose taps it reports as its own
 * Tapped event with the tapped view as sender.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class CustomTapGestureRecognizer
    {
        public event EventHandler Tapped;

        public TapGestureRecognizer TapGestureRecognizer { get; }

        public CustomTapGestureRecognizer()
        {
            TapGestureRecognizer = new TapGestureRecognizer();
            TapGestureRecognizer.Tapped += (sender, e) => Tapped?.Invoke(sender, e);
        }
    }
}
