/*
 * Reports the result of an order-alert modification through SendAlertResp. Each message of a
 * successful reply yields the fixed text "ALERT is modified" with its trimmed MNM_ALERT_ID value.
 * A non-empty first RP_CODE value instead yields one call with the '|'-joined codes and an empty
 * id. ErrorNotify is used only when an exception is caught.
 */
using System;

using com.prideren.omne;
using om = com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{

    class ModifyOrderAlertCB : RqCb
    {
        private string _sClassName = "ModifyOrderAlertCB";
        /// <summary>
        /// Set only when the reply fails. The loop below declares its own local sMessage, which
        /// hides this field, so success leaves the field as it was.
        /// </summary>
        public string sMessage;

        public void notify(om.OMRequest oRq, om.OMNM oNM, object oContext)
        {
            try
            {
                int nRps = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + System.Environment.NewLine +
                                 "   nRps: " + nRps.ToString().Trim());
                if (nRps > 0)
                {
                    om.OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            System.Collections.ArrayList oRpMsgs = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int ictr = 0; ictr < oRpMsgs.Count; ictr++)
                            {
                                om.OMNM oRpMsgNM = (om.OMNM)oRpMsgs[ictr];
                                string sMessage = "ALERT is modified";
                                // A missing id arrives as an empty string after the null check and
                                // trim.
                                string sAlertId = (oRpMsgNM.OMgetDataString(om.OMField.MNM_ALERT_ID, 0) ?? "").Trim();
                                CGeneral.oINestRespCB.SendAlertResp(sMessage, sAlertId);
                            }
                        }
                        else
                        {
                            sMessage = "";
                            for (int ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                            {
                                sMessage = sMessage + oRpNM.OMgetDataString(FIELDS.RP_CODE, ictr) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // Example: codes "E1","E2" send "E1|E2" with an empty alert id.
                            CGeneral.oINestRespCB.SendAlertResp(sMessage, "");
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
