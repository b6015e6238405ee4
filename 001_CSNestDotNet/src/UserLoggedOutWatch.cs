/*
 * Reacts to a logout notification by running CGeneral.LoggingOut first, then ErrorNotify and
 * LogoutResponse(1); if any step throws, the later steps are skipped and the exception text goes
 * to ErrorNotify.
 */
using System;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    internal class UserLoggedOutWatch : com.prideren.omne.ose.WatchCb
    {
        private String _sClassName = "UserLoggedOutWatch";

        public void notify(OMNM oNM, int iType, com.prideren.omne.ose.WatchInfo oWatch, Object oContext)
        {
            try
            {
                CGeneral.LoggingOut();
                CGeneral.oINestRespCB.ErrorNotify(0, "User has been logged out");
                CGeneral.oINestRespCB.LogoutResponse(1);
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
