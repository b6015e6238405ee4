/*
 * Handles the reply to a symbol-list request. When the first reply's first RP_CODE value is empty,
 * it sends GetAllSymbolsStart, then one GetAllSymbols call per payload message, then
 * GetAllSymbolsEnd, and tags each call with the caller-set sExchSeg. Each message is read field by
 * field, and an empty numeric field becomes -1. A non-empty code or a number that does not parse
 * becomes an exception, and the catch reports it through ErrorNotify.
 */
using System;

using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class GetAllSymbolsCB : RqCb
    {
        String _sClassName = "GetAllSymbolsCB";
        /// <summary>
        /// Echoed into every Start, row and End call but never read from the reply, so it must be
        /// assigned on this instance before notify runs.
        /// </summary>
        public String sExchSeg = "";
        /// <summary>
        /// Only the first reply is examined; with no reply, or no RP_CODE field in it, the method
        /// returns without calling the receiver at all.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sMessage = "";
            try
            {
                String sExchange = "";
                String sToken = "";
                String sExchangeInstType = "";
                String sFullSymbol = "";
                String sShortSymbol = "";
                String sUnderToken = "";
                String sOptionType = "";
                String sInstName = "";
                String sInstType = "";
                String sISIN = "";
                String sSeries = "";
                String sIndustry = "";
                String sBasicIndustry = "";
                String sMoToken = "";

                // Declared once and overwritten for each message; every parse block below assigns
                // its variable either -1 or the parsed value, so nothing carries over from the
                // previous row.
                Double nStrike = 0;

                int nLotSize = 0;
                int nTickSize = 0;
                int nMultiplier = 0;
                int nPrecision = 0;
                long nExpDt = 0;
                 
                int nRps = oRq.OMgetRpCount();
                if (nRps > 0)
                {
                    OMNM oErrorNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        string sData = oErrorNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "";
                        // Only the first RP_CODE value decides success: empty means the payload is
                        // processed, even if later code entries exist.
                        if (sData == "")
                        {
                            CGeneral.oINestRespCB.GetAllSymbolsStart(sExchSeg);

                            // The reply is cast to OMResponse to reach its message list; each
                            // entry produces one GetAllSymbols call.
                            System.Collections.ArrayList oMsgs = ((com.prideren.omne.ose.OMResponse)oRq.OMgetRp(0)).OMgetRpMsgs();
                            for (int nMsg = 0; nMsg < oMsgs.Count; nMsg++)
                            {
                                OMNM oNM1 = (OMNM)oMsgs[nMsg];

                                sExchange = oNM1.OMgetDataString(10100, 0) ?? "";
                                sToken = oNM1.OMgetDataString(10610, 0) ?? "";
                                sExchangeInstType = oNM1.OMgetDataString(63100, 0) ?? "";
                                sFullSymbol = oNM1.OMgetDataString(3, 0) ?? "";
                                sShortSymbol = oNM1.OMgetDataString(63006, 0) ?? "";
                                sUnderToken = oNM1.OMgetDataString(64613, 0) ?? "";
                                sOptionType = oNM1.OMgetDataString(63003, 0) ?? "";
                                sInstName = oNM1.OMgetDataString(61002, 0) ?? "";
                                sInstType = oNM1.OMgetDataString(63007, 0) ?? "";
                                sISIN = oNM1.OMgetDataString(49033, 0) ?? "";
                                sSeries = oNM1.OMgetDataString(10611, 0) ?? "";
                                sIndustry = oNM1.OMgetDataString(64828, 0) ?? "";
                                sBasicIndustry = oNM1.OMgetDataString(54058, 0) ?? "";
                                sMoToken = oNM1.OMgetDataString(10106, 0) ?? "";

                                // Empty maps to the sentinel -1; otherwise the text is parsed with
                                // the invariant culture, allowing exponents and thousands
                                // separators, so "1,250.5" gives 1250.5 and "abc" throws "Invalid
                                // StrikePrice".
                                String sStrike = oNM1.OMgetDataString(66, 0) ?? "";
                                if (sStrike == "")
                                    nStrike = -1;
                                else
                                    if ((!Double.TryParse(sStrike, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out nStrike)))
                                        throw new Exception("Invalid StrikePrice");


                                // Int32.TryParse here uses the current culture and integer style,
                                // so "75" gives 75 but "1,000" or "2.5" fails and throws,
                                // abandoning the remaining messages.
                                String sLotSize = oNM1.OMgetDataString(55, 0) ?? "";
                                if (sLotSize == "")
                                    nLotSize = -1;
                                else
                                    if ((!Int32.TryParse(sLotSize, out nLotSize)))
                                        throw new Exception("Invalid LotSize");


                                String sTickSize = oNM1.OMgetDataString(63005, 0) ?? "";
                                if (sTickSize == "")
                                    nTickSize = -1;
                                else
                                    if ((!Int32.TryParse(sTickSize, out nTickSize)))
                                        throw new Exception("Invalid TickSize");


                                String sMultiplier = oNM1.OMgetDataString(63176, 0) ?? "";
                                if (sMultiplier == "")
                                    nMultiplier = -1;
                                else
                                    if ((!Int32.TryParse(sMultiplier, out nMultiplier)))
                                        throw new Exception("Invalid Multiplier");


                                String sPrecision = oNM1.OMgetDataString(63050, 0) ?? "";
                                if (sPrecision == "")
                                    nPrecision = -1;
                                else
                                    if ((!Int32.TryParse(sPrecision, out nPrecision)))
                                        throw new Exception("Invalid Precision");


                                // Parsed as Int64 rather than Int32; an empty field again gives
                                // -1.
                                String sExpDt = oNM1.OMgetDataString(46002, 0) ?? "";
                                if (sExpDt == "")
                                    nExpDt = -1;
                                else
                                    if ((!Int64.TryParse(sExpDt, out nExpDt)))
                                        throw new Exception("Invalid ExpiryDate");


                                // Strings arrive as empty when their field is absent, numbers as
                                // -1; many arguments share a type, so a reordering would still
                                // compile but misplace values.
                                CGeneral.oINestRespCB.GetAllSymbols(sExchSeg, sExchange, sToken, sExchangeInstType, sFullSymbol,
                                                                        sShortSymbol, sMoToken, nStrike, nLotSize, nTickSize, nMultiplier,
                                                                            nPrecision, nExpDt, sOptionType, sInstName, sInstType,
                                                                                sISIN, sSeries, sIndustry, sBasicIndustry, sUnderToken);
                            }
                            // Reached only if every message parsed; an exception inside the loop
                            // skips this, leaving the receiver with Start and some rows but no
                            // End, followed by ErrorNotify.
                            CGeneral.oINestRespCB.GetAllSymbolsEnd(sExchSeg);
                        }
                        else
                        {
                            sMessage = "";
                            // Joins every RP_CODE value with '|' and then strips trailing
                            // separators: codes "E1" and "E2" give "E1|E2".
                            for (int i = 0; i <= oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage += oErrorNM.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd('|');

                            // The catch formats this as "[GetAllSymbolsCB_notify]: E1|E2" with
                            // code 0.
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
              CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
           }

       }
   }
}
