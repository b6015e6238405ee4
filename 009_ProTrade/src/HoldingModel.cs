/*
 * A portfolio holding: per-exchange quantities, last traded prices and holding values, plus
 * display strings and a day profit-or-loss colour for the UI. Attaching a ScripModel subscribes to
 * its live price callback. Each tick stores the price in PrimaryLTP and raises
 * TotalHoldingsValueEventHandler so a listener can refresh totals. PreferedValue and PreferedLTP
 * choose the NSE figure and fall back to BSE. DayPNL must be assigned before DayPNLStr, because
 * setting the string is what recolours it.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public class HoldingModel : ExpandableModel
    {
        /// <summary>
        /// Raised with this holding after every price update from the attached ScripModel.
        /// </summary>
        public event TotalDayPNLAndValuationDelegate TotalHoldingsValueEventHandler;
        /// <summary>
        /// Backing field; it stays null until the setter runs, and the finalizer checks for that.
        /// </summary>
        private ScripModel scripModel;
        public ScripModel ScripModel
        {
            get { return scripModel; }
            set
            {
                if (scripModel != null)
                {
                    scripModel.LTPAutoUpdateForHoldingsHandler -= ScripValueChanged;
                }
                scripModel = value;
                // Removing before adding keeps exactly one subscription when the same ScripModel
                // is assigned again; value must not be null, since it is dereferenced here.
                scripModel.LTPAutoUpdateForHoldingsHandler -= ScripValueChanged;
                scripModel.LTPAutoUpdateForHoldingsHandler += ScripValueChanged;
            }
        }

        /// <summary>
        /// Detaches the price callback when a ScripModel was ever attached.
        /// </summary>
        ~HoldingModel()
        {
            if (ScripModel != null)
            {
                ScripModel.LTPAutoUpdateForHoldingsHandler -= ScripValueChanged;
            }
        }

        /// <summary>
        /// Only the price changes here; PrimaryValuation, DayPNL and their strings keep their
        /// values, and whoever handles the event recomputes them.
        /// </summary>
        public void ScripValueChanged(double? ltp)
        {
            // Setting through the property raises the PrimaryLTP change first, so bindings are
            // notified of the new price before the totals listener runs.
            PrimaryLTP = ltp;
            TotalHoldingsValueEventHandler?.Invoke(this);
        }

        public int? WHqty { get; set; }

        public int? SellableQty { get; set; }

        public int? CUqty { get; set; }

        public string hsflag { get; set; }

        public double? CSEHOldingValue { get; set; }

        public string Token5 { get; set; }

        public int? Btst { get; set; }

        public string Token3 { get; set; }

        public string Token4 { get; set; }

        public string Token1 { get; set; }

        public string Token2 { get; set; }

        public int? WCqty { get; set; }

        public int? DaysMTM { get; set; }

        public double? LTnse { get; set; }

        public double? Ltp { get; set; }

        public string Ttrind { get; set; }

        public string Mcxsxcmsym { get; set; }

        public string Bsetsym { get; set; }

        public double? Price { get; set; }

        public string PriceDisplay { get; set; }

        public double? Haircut { get; set; }

        public string HaircutDisplay { get; set; }

        public string Series { get; set; }

        public int? Usedqty { get; set; }

        public int? HUqty { get; set; }

        public string Tprod { get; set; }

        public string Scripcode { get; set; }

        public double? NSEHOldingValue { get; set; }

        public string Nsetsym { get; set; }

        public string Csetsym { get; set; }

        public int? Colqty { get; set; }

        public string Exch1 { get; set; }

        public string Exch2 { get; set; }

        public string Exch3 { get; set; }

        public string Exch4 { get; set; }

        public string csflag { get; set; }

        public string Exch5 { get; set; }

        public double? BSEHOldingValue { get; set; }

        public string Ysxtsym { get; set; }

        public double? LTmcxsxcm { get; set; }

        public string Coltype { get; set; }

        public int? LTPValuation { get; set; }

        public string ExchSeg4 { get; set; }

        public string ExchSeg3 { get; set; }

        public string ExchSeg2 { get; set; }

        public double? YSXHOldingValue { get; set; }

        public string ExchSeg1 { get; set; }

        public string ExchSeg5 { get; set; }

        public double? LTbse { get; set; }

        public int? Holdqty { get; set; }

        public double? LTysx { get; set; }

        public double? LTcse { get; set; }

        public double? MCXHOldingValue { get; set; }

        public string Pcode { get; set; }

        /// <summary>
        /// Unlike the exchange quantities this is not nullable, so unset means 0; the same holds
        /// for AvailableQty.
        /// </summary>
        public int TotalHoldingQty { get; set; }

        public int AvailableQty { get; set; }

        public int? DecimalPrecision { get; set; }

        public string Isin { get; set; }

        #region PrimaryLTPStr

        private string primaryLtpStr;
        public string PrimaryLTPStr
        {
            get { return primaryLtpStr; }
            set
            {
                primaryLtpStr = value;
                // Like the other Primary and DayPNL setters, this notifies on every assignment
                // without comparing values.
                OnPropertyChanged("PrimaryLTPStr");
            }
        }
        #endregion

        #region PrimaryLTP

        private double? primaryLtp;
        public double? PrimaryLTP
        {
            get { return primaryLtp; }
            set
            {
                primaryLtp = value;
                OnPropertyChanged("PrimaryLTP");
            }
        }
        #endregion

        #region PrimaryValuationStr

        private string primaryValuationStr;
        public string PrimaryValuationStr
        {
            get { return primaryValuationStr; }
            set
            {
                primaryValuationStr = value;
                OnPropertyChanged("PrimaryValuationStr");
            }
        }
        #endregion

        #region PrimaryValuation

        private double? primaryValuation;
        public double? PrimaryValuation
        {
            get { return primaryValuation; }
            set
            {
                primaryValuation = value;
                OnPropertyChanged("PrimaryValuation");
            }
        }
        #endregion

        #region DayPNLStr

        private string dayPnlStr;
        public string DayPNLStr
        {
            get { return dayPnlStr; }
            set
            {
                dayPnlStr = value;
                OnPropertyChanged("DayPNLStr");
                // The colour follows DayPNL, not the string: -12.5 gives NegativeTrand, 40 gives
                // PositiveTrand, and 0 or null gives NeutralTrand, because lifted comparisons with
                // null are false.
                this.DayPNLColor = (Color)((this.DayPNL < 0) ? Application.Current.Resources["NegativeTrand"] : ((this.DayPNL > 0) ? Application.Current.Resources["PositiveTrand"] : Application.Current.Resources["NeutralTrand"]));
            }
        }
        #endregion

        #region DayPNL

        private double? dayPnl;
        public double? DayPNL
        {
            get { return dayPnl; }
            set
            {
                dayPnl = value;
                OnPropertyChanged("DayPNL");
            }
        }
        #endregion

        /// <summary>
        /// Holding value that prefers NSE over BSE; the values for other exchanges are never
        /// consulted.
        /// </summary>
        public double? PreferedValue
        {
            get
            {
                // The (int) cast truncates, so an NSE value of 0.4 counts as zero and
                // BSEHOldingValue is returned, as it is when NSE is null; 1520.75 returns the NSE
                // value.
                if ((NSEHOldingValue == null) || (int)NSEHOldingValue == 0)
                {
                    return BSEHOldingValue;
                }
                else
                {
                    return NSEHOldingValue;
                }
            }
        }

        public double? PreferedLTP
        {
            get
            {
                // Same rule as PreferedValue: an LTnse of 0.9 or null yields LTbse, which may
                // itself be null.
                if ((LTnse == null) || (int)LTnse == 0)
                {
                    return LTbse;
                }
                else
                {
                    return LTnse;
                }
            }
        }

        public string DisplayTotalQty
        {
            get
            {
                // For example, AvailableQty 10 and Usedqty 3 give "10 | 3"; a null Usedqty
                // concatenates as empty, giving "10 | ".
                return this.AvailableQty + " | " + this.Usedqty;
            }
        }

        #region DayPNLColor
        private Color dayPnlColor;
        public Color DayPNLColor
        {
            get { return dayPnlColor; }
            set
            {
                dayPnlColor = value;
                // Set only by the DayPNLStr setter in this class, from the three trend resources,
                // which must exist as Color values in Application resources.
                OnPropertyChanged("DayPNLColor");
            }
        }
        #endregion
    }
}
