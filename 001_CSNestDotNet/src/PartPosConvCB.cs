/*
 * Reports the outcome of the om_pos_conversion_explicit request that PartPosConvScrDtlsCB queues.
 * The first reply's code message decides the path: an empty first MNM_ERROR value leads to
 * checking each reply message's ORDSTATUS, and a non-empty one is joined into one '|'-separated
 * error. When the code message has no MNM_ERROR field, nothing is reported. Success is sent with
 * ErrorNotify code 1; each failure is thrown and turned into code 0 by the catch block.
 */
using System;
using System.Collections;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class PartPosConvCB : com.prideren.omne.ose.RqCb
    {
        private const int FIELD_MNM_ERROR = 32766;
        private const int FIELD_ORDSTATUS = 54290;
        private const int FIELD_MNM_TEXT = 20008;

        private string _sClassName = "PartPosConvCB";
        public string sMessage;

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                int nRpCount = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine + "   nRps: " + nRpCount.ToString().Trim());

                if (nRpCount > 0)
                {
                    OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount(FIELD_MNM_ERROR) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELD_MNM_ERROR, 0) ?? "") == "")
                        {
                            ArrayList oRpMNMs = (System.Collections.ArrayList)(oRq.OMgetRp(0).OMgetRpMsgs());
                            for (int i = 0; i < oRpMNMs.Count; i++)
                            {
                                OMNM oRpNMTmp = (OMNM)oRpMNMs[i];

                                string sOrdStatus = (oRpNMTmp.OMgetDataString(FIELD_ORDSTATUS, 0) ?? "").Trim();
                                string sMnmText = (oRpNMTmp.OMgetDataString(FIELD_MNM_TEXT, 0) ?? "").Trim();

                                // Only the exact trimmed text "OK" counts as success. Throwing on
                                // any other status skips the remaining reply messages, so one
                                // notify reports at most one failure, after any earlier successes.
                                if (sOrdStatus == "OK")
                                {
                                    CGeneral.oINestRespCB.ErrorNotify(1, "[" + _sClassName + "_notify]: Partial Position Conversion success.");
                                }
                                else
                                {
                                    throw (new System.Exception("Partial Position Conversion failed: " + sMnmText));
                                }
                            }
                        }
                        else
                        {
                            sMessage = "";
                            // Error values "A" and "B" become "A|B", which the catch block
                            // prefixes with "[PartPosConvCB_notify]: ".
                            for (int i = 0; i <= oRpNM.OMgetFieldCount(FIELD_MNM_ERROR) - 1; i++)
                            {
                                sMessage += oRpNM.OMgetDataString(FIELD_MNM_ERROR, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());

                            throw (new System.Exception(sMessage));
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
} // end of namespace CSNestDotNet
