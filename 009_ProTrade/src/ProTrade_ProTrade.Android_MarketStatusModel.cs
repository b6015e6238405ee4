/*
 * Turns a market's status into display colours: each colour getter reads MStatus on every access
 * and returns a named colour from the running app's resources, so those keys must exist there.
 */
using System;
using Xamarin.Forms;

namespace ProTrade
{
    public class MarketStatusModel
    {
        public string MarketStatus { get; set; }

        public string MarketName { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Only MStatus decides the colours; the MarketStatus and Status strings play no part in
        /// them.
        /// </summary>
        public Utility.MarketStatus MStatus { get; set; }

        /// <summary>
        /// OPEN gives the positive colour, CLOSE the negative one, and any other status the muted
        /// text colour.
        /// </summary>
        public Color signColor
        {
            get
            {
                if (MStatus.Equals(Utility.MarketStatus.OPEN))
                    return (Color)App.Current.Resources["PositiveTrand"];
                else if (MStatus.Equals(Utility.MarketStatus.CLOSE))
                    return (Color)App.Current.Resources["NegativeTrand"];
                else
                    return (Color)App.Current.Resources["Dark_Secondary_Text"];
            }
        }

        /// <summary>
        /// Unlike signColor, CLOSE gets the muted colour here too, so only OPEN stands out.
        /// </summary>
        public Color statusColor
        {
            get
            {
                if (MStatus.Equals(Utility.MarketStatus.OPEN))
                    return (Color)App.Current.Resources["PositiveTrand"];
                else
                    return (Color)App.Current.Resources["Dark_Secondary_Text"];
            }
        }

        public Color nameColor
        {
            get
            {
                if (MStatus.Equals(Utility.MarketStatus.OPEN))
                    return (Color)App.Current.Resources["Primary_text"];
                else
                    return (Color)App.Current.Resources["Dark_Secondary_Text"];
            }
        }
    }
}
