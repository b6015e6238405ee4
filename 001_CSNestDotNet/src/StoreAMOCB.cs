/*
 * Handles the reply to a store request and reports only failure. After the reply count is logged,
 * a non-empty first RP_CODE value is joined with '|' into the public sMessage and thrown, so the
 * receiver gets it through ErrorNotify. An empty code, no reply, or no code field produce no
 * receiver call at all, only the log line.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class StoreAMOCB : RqCb
    {
            String _sClassName = "StoreAMOCB";
            /// <summary>
            /// Written only on failure and left unchanged on success, so after a success it may
            /// still hold an earlier error.
            /// </summary>
            public String sMessage;

            public void notify(OMRequest oRq, OMNM oNM, Object oContext)
            {
                try
                {
                    int nRps = oRq.OMgetRpCount();
                    CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine + "   nRps: " + nRps.ToString().Trim());
                    if (nRps > 0)
                    {
                        OMNM oErrorNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                        if (oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                        {
                            string sData = oErrorNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "";
                            // Only the failure branch exists; an empty first code ends notify
                            // without reading any payload messages.
                            if (sData != "")
                            {
                                sMessage = "";
                                for (int i = 0; i <= oErrorNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                                {
                                    sMessage += oErrorNM.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                                }
                                // Codes "E1" and "E2" give "E1|E2", reported as
                                // "[StoreAMOCB_notify]: E1|E2".
                                sMessage = sMessage.TrimEnd('|');
                                throw new Exception(sMessage);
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
