/*
 * Turns a successful exchanges reply into a series of GetExchanges calls, one per occurrence of
 * field 63001 across all reply messages, placed between GetExchangesStart and GetExchangesEnd.
 * Success means the first RP_CODE value of reply 0 is null or empty. Otherwise the codes are
 * joined with '|', thrown, and reported through ErrorNotify with code 0.
 */
using System;

using com.prideren.omne;
using om = com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class GetExchangesCB : RqCb
    {
        string _sClassName = "GetExchangesCB";

        public void notify(om.OMRequest oRq, om.OMNM oNM, object oContext)
        {
            string sMsg = "";
            try
            {
                string sExchange = "";
                if (oRq.OMgetRpCount() > 0)
                {
                   om.OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetExchangesStart();
                            System.Collections.ArrayList oRpMsgs = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();

                            for (int ictr = 0; ictr < oRpMsgs.Count; ictr++)
                            {
                                om.OMNM oRpMsgNM = (om.OMNM)oRpMsgs[ictr];
                                // A single message may repeat field 63001, and every occurrence is
                                // sent in order. A message without the field contributes nothing.
                                // Example: two messages holding 2 and 1 values give three
                                // GetExchanges calls.
                                int ti_nexch = oRpMsgNM.OMgetFieldCount(63001);
                                for (int ictr2 = 0; ictr2 <= ti_nexch - 1; ictr2++)
                                {
                                    // Unlike the exchange values read in GetExchMessagesCB and
                                    // GetIndexNamesCB, these are not trimmed.
                                    sExchange = oRpMsgNM.OMgetDataString(63001, ictr2) ?? "";
                                    CGeneral.oINestRespCB.GetExchanges(sExchange);
                                }
                            }
                            CGeneral.oINestRespCB.GetExchangesEnd();
                        }
                        else
                        {
                            sMsg = "";
                            for (int ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                            {
                                sMsg = sMsg + oRpNM.OMgetDataString(FIELDS.RP_CODE, ictr) + "|";
                            }
                            sMsg = sMsg.TrimEnd("|".ToCharArray());
                            // Thrown only to reach the catch below, which adds the class tag and
                            // calls ErrorNotify. Neither Start nor End is sent on this path.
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
