/*
 * Relays an alert message: notify reads three fields as trimmed strings, with null turned into "",
 * and passes them to CGeneral.oINestRespCB.SendAlertUpdate without validation, so blank fields
 * arrive as empty strings.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class SubscribeAlertMsgWatch : WatchCb
    {
        #region Class Constants and Variables

        /*************************************************************************
            * Class name
            *************************************************************************/
        private string _sClassName = "SubscribeAlertMsgWatch";

        #endregion

        #region WatchCB methods

        public void notify(OMNM oNM, int iType, WatchInfo oWatch, Object oContext)
        {
            try
            {
                string sDeviceID = "";
                string sAccountID = "";
                string sAlertMsg = "";

                sDeviceID = (oNM.OMgetDataString(44212, 0) ?? "").Trim();
                sAccountID = (oNM.OMgetDataString(31003, 0) ?? "").Trim();
                sAlertMsg = (oNM.OMgetDataString(20008, 0) ?? "").Trim();

                CGeneral.oINestRespCB.SendAlertUpdate(sDeviceID, sAccountID, sAlertMsg);
            }
            catch (System.Exception E)
            {
                // An exception from reading or from SendAlertUpdate is reported with code 0 and
                // the prefix "[SubscribeAlertMsgWatch_notify]: ".
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + this._sClassName + "_notify]: " + E.Message);
            }
        }
        #endregion
    }
}
