/*
 * Turns a request's reply into a single ForgetPasswordResp call. It sends 'SUCCESS' when the first
 * MessageText entry is null or empty, otherwise 'FAILURE: ' followed by every entry joined with
 * '|'. Exceptions from the reply API go to ErrorNotify instead.
 */
using System;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using com.prideren.omne.matching;

namespace CSNestDotNet
{
    class ForgetPasswordCB : RqCb
    {
        string _sClassName = "ForgetPasswordCB";

        #region RqCb Members

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";
            try
            {
                // With no reply, or no MessageText field, no response is sent at all, so the
                // receiver hears neither success nor failure.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpNM;
                    oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) > 0)
                    {
                        if ((oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.ForgetPasswordResp("SUCCESS");
                        }
                        else
                        {
                            sMessage = "";
                            for (int i = 0; i <= (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) - 1); i++)
                            {
                                sMessage = sMessage + oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // Example: entries 'Bad user' and 'Locked' give 'FAILURE: Bad
                            // user|Locked'.
                            CGeneral.oINestRespCB.ForgetPasswordResp("FAILURE: " + sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }

        #endregion
    }
}
