/*
 * Holds portfolio totals for a holdings screen: a set of per-exchange holding values, the list of
 * holdings, the overall value and the day profit or loss, each kept both as a number and as a
 * display string. Setting TotalDayPNLStr also picks TotalDayColor from the sign of the stored day
 * P&L, so callers must set TotalDayPNL before its string.
 */
using Syncfusion.SfDataGrid.XForms;
using System.Collections.ObjectModel;
using Syncfusion.Data;

namespace ProTrade
{
    public class Holdings : BaseViewModel
    {
        #region Private Fields
        /// <summary>
        /// Both numeric totals start at zero rather than null.
        /// </summary>
        private double? totalValue = 0;
        private double? totalDayPNL = 0;
        private string totalValueStr;
        private Xamarin.Forms.Color totalDayColor;
        public string totalDayPNLStr;
        #endregion

        #region public  properties

        #region PositionBuilding properties

        /// <summary>
        /// These are plain auto-properties, so setting them makes no OnPropertyChanged call.
        /// </summary>
        public double? TotalMCXHoldingValue { get; set; }
        public double? TotalCSEHoldingValue { get; set; }

        public double? TotalBSEHoldingValue { get; set; }
        public double? TotalNSEHoldingValue { get; set; }
        public double? TotalYSXHoldingValue { get; set; }
        #endregion

        #region Holding Screen

        public double? TotalValue
        {
            get
            {
                return totalValue;
            }
            set
            {
                totalValue = value;
                OnPropertyChanged("TotalValue");
            }
        }
        /// <summary>
        /// This text is not derived from TotalValue; callers set the number and its text
        /// separately.
        /// </summary>
        public string TotalValueStr
        {
            get
            {
                return totalValueStr;
            }
            set
            {
                totalValueStr = value;
                OnPropertyChanged("TotalValueStr");
            }
        }

        public ObservableCollection<HoldingModel> HoldingsModel { get; set; }

        public double? TotalDayPNL
        {
            get
            {
                return totalDayPNL;
            }
            set
            {
                totalDayPNL = value;
                OnPropertyChanged("TotalDayPNL");
            }
        }

        public string TotalDayPNLStr
        {
            get
            {
                return totalDayPNLStr;
            }
            set
            {
                totalDayPNLStr = value;
                OnPropertyChanged("TotalDayPNLStr");
                // Reads the totalDayPNL field, not the new string: -12.5 gives NegativeTrand, 3
                // gives PositiveTrand, and both 0 and null give NeutralTrand because comparisons
                // with a null double? are false. The keys must exist in the application resources
                // and hold Colors for the lookup and cast to succeed.
                TotalDayColor = totalDayPNL < 0 ? (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["NegativeTrand"] : totalDayPNL > 0 ? (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["PositiveTrand"] : (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["NeutralTrand"];
            }
        }

        public Xamarin.Forms.Color TotalDayColor
        {
            get
            {
                return totalDayColor;
            }
            set
            {
                totalDayColor = value;
                OnPropertyChanged("TotalDayColor");
            }
        }
        #endregion
        #endregion
    }
}
