/*
 * Forwards taps and long presses on a LongPressLabel's native view to the label's HandleLongPress,
 * passing the shown text and "Press" or "LongPress". Handlers are attached when a new element
 * arrives and detached when it is replaced or the renderer is disposed.
 */
using Android.Views;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System;

[assembly: ExportRenderer(typeof(LongPressLabel), typeof(ProTrade.Droid.LongPressLabelRenderer))]
namespace ProTrade.Droid
{
    public class LongPressLabelRenderer : LabelRenderer

    {
        /// <summary>
        /// Cached here because both click handlers call it directly.
        /// </summary>
        private LongPressLabel longPressLabel;

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            longPressLabel = Element as LongPressLabel;
            var nativeLabel = Control;

            // Removing before adding leaves one subscription of each handler when the element
            // changes.
            if (e.OldElement != null)
            {
                nativeLabel.LongClick -= OnLabelLongClick;
                nativeLabel.Click -= OnLabelClick;
            }
            if (e.NewElement != null)
            {
                nativeLabel.LongClick += OnLabelLongClick;
                nativeLabel.Click += OnLabelClick;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                var nativeLabel = Control;
                if (longPressLabel == null)
                {
                    longPressLabel = Element as LongPressLabel;
                }
                if (Element != null)
                {
                    nativeLabel.LongClick -= OnLabelLongClick;
                    nativeLabel.Click -= OnLabelClick;
                }
            }

            // A Java exception from base disposal is only logged, so it does not propagate.
            try
            {
                base.Dispose(disposing);
            }
            catch (Java.Lang.Exception exc)
            {
                System.Console.WriteLine(exc.Message);
            }
        }

        private void OnLabelLongClick(object sender, Android.Views.View.LongClickEventArgs args)
        {
            // Control.Text is read at click time, so the current text is sent.
            longPressLabel.HandleLongPress(Control.Text, "LongPress");
        }

        /// <summary>
        /// Taps reuse HandleLongPress, and the second argument tells the two gestures apart.
        /// </summary>
        private void OnLabelClick(object sender, EventArgs args)
        {
            longPressLabel.HandleLongPress(Control.Text, "Press");
        }
    }
}
