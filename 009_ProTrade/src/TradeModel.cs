using System;

namespace ProTrade
{
    /// <summary>
    /// One fill of the trade book.
    /// </summary>
    public class TradeModel
    {
        public string Pcode { get; set; }
        public int DecimalPrecision { get; set; }
        public string Exchange { get; set; }
        public string Symbol { get; set; }
        public string Exchseg { get; set; }
        public string TranType { get; set; }
        public string FillDate { get; set; }
        public int FillQty { get; set; }
        public string FillTime { get; set; }
        public bool PosFlag { get; set; }
        public string PrcType { get; set; }
        public double Price { get; set; }
        public int Qty { get; set; }
        public string SymbolDetail { get; set; }
        public string SymbolName { get; set; }
        public string TSym { get; set; }
        public string CompanyName { get; set; }
        public string CustOFrm { get; set; }
        public string DisplaySymbol { get; set; }
        public string ExpiryDate { get; set; }
        public int FilledQty { get; set; }
        public string FillId { get; set; }
        public int FillLeg { get; set; }
        public string NOReqID { get; set; }
        public string NstOrdno { get; set; }
        public string OptionType { get; set; }
        public string OrdDuration { get; set; }
        public string Series { get; set; }
        public string StrikePrice { get; set; }
        public string AccountId { get; set; }
        public double AvgPrice { get; set; }
        public string BrokerClient { get; set; }
        public string CurrencyIcon { get; set; }
        public string ExchordID { get; set; }
        public string ExchTime { get; set; }
        public string FillDateTime { get; set; }
        public int MinQty { get; set; }
        public string PcodeDisplay { get; set; }
        public string PrcTypeDisplay { get; set; }
        public string Stat { get; set; }
        public string Time { get; set; }
        public string TranTypeDisplay { get; set; }
        public string User { get; set; }
    }
}
