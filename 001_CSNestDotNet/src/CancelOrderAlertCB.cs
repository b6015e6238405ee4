/*
 * Reports the result of cancelling an order alert to CGeneral.oINestRespCB.CancelOrderAlertResp,
 * mirroring the alert-cancel handling. A null or empty first RP_CODE in response 0 makes each
 * response message produce one callback carrying "ALERT is cancelled" and that message's trimmed
 * alert id. A non-empty first code sends the pipe-joined codes with an empty id through the same
 * callback. Exceptions go to ErrorNotify.
 */
using System;
using System.Collections;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;


namespace CSNestDotNet
{
    internal class CancelOrderAlertCB : RqCb
    {
        private string _sClassName = "CancelOrderAlertCB";
        /// <summary>
        /// Public copy of the latest joined error codes, kept across calls on this instance.
        /// </summary>
        public string sMessage;

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                int nRps = oRq.OMgetRpCount();
                // Written for every call, including replies that have no responses.
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine +
                    "   nRps: " + nRps.ToString().Trim());
                if (nRps > 0)
                {
                    OMNM oNMErrors = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if (((oNMErrors.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")) // Success
                        {
                            // The number of callbacks equals the number of response messages, and
                            // zero messages means no callback at all.
                            ArrayList aRps = oRq.OMgetRp(0).OMgetRpMsgs(); // Response Messages
                            for (int ic = 0; ic < aRps.Count; ic++)
                            {
                                OMNM aRpMsg = (OMNM)aRps[ic];
                                string sAlertCancelMessage = "ALERT is cancelled";
                                // A missing alert id is passed as "", and surrounding spaces are
                                // removed.
                                string sAlertCancelID = ((aRpMsg.OMgetDataString(OMField.MNM_ALERT_ID, 0) == (null)) ? "" : aRpMsg.OMgetDataString(OMField.MNM_ALERT_ID, 0)).Trim();

                                CGeneral.oINestRespCB.CancelOrderAlertResp(sAlertCancelMessage, sAlertCancelID);
                            }
                        }
                        else
                        {
                            // For codes "X1","X2" the handler gets ("X1|X2", ""). There is no
                            // prefix, and the empty id accompanies every failure.
                            sMessage = "";
                            for (int i = 0; i <= oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNMErrors.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            CGeneral.oINestRespCB.CancelOrderAlertResp(sMessage, "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches library or cast failures and reports them as
                // "[CancelOrderAlertCB_notify]: <message>".
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
