/*
 * Turns the reply to a user-answer change into a single ErrorNotify call. The first argument is 1
 * with "ModifyUserAnswer SUCCESS" when reply 0's first RP_CODE value is empty. Otherwise it is 0
 * with "ModifyUserAnswer FAILURE: " followed by the '|'-joined codes. Exceptions are reported with
 * 0 and the class tag. No reply, or no RP_CODE field, means no call.
 */
using System;

using com.prideren.omne;
using om = com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{

    class ModifyUserAnswerCB : RqCb
    {
       string _sClassName = "ModifyUserAnswerCB";

        public void notify(om.OMRequest oRq, om.OMNM oNM, object oContext)
        {
            string sMsg = "";
            try
            {
                if (oRq.OMgetRpCount() > 0)
                {
                   om.OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Success also goes through ErrorNotify; the first argument of 1 is
                            // what separates it from the failure calls.
                            CGeneral.oINestRespCB.ErrorNotify(1, "ModifyUserAnswer SUCCESS");
                        }
                        else
                        {
                            sMsg = "";
                            for (int ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                            {
                                sMsg = sMsg + oRpNM.OMgetDataString(FIELDS.RP_CODE, ictr) + "|";
                            }
                            // Example: codes "E1","E2" give "ModifyUserAnswer FAILURE: E1|E2".
                            sMsg = sMsg.TrimEnd("|".ToCharArray());
                            CGeneral.oINestRespCB.ErrorNotify(0, "ModifyUserAnswer FAILURE: " + sMsg);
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
