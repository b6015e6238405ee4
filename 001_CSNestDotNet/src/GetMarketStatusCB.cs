/*
 * Relays a market-status reply to CGeneral.oINestRespCB. It applies the same checks as the order
 * callbacks: an empty reply or missing CODE_MSG value returns silently, and non-empty CODE_MSG
 * text becomes an error. Otherwise it raises GetMarketStatusStart, one MarketStatusNotify per
 * message in the first response, and then GetMarketStatusEnd. Any exception is reported through
 * ErrorNotify.
 */
using System;
using System.Collections;
using com.prideren.omne;
using com.prideren.omne.ose;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    class GetMarketStatusCB : RqCb
    {
        private string _sClassName = "GetMarketStatusCB";

        public void notify(OMRequest oRq, OMNM oNM, System.Object oContext)
        {
            string sErrMsg="";
            try
            {
                string sSecurityID = "";
                string sExchange = "";
                string sMarketCondition = "";
                string sAdditionalInfo = "";

                if (oRq.OMgetRpCount() <= 0)
                    return;

                OMNM oMsgRecd = oRq.OMgetRp(0).OMgetRpCodeMsg();
                if (oMsgRecd.OMgetFieldCount((int)ORSConstants.EFIXFldId.CODE_MSG) <= 0)
                    return;

                // A non-empty first CODE_MSG entry fails the reply; all entries are joined with
                // "|" and trailing pipes are trimmed, so "E1", "E2" give "E1|E2".
                if (!(oMsgRecd.OMgetDataString((int)ORSConstants.EFIXFldId.CODE_MSG, 0) ?? "").Equals(""))
                {
                    sErrMsg = "";
                    for (int i = 0; i <= oMsgRecd.OMgetFieldCount((int)ORSConstants.EFIXFldId.CODE_MSG) - 1; i++)
                    {
                        sErrMsg = sErrMsg + oMsgRecd.OMgetDataString((int)ORSConstants.EFIXFldId.CODE_MSG, i) + "|";
                    }
                    sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                    throw new System.Exception(sErrMsg);
                }

                CGeneral.oINestRespCB.GetMarketStatusStart();
                ArrayList arMsgList = oRq.OMgetRp(0).OMgetRpMsgs();
                // There is no per-message guard, so an exception from MarketStatusNotify stops the
                // loop and GetMarketStatusEnd is not raised.
                for (int j = 0; j < arMsgList.Count; j++)
                {
                    OMNM oOrderMsg = (OMNM)arMsgList[j];
                    // The four values are read from ACCOUNT_ID, MIC_VENUE, SIDE and MARKET_STATUS
                    // and passed on in that order as trimmed strings. Nothing is parsed, so no
                    // message can fail on format.
                    sSecurityID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ACCOUNT_ID, 0) ?? "").Trim();
                    sExchange = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.MIC_VENUE, 0) ?? "").Trim();
                    sMarketCondition = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SIDE, 0) ?? "").Trim();
                    sAdditionalInfo = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.MARKET_STATUS, 0) ?? "").Trim();
                    CGeneral.oINestRespCB.MarketStatusNotify(sSecurityID, sExchange, sMarketCondition, sAdditionalInfo);
                }
                CGeneral.oINestRespCB.GetMarketStatusEnd();
            }
            catch (System.Exception e)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }
}
