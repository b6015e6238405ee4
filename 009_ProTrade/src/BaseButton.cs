/*
 * Button base with a bindable Lines property and an empty virtual OnButtonStateChanged hook that
 * subclasses can override.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class BaseButton : Button
    {
        public BaseButton() { }

        /// <summary>
        /// LINES BINDER PROPERTY
        /// </summary>
        private static int _defaultLineSetting = 1;
        /// <summary>
        /// Lines defaults to 1, read from the static field when this property is created.
        /// </summary>
        public static readonly BindableProperty LinesProperty =
            BindableProperty.Create("Lines", typeof(int), typeof(BaseButton), _defaultLineSetting);

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        public virtual void OnButtonStateChanged()
        {
        }
    }
}
