/*
 * Holds the data models that the alert screens bind to: alert history entries that raise change
 * notifications, open orders, and scrip search results. Each history property setter stores its
 * value and then raises PropertyChanged with the property's name, so a bound list cell refreshes
 * as the service fills the entry field by field. Setting Senton also works out the SMS and mail
 * icon colors from the application resource dictionary. Application.Current and its
 * "Dark_Secondary_Text" and "Primary" resources must therefore exist before any history entry gets
 * a Senton value. The JsonProperty attributes map the properties to the server's key names.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace ProTrade
{
    /// <summary>
    /// One alert history entry. The service creates it empty and assigns each property in turn, so
    /// PropertyChanged fires once per assignment.
    /// </summary>
    public class AlertHistoryModel: INotifyPropertyChanged
    {
        private string _Source;
        private string _Operation;
        private string _Senton;
        private string _Exchange;
        private string _Target;
        private string _Field;
        private string _ATMNumbr;
        private string _ExchSeg;
        private string _Symbol;
        private string _Comment;
        private string _Tsym;
        private string _Nordno;
        private string _Stat;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The two icon colors are written only by ProcessSendOnColor. They are plain
        /// auto-properties, so changing them raises no notification of their own.
        /// </summary>
        public Color SMSIconColor { get; set; }
        public Color MailIconColor { get; set; }

        [JsonProperty("Source")]
        public string Source
        {
            get
            {
                return _Source;
            }
            set
            {
                _Source = value;
                OnPropertyChanged("Source");
            }
        }

        [JsonProperty("Operation")]
        public string Operation
        {
            get
            {
                return _Operation;
            }
            set
            {
                _Operation = value;
                OnPropertyChanged("Operation");
            }
        }

        [JsonProperty("Senton")]
        public string Senton
        {
            get
            {
                return _Senton;
            }
            set
            {
                _Senton = value;
                // The colors are recomputed before the Senton notification is raised, so a handler
                // reacting to "Senton" already sees the new icon colors.
                ProcessSendOnColor();
                OnPropertyChanged("Senton");
            }
        }

        [JsonProperty("Exchange")]
        public string Exchange
        {
            get
            {
                return _Exchange;
            }
            set
            {
                _Exchange = value;
                OnPropertyChanged("Exchange");
            }
        }

        [JsonProperty("Target")]
        public string Target
        {
            get
            {
                return _Target;
            }
            set
            {
                _Target = value;
                OnPropertyChanged("Target");
            }
        }

        [JsonProperty("Field")]
        public string Field
        {
            get
            {
                return _Field;
            }
            set
            {
                _Field = value;
                OnPropertyChanged("Field");
            }
        }

        [JsonProperty("ATMNumbr")]
        public string ATMNumbr
        {
            get
            {
                return _ATMNumbr;
            }
            set
            {
                _ATMNumbr = value;
                OnPropertyChanged("ATMNumbr");
            }
        }
        

        [JsonProperty("ExchSeg")]
        public string ExchSeg
        {
            get
            {
                return _ExchSeg;
            }
            set
            {
                _ExchSeg = value;
                OnPropertyChanged("ExchSeg");
            }
        }

        [JsonProperty("Symbol")]
        public string Symbol
        {
            get
            {
                return _Symbol;
            }
            set
            {
                _Symbol = value;
                OnPropertyChanged("Symbol");
            }
        }


        [JsonProperty("Comment")]
        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                _Comment = value;
                OnPropertyChanged("Comment");
            }
        }

        [JsonProperty("Tsym")]
        public string Tsym
        {
            get
            {
                return _Tsym;
            }
            set
            {
                _Tsym = value;
                OnPropertyChanged("Tsym");
            }
        }

        [JsonProperty("Nordno")]
        public string Nordno
        {
            get
            {
                return _Nordno;
            }
            set
            {
                _Nordno = value;
                OnPropertyChanged("Nordno");
            }
        }

        /// <summary>
        /// The JSON key is lowercase "stat", while the notification uses the property name "Stat".
        /// </summary>
        [JsonProperty("stat")]
        public string Stat
        {
            get
            {
                return _Stat;
            }
            set
            {
                _Stat = value;
                OnPropertyChanged("Stat");
            }
        }

        /// <summary>
        /// The null check skips raising the event when nothing has subscribed, as happens while the
        /// service builds an entry before it joins a bound list.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new 
                    PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Both colors start as Dark_Secondary_Text, and Senton chooses which of them become
        /// Primary. For example, "EMAILSMS" lights both icons, "SMS" gives SMS Primary and leaves
        /// mail dim, and "EMAIL" does the reverse. Any other non-null value leaves both dim. The
        /// comparisons are exact and case-sensitive.
        /// </summary>
        private void ProcessSendOnColor()
        {
            
            Color smsColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];
            Color mailColor = (Color)Application.Current.Resources["Dark_Secondary_Text"];

            // When Senton is null, neither icon color is assigned, so they keep their earlier
            // values, which on a new instance is the default Color.
            if (_Senton != null)
            {
                if (_Senton == "EMAILSMS")
                {
                    smsColor = (Color)Application.Current.Resources["Primary"];
                    mailColor = (Color)Application.Current.Resources["Primary"];
                }
                else if (_Senton == "SMS")
                {
                    smsColor = (Color)Application.Current.Resources["Primary"];
                }
                else if (_Senton == "EMAIL")
                {
                    mailColor = (Color)Application.Current.Resources["Primary"];
                }

                SMSIconColor = smsColor;
                MailIconColor = mailColor;
            }
        }
    }

    /// <summary>
    /// An open order row with no change notification. The service copies each field from the
    /// response by hand rather than deserializing.
    /// </summary>
    public class OpenOrderModel
    {

        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("Trsym")]
        public string Trsym { get; set; }

        [JsonProperty("Exchange")]
        public string Exchange { get; set; }

        [JsonProperty("ExchSeg")]
        public string ExchSeg { get; set; }

        [JsonProperty("Symbol")]
        public string Symbol { get; set; }

        [JsonProperty("Nstordno")]
        public string Nstordno { get; set; }

    }

    /// <summary>
    /// A scrip search result. It has no JsonProperty attributes because the service fills it field
    /// by field. DecPrec is the integer the server sends for the scrip.
    /// </summary>
    public class ScripListBean
    {
        public int DecPrec { get; set; }
        public string Token { get; set; }
        public string TradSymbol { get; set; }
    }
}
