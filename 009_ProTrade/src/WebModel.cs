using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Base of the items of the news, report and development lists: each kind supplies its
    /// heading, detail line and significance, and the list paints the selected row through
    /// SetColors.
    /// </summary>
    public abstract class WebModel : ObservableModel
    {
        protected abstract string getHeading();

        protected abstract string getDetails();

        protected virtual string getSignificance()
        {
            return "";
        }

        public string heading
        {
            get { return getHeading(); }
        }

        public string details
        {
            get { return getDetails(); }
        }

        public string significanceLbl
        {
            get { return getSignificance(); }
        }

        private Color headingTextColor = ResourceColor("Primary_text", Color.Default);
        public Color HeadingTextColor
        {
            get { return headingTextColor; }
            set { Set(ref headingTextColor, value); }
        }

        private Color backgroundColor = Color.Transparent;
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { Set(ref backgroundColor, value); }
        }

        public void SetColors(bool isSelected)
        {
            BackgroundColor = isSelected ? ResourceColor("Primary", Color.Default) : Color.Transparent;
            HeadingTextColor = isSelected ? Color.White : ResourceColor("Primary_text", Color.Default);
        }

        private static Color ResourceColor(string key, Color otherwise)
        {
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out object color) && color is Color ? (Color)color : otherwise;
        }
    }
}
