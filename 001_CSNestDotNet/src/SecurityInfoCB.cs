/*
 * Handles the reply to a security-information request. When the first reply's first RP_CODE value
 * is empty, each payload message is unpacked into trimmed text fields and parsed numbers and
 * passed to SendSecurityInfo. The whole batch sits between GetSecurityInfoStart and
 * GetSecurityInfoEnd. An empty numeric field takes a fixed default of 0 or 1 instead of failing. A
 * non-empty code or numeric text that does not parse raises an exception, and the catch converts
 * it into ErrorNotify.
 */
using System;
using System.Globalization;

using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class SecurityInfoCB : RqCb
    {
        /// <summary>
        /// Used only to prefix error text, giving "[SecurityInfoCB_notify]: ...".
        /// </summary>
        String _sClassName = "SecurityInfoCB";

        /// <summary>
        /// Returns silently when there is no reply or the first reply has no RP_CODE field; the
        /// receiver then sees neither Start, End nor an error.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sMessage = "";
            try
            {
                String sExchgSeg = "";
                String sExchTs = "";
                String sToken = "";
                String sISIN = "";
                String sTrdSym = "";
                String sSymName = "";
                String sExpDt = "";
                String sStrike = "";
                String sOptType = "";
                String sIssueStart = "";
                String sIssueEnd = "";
                String sMarketType = "";
                String sBackOfflineEq = "";
                String sBackOfflDer = "";
                String sMarginPer = "";
                String sIntRateFnO = "";
                String sIntRateEq = "";
                String sUppCKTLmt = "";
                String sLowCKTLmt = "";
                String sExpiry = "";
                String sUnderToken = "";
                String sInstName = "";
                String sLastUpdTime = "";
                String sPriceBand = "";
                String sDisablePledge = "";
                String sRecordDate = "";
                String sRedmptDate = "";
                String sNdsConditionWord = "";
                String sSegProdCodeList = "";
                String sYield = "";
                String sAsmRmkCode = "";
                String sIndustry = "";
                String sBasicIndustry = "";
                String sISTradesAsSecurity = "";
                String sSecurityType = "";
                String sProdType = "";
                String sZeroCoupInd = "";

                // Working values reused across messages; every parse block below reassigns each
                // one to its empty-field default or its parsed number, so no value leaks from one
                // security into the next.
                int nMarginApplicability = 0;
                // nLotSize (field 64257) falls back to 1 when empty, while nLotsSize (field 55)
                // falls back to 0; they are separate values passed in different argument
                // positions.
                int nLotSize = 1;
                int nIssueRate = 0;
                int nOI = 0;
                int nUppPriceRange = 0;
                int nLowPriceRange = 0;
                int nTickSize = 0;
                int nPriceQuotation = 0;
                int nLotsSize = 0;
                int nTotalOI = 0;

                // These four default to 1 when empty, unlike the other doubles, which default to
                // 0, so an absent numerator or denominator never arrives as 0.
                Double nPriceDen = 1;
                Double nPriceNum = 1;
                Double nGenDen = 1;
                Double nGenNum = 1;
                Double nMaxOrderSize = 0;
                Double nWarnQty = 0;
                Double nFreezeQty = 0;
                Double nCapIssueSize = 0;
                Double nExpMarg = 0;
                Double nMinRedQty = 0;

                // nRps counts the replies held by the request; only index 0 is ever read.
                int nRps = oRq.OMgetRpCount();
                if (nRps > 0)
                {
                    OMNM oErrorNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // Only the first RP_CODE value is tested; an empty value means success
                    // regardless of any later entries.
                    if (oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        string sData = oErrorNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "";
                        if (sData == "")
                        {
                            // Start is signalled before any parsing, so a failure part-way through
                            // leaves the receiver with Start and the rows already sent, but no
                            // End.
                            CGeneral.oINestRespCB.GetSecurityInfoStart();

                            // The first reply is cast to OMResponse to reach its message list;
                            // each entry yields exactly one SendSecurityInfo call.
                            System.Collections.ArrayList oMsgs = ((com.prideren.omne.ose.OMResponse)oRq.OMgetRp(0)).OMgetRpMsgs();
                            for (int nMsg = 0; nMsg < oMsgs.Count; nMsg++)
                            {
                                OMNM oNM1 = (OMNM)oMsgs[nMsg];

                                // Each text field is fetched at index 0, null is turned into an
                                // empty string and surrounding whitespace is removed, so an absent
                                // field arrives as empty.
                                sExchgSeg = (oNM1.OMgetDataString(10100, 0) ?? "").Trim();
                                sExchTs = (oNM1.OMgetDataString(10101, 0) ?? "").Trim();
                                sToken = (oNM1.OMgetDataString(63001, 0) ?? "").Trim();
                                sISIN = (oNM1.OMgetDataString(10610, 0) ?? "").Trim();
                                sTrdSym = (oNM1.OMgetDataString(10106, 0) ?? "").Trim();
                                sSymName = (oNM1.OMgetDataString(46002, 0) ?? "").Trim();
                                sExpDt = (oNM1.OMgetDataString(107, 0) ?? "").Trim();
                                sStrike = (oNM1.OMgetDataString(68, 0) ?? "").Trim();
                                sOptType = (oNM1.OMgetDataString(63017, 0) ?? "").Trim();
                                sIssueStart = (oNM1.OMgetDataString(63020, 0) ?? "").Trim();
                                sIssueEnd = (oNM1.OMgetDataString(63021, 0) ?? "").Trim();
                                sMarketType = (oNM1.OMgetDataString(63024, 0) ?? "").Trim();
                                sBackOfflineEq = (oNM1.OMgetDataString(63025, 0) ?? "").Trim();
                                sBackOfflDer = (oNM1.OMgetDataString(13039, 0) ?? "").Trim();
                                sMarginPer = (oNM1.OMgetDataString(63031, 0) ?? "").Trim();
                                sIntRateFnO = (oNM1.OMgetDataString(63019, 0) ?? "").Trim();
                                sIntRateEq = (oNM1.OMgetDataString(63018, 0) ?? "").Trim();
                                sUppCKTLmt = (oNM1.OMgetDataString(63026, 0) ?? "").Trim();
                                sLowCKTLmt = (oNM1.OMgetDataString(63069, 0) ?? "").Trim();
                                sUnderToken = (oNM1.OMgetDataString(63065, 0) ?? "").Trim();
                                sInstName = (oNM1.OMgetDataString(54236, 0) ?? "").Trim();
                                sLastUpdTime = (oNM1.OMgetDataString(63078, 0) ?? "").Trim();
                                sPriceBand = (oNM1.OMgetDataString(63077, 0) ?? "").Trim();
                                sDisablePledge = (oNM1.OMgetDataString(64294, 0) ?? "").Trim();
                                sRecordDate = (oNM1.OMgetDataString(64293, 0) ?? "").Trim();
                                sRedmptDate = (oNM1.OMgetDataString(63037, 0) ?? "").Trim();
                                sNdsConditionWord = (oNM1.OMgetDataString(13004, 0) ?? "").Trim();
                                sSegProdCodeList = (oNM1.OMgetDataString(63056, 0) ?? "").Trim();
                                sYield = (oNM1.OMgetDataString(63027, 0) ?? "").Trim();
                                sAsmRmkCode = (oNM1.OMgetDataString(63028, 0) ?? "").Trim();
                                sIndustry = (oNM1.OMgetDataString(63002, 0) ?? "").Trim();
                                sBasicIndustry = (oNM1.OMgetDataString(64837, 0) ?? "").Trim();
                                sISTradesAsSecurity = (oNM1.OMgetDataString(64838, 0) ?? "").Trim();
                                sSecurityType = (oNM1.OMgetDataString(10010, 0) ?? "").Trim();
                                sProdType = (oNM1.OMgetDataString(64884, 0) ?? "").Trim();
                                // These two fields are passed untrimmed, unlike the rest, so any
                                // surrounding whitespace in the message is kept.
                                sZeroCoupInd = oNM1.OMgetDataString(64613, 0) ?? "";
                                sExpiry = oNM1.OMgetDataString(16, 0) ?? "";

                                // sTmp is reused as the raw text for each numeric field in turn;
                                // it is trimmed before the empty check, so whitespace-only text
                                // counts as empty and takes the default.
                                string sTmp = (oNM1.OMgetDataString(63010, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nMarginApplicability = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nMarginApplicability))
                                        throw new Exception("Invalid PermittedToTrade");

                                // Example: an empty field gives nLotSize 1, "50" gives 50, and
                                // "50.0" fails Int32.TryParse and throws "Invalid BoardLotQty".
                                sTmp = (oNM1.OMgetDataString(64257, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nLotSize = 1;
                                else
                                    if (!Int32.TryParse(sTmp, out nLotSize))
                                        throw new Exception("Invalid BoardLotQty");

                                // Integer fields use Int32.TryParse with the current culture and
                                // integer style, so thousands separators or decimal points make
                                // the parse fail and abort the whole batch.
                                sTmp = (oNM1.OMgetDataString(181, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nIssueRate = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nIssueRate))
                                        throw new Exception("Invalid Issuerate");

                                // Text outside the Int32 range also fails to parse and throws, so
                                // a very large figure stops processing rather than wrapping.
                                sTmp = (oNM1.OMgetDataString(64, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nOI = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nOI))
                                        throw new Exception("Invalid OpenInterest");

                                sTmp = (oNM1.OMgetDataString(63023, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nUppPriceRange = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nUppPriceRange))
                                        throw new Exception("Invalid HighPriceRange");

                                sTmp = (oNM1.OMgetDataString(63022, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nLowPriceRange = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nLowPriceRange))
                                        throw new Exception("Invalid LowPriceRange");

                                // GetAllSymbolsCB reads the same field number as an integer too,
                                // but defaults an empty value there to -1 instead of 0.
                                sTmp = (oNM1.OMgetDataString(63005, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nTickSize = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nTickSize))
                                        throw new Exception("Invalid TickSize");

                                sTmp = (oNM1.OMgetDataString(63048, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nPriceQuotation = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nPriceQuotation))
                                        throw new Exception("Invalid PriceQuatation");

                                // Field 55 is also parsed by GetAllSymbolsCB, where an empty value
                                // becomes -1 rather than the 0 used here.
                                sTmp = (oNM1.OMgetDataString(55, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nLotsSize = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nLotsSize))
                                        throw new Exception("Invalid LotSize");

                                sTmp = (oNM1.OMgetDataString(63063, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nTotalOI = 0;
                                else
                                    if (!Int32.TryParse(sTmp, out nTotalOI))
                                        throw new Exception("Invalid TotalOpenInterest");

                                // Double fields parse with the invariant culture, allowing sign,
                                // decimal point, exponent and thousands separators: "1,000.25"
                                // gives 1000.25 and "1e3" gives 1000 on any machine locale.
                                sTmp = (oNM1.OMgetDataString(63067, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nPriceDen = 1;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nPriceDen))
                                        throw new Exception("Invalid PriceDen");

                                // Numerator and denominator are parsed independently; an empty
                                // value in one leaves 1 for that one only.
                                sTmp = (oNM1.OMgetDataString(63066, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nPriceNum = 1;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nPriceNum))
                                        throw new Exception("Invalid PriceNum");

                                sTmp = (oNM1.OMgetDataString(63057, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nGenDen = 1;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nGenDen))
                                        throw new Exception("Invalid GenDen");

                                sTmp = (oNM1.OMgetDataString(63051, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nGenNum = 1;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nGenNum))
                                        throw new Exception("Invalid GenNum");

                                // From here on the doubles default to 0 when empty, not 1.
                                sTmp = (oNM1.OMgetDataString(10104, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nMaxOrderSize = 0;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nMaxOrderSize))
                                        throw new Exception("Invalid MaxOrderSize");

                                // A non-numeric value such as "N/A" throws "Invalid WarningQty"
                                // and stops the remaining messages.
                                sTmp = (oNM1.OMgetDataString(63016, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nWarnQty = 0;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nWarnQty))
                                        throw new Exception("Invalid WarningQty");

                                sTmp = (oNM1.OMgetDataString(63015, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nFreezeQty = 0;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nFreezeQty))
                                        throw new Exception("Invalid FreezeQty");

                                sTmp = (oNM1.OMgetDataString(63014, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nCapIssueSize = 0;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nCapIssueSize))
                                        throw new Exception("Invalid IssueCapital");

                                sTmp = (oNM1.OMgetDataString(64043, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nExpMarg = 0;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nExpMarg))
                                        throw new Exception("Invalid ExposureMargin");

                                sTmp = (oNM1.OMgetDataString(64668, 0) ?? "").Trim();
                                if (sTmp == "")
                                    nMinRedQty = 0;
                                else
                                    if (!Double.TryParse(sTmp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nMinRedQty))
                                        throw new Exception("Invalid MinRedemptionQty");

                                // Arguments are positional and many share a type, so reordering
                                // them would still compile but deliver values to the wrong
                                // parameters.
                                CGeneral.oINestRespCB.SendSecurityInfo(sExchgSeg, sExchTs, sToken, sISIN, sTrdSym, sSymName, sExpDt, sStrike, sOptType, sIssueStart, sIssueEnd, sMarketType, sBackOfflineEq, sBackOfflDer, sMarginPer, sIntRateFnO, sIntRateEq, sUppCKTLmt, sLowCKTLmt, sUnderToken, sInstName, sLastUpdTime, sPriceBand, sDisablePledge, sRecordDate, sRedmptDate, sNdsConditionWord, nMarginApplicability, nLotSize, nIssueRate, nOI, nUppPriceRange, nLowPriceRange, nTickSize, nPriceDen, nPriceNum, nGenDen, nGenNum, nPriceQuotation, nMaxOrderSize, nWarnQty, nFreezeQty, nCapIssueSize, nExpMarg, sSegProdCodeList, sYield, sAsmRmkCode, nLotsSize, sIndustry, sBasicIndustry, sISTradesAsSecurity, sSecurityType, sProdType, nMinRedQty, sZeroCoupInd, nTotalOI, sExpiry);
                            }
                            // Reached only when every message parsed; any exception jumps straight
                            // to the catch.
                            CGeneral.oINestRespCB.GetSecurityInfoEnd();
                        }
                        else
                        {
                            sMessage = "";
                            // Joins all RP_CODE values with '|' and trims trailing separators:
                            // "E1" and "E2" become "E1|E2", which is thrown and reported as
                            // "[SecurityInfoCB_notify]: E1|E2".
                            for (int i = 0; i <= oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage += oErrorNM.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd('|');

                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // All exceptions raised in the try, including any from the receiver calls, end
                // here with code 0.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
