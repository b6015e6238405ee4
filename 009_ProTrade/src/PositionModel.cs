using System;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// One row of the position book; once its scrip is attached, each new last traded price updates LTP and asks the position service to recompute the row (CalculateTotalHandler).
    /// </summary>
    public class PositionModel : ObservableModel
    {
        public int DecimalPrecision { get; set; }
        public string PCode { get; set; }
        public int? NetQty { get; set; }
        public double? GDGNPDPN { get; set; }
        public string Exchange { get; set; }
        private double? _realisedPL;
        public double? RealisedPL
        {
            get { return _realisedPL; }
            set { Set(ref _realisedPL, value); }
        }

        public string Token { get; set; }
        public string ExchangeSeg { get; set; }
        private double? _unRealisedPL;
        public double? UnRealisedPL
        {
            get { return _unRealisedPL; }
            set { Set(ref _unRealisedPL, value); }
        }

        public double? BuyAvgPrcCalc { get; set; }
        public double? SellAvgPrcCalc { get; set; }
        public double? BuyAvgPrc { get; set; }
        private double? _mtoM;
        public double? MtoM
        {
            get { return _mtoM; }
            set { Set(ref _mtoM, value, nameof(MtoM), nameof(signal), nameof(signalColor), nameof(signColor)); }
        }

        public double? SellAvgPrc { get; set; }
        public int? BQty { get; set; }
        public int? CFBuyQty { get; set; }
        public int? CFSellQty { get; set; }
        private double? _lTP;
        public double? LTP
        {
            get { return _lTP; }
            set { Set(ref _lTP, value); }
        }

        private string _mtoMStr;
        public string MtoMStr
        {
            get { return _mtoMStr; }
            set { Set(ref _mtoMStr, value); }
        }

        public double? NetAmt { get; set; }
        public bool Posflag { get; set; }
        public int? SQty { get; set; }
        public string Symbol { get; set; }
        public string TSym { get; set; }
        public int? BLQty { get; set; }
        public string BuyAvgPrcStr { get; set; }
        public double? BuyQTY { get; set; }
        public string CFNetBuyAvgPrc { get; set; }
        public string CFNetSellAvgPrc { get; set; }
        public string CompanyName { get; set; }
        public string DisplaySymbol { get; set; }
        public string ExpDate { get; set; }
        public double? FillBuyAmt { get; set; }
        public double? FillSellAmt { get; set; }
        public string InstName { get; set; }
        private string _lTPStr;
        public string LTPStr
        {
            get { return _lTPStr; }
            set { Set(ref _lTPStr, value); }
        }

        public double? NetBuyAvgPrc { get; set; }
        public double? NetSellAvgPrc { get; set; }
        public string OptType { get; set; }
        private string _realisedPLStr;
        public string RealisedPLStr
        {
            get { return _realisedPLStr; }
            set { Set(ref _realisedPLStr, value); }
        }

        public string SellAvgPrcStr { get; set; }
        public double? SellQTY { get; set; }
        public string Series { get; set; }
        public string SNetQtyPosConv { get; set; }
        public double? StikePrc { get; set; }
        public string SymbolDetail { get; set; }
        public string Type { get; set; }
        public double? BEP { get; set; }
        public double? DayBuyAvgPrc { get; set; }
        public double? DaySellAvgPrc { get; set; }
        public string FillBuyAmtCF { get; set; }
        public int? FillBuyQty { get; set; }
        public string FillSellAmtCF { get; set; }
        public int? FillSellQty { get; set; }
        public string PCodeDisplay { get; set; }
        public string SSqrFlg { get; set; }
        public string Stat { get; set; }
        private string _unrealisedPLStr;
        public string UnrealisedPLStr
        {
            get { return _unrealisedPLStr; }
            set { Set(ref _unrealisedPLStr, value); }
        }


        public event Action<PositionModel> CalculateTotalHandler;

        private ScripModel scripModel;
        public ScripModel ScripModel
        {
            get { return scripModel; }
            set
            {
                if (scripModel != null)
                {
                    scripModel.LTPAutoUpdateForPositionsHandler -= ScripValueChanged;
                }
                scripModel = value;
                if (scripModel != null)
                {
                    scripModel.LTPAutoUpdateForPositionsHandler += ScripValueChanged;
                }
            }
        }

        public void ScripValueChanged(double? ltp)
        {
            LTP = ltp;
            CalculateTotalHandler?.Invoke(this);
        }

        /// <summary>
        /// Bought and sold quantities of the book type shown (day or net).
        /// </summary>
        public double? NetBuyQty
        {
            get { return BuyQTY; }
        }

        public double? NetSellQty
        {
            get { return SellQTY; }
        }

        /// <summary>
        /// Day fill amounts plus the carried-forward ones.
        /// </summary>
        public double? NetBuyAmt
        {
            get { return FillBuyAmt.GetValueOrDefault() + Utility.ParseDouble(FillBuyAmtCF).GetValueOrDefault(); }
        }

        public double? NetSellAmt
        {
            get { return FillSellAmt.GetValueOrDefault() + Utility.ParseDouble(FillSellAmtCF).GetValueOrDefault(); }
        }

        public string signal
        {
            get { return MtoM < 0 ? FontIcon.DOWN_ARROW : FontIcon.UP_ARROW; }
        }

        public Color signalColor
        {
            get { return TrendColor(MtoM); }
        }

        public Color signColor
        {
            get { return signalColor; }
        }
    }
}
