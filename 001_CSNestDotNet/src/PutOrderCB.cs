/*
 * Watches the reply to the request it is attached to and reports only failures. When the first
 * reply's first MNM_ERROR value is non-empty, all values are joined with '|' and sent as
 * ErrorNotify code 0 by the catch block. An empty first value, a missing error field, or no reply
 * at all produces no notification.
 */
using System;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class PutOrderCB : com.prideren.omne.ose.RqCb
    {
        private const int FIELD_MNM_ERROR = 32766;

        private string _sClassName = "PutOrderCB";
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
                        if ((oRpNM.OMgetDataString(FIELD_MNM_ERROR, 0) ?? "") != "")
                        {
                            sMessage = "";
                            // For example, "E1" and "E2" are reported as "[PutOrderCB_notify]:
                            // E1|E2"; a trailing pipe on the last value is stripped too.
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
