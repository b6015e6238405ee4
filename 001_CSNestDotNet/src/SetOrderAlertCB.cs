/*
 * Handles the reply to an order-alert request in the same way as SetAlertCB. It logs the reply
 * count first. On success, each message in the first reply gives SendAlertResp the text "ALERT is
 * set" and its alert id. On a non-empty first code, the '|'-joined codes go to SendAlertResp with
 * an empty id. ErrorNotify sees only exceptions.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;

namespace CSNestDotNet
{
    class SetOrderAlertCB : RqCb
    {
        String _sClassName = "SetOrderAlertCB";
        /// <summary>
        /// Public; set only on the failure path and retained afterwards, so after a later success
        /// it may still hold an earlier error.
        /// </summary>
        public String sMessage;

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            try
            {
                int nRps = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine + "   nRps: " + nRps.ToString().Trim());
                // No reply, or no RP_CODE field, leaves the receiver without any call; only the
                // log line records the hit.
                if (nRps > 0)
                {
                    OMNM oErrorNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        string sData = oErrorNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "";
                        if (sData == "")
                        {

                            // Each message gets its own SendAlertResp call, with no start or end
                            // notification around the batch.
                            ArrayList oMsgs = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int nMsg = 0; nMsg < oMsgs.Count; nMsg++)
                            {
                                OMNM oNM1 = (OMNM)oMsgs[nMsg];

                                String sMSgOutput = "ALERT is set";
                                // A missing id field yields an empty string rather than null.
                                String sResultID = (oNM1.OMgetDataString(OMField.MNM_ALERT_ID, 0) ?? "").Trim();

                                CGeneral.oINestRespCB.SendAlertResp(sMSgOutput, sResultID);
                            }
                        }
                        else
                        {
                            sMessage = "";
                            for (int i = 0; i <= oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage += oErrorNM.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            // Codes "E1" and "E2" give "E1|E2"; trailing separators, including
                            // ones left by empty codes, are removed.
                            sMessage = sMessage.TrimEnd('|');

                            CGeneral.oINestRespCB.SendAlertResp(sMessage, "");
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
