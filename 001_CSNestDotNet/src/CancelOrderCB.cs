/*
 * Inspects the reply to an order cancellation and surfaces only errors. When the first RP_CODE of
 * response 0 is null or empty, the method only logs the hit. Otherwise all RP_CODE values are
 * joined with pipes, stored in sMessage and thrown, so ErrorNotify receives them with the
 * class-name prefix.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;


namespace CSNestDotNet
{
    internal class CancelOrderCB : RqCb
    {
        private string _sClassName = "CancelOrderCB";
        /// <summary>
        /// Set only on the error path, so it holds the last error text even after later successful
        /// calls.
        /// </summary>
        public string sMessage;

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                int nRps = oRq.OMgetRpCount();
                // Logs the response count before any check.
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine +
                    "   nRps: " + nRps.ToString().Trim());
                if (nRps > 0)
                {
                    OMNM oNMErrors = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // Negated success test: an empty first code skips the block and nothing is
                        // sent to the handler.
                        if (!((oNMErrors.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == ""))
                        {
                            sMessage = "";
                            for (int i = 0; i <= oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNMErrors.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // Codes "R1","R2" become ErrorNotify(0, "[CancelOrderCB_notify]:
                            // R1|R2") via the catch below.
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
