/*
 * Handles the reply to a scrip-details request. notify takes the finished request and checks the
 * first reply's code message for a tag-value error list; if the first value of that list is empty,
 * it walks every reply message. A message that names an index exchange is reported as index data.
 * Any other message is reported as a snap quote, order-book depth and market data, followed by the
 * auction versions of all three, all through the shared callback held in CGeneral. The four static
 * helpers turn text fields into numbers, giving -1 for an absent or blank field and throwing on
 * text that does not parse, and every exception ends up in ErrorNotify with code 0.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    /// <summary>
    /// The request machinery calls notify with the completed request. Apart from its name string,
    /// the class keeps no state between calls.
    /// </summary>
    internal class GetScripDetailsCB : RqCb
    {
        #region Field Ids...
        /// <summary>
        /// An empty first value in this field marks success; non-empty values are joined into an
        /// error message.
        /// </summary>
        private const int FLD_TAGVAL_DETAILS = 32766;
        private const int FLD_SCRIP_CODE = 63001;
        private const int FLD_SYMBOL = 63080;
        private const int FLD_INDEX_EXCHANGE = 53000;
        private const int FLD_EXCHANGE = 10100;
        private const int FLD_INSTRUMENT_TYPE = 379;
        private const int FLD_TURNOVER_IN_LACS = 61636;

        private const int FLD_INDEX_VALUE = 59375;
        private const int FLD_INDEX_HIGH_VALUE = 59376;
        private const int FLD_INDEX_LOW_VALUE = 59377;
        private const int FLD_INDEX_OPEN_VALUE = 59378;
        private const int FLD_INDEX_CLOSE_VALUE = 59379;
        private const int FLD_INDEX_YEARLY_HIGH = 59380;
        private const int FLD_INDEX_YEARLY_LOW = 59381;

        private const int FLD_OPEN_PRICE = 19;
        private const int FLD_HIGH_PRICE = 12;
        private const int FLD_LOW_PRICE = 13;
        private const int FLD_CLOSE_PRICE = 59351;
        private const int FLD_TRADE_PRICE = 6;
        private const int FLD_PREV_CLOSE = 49134;
        private const int FLD_LOW_PRICE_RANGE = 63022;
        private const int FLD_HIGH_PRICE_RANGE = 63023;
        private const int FLD_VWAP_AVG_PRICE = 10802;
        private const int FLD_TRADE_VOLUME = 32;
        private const int FLD_MKTDPT_BID_SIZE = 54283;
        private const int FLD_MKTDPT_ASK_SIZE = 54285;
        private const int FLD_IMPVOLAT_LT_CM = 59402;
        private const int FLD_IMPVOLAT_LT_FO = 59405;
        private const int FLD_IMPVOLAT_BUY_CM = 59400;
        private const int FLD_IMPVOLAT_BUY_FO = 59403;
        private const int FLD_IMPVOLAT_SELL_CM = 59401;
        private const int FLD_IMPVOLAT_SELL_FO = 59404;
        private const int FLD_OPEN_INT = 64;
        private const int FLD_TRADE_SIZE = 178;
        private const int FLD_YEARLY_HIGH = 59450;
        private const int FLD_YEARLY_LOW = 59451;
        private const int FLD_AUCT_OPEN_PRICE = 55930;
        private const int FLD_AUCT_HIGH_PRICE = 55931;
        private const int FLD_AUCT_LOW_PRICE = 55932;
        private const int FLD_AUCT_FILLED_VALUE = 55459;
        private const int FLD_AUCT_PREV_CLOSE = 55933;
        private const int FLD_AUCT_LOW_PRICE_RANGE = 55461;
        private const int FLD_AUCT_HIGH_PRICE_RANGE = 55460;
        private const int FLD_AUCT_AVG_PRICE = 55457;
        private const int FLD_AUCT_TRADE_VOLUME = 55458;
        private const int FLD_LOW_TRADE_EXEC_RANGE = 62557;
        private const int FLD_HIGH_TRADE_EXEC_RANGE = 62558;
        #endregion

        private string _sClassName = "GetScripDetailsCB";

        /// <summary>
        /// Returns without any callback when the request has no replies or when the code message
        /// lacks the tag-value field entirely. Otherwise the first value of that field chooses
        /// between the data path and the error path.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sResponse = "";
            try
            {
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRespMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRespMsg.OMgetFieldCount(FLD_TAGVAL_DETAILS) > 0)
                    {
                        // A null first value counts as empty here, so it also leads to processing
                        // every reply message.
                        if ((oRespMsg.OMgetDataString(FLD_TAGVAL_DETAILS, 0) ?? "") == "")
                        {
                            ArrayList oRespMsgs = oRq.OMgetRp(0).OMgetRpMsgs();
                            OMNM oMsg;
                            // Messages are handled in order. An exception in message n stops the
                            // loop, so callbacks for earlier messages have already gone out and
                            // later messages are skipped.
                            for (int n = 0; n < oRespMsgs.Count; n++)
                            {
                                oMsg = (OMNM)oRespMsgs[n];
                                // Each string field is read from value 0, with null turned into ""
                                // and whitespace trimmed, so a missing field and a blank field
                                // look the same.
                                string sScripCode = (oMsg.OMgetDataString(FLD_SCRIP_CODE, 0) ?? "").Trim();
                                string sSymbol = (oMsg.OMgetDataString(FLD_SYMBOL, 0) ?? "").Trim();
                                string sIndexExchange = (oMsg.OMgetDataString(FLD_INDEX_EXCHANGE, 0) ?? "").Trim();
                                string sExchange = (oMsg.OMgetDataString(FLD_EXCHANGE, 0) ?? "").Trim();
                                string sInstrumentType = (oMsg.OMgetDataString(FLD_INSTRUMENT_TYPE, 0) ?? "").Trim();
                                string sTurnOverInLacs = (oMsg.OMgetDataString(FLD_TURNOVER_IN_LACS, 0) ?? "").Trim();
                                // A non-empty index exchange marks the message as an index; every
                                // other message goes through the larger normal path.
                                if (sIndexExchange != "")
                                {
                                    #region Index
                                    // Index values are parsed as whole numbers, so text such as
                                    // "12345.6" fails int.TryParse and aborts with "Invalid Value"
                                    // before GetIndexData is called.
                                    int iValue = ReadInt(oMsg, FLD_INDEX_VALUE, "Value");
                                    int iLowValue = ReadInt(oMsg, FLD_INDEX_LOW_VALUE, "LowValue");
                                    int iHighValue = ReadInt(oMsg, FLD_INDEX_HIGH_VALUE, "HighValue");
                                    int iOpenValue = ReadInt(oMsg, FLD_INDEX_OPEN_VALUE, "OpenValue");
                                    int iCloseValue = ReadInt(oMsg, FLD_INDEX_CLOSE_VALUE, "CloseValue");
                                    int iYearlyHigh = ReadInt(oMsg, FLD_INDEX_YEARLY_HIGH, "YearlyHigh");
                                    int iYearlyLow = ReadInt(oMsg, FLD_INDEX_YEARLY_LOW, "YearlyLow");

                                    CGeneral.oINestRespCB.GetIndexData(sScripCode, sIndexExchange, sSymbol, iValue, iLowValue, iHighValue, iOpenValue, iCloseValue, iYearlyHigh, iYearlyLow);
                                    #endregion
                                }
                                else
                                {
                                    #region Normal
                                    // All fields are read before any callback is made, so one
                                    // unparsable field means none of the six calls happens for
                                    // this message. A missing field arrives as -1.
                                    double dOpenPrice = ReadDouble(oMsg, FLD_OPEN_PRICE, "OpenPrice");
                                    double dHighPrice = ReadDouble(oMsg, FLD_HIGH_PRICE, "HighPrice");
                                    double dLowPrice = ReadDouble(oMsg, FLD_LOW_PRICE, "LowPrice");
                                    double dClosePrice = ReadDouble(oMsg, FLD_CLOSE_PRICE, "ClosePrice");
                                    double dTradePrice = ReadDouble(oMsg, FLD_TRADE_PRICE, "TradePrice");
                                    double dPrevClose = ReadDouble(oMsg, FLD_PREV_CLOSE, "PrevClose");
                                    double dLowPriceRange = ReadDouble(oMsg, FLD_LOW_PRICE_RANGE, "LowPriceRange");
                                    double dHighPriceRange = ReadDouble(oMsg, FLD_HIGH_PRICE_RANGE, "HighPriceRange");
                                    double dVWAPAvgPrice = ReadDouble(oMsg, FLD_VWAP_AVG_PRICE, "VWAPAvgPrice");
                                    int iTotalTradedQuantity = ReadInt(oMsg, FLD_TRADE_VOLUME, "TradeVolume");
                                    int iMktDptBidQty = ReadInt(oMsg, FLD_MKTDPT_BID_SIZE, "MktDptBidSize");
                                    int iMktDptAskQty = ReadInt(oMsg, FLD_MKTDPT_ASK_SIZE, "MktDptAskSize");
                                    double dImpVolatLTCM = ReadDouble(oMsg, FLD_IMPVOLAT_LT_CM, "ImpVolatLTCM");
                                    double dImpVolatLTFO = ReadDouble(oMsg, FLD_IMPVOLAT_LT_FO, "ImpVolatLTFO");
                                    double dImpVolatBuyCM = ReadDouble(oMsg, FLD_IMPVOLAT_BUY_CM, "ImpVolatBuyCM");
                                    double dImpVolatBuyFO = ReadDouble(oMsg, FLD_IMPVOLAT_BUY_FO, "ImpVolatBuyFO");
                                    double dImpVolatSellCM = ReadDouble(oMsg, FLD_IMPVOLAT_SELL_CM, "ImpVolatSellCM");
                                    double dImpVolatSellFO = ReadDouble(oMsg, FLD_IMPVOLAT_SELL_FO, "ImpVolatSellFO");
                                    double dOpenInt = ReadDouble(oMsg, FLD_OPEN_INT, "OpenInt");
                                    int iLTPQty = ReadInt(oMsg, FLD_TRADE_SIZE, "TradeSize");
                                    // Yearly high and low are parsed as doubles and then cast,
                                    // which truncates toward zero: 1234.75 becomes 1234, and a
                                    // missing field's -1 stays -1.
                                    int iYearlyHigh = (int)ReadDouble(oMsg, FLD_YEARLY_HIGH, "YearlyHigh");
                                    int iYearlyLow = (int)ReadDouble(oMsg, FLD_YEARLY_LOW, "YearlyLow");
                                    double dAuctOpenPrice = ReadDouble(oMsg, FLD_AUCT_OPEN_PRICE, "AuctOpenPrice");
                                    double dAuctHighPrice = ReadDouble(oMsg, FLD_AUCT_HIGH_PRICE, "AuctHighPrice");
                                    double dAuctLowPrice = ReadDouble(oMsg, FLD_AUCT_LOW_PRICE, "AuctLowPrice");
                                    double dAuctFilledValue = ReadDouble(oMsg, FLD_AUCT_FILLED_VALUE, "AuctFilledValue");
                                    double dAuctPrevClose = ReadDouble(oMsg, FLD_AUCT_PREV_CLOSE, "AuctPrevClose");
                                    double dAuctLowPriceRange = ReadDouble(oMsg, FLD_AUCT_LOW_PRICE_RANGE, "AuctLowPriceRange");
                                    double dAuctHighPriceRange = ReadDouble(oMsg, FLD_AUCT_HIGH_PRICE_RANGE, "AuctHighPriceRange");
                                    double dAuctAvg = ReadDouble(oMsg, FLD_AUCT_AVG_PRICE, "AuctAvgPrice");
                                    double dAuctTradeVolume = ReadDouble(oMsg, FLD_AUCT_TRADE_VOLUME, "AuctTradeVolume");
                                    double dLowTradeExecRange = ReadDouble(oMsg, FLD_LOW_TRADE_EXEC_RANGE, "LowTradeExecRange");
                                    double dHighTradeExecRange = ReadDouble(oMsg, FLD_HIGH_TRADE_EXEC_RANGE, "HighTradeExecRange");

                                    //For SQ
                                    double[] dSPS = new double[20], dBPB = new double[20];
                                    // Twenty slots per array, matching the 20-entry SQ id tables
                                    // in CGeneral, because ReadInts and ReadDoubles loop over the
                                    // length of the target array.
                                    int[] aiSPS = new int[20], aiSPB = new int[20], aiSPQS = new int[20], aiSPQB = new int[20];
                                    // The sell price, size and quantity tables fill dSPS, aiSPS
                                    // and aiSPQS; the buy tables fill dBPB, aiSPB and aiSPQB, all
                                    // at the same level index.
                                    ReadDoubles(oMsg, CGeneral.aiSQSellPriceIds, dSPS, "SellPrice");
                                    ReadDoubles(oMsg, CGeneral.aiSQBuyPriceIds, dBPB, "BuyPrice");
                                    ReadInts(oMsg, CGeneral.aiSQSellSizeIds, aiSPS, "SellSize");
                                    ReadInts(oMsg, CGeneral.aiSQBuySizeIds, aiSPB, "BuySize");
                                    ReadInts(oMsg, CGeneral.aiSQSellQuanIds, aiSPQS, "SellQuan");
                                    ReadInts(oMsg, CGeneral.aiSQBuyQuanIds, aiSPQB, "BuyQuan");

                                    //For Auction SQ
                                    double[] dAuctSPS = new double[5], dAuctBPB = new double[5];
                                    // Five slots each, matching the five-entry auction id tables.
                                    int[] aiAuctSPS = new int[5], aiAuctSPB = new int[5], aiAuctSPQS = new int[5], aiAuctSPQB = new int[5];
                                    // The auction reads reuse the normal book's names, so an
                                    // "Invalid SellPrice" message can come from either block.
                                    ReadDoubles(oMsg, CGeneral.aiAuctSQSellPriceIds, dAuctSPS, "SellPrice");
                                    ReadDoubles(oMsg, CGeneral.aiAuctSQBuyPriceIds, dAuctBPB, "BuyPrice");
                                    ReadInts(oMsg, CGeneral.aiAuctSQSellSizeIds, aiAuctSPS, "SellSize");
                                    ReadInts(oMsg, CGeneral.aiAuctSQBuySizeIds, aiAuctSPB, "BuySize");
                                    ReadInts(oMsg, CGeneral.aiAuctSQSellQuanIds, aiAuctSPQS, "SellQuan");
                                    ReadInts(oMsg, CGeneral.aiAuctSQBuyQuanIds, aiAuctSPQB, "BuyQuan");

                                    //Call for SQ Func
                                    CGeneral.oINestRespCB.SnapQuote(sScripCode, sExchange, dSPS[0], dBPB[0], aiSPS[0], aiSPB[0], aiSPQS[0], aiSPQB[0], sSymbol);
                                    // Passes levels 0 to 4 of each side, while SnapQuote above
                                    // gets level 0 alone. All 20 levels were still parsed above,
                                    // so a bad value at any level would already have thrown.
                                    CGeneral.oINestRespCB.OrderBookSnapQuote(sScripCode, sExchange, sSymbol, dSPS[0], dSPS[1], dSPS[2], dSPS[3], dSPS[4],
                                        dBPB[0], dBPB[1], dBPB[2], dBPB[3], dBPB[4], aiSPS[0], aiSPS[1], aiSPS[2], aiSPS[3], aiSPS[4], aiSPB[0], aiSPB[1], aiSPB[2], aiSPB[3],
                                        aiSPB[4], aiSPQS[0], aiSPQS[1], aiSPQS[2], aiSPQS[3], aiSPQS[4], aiSPQB[0], aiSPQB[1], aiSPQB[2], aiSPQB[3], aiSPQB[4]);

                                    //Call for GetMarketData Func
                                    CGeneral.oINestRespCB.GetMarketData(sScripCode, sExchange, sInstrumentType, dOpenPrice, dHighPrice, dLowPrice, dClosePrice, dTradePrice,
                                        dPrevClose, dLowPriceRange, dHighPriceRange, dVWAPAvgPrice, iTotalTradedQuantity, iMktDptBidQty, iMktDptAskQty,
                                        dImpVolatLTCM, dImpVolatLTFO, dImpVolatBuyCM, dImpVolatBuyFO, dImpVolatSellCM, dImpVolatSellFO, dOpenInt, iLTPQty,
                                        iYearlyHigh, iYearlyLow, sSymbol, dLowTradeExecRange, dHighTradeExecRange, sTurnOverInLacs);

                                    //For Auction
                                    CGeneral.oINestRespCB.AuctionSnapQuote(sScripCode, sExchange, dAuctSPS[0], dAuctBPB[0], aiAuctSPS[0], aiAuctSPB[0], aiAuctSPQS[0], aiAuctSPQB[0], sSymbol);
                                    // Built the same way as OrderBookSnapQuote, but from the five
                                    // auction levels.
                                    CGeneral.oINestRespCB.AuctionOrderBookSnapQuote(sScripCode, sExchange, sSymbol, dAuctSPS[0], dAuctSPS[1], dAuctSPS[2], dAuctSPS[3], dAuctSPS[4],
                                        dAuctBPB[0], dAuctBPB[1], dAuctBPB[2], dAuctBPB[3], dAuctBPB[4], aiAuctSPS[0], aiAuctSPS[1], aiAuctSPS[2], aiAuctSPS[3], aiAuctSPS[4], aiAuctSPB[0], aiAuctSPB[1], aiAuctSPB[2], aiAuctSPB[3],
                                        aiAuctSPB[4], aiAuctSPQS[0], aiAuctSPQS[1], aiAuctSPQS[2], aiAuctSPQS[3], aiAuctSPQS[4], aiAuctSPQB[0], aiAuctSPQB[1], aiAuctSPQB[2], aiAuctSPQB[3], aiAuctSPQB[4]);

                                    //Call for Auction GetMarketData Func
                                    CGeneral.oINestRespCB.AuctionGetMarketData(sScripCode, sExchange, sInstrumentType, dAuctOpenPrice, dAuctHighPrice, dAuctLowPrice,
                                        dAuctFilledValue, dAuctPrevClose, dAuctLowPriceRange, dAuctHighPriceRange, dAuctAvg, dAuctTradeVolume, sSymbol);
                                    #endregion
                                }
                            }
                        }
                        else
                        {
                            #region ERROR
                            // Joins every value of the tag-value field, each followed by "|", and
                            // throws the result so that the catch below reports it. For example,
                            // "E1" and "E2" give "E1|E2|", which is trimmed to "E1|E2".
                            sResponse = "";
                            for (int i = 0; i <= oRespMsg.OMgetFieldCount(FLD_TAGVAL_DETAILS) - 1; i++)
                            {
                                sResponse += (oRespMsg.OMgetDataString(FLD_TAGVAL_DETAILS, i)) + "|";
                            }
                            // TrimEnd strips every trailing pipe, so trailing empty values vanish
                            // too: "A" followed by "" builds "A||", which becomes "A".
                            sResponse = sResponse.TrimEnd("|".ToCharArray());
                            throw new Exception(sResponse);
                            #endregion
                        }
                    }
                }
            }
            catch (Exception  ex)
            {
                // Parse errors and the joined error list both reach the host only through
                // ErrorNotify with code 0 and the prefix "[GetScripDetailsCB_notify]: ". An
                // exception leaves notify only if the callback is unset or ErrorNotify itself
                // throws.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message );
            }
        }

        /// <summary>
        /// Blank or absent text gives -1. Other text goes through int.TryParse in the current
        /// culture, and failure throws "Invalid " plus sName, e.g. "12.5" or an out-of-range
        /// "3000000000".
        /// </summary>
        private static int ReadInt(OMNM oMsg, int iFieldId, string sName)
        {
            int iValue;
            string sValue = (oMsg.OMgetDataString(iFieldId, 0) ?? "").Trim();
            if (sValue == "")
                iValue = -1;
            else if (!int.TryParse(sValue, out iValue))
                throw new Exception("Invalid " + sName);
            return iValue;
        }

        /// <summary>
        /// Follows the same rule as ReadInt, but parses with the invariant culture and allows a
        /// sign, a decimal point, an exponent and comma group separators: "1,234.50" gives 1234.5,
        /// and "1.2E3" gives 1200.
        /// </summary>
        private static double ReadDouble(OMNM oMsg, int iFieldId, string sName)
        {
            double dValue;
            string sValue = (oMsg.OMgetDataString(iFieldId, 0) ?? "").Trim();
            if (sValue == "")
                dValue = -1;
            else if (!double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue))
                throw new Exception("Invalid " + sName);
            return dValue;
        }

        /// <summary>
        /// Fills every slot of aiValues from the field id at the same position. aiFieldIds must be
        /// at least as long as aiValues or the indexing throws, and any extra ids are ignored.
        /// </summary>
        private static void ReadInts(OMNM oMsg, int[] aiFieldIds, int[] aiValues, string sName)
        {
            for (int n1 = 0; n1 < aiValues.Length; n1++)
            {
                aiValues[n1] = ReadInt(oMsg, aiFieldIds[n1], sName);
            }
        }

        /// <summary>
        /// Double version of ReadInts with the same length rule. The first bad field throws and
        /// leaves the slots after it unfilled.
        /// </summary>
        private static void ReadDoubles(OMNM oMsg, int[] aiFieldIds, double[] adValues, string sName)
        {
            for (int n1 = 0; n1 < adValues.Length; n1++)
            {
                adValues[n1] = ReadDouble(oMsg, aiFieldIds[n1], sName);
            }
        }
    }
}
