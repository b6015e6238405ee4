/*
 * Forwards user details from a successful reply. Each reply message whose field 63001 is empty
 * after trimming produces one SendUserDetails call carrying branch, broker, user type and a
 * '|'-joined product-type list. All of these calls sit between GetUserDetailsStart and
 * GetUserDetailsEnd. Messages with a non-empty 63001 value are skipped without notice. A non-empty
 * first RP_CODE value is joined into an exception message and, like any other failure, is reported
 * once through ErrorNotify with code 0.
 */
using System;

using com.prideren.omne;
using om = com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{

    class GetUserDetailsCB : RqCb
    {
        private string _sClassName = "GetUserDetailsCB";

        public void notify(om.OMRequest oRq, om.OMNM oNM, object oContext)
        {
            string sLoginSts = "";
            string sMsg = "";
            try
            {
                string sBranchId = "";
                string sBroker = "";
                string sUserType = "";
                string sProductTypes = "";
                int ictr;
                int nCount;

                if (oRq.OMgetRpCount() > 0)
                {
                   om.OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetUserDetailsStart();
                            System.Collections.ArrayList oRpMsgs = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();
                            for (ictr = 0; ictr < oRpMsgs.Count; ictr++)
                            {
                               om.OMNM oRpMsgNM = (om.OMNM)oRpMsgs[ictr];
                                sLoginSts = (oRpMsgNM.OMgetDataString(63001, 0) ?? "").Trim();
                                // Only messages with an empty value here are forwarded. Start and
                                // End are still sent even when every message is skipped.
                                if (sLoginSts == "")
                                {
                                    sBranchId = (oRpMsgNM.OMgetDataString(64053, 0) ?? "").Trim();
                                    sBroker = (oRpMsgNM.OMgetDataString(64056, 0) ?? "").Trim();
                                    sUserType = (oRpMsgNM.OMgetDataString(54036, 0) ?? "").Trim();
                                    nCount = oRpMsgNM.OMgetFieldCount(64030);
                                    // Reset for each message, so product types never carry over
                                    // from an earlier message.
                                    sProductTypes = "";
                                    for (int ictr2 = 0; ictr2 < nCount; ictr2++)
                                    { 
                                        // Example: values " A","B " become "A|B|", and the trim
                                        // below leaves "A|B". With no 64030 fields the string
                                        // stays empty.
                                        sProductTypes = sProductTypes + (oRpMsgNM.OMgetDataString(64030, ictr2) ?? "").Trim() + "|";
                                    }
                                    // TrimEnd drops every trailing '|'. So if the last values trim
                                    // to empty, for example "A","", the result is "A" rather than
                                    // "A|".
                                    if (sProductTypes.EndsWith("|"))
                                        sProductTypes = sProductTypes.TrimEnd(new char[] { '|' });
                                    CGeneral.oINestRespCB.SendUserDetails(sBranchId, sBroker, sUserType, sProductTypes);
                                }
                            }
                            CGeneral.oINestRespCB.GetUserDetailsEnd();
                        }
                        else
                        {
                            sMsg = "";
                            // Reuses the outer ictr. The success loop and this loop are on
                            // separate branches, so they never share a run.
                            for (ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                            {
                                sMsg = sMsg + oRpNM.OMgetDataString(FIELDS.RP_CODE, ictr) + "|";
                            }
                            sMsg = sMsg.TrimEnd("|".ToCharArray());
                            throw new System.Exception(sMsg);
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
