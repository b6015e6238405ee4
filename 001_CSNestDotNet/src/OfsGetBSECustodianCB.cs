/*
 * Looks up scrip and custodian details from the reply to a custodian request and passes them to
 * CGeneral.oINestRespCB.OfsGetBSECustodianResp. Success is a null or empty first RP_CODE in
 * response 0. In that case the first response message supplies field 49166 as the scrip name and
 * field 10332 as the custodian short name, each null-guarded and trimmed. Otherwise the
 * pipe-joined codes are thrown and end up at ErrorNotify.
 */
using System;
using System.Collections;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class OfsGetBSECustodianCB : RqCb
    {
        private string _sClassName = "OfsGetBSECustodianCB";

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";
            try
            {
                // Defaults to "" and stays "" if the field is missing or holds only whitespace.
                string sScripName = "";
                string sCustodianShortName = "";

                if (oRq.OMgetRpCount() > 0)
                {
                    // With no RP_CODE entries in this message, the method returns without calling
                    // any handler.
                    OMNM oNMErrors = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if (((oNMErrors.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")) // Success
                        {
                            // Only the first message is consulted, so a reply with several
                            // messages still gives one callback.
                            ArrayList aRps = oRq.OMgetRp(0).OMgetRpMsgs(); // Response Messages
                            // An empty message list makes this index throw, and the result is an
                            // ErrorNotify call rather than a response.
                            OMNM aRpMsg = (OMNM)aRps[0];

                            // Scrip Name
                            sScripName = ((aRpMsg.OMgetDataString(49166, 0) == (null)) ? "" : aRpMsg.OMgetDataString(49166, 0)).Trim();

                            // Custodian Short Name                            
                            sCustodianShortName = ((aRpMsg.OMgetDataString(10332, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10332, 0)).Trim();

                            // The scrip name is passed first, then the custodian short name.
                            CGeneral.oINestRespCB.OfsGetBSECustodianResp(sScripName, sCustodianShortName);
                        }
                        else
                        {
                            sMessage = "";
                            for (int i = 0; i <= oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNMErrors.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // Codes "B1","B2" are thrown as "B1|B2" and arrive as
                            // "[OfsGetBSECustodianCB_notify]: B1|B2".
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches the failure thrown above as well as library and cast exceptions.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
