/*
 * Reports the reply to a forgot-login-id-by-PAN request through ForgotLoginIdByPANResp. When the
 * first reply code is empty or null, it passes "SUCCESS" with the recovered login id. Otherwise it
 * passes "FAILURE: " plus the "|"-joined codes and an empty id. If the request has no reply, or
 * the reply has no code field, no callback is made. Any exception is sent to ErrorNotify with code
 * 0.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class ForgotLoginIdByPANCB : RqCb
    {
        private String _sClassName = "ForgotLoginIdByPANCB";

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
                            // The id is read from field 31003 of the same reply code message, not
                            // from a separate data message. A missing value is sent as "".
                            string strLoginId = rpCodeMsg.OMgetDataString(31003, 0) ?? "";

                            CGeneral.oINestRespCB.ForgotLoginIdByPANResp("SUCCESS", strLoginId);
                        }
                        else
                        {
                            // Added to notify Error Msg to UI
                            for (int iCtr = 0; iCtr <= rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iCtr++)
                            {
                                sErrMsg = sErrMsg + rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, iCtr) + "|";
                            }

                            // TrimEnd strips every trailing "|", so codes "E1" and "" become
                            // "E1||" and then "E1", not "E1|".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            CGeneral.oINestRespCB.ForgotLoginIdByPANResp("FAILURE: " + sErrMsg, "");
                            // End added to notify Error Msg to UI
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
