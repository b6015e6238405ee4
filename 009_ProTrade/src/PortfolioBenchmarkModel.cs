/*
 * Turns three change values (actual basket, Nifty and current basket) into a direction glyph and a
 * colour for display. A negative value gives the down glyph. Zero or a positive value gives the up
 * glyph. The colours come from application resource keys, looked up on every read, so those keys
 * must exist. CompareBasketModel is a plain holder of a basket's id, name and type.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class PortfolioBenchmarkModel : BaseViewModel
    {
        public string TimeInterval { get; set; }
        public double ActualBasketChange { get; set; }
        public double NiftyChange { get; set; }
        public double CurrentBasketChange { get; set; }


        /// <summary>
        /// Zero counts as up here, so an unchanged basket still shows the up glyph.
        /// </summary>
        public string ActualBasketSign
        {
            get
            {
                return ActualBasketChange < 0 ? FontIcon.DownSignal : FontIcon.UpSignal;
            }
        }

        /// <summary>
        /// Unlike the Nifty and current-basket colours, zero maps to the NeutralTrand resource
        /// instead of Transparent, so this glyph stays visible when the change is zero.
        /// </summary>
        public Color ActualBasketSignColor
        {
            get
            {
                if (ActualBasketChange < 0)
                    return (Color)Application.Current.Resources["NegativeTrand"];
                else if (ActualBasketChange > 0)
                    return (Color)Application.Current.Resources["PositiveTrand"];
                else
                    return (Color)Application.Current.Resources["NeutralTrand"];
            }
        }

        public string NiftySign
        {
            get
            {
                return NiftyChange < 0 ? FontIcon.DownSignal : FontIcon.UpSignal;
            }
        }

        /// <summary>
        /// At exactly zero this returns Transparent, so the up glyph chosen by NiftySign is drawn
        /// invisibly.
        /// </summary>
        public Color NiftySignColor
        {
            get
            {
                if (NiftyChange < 0)
                    return (Color)Application.Current.Resources["NegativeTrand"];
                else if (NiftyChange > 0)
                    return (Color)Application.Current.Resources["PositiveTrand"];
                else
                    return Color.Transparent;
            }
        }


        public string CurrentBasketSign
        {
            get
            {
                return CurrentBasketChange < 0 ? FontIcon.DownSignal : FontIcon.UpSignal;
            }
        }

        public Color CurrentBasketSignColor
        {
            get
            {
                if (CurrentBasketChange < 0)
                    return (Color)Application.Current.Resources["NegativeTrand"];
                else if (CurrentBasketChange > 0)
                    return (Color)Application.Current.Resources["PositiveTrand"];
                else
                    return Color.Transparent;
            }
        }
    }

    /// <summary>
    /// Carries only public fields, with no change notification.
    /// </summary>
    public class CompareBasketModel
    {
        public CompareBasketModel()
        {
        }

        public string Id;
        public string Name;
        public string Type;
    }
}
