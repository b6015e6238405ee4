/*
 * Delivers the outcome of a password change to CGeneral.oINestRespCB.ChangePasswordResponse. Both
 * outcomes come from response 0's code message. A null or empty first RP_CODE sends "SUCCESS: "
 * plus the first MESSAGE_TEXT value. Otherwise "FAILURE: " is sent with all codes joined by pipes.
 * Exceptions are redirected to ErrorNotify.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class ChangePasswordCB : RqCb
    {
        private string _sClassName = "ChangePasswordCB";

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            // Declared outside the try and reused: it holds the success text on one path and the
            // joined codes on the other.
            string sMessage = "";
            try
            {                
                if (oRq.OMgetRpCount() > 0)
                {
                    // The same code-message object supplies both RP_CODE and, on success,
                    // MESSAGE_TEXT.
                    OMNM oNMErrors = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if (((oNMErrors.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")) // Success
                        {
                            // A missing message text becomes "", so the handler then receives
                            // exactly "SUCCESS: ".
                            sMessage = oNMErrors.OMgetDataString(FIELDS.MESSAGE_TEXT, 0) == (null) ? "" : oNMErrors.OMgetDataString(FIELDS.MESSAGE_TEXT, 0);
                            CGeneral.oINestRespCB.ChangePasswordResponse("SUCCESS: " + sMessage);
                        }
                        else
                        {
                            sMessage = "";
                            // Example: codes "P1","P2" become "FAILURE: P1|P2" once the trailing
                            // pipe is trimmed.
                            for (int i = 0; i <= oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNMErrors.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            CGeneral.oINestRespCB.ChangePasswordResponse("FAILURE: " + sMessage);
                        }

                    }
                }                
            }
            catch (Exception ex)
            {
                // Covers exceptions from the library calls, tagged "[ChangePasswordCB_notify]: ".
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
