/*
 * Reports the result of an order modification to CGeneral.oINestRespCB.OfsModifyOrderResp. When
 * response 0's first RP_CODE is null or empty, only the first response message is read. Its fields
 * 10303, 64001 and 64820 are trimmed and passed as order id, reference id and tag. Otherwise all
 * RP_CODE values are pipe-joined and thrown, and the catch hands them to ErrorNotify with the
 * class-name prefix.
 */
using System;
using System.Collections;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class OfsModifyOrderCB : RqCb
    {
        private string _sClassName = "OfsModifyOrderCB";

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";
            try
            {
                // All three outputs default to "", so a missing field reaches the handler as an
                // empty string, never null.
                string sOrderID = "";
                string sOrderRefID = "";
                string sTag = "";


                if (oRq.OMgetRpCount() > 0)
                {
                    // Status and codes come from the code message of response 0. Responses after
                    // the first are not examined.
                    OMNM oNMErrors = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if (((oNMErrors.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")) // Success
                        {
                            // Only the first message is read, even if the reply holds more.
                            ArrayList aRps = oRq.OMgetRp(0).OMgetRpMsgs(); // Response Messages
                            // An empty message list makes this index throw
                            // ArgumentOutOfRangeException, which ends in ErrorNotify rather than
                            // OfsModifyOrderResp.
                            OMNM aRpMsg = (OMNM)aRps[0];

                            // Order No
                            sOrderID = ((aRpMsg.OMgetDataString(10303, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10303, 0)).Trim();

                            // Customer Ref ID
                            sOrderRefID = ((aRpMsg.OMgetDataString(64001, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64001, 0)).Trim();

                            //TAG
                            sTag = ((aRpMsg.OMgetDataString(64820, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64820, 0)).Trim();

                            // The arguments are order id, then reference id, then tag.
                            CGeneral.oINestRespCB.OfsModifyOrderResp(sOrderID, sOrderRefID, sTag);
                        }
                        else
                        {
                            // Example: codes "M1","M2" become "M1|M2" and are reported as
                            // "[OfsModifyOrderCB_notify]: M1|M2".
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
                // The error callback receives 0 as its first argument for every failure in this
                // class.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
