/*
 * Streams an order book reply to CGeneral.oINestRespCB as OfsOrderBookStart, one OfsOrderBookResp
 * per response message, then OfsOrderBookEnd. The sequence runs only when the first RP_CODE of
 * response 0 is null or empty. Each row's 46 strings are read from numbered fields of its message,
 * with null turned into "" and the result trimmed. A non-empty first code sends the pipe-joined
 * codes to ErrorNotify via a throw, and no Start or End is issued. An exception partway through
 * the rows also ends at ErrorNotify without OfsOrderBookEnd.
 */
using System;
using System.Collections;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class OfsOrderBookCB : RqCb
    {
        /// <summary>
        /// Used only in the ErrorNotify text, as "[OfsOrderBookCB_notify]: ...".
        /// </summary>
        private string _sClassName = "OfsOrderBookCB";

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            // Holds the joined RP_CODE values on the failure path only.
            string sMessage = "";
            try
            {
                // Each row variable starts as "" and is reassigned on every loop pass, so values
                // never leak from one order into the next. A field that is absent or only
                // whitespace reaches the handler as "".
                string sServiceName = "";
                string sStatus = "";
                string sListenerName = "";
                string sAlertId = "";
                string sAMO = "";
                string sFilledQty = "";
                // Read from field 64001 and passed as the seventh argument.
                string sRejReason = "";
                string sTag = "";
                string sStopLossVal = "";
                // Field 30029, passed in position ten after the stop-loss value.
                string sProCli = "";
                string sOrderDateTime = "";
                string sOrderValidUpto = "";
                string sClientId = "";
                // Field 10852. It is separate from sBuySellIndi, which comes from field 64750 even
                // though its source comment has the same label.
                string sTransactionType = "";
                string sAlgoCategory = "";
                // Field 10027, passed right after sAlgoCategory.
                string sAlgoID = "";
                string sGoodTillDate = "";
                string sStrategy = "";
                string sOrderVal = "";
                // Field 10332, passed just before sOrderId.
                string sLegOrderFlg = "";
                // Field 64170. It is distinct from sAppOrderID, which comes from field 10610.
                string sOrderId = "";
                string sExch = "";
                string sSegment = "";
                // Despite its name, this is filled from field 30024 under the label "Sub Segment".
                string sSeries = "";
                // Field 63001, passed between sSeries and sSymbol.
                string sScripCode = "";
                string sSymbol = "";
                string sBuySellIndi = "";
                string sOrderPrice = "";
                string sOrderQty = "";
                string sOrderType = "";
                // Field 10303, passed after sOrderType.
                string sPan = "";
                // Field 20008. sConfirmStatus, a separate value, comes from field 12005.
                string sOrderStatus = "";
                string sOrderSecCategory = "";
                string sOnBehalfOf = "";
                string sAvgPrice = "";
                // Field 64954. The handler gets filled, pending and total quantities as separate
                // strings (fields 10100, 64954 and 54103), with no arithmetic done here.
                string sPendingQty = "";
                string sLegMultiplier = "";
                // The three spread values come from fields 63152, 63022 and 63023 and are passed
                // in the order 3, 2, 1.
                string sSpreadVal3 = "";
                string sSpreadVal2 = "";
                string sSpreadVal = "";
                string sTotalQty = "";
                string sConfirmStatus = "";
                // Numerator and denominator (fields 64025 and 64927) are forwarded as raw strings.
                // No division or number parsing happens in this method.
                string sPriceNumerator = "";
                string sPriceDenominator = "";
                // Field 3, passed as the 45th argument.
                string sUcc = "";
                string sAppOrderID = "";

                // A reply without responses produces no callback of any kind.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMErrors = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // If the code message has no RP_CODE entries, the method also returns without
                    // calling the handler.
                    if (oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // Only the first code is tested: codes "", "E4" still lead to the row
                        // sequence.
                        if (((oNMErrors.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")) // Success
                        {
                            // Sent before any row. An empty message list gives OfsOrderBookStart
                            // immediately followed by OfsOrderBookEnd.
                            CGeneral.oINestRespCB.OfsOrderBookStart();

                            ArrayList aRps = oRq.OMgetRp(0).OMgetRpMsgs(); // Response Messages
                            // Orders are delivered in list order, one callback per response
                            // message.
                            for (int ic = 0; ic < aRps.Count; ic++)
                            {
                                // A non-OMNM element throws InvalidCastException here, which stops
                                // the sequence before OfsOrderBookEnd.
                                OMNM aRpMsg = (OMNM)aRps[ic];

                                // Service Name
                                sServiceName = ((aRpMsg.OMgetDataString(31003, 0) == (null)) ? "" : aRpMsg.OMgetDataString(31003, 0)).Trim();

                                // Status
                                sStatus = ((aRpMsg.OMgetDataString(64056, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64056, 0)).Trim();

                                // Listener Name
                                sListenerName = ((aRpMsg.OMgetDataString(54001, 0) == (null)) ? "" : aRpMsg.OMgetDataString(54001, 0)).Trim();

                                // All Alert Id
                                sAlertId = ((aRpMsg.OMgetDataString(54002, 0) == (null)) ? "" : aRpMsg.OMgetDataString(54002, 0)).Trim();

                                // AMO
                                sAMO = ((aRpMsg.OMgetDataString(13034, 0) == (null)) ? "" : aRpMsg.OMgetDataString(13034, 0)).Trim();

                                // Filled Quanity
                                sFilledQty = ((aRpMsg.OMgetDataString(10100, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10100, 0)).Trim();

                                // Rejection Reason
                                sRejReason = ((aRpMsg.OMgetDataString(64001, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64001, 0)).Trim();

                                // Tag
                                sTag = ((aRpMsg.OMgetDataString(64820, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64820, 0)).Trim();

                                // Stop Loss Value
                                sStopLossVal = ((aRpMsg.OMgetDataString(50110, 0) == (null)) ? "" : aRpMsg.OMgetDataString(50110, 0)).Trim();

                                // Respective Client Code
                                sProCli = ((aRpMsg.OMgetDataString(30029, 0) == (null)) ? "" : aRpMsg.OMgetDataString(30029, 0)).Trim();

                                // Order Date and Time
                                sOrderDateTime = ((aRpMsg.OMgetDataString(12003, 0) == (null)) ? "" : aRpMsg.OMgetDataString(12003, 0)).Trim();

                                // Order Valid Upto
                                sOrderValidUpto = ((aRpMsg.OMgetDataString(12004, 0) == (null)) ? "" : aRpMsg.OMgetDataString(12004, 0)).Trim();

                                // Client Id                                
                                sClientId = ((aRpMsg.OMgetDataString(10306, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10306, 0)).Trim();

                                // Transaction Type
                                sTransactionType = ((aRpMsg.OMgetDataString(10852, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10852, 0)).Trim();

                                // Algo Category
                                sAlgoCategory = ((aRpMsg.OMgetDataString(49246, 0) == (null)) ? "" : aRpMsg.OMgetDataString(49246, 0)).Trim();

                                // Algo ID                                
                                sAlgoID = ((aRpMsg.OMgetDataString(10027, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10027, 0)).Trim();

                                // Good Till Date
                                sGoodTillDate = ((aRpMsg.OMgetDataString(64916, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64916, 0)).Trim();

                                // Strategy
                                sStrategy = ((aRpMsg.OMgetDataString(54056, 0) == (null)) ? "" : aRpMsg.OMgetDataString(54056, 0)).Trim();

                                // OrderVal
                                sOrderVal = ((aRpMsg.OMgetDataString(12008, 0) == (null)) ? "" : aRpMsg.OMgetDataString(12008, 0)).Trim();

                                // LegOrderFlag
                                sLegOrderFlg = ((aRpMsg.OMgetDataString(10332, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10332, 0)).Trim();

                                // Order Id
                                sOrderId = ((aRpMsg.OMgetDataString(64170, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64170, 0)).Trim();

                                // Exchange
                                sExch = ((aRpMsg.OMgetDataString(63058, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63058, 0)).Trim();

                                // Segment
                                sSegment = ((aRpMsg.OMgetDataString(63076, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63076, 0)).Trim();

                                // Sub Segment
                                sSeries = ((aRpMsg.OMgetDataString(30024, 0) == (null)) ? "" : aRpMsg.OMgetDataString(30024, 0)).Trim();

                                // Token
                                sScripCode = ((aRpMsg.OMgetDataString(63001, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63001, 0)).Trim();

                                // Trading Symbol
                                sSymbol = ((aRpMsg.OMgetDataString(64027, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64027, 0)).Trim();

                                // Transaction Type
                                sBuySellIndi = ((aRpMsg.OMgetDataString(64750, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64750, 0)).Trim();

                                // Order Price
                                sOrderPrice = ((aRpMsg.OMgetDataString(64013, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64013, 0)).Trim();

                                // Order Quantity
                                sOrderQty = ((aRpMsg.OMgetDataString(20001, 0) == (null)) ? "" : aRpMsg.OMgetDataString(20001, 0)).Trim();

                                // Order Type
                                sOrderType = ((aRpMsg.OMgetDataString(49238, 0) == (null)) ? "" : aRpMsg.OMgetDataString(49238, 0)).Trim();

                                // PAN
                                sPan = ((aRpMsg.OMgetDataString(10303, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10303, 0)).Trim();

                                // Pending Status
                                sOrderStatus = ((aRpMsg.OMgetDataString(20008, 0) == (null)) ? "" : aRpMsg.OMgetDataString(20008, 0)).Trim();

                                // Category
                                sOrderSecCategory = ((aRpMsg.OMgetDataString(64953, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64953, 0)).Trim();

                                // On Behalf Of
                                sOnBehalfOf = ((aRpMsg.OMgetDataString(64911, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64911, 0)).Trim();

                                // Avg Traded Price
                                sAvgPrice = ((aRpMsg.OMgetDataString(64969, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64969, 0)).Trim();

                                // Pending Quantity
                                sPendingQty = ((aRpMsg.OMgetDataString(64954, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64954, 0)).Trim();

                                // Leg Multiplier
                                sLegMultiplier = ((aRpMsg.OMgetDataString(64051, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64051, 0)).Trim();

                                // Leg_3_Initiit_Multipl
                                sSpreadVal3 = ((aRpMsg.OMgetDataString(63152, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63152, 0)).Trim();

                                // Leg_2_Initiit_Multipl
                                sSpreadVal2 = ((aRpMsg.OMgetDataString(63022, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63022, 0)).Trim();

                                // Leg_1_Initiit_Multipl
                                sSpreadVal = ((aRpMsg.OMgetDataString(63023, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63023, 0)).Trim();

                                // Total Quantity
                                sTotalQty = ((aRpMsg.OMgetDataString(54103, 0) == (null)) ? "" : aRpMsg.OMgetDataString(54103, 0)).Trim();

                                // Confirmation Status
                                sConfirmStatus = ((aRpMsg.OMgetDataString(12005, 0) == (null)) ? "" : aRpMsg.OMgetDataString(12005, 0)).Trim();

                                // Price Numerator
                                sPriceNumerator = ((aRpMsg.OMgetDataString(64025, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64025, 0)).Trim();

                                // Price Denominator
                                sPriceDenominator = ((aRpMsg.OMgetDataString(64927, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64927, 0)).Trim();

                                // Unique Client Code
                                sUcc = ((aRpMsg.OMgetDataString(3, 0) == (null)) ? "" : aRpMsg.OMgetDataString(3, 0)).Trim();

                                // Customer Ref  Sess
                                sAppOrderID = ((aRpMsg.OMgetDataString(10610, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10610, 0)).Trim();

                                // Positional call with 46 string arguments. Because every
                                // parameter is a string, a mismatched order still compiles, so
                                // this list must follow OfsOrderBookResp's parameters exactly.
                                CGeneral.oINestRespCB.OfsOrderBookResp(
                                        sServiceName, sStatus, sListenerName, sAlertId, sAMO, sFilledQty, sRejReason,
                                        sTag, sStopLossVal, sProCli, sOrderDateTime, sOrderValidUpto, sClientId,
                                        sTransactionType, sAlgoCategory, sAlgoID, sGoodTillDate, sStrategy, sOrderVal,
                                        sLegOrderFlg, sOrderId, sExch, sSegment, sSeries, sScripCode, sSymbol,
                                        sBuySellIndi, sOrderPrice, sOrderQty, sOrderType, sPan, sOrderStatus,
                                        sOrderSecCategory, sOnBehalfOf, sAvgPrice, sPendingQty, sLegMultiplier,
                                        sSpreadVal3, sSpreadVal2, sSpreadVal, sTotalQty, sConfirmStatus, sPriceNumerator,
                                        sPriceDenominator, sUcc, sAppOrderID);
                            }

                            // Only runs after every row was sent without an exception. Otherwise
                            // the handler sees Start, a partial set of rows and then an
                            // ErrorNotify.
                            CGeneral.oINestRespCB.OfsOrderBookEnd();
                        }
                        else
                        {
                            // The failure path sends no Start or End to the handler.
                            sMessage = "";
                            for (int i = 0; i <= oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                // Example: codes "O1","O2" accumulate to "O1|O2|".
                                sMessage = sMessage + oNMErrors.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            // TrimEnd removes all trailing pipes, so "O1|O2|" becomes "O1|O2", and
                            // an empty last code leaves no extra separator.
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // The local catch reports this as "[OfsOrderBookCB_notify]: O1|O2".
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches the deliberate throw and any library or cast exception, so every error
                // leaves notify through ErrorNotify with 0 as the first argument.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
