/*
 * Turns each market-data notification into callbacks for a subscribed exchange and symbol. The
 * message is ignored unless "exchange:symbol" is a key in CGeneral.dctSubscribe; otherwise every
 * scalar field is parsed up front, then twenty levels of regular quotes and five levels of auction
 * quotes. Callbacks start only after all parsing succeeds: snapshot, five-level and twenty-level
 * quote callbacks according to the subscribed modes, followed by GetMarketData and
 * AuctionGetMarketData. Blank fields become -1, while any unparsable field aborts the whole
 * message and is reported through ErrorNotify, so no partial set of callbacks is sent.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    internal class SubscribeWatch : com.prideren.omne.ose.WatchCb
    {
        private String _sClassName = "SubscribeWatch";

        public void notify(OMNM oNM, int iType, com.prideren.omne.ose.WatchInfo oWatch, Object oContext)
        {
            try
            {
                // -1 is what callbacks receive for any field that is blank or absent in the
                // message; every local here is overwritten by its parse block before any callback
                // uses it.
                int iTradeVolume = -1;
                int iMktDptBidSize = -1;
                int iMktDptAskSize = -1;
                int iTradeSize = -1;
                int iYearlyHigh = -1;
                int iYearlyLow = -1;

                double dOpenPrice = -1;
                double dHighPrice = -1;
                double dLowPrice = -1;
                double dClosePrice = -1;
                double dTradePrice = -1;
                double dPrevClose = -1;
                double dLowPriceRange = -1;
                double dHighPriceRange = -1;
                double dVWAPAvgPrice = -1;
                double dImpVolatLTCM = -1;
                double dImpVolatLTFO = -1;
                double dImpVolatBuyCM = -1;
                double dImpVolatBuyFO = -1;
                double dImpVolatSellCM = -1;
                double dImpVolatSellFO = -1;
                double dOpenInt = -1;
                double dAuctOpenPrice = -1;
                double dAuctHighPrice = -1;
                double dAuctLowPrice = -1;
                double dAuctFilledValue = -1;
                double dAuctPrevClose = -1;
                double dAuctLowPriceRange = -1;
                double dAuctHighPriceRange = -1;
                double dAuctAvgPrice = -1;
                double dAuctTradeVolume = -1;
                double dLowTradeExecRange = -1;
                double dHighTradeExecRange = -1;

                // Text fields are passed on as read; sSequence, for instance, goes unchanged to
                // the last argument of GetMarketData.
                string sExchange = "";
                string sSymbol = "";
                string sAccountID = "";
                string sSequence = "";
                string sSeries = "";

                // Index i holds level i of the regular book, and its field id is entry i of the
                // matching CGeneral id array; the loops below fill all twenty slots, with -1 where
                // the message has no value.
                int[] liSellSize = new int[20];
                int[] liBuySize = new int[20];
                int[] liSellQuan = new int[20];
                int[] liBuyQuan = new int[20];
                double[] lfSellPrice = new double[20];
                double[] lfBuyPrice = new double[20];

                // Auction books hold five levels per side, so the aiAuctSQ id arrays need at least
                // five entries and the regular ones twenty; a shorter array makes its loop throw
                // IndexOutOfRangeException, which the catch reports.
                int[] liAuctSellSize = new int[5];
                int[] liAuctBuySize = new int[5];
                int[] liAuctSellQuan = new int[5];
                int[] liAuctBuyQuan = new int[5];
                double[] lfAuctSellPrice = new double[5];
                double[] lfAuctBuyPrice = new double[5];

                // These are read before the subscription test because the lookup key needs
                // exchange and symbol; ?? maps a missing value to "" and Trim removes padding, so
                // "  ABC " is keyed as "ABC".
                sExchange = (oNM.OMgetDataString(63001, 0) ?? "").Trim();
                sAccountID = (oNM.OMgetDataString(63080, 0) ?? "").Trim();
                sSymbol = (oNM.OMgetDataString(10100, 0) ?? "").Trim();
                sSeries = (oNM.OMgetDataString(379, 0) ?? "").Trim();
                sSequence = (oNM.OMgetDataString(61636, 0) ?? "").Trim();

                // sValue, iValue and dValue are scratch variables shared by every parse block;
                // each block overwrites them before copying the result out.
                String sValue;
                int iValue;
                Double dValue;

                // Exchange "EX" and symbol "ABC" give "EX:ABC"; the entry in dctSubscribe must
                // have been added under exactly this form for the message to be handled.
                string sKey = sExchange + ":" + sSymbol;

                // An unsubscribed instrument returns before any parsing, so malformed fields in
                // its messages are neither parsed nor reported.
                if (!CGeneral.dctSubscribe.ContainsKey(sKey))
                    return;

                // Every scalar block follows one rule: blank gives -1, text that parses gives its
                // value, and anything else throws an exception naming the field, so the first bad
                // field in read order is the one reported.
                sValue = (oNM.OMgetDataString(19, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    // Invariant culture keeps parsing independent of machine settings; Float
                    // admits a sign, a decimal point and an exponent, so "2.5E3" gives 2500, and
                    // AllowThousands admits grouping, so "1,234.50" gives 1234.5.
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid OpenPrice"));
                }
                // dValue is set on every path through the block, either to -1 or by TryParse, so
                // no value from the previous field carries over.
                dOpenPrice = dValue;

                sValue = (oNM.OMgetDataString(12, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid HighPrice"));
                }
                // Each field stands alone: a message with a high but no low yields a real
                // dHighPrice and a dLowPrice of -1.
                dHighPrice = dValue;

                sValue = (oNM.OMgetDataString(13, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid LowPrice"));
                }
                dLowPrice = dValue;

                sValue = (oNM.OMgetDataString(59351, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid ClosePrice"));
                }
                // ClosePrice and PrevClose come from separate fields and travel as separate
                // GetMarketData arguments.
                dClosePrice = dValue;

                sValue = (oNM.OMgetDataString(6, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid TradePrice"));
                }
                // A literal "-1" in the message parses to the same value as a blank field, so
                // callbacks see no difference between the two.
                dTradePrice = dValue;

                sValue = (oNM.OMgetDataString(49134, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid PrevClose"));
                }
                dPrevClose = dValue;

                // The low and high range values are read as a pair and passed next to each other,
                // right after PrevClose.
                sValue = (oNM.OMgetDataString(63022, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid LowPriceRange"));
                }
                dLowPriceRange = dValue;

                sValue = (oNM.OMgetDataString(63023, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid HighPriceRange"));
                }
                dHighPriceRange = dValue;

                sValue = (oNM.OMgetDataString(10802, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid VWAPAvgPrice"));
                }
                dVWAPAvgPrice = dValue;

                // Integer fields use Int32.TryParse with its default style and the current
                // culture, so "1,000" and "10.0" both fail and throw, as does any volume above
                // 2,147,483,647, unlike the double fields above.
                sValue = (oNM.OMgetDataString(32, 0) ?? "").Trim();
                if (sValue == "")
                    iValue = -1;
                else
                {
                    if (Int32.TryParse(sValue, out iValue) == false)
                        throw (new Exception("Invalid TradeVolume"));
                }
                iTradeVolume = iValue;

                // Bid and ask size follow the same integer rule, so a fractional size such as
                // "5.5" aborts the whole message.
                sValue = (oNM.OMgetDataString(54283, 0) ?? "").Trim();
                if (sValue == "")
                    iValue = -1;
                else
                {
                    if (Int32.TryParse(sValue, out iValue) == false)
                        throw (new Exception("Invalid MktDptBidSize"));
                }
                iMktDptBidSize = iValue;

                sValue = (oNM.OMgetDataString(54285, 0) ?? "").Trim();
                if (sValue == "")
                    iValue = -1;
                else
                {
                    if (Int32.TryParse(sValue, out iValue) == false)
                        throw (new Exception("Invalid MktDptAskSize"));
                }
                iMktDptAskSize = iValue;

                // The six ImpVolat ids are not in numeric order, but the blocks are read in the
                // same order the values are passed to GetMarketData: LTCM, LTFO, BuyCM, BuyFO,
                // SellCM, SellFO.
                sValue = (oNM.OMgetDataString(59402, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid ImpVolatLTCM"));
                }
                dImpVolatLTCM = dValue;

                sValue = (oNM.OMgetDataString(59405, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid ImpVolatLTFO"));
                }
                dImpVolatLTFO = dValue;

                sValue = (oNM.OMgetDataString(59400, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid ImpVolatBuyCM"));
                }
                dImpVolatBuyCM = dValue;

                sValue = (oNM.OMgetDataString(59403, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid ImpVolatBuyFO"));
                }
                dImpVolatBuyFO = dValue;

                sValue = (oNM.OMgetDataString(59401, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid ImpVolatSellCM"));
                }
                dImpVolatSellCM = dValue;

                sValue = (oNM.OMgetDataString(59404, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid ImpVolatSellFO"));
                }
                dImpVolatSellFO = dValue;

                // OpenInt is parsed as a double, so grouped text such as "1,500" is accepted here
                // even though it would fail for the integer fields.
                sValue = (oNM.OMgetDataString(64, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid OpenInt"));
                }
                dOpenInt = dValue;

                sValue = (oNM.OMgetDataString(178, 0) ?? "").Trim();
                if (sValue == "")
                    iValue = -1;
                else
                {
                    // TradeSize is an integer like TradeVolume and fails on fractional or grouped
                    // text.
                    if (Int32.TryParse(sValue, out iValue) == false)
                        throw (new Exception("Invalid TradeSize"));
                }
                iTradeSize = iValue;

                sValue = (oNM.OMgetDataString(59450, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid YearlyHigh"));
                }
                // YearlyHigh is parsed as a double and then cast, truncating toward zero:
                // "1234.75" becomes 1234, while a blank stays -1 because (int)-1.0 is -1.
                iYearlyHigh = (int)dValue;

                sValue = (oNM.OMgetDataString(59451, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid YearlyLow"));
                }
                // Same truncation as YearlyHigh: "987.9" becomes 987.
                iYearlyLow = (int)dValue;

                // The auction fields use the same rules; their nine values go only to
                // AuctionGetMarketData.
                sValue = (oNM.OMgetDataString(55930, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctOpenPrice"));
                }
                dAuctOpenPrice = dValue;

                sValue = (oNM.OMgetDataString(55931, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctHighPrice"));
                }
                dAuctHighPrice = dValue;

                sValue = (oNM.OMgetDataString(55932, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctLowPrice"));
                }
                dAuctLowPrice = dValue;

                // AuctFilledValue sits fourth among the AuctionGetMarketData values, between the
                // auction low price and the auction previous close.
                sValue = (oNM.OMgetDataString(55459, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctFilledValue"));
                }
                dAuctFilledValue = dValue;

                sValue = (oNM.OMgetDataString(55933, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctPrevClose"));
                }
                dAuctPrevClose = dValue;

                // AuctLowPriceRange comes from 55461 and AuctHighPriceRange from 55460; the ids
                // run downward, but each value goes to its own named argument.
                sValue = (oNM.OMgetDataString(55461, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctLowPriceRange"));
                }
                dAuctLowPriceRange = dValue;

                sValue = (oNM.OMgetDataString(55460, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctHighPriceRange"));
                }
                dAuctHighPriceRange = dValue;

                sValue = (oNM.OMgetDataString(55457, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctAvgPrice"));
                }
                dAuctAvgPrice = dValue;

                sValue = (oNM.OMgetDataString(55458, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid AuctTradeVolume"));
                }
                // AuctTradeVolume is kept as a double, so "1,000" is accepted here although the
                // same text would throw for TradeVolume.
                dAuctTradeVolume = dValue;

                // The two trade execution range values are passed to GetMarketData after the
                // account id.
                sValue = (oNM.OMgetDataString(62557, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid LowTradeExecRange"));
                }
                dLowTradeExecRange = dValue;

                sValue = (oNM.OMgetDataString(62558, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid HighTradeExecRange"));
                }
                dHighTradeExecRange = dValue;

                // The sell price for level i comes from field CGeneral.aiSQSellPriceIds[i], value
                // index 0; a message with three levels leaves indices 3 to 19 at -1.
                for (int i = 0; i < 20; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiSQSellPriceIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        dValue = -1;
                    else
                    {
                        if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                            throw (new Exception("Invalid SellPrice"));
                    }
                    lfSellPrice[i] = dValue;
                }

                // Buy prices repeat the rule with their own id array, so sell and buy levels with
                // the same index line up by position only.
                for (int i = 0; i < 20; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiSQBuyPriceIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        dValue = -1;
                    else
                    {
                        if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                            throw (new Exception("Invalid BuyPrice"));
                    }
                    lfBuyPrice[i] = dValue;
                }

                // Sizes and quantities follow the integer rule, so "12" parses but "12.0" throws
                // and discards the whole message.
                for (int i = 0; i < 20; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiSQSellSizeIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        iValue = -1;
                    else
                    {
                        if (Int32.TryParse(sValue, out iValue) == false)
                            throw (new Exception("Invalid SellSize"));
                    }
                    liSellSize[i] = iValue;
                }
                // Buy sizes come from aiSQBuySizeIds, index for index with the buy prices above.
                for (int i = 0; i < 20; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiSQBuySizeIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        iValue = -1;
                    else
                    {
                        if (Int32.TryParse(sValue, out iValue) == false)
                            throw (new Exception("Invalid BuySize"));
                    }
                    liBuySize[i] = iValue;
                }
                for (int i = 0; i < 20; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiSQSellQuanIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        iValue = -1;
                    else
                    {
                        if (Int32.TryParse(sValue, out iValue) == false)
                            throw (new Exception("Invalid SellQuan"));
                    }
                    liSellQuan[i] = iValue;
                }
                for (int i = 0; i < 20; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiSQBuyQuanIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        iValue = -1;
                    else
                    {
                        if (Int32.TryParse(sValue, out iValue) == false)
                            throw (new Exception("Invalid BuyQuan"));
                    }
                    liBuyQuan[i] = iValue;
                }

                // Auction levels take five ids per side from the aiAuctSQ arrays and fill the
                // five-slot arrays declared above.
                for (int i = 0; i < 5; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiAuctSQSellPriceIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        dValue = -1;
                    else
                    {
                        if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                            throw (new Exception("Invalid SellPrice"));
                    }
                    lfAuctSellPrice[i] = dValue;
                }

                for (int i = 0; i < 5; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiAuctSQBuyPriceIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        dValue = -1;
                    else
                    {
                        if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                            throw (new Exception("Invalid BuyPrice"));
                    }
                    lfAuctBuyPrice[i] = dValue;
                }

                // Auction sizes and quantities are integers, parsed like their regular
                // counterparts.
                for (int i = 0; i < 5; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiAuctSQSellSizeIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        iValue = -1;
                    else
                    {
                        if (Int32.TryParse(sValue, out iValue) == false)
                            throw (new Exception("Invalid SellSize"));
                    }
                    liAuctSellSize[i] = iValue;
                }
                for (int i = 0; i < 5; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiAuctSQBuySizeIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        iValue = -1;
                    else
                    {
                        if (Int32.TryParse(sValue, out iValue) == false)
                            throw (new Exception("Invalid BuySize"));
                    }
                    liAuctBuySize[i] = iValue;
                }
                // Auction quantities are the last values parsed; no field is read from the message
                // after this loop.
                for (int i = 0; i < 5; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiAuctSQSellQuanIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        iValue = -1;
                    else
                    {
                        if (Int32.TryParse(sValue, out iValue) == false)
                            throw (new Exception("Invalid SellQuan"));
                    }
                    liAuctSellQuan[i] = iValue;
                }
                for (int i = 0; i < 5; i++)
                {
                    sValue = (oNM.OMgetDataString(CGeneral.aiAuctSQBuyQuanIds[i], 0) ?? "").Trim();
                    if (sValue == "")
                        iValue = -1;
                    else
                    {
                        if (Int32.TryParse(sValue, out iValue) == false)
                            throw (new Exception("Invalid BuyQuan"));
                    }
                    liAuctBuyQuan[i] = iValue;
                }

                // Subscribed modes are stored as Int16, so each enum value is cast before
                // Contains; a key may hold several modes, and each matching block runs in the
                // order snapshot, order book, twenty-depth.
                if (CGeneral.dctSubscribe[sKey].Contains((Int16)CGeneral.eSubscribeMode.OBSMode_Snap))
                {
                    // Snapshot mode sends level 0 only, the regular quote first and then the
                    // auction quote.
                    CGeneral.oINestRespCB.SnapQuote(sExchange, sSymbol, lfSellPrice[0], lfBuyPrice[0], liSellSize[0], liBuySize[0], liSellQuan[0], liBuyQuan[0], sAccountID);
                    CGeneral.oINestRespCB.AuctionSnapQuote(sExchange, sSymbol, lfAuctSellPrice[0], lfAuctBuyPrice[0], liAuctSellSize[0], liAuctBuySize[0], liAuctSellQuan[0], liAuctBuyQuan[0], sAccountID);
                }

                if (CGeneral.dctSubscribe[sKey].Contains((Int16)CGeneral.eSubscribeMode.OBSMode_OrdrBk))
                {
                    // Order-book mode passes levels 0 to 4 of the twenty-level arrays; levels 5 to
                    // 19 are parsed but not sent here.
                    CGeneral.oINestRespCB.OrderBookSnapQuote(sExchange, sSymbol, sAccountID,
                                                    lfSellPrice[0], lfSellPrice[1], lfSellPrice[2], lfSellPrice[3], lfSellPrice[4],
                                                    lfBuyPrice[0], lfBuyPrice[1], lfBuyPrice[2], lfBuyPrice[3], lfBuyPrice[4],
                                                    liSellSize[0], liSellSize[1], liSellSize[2], liSellSize[3], liSellSize[4],
                                                    liBuySize[0], liBuySize[1], liBuySize[2], liBuySize[3], liBuySize[4],
                                                    liSellQuan[0], liSellQuan[1], liSellQuan[2], liSellQuan[3], liSellQuan[4],
                                                    liBuyQuan[0], liBuyQuan[1], liBuyQuan[2], liBuyQuan[3], liBuyQuan[4]);
                    // All five auction levels are passed, grouped the same way as the regular
                    // order book.
                    CGeneral.oINestRespCB.AuctionOrderBookSnapQuote(sExchange, sSymbol, sAccountID,
                                                    lfAuctSellPrice[0], lfAuctSellPrice[1], lfAuctSellPrice[2], lfAuctSellPrice[3], lfAuctSellPrice[4],
                                                    lfAuctBuyPrice[0], lfAuctBuyPrice[1], lfAuctBuyPrice[2], lfAuctBuyPrice[3], lfAuctBuyPrice[4],
                                                    liAuctSellSize[0], liAuctSellSize[1], liAuctSellSize[2], liAuctSellSize[3], liAuctSellSize[4],
                                                    liAuctBuySize[0], liAuctBuySize[1], liAuctBuySize[2], liAuctBuySize[3], liAuctBuySize[4],
                                                    liAuctSellQuan[0], liAuctSellQuan[1], liAuctSellQuan[2], liAuctSellQuan[3], liAuctSellQuan[4],
                                                    liAuctBuyQuan[0], liAuctBuyQuan[1], liAuctBuyQuan[2], liAuctBuyQuan[3], liAuctBuyQuan[4]);
                }

                if (CGeneral.dctSubscribe[sKey].Contains((Int16)CGeneral.eSubscribeMode.OBSMode_DepthTwenty))
                {
                    // Twenty-depth mode passes every level, grouped as sell prices, buy prices,
                    // sell sizes, buy sizes, sell quantities and buy quantities, each running from
                    // level 0 to 19.
                    CGeneral.oINestRespCB.DepthTwentySnapQuote(sExchange, sSymbol, sAccountID,
                                                    lfSellPrice[0], lfSellPrice[1], lfSellPrice[2], lfSellPrice[3], lfSellPrice[4], lfSellPrice[5], lfSellPrice[6], lfSellPrice[7], lfSellPrice[8], lfSellPrice[9], lfSellPrice[10], lfSellPrice[11], lfSellPrice[12], lfSellPrice[13], lfSellPrice[14], lfSellPrice[15], lfSellPrice[16], lfSellPrice[17], lfSellPrice[18], lfSellPrice[19],
                                                    lfBuyPrice[0], lfBuyPrice[1], lfBuyPrice[2], lfBuyPrice[3], lfBuyPrice[4], lfBuyPrice[5], lfBuyPrice[6], lfBuyPrice[7], lfBuyPrice[8], lfBuyPrice[9], lfBuyPrice[10], lfBuyPrice[11], lfBuyPrice[12], lfBuyPrice[13], lfBuyPrice[14], lfBuyPrice[15], lfBuyPrice[16], lfBuyPrice[17], lfBuyPrice[18], lfBuyPrice[19],
                                                    liSellSize[0], liSellSize[1], liSellSize[2], liSellSize[3], liSellSize[4], liSellSize[5], liSellSize[6], liSellSize[7], liSellSize[8], liSellSize[9], liSellSize[10], liSellSize[11], liSellSize[12], liSellSize[13], liSellSize[14], liSellSize[15], liSellSize[16], liSellSize[17], liSellSize[18], liSellSize[19],
                                                    liBuySize[0], liBuySize[1], liBuySize[2], liBuySize[3], liBuySize[4], liBuySize[5], liBuySize[6], liBuySize[7], liBuySize[8], liBuySize[9], liBuySize[10], liBuySize[11], liBuySize[12], liBuySize[13], liBuySize[14], liBuySize[15], liBuySize[16], liBuySize[17], liBuySize[18], liBuySize[19],
                                                    liSellQuan[0], liSellQuan[1], liSellQuan[2], liSellQuan[3], liSellQuan[4], liSellQuan[5], liSellQuan[6], liSellQuan[7], liSellQuan[8], liSellQuan[9], liSellQuan[10], liSellQuan[11], liSellQuan[12], liSellQuan[13], liSellQuan[14], liSellQuan[15], liSellQuan[16], liSellQuan[17], liSellQuan[18], liSellQuan[19],
                                                    liBuyQuan[0], liBuyQuan[1], liBuyQuan[2], liBuyQuan[3], liBuyQuan[4], liBuyQuan[5], liBuyQuan[6], liBuyQuan[7], liBuyQuan[8], liBuyQuan[9], liBuyQuan[10], liBuyQuan[11], liBuyQuan[12], liBuyQuan[13], liBuyQuan[14], liBuyQuan[15], liBuyQuan[16], liBuyQuan[17], liBuyQuan[18], liBuyQuan[19]);
                }

                // Runs for every subscribed key regardless of mode, once the mode callbacks have
                // returned; blank fields arrive as -1, and the yearly high and low arrive already
                // truncated to int.
                CGeneral.oINestRespCB.GetMarketData(sExchange, sSymbol, sSeries, dOpenPrice, dHighPrice, dLowPrice, dClosePrice, dTradePrice, dPrevClose, dLowPriceRange, dHighPriceRange, dVWAPAvgPrice,
                                                    iTradeVolume, iMktDptBidSize, iMktDptAskSize, dImpVolatLTCM, dImpVolatLTFO, dImpVolatBuyCM, dImpVolatBuyFO, dImpVolatSellCM, dImpVolatSellFO, dOpenInt, iTradeSize, iYearlyHigh, iYearlyLow,
                                                    sAccountID, dLowTradeExecRange, dHighTradeExecRange, sSequence);

                // Called even when the message carries no auction fields, in which case all nine
                // auction values are -1.
                CGeneral.oINestRespCB.AuctionGetMarketData(sExchange, sSymbol, sSeries, dAuctOpenPrice, dAuctHighPrice, dAuctLowPrice, dAuctFilledValue, dAuctPrevClose, dAuctLowPriceRange, dAuctHighPriceRange, dAuctAvgPrice,
                                                    dAuctTradeVolume, sAccountID);
            }
            catch (Exception ex)
            {
                // Parse failures land here before any callback, since all parsing comes first; a
                // callback that throws also lands here and skips the callbacks after it.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
