/*
 * A side-menu group that is itself an observable list of its submenu entries, and also carries a
 * title, icons, an option payload and ids. Of its own properties only SuffixIcon raises
 * PropertyChanged, so a bound view sees icon swaps live.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json;

namespace ProTrade
{
    public class ExpandableListMenuModel : ObservableCollection<ExpandableListSubMenuModel>, INotifyPropertyChanged
    {
        #region title
        [JsonProperty("name")]
        public string Title
        {
            get; set;
        }
        #endregion

        #region prefixIcon
        [JsonProperty("icon")]
        public string PrefixIcon
        {
            get; set;
        }
        #endregion

        #region suffixIcon
        string _SuffixIcon;
        public string SuffixIcon
        {
            get { return _SuffixIcon; }
            // Every set raises the notification, even when the icon is unchanged; the other
            // properties here raise nothing when they change.
            set
            {
                _SuffixIcon = value;
                OnPropertyChanged("SuffixIcon");
            }
        }
        #endregion

        [JsonProperty("option")]
        public object option { get; set; }

        public bool Expandable
        {
            get; set;
        }

        #region id
        public int Id
        {
            get; set;
        }
        #endregion

        #region identifier
        [JsonProperty("identifier")]
        public string Identifier
        {
            get; set;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            // Skipped when nothing has subscribed, so raising the event with no listeners does
            // nothing.
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
