/*
 * Handles the reply to an unblock request and answers through UnblockAccountResp whenever the
 * first reply has an RP_CODE field. An empty first value gives "SUCCESS"; otherwise the answer is
 * "FAILURE: " followed by all codes joined with '|'. Only unexpected exceptions go to ErrorNotify.
 */
using System;

using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class UnblockAccountCB : RqCb
    {
        String _sClassName = "UnblockAccountCB";
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sMessage = "";
            try
            {
                int nRps = oRq.OMgetRpCount();
                if (nRps > 0)
                {
                    OMNM oErrorNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        string sData = oErrorNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "";
                        // Only the first code value decides the outcome; later entries matter only
                        // for the failure text.
                        if (sData == "")
                        {
                            CGeneral.oINestRespCB.UnblockAccountResp("SUCCESS");
                        }
                        else
                        {
                            sMessage = "";
                            for (int i = 0; i <= oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage += oErrorNM.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            // Codes "E1" and "E2" give "FAILURE: E1|E2"; with no reply or no code
                            // field, no response is sent at all.
                            sMessage = sMessage.TrimEnd('|');

                            CGeneral.oINestRespCB.UnblockAccountResp("FAILURE: " + sMessage);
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
