/*
 * Checks a login-bypass reply against an expected session token before continuing the login. On a
 * successful reply, it compares the trimmed field 63259 of the first data message with
 * PERST_sUserSessionId. On a match, it queues an "om_get_user_peer_data" request for
 * CGeneral.sLoginId, handled by a GetUserPeerDataCB loaded with PERST_sUser. On a mismatch, it
 * calls LoginBypassResp with a failure text. Non-empty reply codes and any exception go to
 * ErrorNotify.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;

namespace CSNestDotNet
{
    class LoginBypassCB : RqCb
    {
        private String _sClassName = "LoginBypassCB";

        /// <summary>
        /// Both PERST fields must be assigned before the reply is delivered, because notify reads
        /// them.
        /// </summary>
        internal string PERST_sUser;
        internal string PERST_sUserSessionId;

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                string sLoginResult = "";

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM rpCodeMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)   //: If there's no Fix Rp_code: message
                    {
                        if ((rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            ArrayList aRpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();
                            // Element 0 is read without a count check. An empty list throws
                            // ArgumentOutOfRangeException, which ends up in ErrorNotify.
                            OMNM RpMsg = ((OMNM)aRpMsgs[0]);

                            // The trimmed reply value is never null, so a null
                            // PERST_sUserSessionId always takes the mismatch path.
                            if ((RpMsg.OMgetDataString(63259, 0) ?? "").Trim() == PERST_sUserSessionId)
                            {
                                GetUserPeerDataCB oGetUserPeerDataCB = new GetUserPeerDataCB();
                                Object oContext2 = new Object();
                                OMRequest oRqInter2 = new OMRequest("om_get_user_peer_data");
                                OMNM OMVariables2 = new OMNM(oRqInter2.OMgetRqMsg());
                                // Field 31003 of the new request carries CGeneral.sLoginId, not
                                // PERST_sUser. The user value travels on the callback object.
                                OMVariables2.OMaddData(31003, CGeneral.sLoginId);

                                // Added for getting peerdata with PERST_sUser , PERST_sPwdReset , PERST_sDaysLeft
                                oGetUserPeerDataCB.PERST_CALLED_FROM = _sClassName;
                                // The remaining PERST fields start empty and only PERST_sUser is
                                // copied over.
                                oGetUserPeerDataCB.PERST_sUser = PERST_sUser;
                                oGetUserPeerDataCB.PERST_sPwdReset = "";
                                oGetUserPeerDataCB.PERST_sDaysLeft = "";
                                oGetUserPeerDataCB.PERST_sLoginTime = "";
                                oGetUserPeerDataCB.PERST_sUserType = "";
                                oGetUserPeerDataCB.PERST_sTransPwdReset = "";
                                oGetUserPeerDataCB.PERST_sUserCompliant = "";

                                // The peer-data request is only queued here, with a fresh context
                                // object. On this path notify itself sends no LoginBypassResp.
                                COmne.oInterDDEngine.addRq(OMVariables2, oGetUserPeerDataCB, oContext2);

                                CGeneral.PushLog("Request sent: om_get_user_peer_data");
                            }
                            else
                            {
                                CGeneral.PushLog("Token did not match. Login Bypass Failure. Sending LoginBypassResp()");

                                // Return an error....
                                sLoginResult = "Login Bypass Failed: Token did not match.";
                                // The mismatch result goes through LoginBypassResp, not
                                // ErrorNotify.
                                CGeneral.oINestRespCB.LoginBypassResp(sLoginResult);
                            }
                        }
                        else
                        {
                            for (int iCtr = 0; iCtr <= rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iCtr++)
                            {
                                sErrMsg = sErrMsg + rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, iCtr) + "|";
                            }

                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            // The joined reply codes become the exception text passed to
                            // ErrorNotify with code 0.
                            throw new Exception(sErrMsg);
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
