/*
 * Reports the outcome of an IPO order modification by calling IpoModifyOrderResp once for each
 * reply message, with no start or end markers. Only the first reply on oRq is examined. A
 * non-empty first reply code is thrown as an exception, so the "|"-joined codes reach ErrorNotify
 * with code 0 instead. No reply, or no code field, means no callback.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;

namespace CSNestDotNet
{
    class IpoModifyOrderCB : RqCb
    {
        private String _sClassName = "IpoModifyOrderCB";
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                string sStat = "";
                string sRepType = "";
                string sResult = "";

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM rpCodeMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)   //: If there's no Fix Rp_code: message
                    {
                        // An empty or null first code is success, but success still sends nothing
                        // if the reply holds zero data messages.
                        if ((rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            ArrayList aRpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();

                            for (int iCtr = 0; iCtr < aRpMsgs.Count; iCtr++)
                            {
                                OMNM oNMn = ((OMNM)aRpMsgs[iCtr]);
                                // Only value 0 of each field is read, with null turned into "" and
                                // whitespace trimmed. The locals are reassigned for every message.
                                sStat = (oNMn.OMgetDataString(49166, 0) ?? "").Trim();  //: FIELD_stat
                                sRepType = (oNMn.OMgetDataString(10303, 0) ?? "").Trim();   //: FIELD_rep_type
                                sResult = (oNMn.OMgetDataString(64820, 0) ?? "").Trim();    //: FIELD_result

                                CGeneral.oINestRespCB.IpoModifyOrderResp(sStat, sRepType, sResult);
                            }
                        }
                        else
                        {
                            for (int iCtr = 0; iCtr <= rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iCtr++)
                            {
                                sErrMsg = sErrMsg + rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, iCtr) + "|";
                            }

                            // Codes "E1" and "E2" become "E1|E2|" in the loop and "E1|E2" after
                            // TrimEnd.
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
