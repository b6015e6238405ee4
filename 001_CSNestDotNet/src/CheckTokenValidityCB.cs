/*
 * Reports token validity to CGeneral.oINestRespCB.CheckTokenValidityResp. When the first RP_CODE
 * of response 0 is null or empty, each response message is read for field 63259. A non-empty
 * trimmed value there yields "TOKEN IS ACTIVE" and an empty one "TOKEN IS INACTIVE", each passed
 * together with that value. A non-empty first code joins all codes with pipes and throws them, so
 * they reach ErrorNotify instead.
 */
using System;
using System.Collections;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class CheckTokenValidityCB : RqCb
    {
        private string _sClassName = "CheckTokenValidityCB";

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";
            try
            {
                // Reassigned for each response message, so every callback carries only its own
                // message's value.
                string Flname = "";
                string successMessage = "";

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMErrors = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if (((oNMErrors.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")) // Success
                        {
                            // One callback per response message. An empty list produces no
                            // callback at all, not an INACTIVE one.
                            ArrayList aRps = oRq.OMgetRp(0).OMgetRpMsgs(); // Response Messages
                            for (int ic = 0; ic < aRps.Count; ic++)
                            {
                                OMNM aRpMsg = (OMNM)aRps[ic];                                
                                // A null field becomes "" before Trim. A whitespace-only value
                                // also trims to "" and therefore counts as inactive.
                                Flname = ((aRpMsg.OMgetDataString(63259, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63259, 0)).Trim();

                                if (Flname != "")
                                {
                                    successMessage = "TOKEN IS ACTIVE";
                                }
                                else 
                                {
                                    successMessage = "TOKEN IS INACTIVE";
                                }

                                // In the inactive case the second argument is always "".
                                CGeneral.oINestRespCB.CheckTokenValidityResp(successMessage, Flname);
                            }
                        }
                        else
                        {
                            // The error path never calls CheckTokenValidityResp. The joined codes,
                            // such as "T1|T2", are thrown instead.
                            sMessage = "";
                            for (int i = 0; i <= oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNMErrors.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Receives both the deliberate throw and library or cast failures, prefixed
                // "[CheckTokenValidityCB_notify]: ".
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
