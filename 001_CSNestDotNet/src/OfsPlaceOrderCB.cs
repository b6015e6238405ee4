/*
 * Turns the reply to an order request into a callback: if the first response's first RP_CODE is
 * empty, the order number and id in its first message go to OfsPlaceOrderResp; otherwise all codes
 * are joined into an exception that, like any other failure here, reaches ErrorNotify. A reply
 * with no responses or no RP_CODE field triggers no callback.
 */
using System;
using System.Collections;
using com.prideren.omne;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    internal class OfsPlaceOrderCB : com.prideren.omne.ose.RqCb
    {
        private String _sClassName = "OfsPlaceOrderCB";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            String sMsg = "";
            try
            {
                OMNM oRpNM;

                String sCIORdrNo = "", sCIOId = "";

                if (oRq.OMgetRpCount() > 0)
                {
                    oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // Null is folded into empty by ??, so either one counts as success.
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            OMNM oMsgNM = (OMNM)((ArrayList)(object)oRq.OMgetRp(0).OMgetRpMsgs())[0];

                            sCIORdrNo = (oMsgNM.OMgetDataString(10303, 0) ?? "").Trim();
                            sCIOId = (oMsgNM.OMgetDataString(64001, 0) ?? "").Trim();

                            CGeneral.oINestRespCB.OfsPlaceOrderResp(sCIORdrNo, sCIOId);
                        }
                        else
                        {
                            sMsg = "";
                            // Codes "A" and "B" build "A|B|"; the TrimEnd below then leaves "A|B"
                            // as the error text.
                            for (int i = 0; i <= (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1); i++)
                            {
                                sMsg = sMsg + oRpNM.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMsg = sMsg.TrimEnd("|".ToCharArray());

                            throw (new Exception(sMsg));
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
