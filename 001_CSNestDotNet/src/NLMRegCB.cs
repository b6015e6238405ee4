/*
 * Handles the reply to a login registration request. It either ends the login with a failure
 * report or continues it by queuing an om_get_user_peer_data request. notify reads only the first
 * reply's code message: an empty first MNM_ERROR value counts as success, a non-empty one as
 * failure, and a code message with no MNM_ERROR field produces no report at all. The login-state
 * strings in the internal fields are copied into every LoginResponse call and onto the follow-up
 * GetUserPeerDataCB, so they must be filled before the reply arrives. Any exception ends
 * processing and is reported through ErrorNotify with the class-name prefix.
 */
using System;
using System.Collections;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class NLMRegCB : com.prideren.omne.ose.RqCb
    {
        /// <summary>
        /// FIELD_USERID is written into the follow-up request; the other three numbers are only
        /// read from reply messages.
        /// </summary>
        private const int FIELD_MNM_ERROR = 32766;
        private const int FIELD_MNM_ENABLED_PRODUCT = 21215;
        private const int FIELD_MNM_TEXT = 20008;
        private const int FIELD_USERID = 31003;

        private string _sClassName = "NLMRegCB";
        private string _sMessage;

        /// <summary>
        /// Login-state values carried along the login flow. sUser and sUserType go only to the
        /// peer-data callback; the other five also go into each failure LoginResponse.
        /// </summary>
        internal string sUser;
        internal string sPwdReset;
        internal string sDaysLeft;
        internal string sLoginTime;
        internal string sUserType;
        internal string sTransPwdReset;
        internal string sUserCompliant;

        /// <summary>
        /// Works only from the reply list of oRq. With zero replies, only the hit line is logged
        /// and nothing is reported or queued.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                int nRpCount = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine + "   nRps: " + nRpCount.ToString().Trim());

                if (nRpCount > 0)
                {
                    // Only a count of exactly one is handled. Two or more replies fall to the else
                    // branch and are only logged, so a later duplicate hit cannot send a second
                    // LoginResponse or peer-data request.
                    if (nRpCount == 1)
                    {
                        OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                        if (oRpNM.OMgetFieldCount(FIELD_MNM_ERROR) > 0)
                        {
                            // ?? "" treats a null first error value like an empty one, so both
                            // mean the registration went through and the reply messages are
                            // inspected.
                            if ((oRpNM.OMgetDataString(FIELD_MNM_ERROR, 0) ?? "") == "")
                            {
                                CGeneral.PushLog("Trying to read response(s)");

                                ArrayList oRpNMs = (System.Collections.ArrayList)(oRq.OMgetRp(0).OMgetRpMsgs());

                                OMNM oNMTmp;
                                for (int i = 0; i < oRpNMs.Count; i++)
                                {
                                    oNMTmp = (OMNM)oRpNMs[i];
                                    CGeneral.PushLog("oRpNM[" + i.ToString().Trim() + "]:");

                                    // Each reply message is judged on its own, so a list with
                                    // several messages can produce several LoginResponse calls or
                                    // several peer-data requests.
                                    if ((oNMTmp.OMgetDataString(FIELD_MNM_ENABLED_PRODUCT, 0) ?? "").Trim() == "")
                                    {
                                        CGeneral.PushLog("No data in MNM_ENABLED_PRODUCT. Checking MNM_TEXT");

                                        // The match is exact and case-sensitive after trimming.
                                        // Any other text, including different casing, falls to the
                                        // generic rejection branch, which appends the server text
                                        // to the message.
                                        if ((oNMTmp.OMgetDataString(FIELD_MNM_TEXT, 0) ?? "").Trim() == "user already logged in")
                                        {
                                            CGeneral.PushLog("Login failed: Could not register with NLM. Sending LoginResponse()");

                                            _sMessage = "Login failed: Could not register with NLM.";
                                            CGeneral.oINestRespCB.LoginResponse(_sMessage, 0, sPwdReset, sDaysLeft, sLoginTime, sTransPwdReset, sUserCompliant);
                                        }
                                        else
                                        {
                                            CGeneral.PushLog("Login failed: NLM rejecteion. Sending LoginResponse()");

                                            _sMessage = "Login failed: NLM rejecteion: " + (oNMTmp.OMgetDataString(FIELD_MNM_TEXT, 0) ?? "").Trim();
                                            CGeneral.oINestRespCB.LoginResponse(_sMessage, 0, sPwdReset, sDaysLeft, sLoginTime, sTransPwdReset, sUserCompliant);
                                        }
                                    }
                                    else
                                    {
                                        // Continues the login: the new callback receives this
                                        // class name as PERST_CALLED_FROM plus all seven
                                        // login-state strings, and the request carries
                                        // CGeneral.sLoginId under FIELD_USERID. A fresh context
                                        // object is created for each request.
                                        GetUserPeerDataCB oGetUserPeerDataCB = new GetUserPeerDataCB();
                                        object oContextTmp = new object();
                                        OMNM oRqNM = new OMNM(new OMRequest("om_get_user_peer_data").OMgetRqMsg());
                                        oRqNM.OMaddData(FIELD_USERID, CGeneral.sLoginId);

                                        oGetUserPeerDataCB.PERST_CALLED_FROM = _sClassName;
                                        oGetUserPeerDataCB.PERST_sUser = this.sUser;
                                        oGetUserPeerDataCB.PERST_sPwdReset = this.sPwdReset;
                                        oGetUserPeerDataCB.PERST_sDaysLeft = this.sDaysLeft;
                                        oGetUserPeerDataCB.PERST_sLoginTime = this.sLoginTime;
                                        oGetUserPeerDataCB.PERST_sUserType = this.sUserType;
                                        oGetUserPeerDataCB.PERST_sTransPwdReset = this.sTransPwdReset;
                                        oGetUserPeerDataCB.PERST_sUserCompliant = this.sUserCompliant;

                                        COmne.oInterDDEngine.addRq(oRqNM, oGetUserPeerDataCB, oContextTmp);
                                        CGeneral.PushLog("Request sent: om_get_user_peer_data");
                                    }
                                }
                            }
                            else
                            {
                                CGeneral.PushLog("Exception in " + _sClassName + "_notify. Login Failure. Sending LoginResponse()");

                                _sMessage = "Login failed: " + _sClassName + "_notify: ";
                                // Joins every MNM_ERROR value with '|' and strips trailing pipes.
                                // For example, errors "E1" and "E2" give "Login failed:
                                // NLMRegCB_notify: E1|E2". A pipe at the end of the last value is
                                // stripped as well.
                                for (int i = 0; i <= oRpNM.OMgetFieldCount(FIELD_MNM_ERROR) - 1; i++)
                                {
                                    _sMessage += oRpNM.OMgetDataString(FIELD_MNM_ERROR, i) + "|";
                                }
                                _sMessage = _sMessage.TrimEnd("|".ToCharArray());

                                CGeneral.oINestRespCB.LoginResponse(_sMessage, 0, sPwdReset, sDaysLeft, sLoginTime, sTransPwdReset, sUserCompliant);
                            }
                        }
                    }
                    else
                    {
                        CGeneral.PushLog("  Ignoring the unexpected subsequent hit");
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports any exception raised while reading replies or sending, with code 0. No
                // LoginResponse is sent from this path.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
} // end of namespace CSNestDotNet
