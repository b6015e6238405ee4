/*
 * Watch callback that, on each notification, reads three string fields from the message, trims
 * them and passes them to the shared response receiver as EvtMgrNotify arguments; any exception
 * becomes an ErrorNotify message prefixed with the class name.
 */
using System;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
   class EvtMgrNotifyWatch : WatchCb
   {
        String _sClassName = "EvtMgrNotifyWatch";
        public void notify(OMNM oNM, int iType, WatchInfo oWatch, Object oContext)
        {
            try
            {
                String sEvtType = "";
                String sEvtCtgryType = "";
                String sIsin = "";

                // An absent field comes back as null and is turned into an empty string before
                // Trim, so the receiver never gets null and Trim cannot fail on it.
                sEvtType = (oNM.OMgetDataString(54001, 0) ?? "").Trim();
                sEvtCtgryType = (oNM.OMgetDataString(42001, 0) ?? "").Trim();
                sIsin = (oNM.OMgetDataString(20008, 0) ?? "").Trim();

                CGeneral.oINestRespCB.EvtMgrNotify(sEvtType, sEvtCtgryType, sIsin);

            }
            catch (System.Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }

       }
   }
}
