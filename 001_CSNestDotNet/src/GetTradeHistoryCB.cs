/*
 * Turns the reply to a trade-history request into a sequence of TradeHistory calls on
 * CGeneral.oINestRespCB, placed between TradeHistoryStart and TradeHistoryEnd. Each returned
 * message is read into trimmed strings and three fields are parsed as numbers. The leg number then
 * picks which symbol, token, request type and segment flag go into the call, while all other
 * arguments are the same for every leg. Reply error codes, parse failures and any other exception
 * are reported through one ErrorNotify call instead of End.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    /// <summary>
    /// Apart from the name used in error text, the class keeps no state, so each reply is handled
    /// on its own.
    /// </summary>
    internal class GetTradeHistoryCB : RqCb
    {
        private string _sClassName = "GetTradeHistoryCB";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sMessage = "";

            try
            {
                // The method sends nothing to the sink when there is no reply part or no RP_CODE
                // entry. Only the first reply part is used, and an empty or null first code means
                // success.
                if (oRq.OMgetRpCount() > 0)
                {
                    var oNM1 = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oNM1.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oNM1.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")//Success
                        {
                            // Start is sent before the loop, so an empty message list still
                            // produces Start followed directly by End.
                            CGeneral.oINestRespCB.TradeHistoryStart();

                            var Msgs = oRq.OMgetRp(0).OMgetRpMsgs();

                            for (int i = 0; i < Msgs.Count; i++)
                            {
                                OMNM _oNM1 = (OMNM)Msgs[i];

                                // Every field is read at index 0, with null turned into "" and
                                // whitespace trimmed. The leg 2 and leg 3 fields are read for
                                // every message, even when the leg number then selects leg 1.
                                var sClientCode = (_oNM1.OMgetDataString(64001, 0) ?? "").Trim();
                                var sExchangeSeg = (_oNM1.OMgetDataString(63001, 0) ?? "").Trim();
                                var sTransactionType = (_oNM1.OMgetDataString(10303, 0) ?? "").Trim();
                                var sDiscloseQuantity = (_oNM1.OMgetDataString(12008, 0) ?? "").Trim();
                                var sIsSelectAllSegment = (_oNM1.OMgetDataString(12003, 0) ?? "").Trim();
                                var sBranchCode = (_oNM1.OMgetDataString(20001, 0) ?? "").Trim();
                                var sAddiOrderDetails = (_oNM1.OMgetDataString(54025, 0) ?? "").Trim();
                                var sRequestType = (_oNM1.OMgetDataString(49238, 0) ?? "").Trim();
                                var sFillPrice = (_oNM1.OMgetDataString(10307, 0) ?? "").Trim();
                                var sFillSize = (_oNM1.OMgetDataString(10308, 0) ?? "").Trim();
                                var sFillBeyondPrice = (_oNM1.OMgetDataString(10310, 0) ?? "").Trim();
                                var sFillAheadPrice = (_oNM1.OMgetDataString(10309, 0) ?? "").Trim();
                                var sFillEPrice = (_oNM1.OMgetDataString(10311, 0) ?? "").Trim();
                                var sRemarks = (_oNM1.OMgetDataString(54056, 0) ?? "").Trim();
                                var sToken = (_oNM1.OMgetDataString(10100, 0) ?? "").Trim();
                                var sSymbol = (_oNM1.OMgetDataString(63100, 0) ?? "").Trim();
                                var sDateTime = (_oNM1.OMgetDataString(31003, 0) ?? "").Trim();
                                var sOrderType = (_oNM1.OMgetDataString(54001, 0) ?? "").Trim();
                                var sFillLeg = (_oNM1.OMgetDataString(64650, 0) ?? "").Trim();
                                var sProductType = (_oNM1.OMgetDataString(64016, 0) ?? "").Trim();
                                var sAccountId = (_oNM1.OMgetDataString(10300, 0) ?? "").Trim();
                                var sAlgoId = (_oNM1.OMgetDataString(10301, 0) ?? "").Trim();
                                var sLocalOrderId = (_oNM1.OMgetDataString(10201, 0) ?? "").Trim();
                                var sOpt = (_oNM1.OMgetDataString(64030, 0) ?? "").Trim();
                                var sPairId = (_oNM1.OMgetDataString(64970, 0) ?? "").Trim();
                                var sMarketId = (_oNM1.OMgetDataString(63070, 0) ?? "").Trim();
                                var sExpiry = (_oNM1.OMgetDataString(54158, 0) ?? "").Trim();
                                // The fields named after their tag, such as sField64005, are
                                // passed through as text in the same argument positions for every
                                // leg.
                                var sField64005 = (_oNM1.OMgetDataString(64005, 0) ?? "").Trim();
                                var sSymbolLeg2 = (_oNM1.OMgetDataString(64503, 0) ?? "").Trim();
                                var sIsSelectAllSegmentLeg2 = (_oNM1.OMgetDataString(64504, 0) ?? "").Trim();
                                var sTokenLeg2 = (_oNM1.OMgetDataString(64512, 0) ?? "").Trim();
                                var sSymbolLeg3 = (_oNM1.OMgetDataString(64528, 0) ?? "").Trim();
                                var sIsSelectAllSegmentLeg3 = (_oNM1.OMgetDataString(64529, 0) ?? "").Trim();
                                var sTokenLeg3 = (_oNM1.OMgetDataString(64537, 0) ?? "").Trim();
                                var sField54055 = (_oNM1.OMgetDataString(54055, 0) ?? "").Trim();
                                var sField54205 = (_oNM1.OMgetDataString(54205, 0) ?? "").Trim();
                                var sField64631 = (_oNM1.OMgetDataString(64631, 0) ?? "").Trim();
                                var sRequestTypeLeg2 = (_oNM1.OMgetDataString(64555, 0) ?? "").Trim();
                                var sRequestTypeLeg3 = (_oNM1.OMgetDataString(64605, 0) ?? "").Trim();
                                var sField64775 = (_oNM1.OMgetDataString(64775, 0) ?? "").Trim();
                                var sField61103 = (_oNM1.OMgetDataString(61103, 0) ?? "").Trim();
                                var sField64916 = (_oNM1.OMgetDataString(64916, 0) ?? "").Trim();
                                var sField64027 = (_oNM1.OMgetDataString(64027, 0) ?? "").Trim();
                                                                
                                // The leg number defaults to 1 when absent, so a message without
                                // it is sent with the leg 1 fields. Text that is not a valid short
                                // throws "Invalid FillLeg". "2" selects leg 2, while "0" or "4"
                                // parse but match no case below.
                                short sFillLegNo;
                                if (sFillLeg == "")
                                    sFillLegNo = 1;
                                else if (!short.TryParse(sFillLeg, out sFillLegNo))
                                    throw new Exception("Invalid FillLeg");

                                // The fill size is parsed with the default integer style, so
                                // "1,000" or "12.0" throw "Invalid FillSize" and an empty string
                                // gives 0.
                                int iFillSize;
                                if (sFillSize == "")
                                    iFillSize = 0;
                                else if (!int.TryParse(sFillSize, out iFillSize))
                                    throw new Exception("Invalid FillSize");

                                // Only the fill price becomes a double, read in the invariant
                                // culture with thousands separators allowed, so "1,234.5" gives
                                // 1234.5. The other price strings are forwarded as text.
                                double dFillPrice;
                                if (sFillPrice == "")
                                    dFillPrice = 0;
                                else if (!double.TryParse(sFillPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dFillPrice))
                                    throw new Exception("Invalid FillPrice");

                                // The three calls differ only in request type, segment flag,
                                // symbol and token: leg 1 uses the base fields, and legs 2 and 3
                                // use their own tags. sFillLegNo itself is passed too. A leg
                                // number outside 1–3 produces no call and no error, and the loop
                                // moves on.
                                switch (sFillLegNo)
                                {
                                    case 1:
                                        CGeneral.oINestRespCB.TradeHistory(sClientCode, iFillSize, dFillPrice, sFillEPrice, sFillBeyondPrice, sFillAheadPrice, sRequestType, sExpiry, sField64005, sFillLegNo, sIsSelectAllSegment, sBranchCode,
                                                                           sExchangeSeg, sSymbol, sProductType, sMarketId, sToken, sTransactionType, sOpt, sOrderType, sRemarks, sAddiOrderDetails, sField54055,
                                                                           sPairId, sAccountId, sAlgoId, sLocalOrderId, sDiscloseQuantity, sDateTime, sField54205, sField64631, sField64775, sField61103, sField64916, sField64027);
                                        break;
                                    case 2:
                                        CGeneral.oINestRespCB.TradeHistory(sClientCode, iFillSize, dFillPrice, sFillEPrice, sFillBeyondPrice, sFillAheadPrice, sRequestTypeLeg2, sExpiry, sField64005, sFillLegNo, sIsSelectAllSegmentLeg2, sBranchCode,
                                                                           sExchangeSeg, sSymbolLeg2, sProductType, sMarketId, sTokenLeg2, sTransactionType, sOpt, sOrderType, sRemarks, sAddiOrderDetails, sField54055,
                                                                           sPairId, sAccountId, sAlgoId, sLocalOrderId, sDiscloseQuantity, sDateTime, sField54205, sField64631, sField64775, sField61103, sField64916, sField64027);
                                        break;
                                    case 3:
                                        CGeneral.oINestRespCB.TradeHistory(sClientCode, iFillSize, dFillPrice, sFillEPrice, sFillBeyondPrice, sFillAheadPrice, sRequestTypeLeg3, sExpiry, sField64005, sFillLegNo, sIsSelectAllSegmentLeg3, sBranchCode,
                                                                           sExchangeSeg, sSymbolLeg3, sProductType, sMarketId, sTokenLeg3, sTransactionType, sOpt, sOrderType, sRemarks, sAddiOrderDetails, sField54055,
                                                                           sPairId, sAccountId, sAlgoId, sLocalOrderId, sDiscloseQuantity, sDateTime, sField54205, sField64631, sField64775, sField61103, sField64916, sField64027);
                                        break;
                                }
                            }

                            // Sent only when every message was handled without an exception.
                            CGeneral.oINestRespCB.TradeHistoryEnd();
                        }
                        else
                        {
                            // The error text is every RP_CODE entry joined by pipes, with trailing
                            // pipes removed; for example "E7" and "E9" become "E7|E9".
                            sMessage = "";
                            for (int i = 0; i <= oNM1.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNM1.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // All exceptions end here and are reported once, with code 0 and a
                // "[GetTradeHistoryCB_notify]: " prefix; none reach the caller of notify.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }
}
