/*
 * Watch callback that treats any notification as a forced logout: it ignores the message contents,
 * runs CGeneral.LoggingOut, then reports through ErrorNotify and LogoutResponse(1); failures
 * become a prefixed ErrorNotify.
 */
using System;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class ProcIdWatch : WatchCb
    {
        String _sClassName = "ProcIdWatch";
        public void notify(OMNM oNM, int iType, WatchInfo oWatch, Object oContext)
        {
            try
            {
                CGeneral.LoggingOut();

                CGeneral.oINestRespCB.ErrorNotify(0, "Due to multiple logins the user has been logged out");
                CGeneral.oINestRespCB.LogoutResponse(1);
            }
            catch (System.Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
