/*
 * Carries the reference details of one security as a plain set of properties. Every value except
 * the fetch flag is stored as a string, so turning numbers, dates and flags such as "Y" into typed
 * values is left to the code that reads them. The class has no constructor logic, validation or
 * methods. Each string property starts as null until assigned, and none is derived from another.
 * The only non-string member is a boolean that starts false, and nothing in this class ever
 * changes it.
 */
namespace ProTrade
{
	/// <summary>
	/// Related values are stored as separate strings: the high and low circuit limits, start and
	/// end dates, and numerator and denominator pairs. No rule between them is enforced, so a low
	/// limit above a high one, or an end date before a start date, is stored as given.
	/// </summary>
	public class ScripInformationModel
	{
        /// <summary>
        /// Stock identifier
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// IntPayDate is held as free text, like every date here; no date format is checked on
        /// assignment.
        /// </summary>
        public string IntPayDate { get; set; }
        /// <summary>
        /// PriceQuatation is kept as a raw string and is not combined with the numerator,
        /// denominator or unit fields anywhere in this class.
        /// </summary>
        public string PriceQuatation { get; set; }
        /// <summary>
        /// Stock's sell is price calculated using sell margin data in the system
        /// </summary>
        public string SellCryCost { get; set; }
        /// <summary>
        /// Blq is stored exactly as received, with no parsing or range check.
        /// </summary>
        public string Blq { get; set; }
        /// <summary>
        /// PriceBand high
        /// </summary>
        public string HCircuitLimit { get; set; }
        /// <summary>
        /// Stock's buy is price calculated using buy margin data in the system
        /// </summary>
        public string BuyCryCost { get; set; }
        /// <summary>
        /// Benefits derived from spread in IM computation
        /// </summary>
        public string IMSpreadBenefit { get; set; }
        /// <summary>
        /// Total open interest is calculated adding short and long positions.
        /// </summary>
        public string Totalopeninterest { get; set; }
        /// <summary>
        /// In cash market, for example, where delivery lot is 1.0, delivery unit value is 1.
        /// </summary>
        public string DeliveryUnits { get; set; }
        /// <summary>
        /// Maturity date for futures contracts
        /// </summary>
        public string DeliveryEndDate { get; set; }
        /// <summary>
        /// Other sell margin is calculated based on buy and sell (Var+Elm) margin leves considering multiplication factor at daily settlement price
        /// </summary>
        public string OtherSellMargin { get; set; }
        /// <summary>
        /// Contracts can not be carried beyond the time mentioned in this field on startdate.
        /// </summary>
        public string NoDelEndTime { get; set; }
        /// <summary>
        /// Contract can not be carried forward after this date
        /// </summary>
        public string NoDelStartDate { get; set; }
        /// <summary>
        /// Tick size is the minimum price difference.
        /// </summary>
        public string TickSize { get; set; }
        /// <summary>
        /// Displays tick size
        /// </summary>
        public string DisplayTickSize { get; set; }
        /// <summary>
        /// ExpiryDte is independent of IsuMaturityDate and LastTradingDate; nothing keeps these
        /// dates consistent with each other.
        /// </summary>
        public string ExpiryDte { get; set; }
        /// <summary>
        /// Other buy margin is calculated based on buy and sell (Var+Elm) margin leves considering multiplication factor at daily settlement price.
        /// </summary>
        public string OtherBuyMargin { get; set; }
        /// <summary>
        /// Comments, Remarks and Warning are three separate free-text fields; setting one does not
        /// affect the others.
        /// </summary>
        public string Comments { get; set; }
        public string ListingDate { get; set; }
        /// <summary>
        /// Scrip's symbol relevant to the exchange
        /// </summary>
        public string Symbol { get; set; }
        /// <summary>
        /// Stock's category like EQ, BE etc.
        /// </summary>
        public string Series { get; set; }
        /// <summary>
        /// CreditRating is stored as received.
        /// </summary>
        public string CreditRating { get; set; }
        /// <summary>
        /// Exposuremargin is not linked to the buy, sell or var margin fields; no total margin is
        /// computed here.
        /// </summary>
        public string Exposuremargin { get; set; }
        /// <summary>
        /// LocalUpdateTime is never set by this class; any timestamp must be written by the caller.
        /// </summary>
        public string LocalUpdateTime { get; set; }
        public string IssedCapital { get; set; }
        /// <summary>
        /// PriceNumerator is paired with PriceDenomenator only by name. A caller forming their
        /// ratio must parse both and guard against a null, empty or zero denominator.
        /// </summary>
        public string PriceNumerator { get; set; }
        /// <summary>
        /// Listing date
        /// </summary>
        public string IsuStartDate { get; set; }
        /// <summary>
        /// "Y" indicates stock is available for trading 
        /// </summary>
        public string PermitedtoTrade { get; set; }
        /// <summary>
        /// Warning messages/Comments on scrip
        /// </summary>
        public string Warning { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// DPR1 and DPR2 are stored as given, with no relation enforced between them.
        /// </summary>
        public string DPR1 { get; set; }
        public string DPR2 { get; set; }
        /// <summary>
        /// Varying/valuation margin used as buy margin when previous day close price is not available
        /// </summary>
        public string BuyVarMargin { get; set; }
        /// <summary>
        /// Book closure start date for the stock
        /// </summary>
        public string BookClsStartTime { get; set; }
        /// <summary>
        /// Perchgopeninterest is not calculated from openinterest or Totalopeninterest here; it
        /// holds whatever value is assigned.
        /// </summary>
        public string Perchgopeninterest { get; set; }
        public string ExpulsionDate { get; set; }
        /// <summary>
        /// Exchange code that the contract belong to
        /// </summary>
        public string Exchange { get; set; }
        public string Issuerate { get; set; }
        /// <summary>
        /// Multiplier while calculating trade value
        /// </summary>
        public string QuantityUnit { get; set; }
        public string ReAdminDate { get; set; }
        /// <summary>
        /// Varying/valuation margin used as sell margin when previous day close price is not available
        /// </summary>
        public string SellVarMargin { get; set; }
        public string TenderPeriodStart { get; set; }
        /// <summary>
        /// GeneralDenomenator, like PriceDenomenator, may be null, empty or zero. Dividing
        /// GeneralNumerator by it, for example 4 over 32 giving 0.125, needs that check first.
        /// </summary>
        public string GeneralDenomenator { get; set; }
        /// <summary>
        /// Indicates total number of open positions or outstanding contracts as on start day
        /// </summary>
        public string openinterest { get; set; }
        /// <summary>
        /// Same value with exchange to distinguish between NSE and NSECS
        /// </summary>
        public string ExchSeg { get; set; }
        /// <summary>
        /// Spotprc is text; numeric use requires parsing, which can fail on empty input.
        /// </summary>
        public string Spotprc { get; set; }
        /// <summary>
        /// Market to which does the stock belong
        /// </summary>
        public string MarketType { get; set; }
        public string RecordDate { get; set; }
        /// <summary>
        /// ValueTradedToday is stored as received and is not computed from any other field in this
        /// class.
        /// </summary>
        public string ValueTradedToday { get; set; }
        public string PriceUnits { get; set; }
        /// <summary>
        /// Price number is dependant on denominator.For example 4/32 or 8/32.
        /// </summary>
        public string GeneralNumerator { get; set; }
        /// <summary>
        /// Maximum N order size.If order qty exceeds this value order is rejected else order is considered for execution
        /// </summary>
        public string MaxOrderSize { get; set; }
        /// <summary>
        /// Maximum disclosed qty
        /// </summary>
        public string DisplayMaxOrderSize { get; set; }
        public string PriceDenomenator { get; set; }
        /// <summary>
        /// Starting date in case of futures
        /// </summary>
        public string DeliveryStartDate { get; set; }
        /// <summary>
        /// LastTradingDate is not compared with the expiry or delivery dates.
        /// </summary>
        public string LastTradingDate { get; set; }
        /// <summary>
        /// For cash market it is maturity date and in case of futures it is expiry date
        /// </summary>
        public string IsuMaturityDate { get; set; }
        /// <summary>
        /// Indiactes the instrument segment of the contract. Example: EQ, BE, BT, GB, FUTSTK, FUTIDX , OPTSTK, OPTIDX, AMXIDX
        /// </summary>
        public string Instrument { get; set; }
        /// <summary>
        /// Price band low
        /// </summary>
        public string LCircuitLimit { get; set; }
        /// <summary>
        /// Value indicates the freeze percentage for the scrip decided by the exchange
        /// </summary>
        public string Freeze { get; set; }
        /// <summary>
        /// TenderPeriod is not computed from TenderPeriodStart and TenderPeriodEnd; all three are
        /// set independently.
        /// </summary>
        public string TenderPeriod { get; set; }
        public string TenderPeriodEnd { get; set; }
        /// <summary>
        /// Starts false. This class never sets it to true; whatever loads the details must set it
        /// after filling the fields.
        /// </summary>
        public bool ISSecurityInformationCalled { get; set; } = false;
    }
}
