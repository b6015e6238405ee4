/*
 * Handles the reply carrying exchange messages. On success (the first RP_CODE value is empty) it
 * makes one SendExchMessages call per reply message, placed between GetExchMessagesStart and
 * GetExchMessagesEnd. A non-empty code is turned into an exception and, like any other failure, is
 * reported once through ErrorNotify with code 0. No reply, or no RP_CODE field, produces no
 * callback at all.
 */
using System;

using com.prideren.omne;
using om = com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class GetExchMessagesCB : RqCb
    {
        private string _sClassName = "GetExchMessagesCB";

        public void notify(om.OMRequest oRq, om.OMNM oNM, object oContext)
        {
            string sMsg = "";
            try
            {
                string sExch = "";
                string sMsgText = "";
                if (oRq.OMgetRpCount() > 0)
                {
                    om.OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetExchMessagesStart();
                            System.Collections.ArrayList oRpMsgs = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int ictr = 0; ictr < oRpMsgs.Count; ictr++)
                            {
                                om.OMNM oRpMsgNM = (om.OMNM)oRpMsgs[ictr];
                                // Both values are trimmed and null becomes empty, so a message
                                // lacking either field still produces a call, with empty strings.
                                sExch = (oRpMsgNM.OMgetDataString(63074, 0) ?? "").Trim();
                                sMsgText = (oRpMsgNM.OMgetDataString(50100, 0) ?? "").Trim();
                                CGeneral.oINestRespCB.SendExchMessages(sExch, sMsgText);
                            }
                            // Not reached if anything in the loop throws, so Start can arrive
                            // without End.
                            CGeneral.oINestRespCB.GetExchMessagesEnd();
                        }
                        else
                        {
                            sMsg = "";
                            for (int ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                            {
                                // Example: codes "E1","E2" build "E1|E2|", which is trimmed to
                                // "E1|E2" before being thrown; the catch then prefixes the class
                                // tag.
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
