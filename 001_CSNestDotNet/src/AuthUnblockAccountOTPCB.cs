/*
 * Reports the result of an unblock-account OTP request through one AuthUnblockAccountOTPResp call.
 * An empty or null first reply code gives "SUCCESS"; any other code gives "FAILURE: " followed by
 * every reply code joined with "|". Only the first reply on oRq is examined. If there is no reply,
 * or the reply has no code field, nothing is reported. Any exception goes to ErrorNotify with code
 * 0 and the prefix "[AuthUnblockAccountOTPCB_notify]: ".
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class AuthUnblockAccountOTPCB : RqCb
    {
        private String _sClassName = "AuthUnblockAccountOTPCB";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM rpCodeMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)   //: If there's no Fix Rp_code: message
                    {
                        if ((rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.AuthUnblockAccountOTPResp("SUCCESS");
                        }
                        else
                        {
                            for (int iCtr = 0; iCtr <= rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iCtr++)
                            {
                                sErrMsg = sErrMsg + rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, iCtr) + "|";
                            }

                            // Removes the separator the loop leaves at the end: codes "E1" and
                            // "E2" build "E1|E2|" and become "E1|E2".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            CGeneral.oINestRespCB.AuthUnblockAccountOTPResp("FAILURE: " + sErrMsg);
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
