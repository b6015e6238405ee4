/*
 * A dropdown row that holds two label texts, its position, a key and a news topic. Its background
 * colour switches between two app theme colours to show selection, and each switch is announced to
 * bindings.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace ProTrade
{
    public class DropDownDataModel : INotifyPropertyChanged
    {
        private Color _backgroundColor;

        public string topLblString { get; set; }

        public string bottomLblString { get; set; }

        public int position { get; set; }

        /// <summary>
        /// Defaults to one line when it is never set.
        /// </summary>
        public int MultiLineSize { get; set; } = 1;

        public string key { get; set; }

        public NewsTopicModel topicModel { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                _backgroundColor = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(BackgroundColor)));
                }
            }
        }

        /// <summary>
        /// Looks both colours up in the running Application's resource dictionary, so both keys
        /// must exist there and hold Color values, or the lookup or the cast throws.
        /// </summary>
        public void SetColors(bool isSelected)
        {
            if (isSelected)
            {
                this.BackgroundColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            }
            else
            {
                this.BackgroundColor = (Color)Application.Current.Resources["Accent"];
            }
        }
    }
}
