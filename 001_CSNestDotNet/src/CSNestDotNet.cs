/*
 * Turns replies from the request engine into calls on the shared response sink
 * CGeneral.oINestRespCB. The request callbacks share one pattern. They look at the first reply's
 * code message and treat an empty first code as success, forwarding the payload. Otherwise they
 * join every code with '|' and throw, so the local catch reports the text through ErrorNotify with
 * a class-name prefix. List-style replies are walked message by message, some bracketed by Start
 * and End calls. A successful login queues an unregister request and then a register request on
 * COmne.oInterDDEngine, and the two watch handlers forward one display field from each pushed
 * message.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    /*******************************************/
    /* retrieve image                          */
    /* without parser [ use with direct parse] */
    /*******************************************/
    class GetImageCB : RqCb
    {
        #region Constructor
        /// <summary>
        /// Receives the reply to an image request and forwards one string taken from the first
        /// reply's code message itself; no per-message list is read.
        /// </summary>
        public GetImageCB() { }
        #endregion
        /// <summary>
        /// Prefix for error text: a failure with codes E1 and E2 reaches ErrorNotify as
        /// '[GetImageCB_notify]: E1|E2'.
        /// </summary>
        private string _sClassName = "GetImageCB";
        /// <summary>
        /// notify
        /// </summary>
        /// <param name="oRq">order message</param>
        /// <param name="oNM">response</param>
        /// <param name="oContext">context object passed</param>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                string sImage = "";
                // With no replies, or (below) with no code fields at all, the method returns
                // without calling the sink, so the caller receives neither a result nor an error.
                if (oRq.OMgetRpCount() > 0)
                {
                    // Only the first reply is examined; any later replies attached to the request
                    // are not read here.
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        
                        // A missing first code is turned into an empty string by the ?? fallback,
                        // so a null code and an empty code both count as success.
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Field 53005 is read from the same code message that carries the
                            // codes; a missing value is forwarded as an empty string rather than
                            // skipped.
                            sImage = oRpMsg.OMgetDataString(53005, 0) ?? "";
                            CGeneral.oINestRespCB.GetImage(sImage);
                        }
                        else
                        {
                            sErrMsg = "";
                            // Joins every code value, not just the first: codes 'A' and 'B' give
                            // 'A|B|', which the TrimEnd below turns into 'A|B'. A null code adds
                            // only the separator, so codes 'A' and null give 'A||', trimmed to
                            // 'A'.
                            for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                            }
                            // TrimEnd strips every trailing '|', including any that ends the last
                            // code's own text.
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            // Thrown only to reach the catch below, where the joined codes become
                            // the ErrorNotify text.
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches both the code failure thrown above and anything thrown by the sink's
                // GetImage, and reports them the same way with code 0; an exception from
                // ErrorNotify itself propagates out of notify.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }

    /*****************************************/
    /* login callback                        */
    /* - with bypass parser [direct parsing] */
    /*****************************************/
    class LoginCB : RqCb
    {
        #region constructor
        /// <summary>
        /// Handles the login reply. Reply codes choose between three challenge paths and a failure
        /// path, while an empty first code means the login succeeded. A success then either reports
        /// an expired password or queues the unregister and register requests that follow a login.
        /// Values kept in fields last as long as this instance.
        /// </summary>
        public LoginCB() { }
        #endregion
        /// <summary>
        /// Question texts for the challenge paths; created on first use and cleared at the start of
        /// each challenge, so entries never carry over from an earlier reply.
        /// </summary>
        private List<String> _sLstQns;
        /// <summary>
        /// Index values read from field 53005, paired position by position with the questions in
        /// _sLstQns.
        /// </summary>
        private List<String> _sLstIdx;
        private string _sClassName = "LoginCB";
        /// <summary>
        /// notify
        /// </summary>
        /// <param name="oRq">order message</param>
        /// <param name="oNM">response</param>
        /// <param name="oContext">context object passed</param>
        private string _sMessage = "";
        /// <summary>
        /// The login fields below are set only on a success reply. On a failure reply,
        /// LoginResponse sends whatever the last success on this instance stored, or empty strings
        /// on a new instance.
        /// </summary>
        private string _sUser = "";
        private string _sPwdReset = "";
        private string _sDaysLeft = "";
        private string _sLoginTime = "";
        private string _sUserType = "";
        private string _sTransPwdReset = "";
        private string _sUserCompliant = "";
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            try
            {
                int nRp;
                nRp = oRq.OMgetRpCount();
                // The reply count is logged before any check, so a reply with no entries is still
                // logged even though nothing else happens.
                CGeneral.PushLog("Hit " + this._sClassName + "_notify:" + Environment.NewLine
                    + "   nRps: " + nRp.ToString().Trim()+Environment.NewLine+
                    "   Dll version: 1.19.3.0");
                if (nRp > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // The first code is trimmed before the checks, so a code of only spaces
                        // counts as success here, whereas the other callbacks compare the
                        // untrimmed value.
                        String sResp = (oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "").Trim();
                        if (sResp != "")
                        {
                            // Codes are matched as exact strings; any other non-empty code falls
                            // through to the failure branch.
                            if (sResp == "1753")
                            {
                                CGeneral.PushLog("Sending LoginTwoFactorResponse()");
                                if (_sLstQns == null) { _sLstQns = new List<string>(); }
                                if (_sLstIdx == null) { _sLstIdx = new List<string>(); }
                                _sLstQns.Clear();
                                _sLstIdx.Clear();
                                // Reads positions 0 and 1 of both fields. A position the reply
                                // lacks becomes an empty string, so the two-question call below
                                // always has its four values.
                                for (int i = 0, l = 2; i < l; i++)
                                {
                                    _sLstQns.Add(oRpMsg.OMgetDataString(FIELDS.REG_SECRET_QUES, i) ?? "");
                                    _sLstIdx.Add(oRpMsg.OMgetDataString(53005, i) ?? "");
                                }
                                _sMessage = "Answer 2FA questions";
                                CGeneral.oINestRespCB.LoginTwoFactorResponse(_sMessage, 0,
                                    _sLstQns[0], _sLstQns[1], _sLstIdx[0], _sLstIdx[1]);
                            }
                            else if (sResp == "1759")
                            {
                                CGeneral.PushLog("Sending LoginOTPResponse()");
                                _sMessage = "Please enter one time password";
                                // No fields are read from the reply on this path; only the prompt
                                // text and code 0 reach the sink.
                                CGeneral.oINestRespCB.LoginOTPResponse(_sMessage, 0);
                            }
                            else if (sResp == "1755")
                            {
                                CGeneral.PushLog("Sending LoginTwentyQuestionResponse()");
                                // Same collection as the two-question path but over 20 positions,
                                // so each list then holds exactly 20 entries and indexes 0 to 19
                                // in the call below always exist.
                                const int COUNT_QUES = 20;
                                if (_sLstQns == null) { _sLstQns = new List<string>(); }
                                if (_sLstIdx == null) { _sLstIdx = new List<string>(); }
                                _sLstQns.Clear();
                                _sLstIdx.Clear();
                                for (int i = 0, l = COUNT_QUES; i < l; i++)
                                {
                                    _sLstQns.Add(oRpMsg.OMgetDataString(FIELDS.REG_SECRET_QUES, i) ?? "");
                                    _sLstIdx.Add(oRpMsg.OMgetDataString(53005, i) ?? "");
                                }
                                _sMessage = "Register 2FA questions";
                                CGeneral.oINestRespCB.LoginTwentyQuestionResponse(_sMessage, 0,
                                    _sLstQns[0], _sLstQns[1], _sLstQns[2], _sLstQns[3], _sLstQns[4], _sLstQns[5], _sLstQns[6], _sLstQns[7], _sLstQns[8], _sLstQns[9],
                                    _sLstQns[10], _sLstQns[11], _sLstQns[12], _sLstQns[13], _sLstQns[14], _sLstQns[15], _sLstQns[16], _sLstQns[17], _sLstQns[18], _sLstQns[19],
                                    _sLstIdx[0], _sLstIdx[1], _sLstIdx[2], _sLstIdx[3], _sLstIdx[4], _sLstIdx[5], _sLstIdx[6], _sLstIdx[7], _sLstIdx[8], _sLstIdx[9],
                                    _sLstIdx[10], _sLstIdx[11], _sLstIdx[12], _sLstIdx[13], _sLstIdx[14], _sLstIdx[15], _sLstIdx[16], _sLstIdx[17], _sLstIdx[18], _sLstIdx[19]);
                            }
                            else
                            {
                                CGeneral.PushLog("Login failed. Sending LoginResponse()");
                                _sMessage = "Login failed: ";
                                // Unlike the other callbacks, a failure here is reported through
                                // LoginResponse rather than ErrorNotify: codes 'E1' and 'E2' give
                                // 'Login failed: E1|E2'.
                                for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                                {
                                    _sMessage += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                                }
                                _sMessage = _sMessage.TrimEnd(new char[] { '|' });
                                CGeneral.oINestRespCB.LoginResponse(_sMessage, 0,
                                    _sPwdReset, _sDaysLeft, _sLoginTime, _sTransPwdReset, _sUserCompliant);
                            }
                        }
                        else
                        {
                            // Each field is read at position 0, with null turned into an empty
                            // string and the value trimmed, so the comparisons below see clean
                            // strings.
                            _sUser = (oRpMsg.OMgetDataString(FIELDS.ACCOUNT, 0) ?? "").Trim();
                            _sPwdReset = (oRpMsg.OMgetDataString(FIELDS.PASSWORD_RESET, 0) ?? "").Trim();
                            _sDaysLeft = (oRpMsg.OMgetDataString(FIELDS.NUMBER, 0) ?? "").Trim();
                            _sLoginTime = (oRpMsg.OMgetDataString(FIELDS.TIME_12_HOUR, 0) ?? "").Trim();
                            _sUserType = (oRpMsg.OMgetDataString(FIELDS.USER_TYPE, 0) ?? "").Trim();
                            _sTransPwdReset = (oRpMsg.OMgetDataString(FIELDS.RESET_TRANSMISSION_PASSWORD, 0) ?? "").Trim();
                            _sUserCompliant = (oRpMsg.OMgetDataString(FIELDS.ECA_ACK_COMPLIANT, 0) ?? "").Trim();
                            // The user type is stored globally before the expiry check, so it is
                            // set even when the login then reports an expired password.
                            CGeneral.sUserType = _sUserType;
                            // login password expired
                            if (_sPwdReset.ToUpper() == "Y"){
                                CGeneral.PushLog("Password has expired. Sending LoginResponse()");
                                _sMessage = "Login password has expired.";
                                CGeneral.oINestRespCB.LoginResponse(_sMessage, 0,
                                    _sPwdReset, _sDaysLeft, _sLoginTime, _sTransPwdReset, _sUserCompliant);
                            }
                            else
                            {
                                //unregister from NLM
                                NLMUnregCB oNLMUnregCB = new NLMUnregCB();
                                Object oNLMUnregContext = new Object();
                                // The unregister request is built and queued first, then the
                                // register request; both go to the same engine in that order
                                // within this call.
                                OMRequest oOMReqNLMUnreg = new OMRequest("nlm_unregister");
                                OMNM oRqMsgNLMUnreg = new OMNM(oOMReqNLMUnreg.OMgetRqMsg());
                                // The same user value fills the account, login name and login code
                                // fields, in both requests.
                                oRqMsgNLMUnreg.OMaddData(FIELDS.ACCOUNT, _sUser);
                                oRqMsgNLMUnreg.OMaddData(FIELDS.LOGIN_NAME, _sUser);
                                oRqMsgNLMUnreg.OMaddData(FIELDS.LOGIN_CODE, _sUser);
                                // The host IP is looked up separately for each of the two
                                // requests.
                                oRqMsgNLMUnreg.OMaddData(FIELDS.IP_ADDRESS, CGeneral.getHostIP());
                                oRqMsgNLMUnreg.OMaddData(FIELDS.APPLC_NAME, "COMAPI");
                                oRqMsgNLMUnreg.OMaddData(FIELDS.APPLC_VERSION, "1.19.3.0");
                                // The user-type match is exact and case-sensitive. The unregister
                                // product code is only the base name, with no CGeneral.sAddPrdCode
                                // suffix, unlike the register request below.
                                if (_sUserType == "INVESTOR_CLIENT"){
                                    oRqMsgNLMUnreg.OMaddData(FIELDS.PROD_CODE, "INVESTOR_QAPI");
                                }
                                else
                                {
                                    oRqMsgNLMUnreg.OMaddData(FIELDS.PROD_CODE, "QAPI");
                                }
                                // The unregister reply goes to its own callback object; LoginCB
                                // does not see its result.
                                COmne.oInterDDEngine.addRq(oRqMsgNLMUnreg, oNLMUnregCB, oNLMUnregContext);
                                CGeneral.PushLog("Preparing for NLM register");
                                //start NLM and get permission
                                NLMRegCB oNLMRegCB = new NLMRegCB();
                                Object oNLMRegContext = new Object();
                                OMRequest oOMReq = new OMRequest("nlm_register");
                                OMNM oRqMsg = new OMNM(oOMReq.OMgetRqMsg());
                                oRqMsg.OMaddData(FIELDS.ACCOUNT, _sUser);
                                oRqMsg.OMaddData(FIELDS.LOGIN_NAME, _sUser);
                                oRqMsg.OMaddData(FIELDS.LOGIN_CODE, _sUser);
                                oRqMsg.OMaddData(FIELDS.IP_ADDRESS, CGeneral.getHostIP());
                                oRqMsg.OMaddData(FIELDS.APPLC_NAME, "COMAPI");
                                oRqMsg.OMaddData(FIELDS.APPLC_VERSION, "1.19.3.0");
                                if (_sUserType == "INVESTOR_CLIENT")
                                {
                                    // An extra product code is appended after an underscore when
                                    // set. With sAddPrdCode 'X', an investor client sends
                                    // 'INVESTOR_QAPI_X' and other user types send 'QAPI_X'; an
                                    // empty value gives the base name alone.
                                    oRqMsg.OMaddData(FIELDS.PROD_CODE, CGeneral.sAddPrdCode != "" ?
                                        "INVESTOR_QAPI_" + CGeneral.sAddPrdCode :
                                        "INVESTOR_QAPI");
                                }
                                else
                                {
                                    oRqMsg.OMaddData(FIELDS.PROD_CODE, CGeneral.sAddPrdCode != "" ? 
                                        "QAPI_" + CGeneral.sAddPrdCode : 
                                        "QAPI");
                                }

                                // LoginCB sends no LoginResponse on this path, so these copies are
                                // the only login details that travel with the register request.
                                oNLMRegCB.sUser = _sUser ;
                                oNLMRegCB.sPwdReset = _sPwdReset;
                                oNLMRegCB.sDaysLeft = _sDaysLeft;
                                oNLMRegCB.sLoginTime = _sLoginTime;
                                oNLMRegCB.sUserType = _sUserType;
                                oNLMRegCB.sTransPwdReset = _sTransPwdReset;
                                oNLMRegCB.sUserCompliant = _sUserCompliant;
                                // The logged PROD_CODE shows only the base name chosen by user
                                // type.
                                CGeneral.PushLog("Sending request: nlm_register" + Environment.NewLine +
                                    "   USER: " + _sUser + Environment.NewLine +
                                    "   USER_TYPE: " + _sUserType + Environment.NewLine +
                                    "   PROD_CODE: " + (_sUserType == "INVESTOR_CLIENT" ? "INVESTOR_QAPI" : "QAPI") + " ]");
                                // A fresh context object goes with the request; nothing is stored
                                // on it here.
                                COmne.oInterDDEngine.addRq(oRqMsg, oNLMRegCB, oNLMRegContext);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the sink calls and from building or queuing the NLM requests all
                // end here and go through ErrorNotify.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }

    /*****************/
    /* logout call   */
    /*****************/
    class LogoutCB : RqCb
    {
        #region Constructor
        /// <summary>
        /// Receives the logout reply and reports success through LogoutResponse(1); failures go to
        /// ErrorNotify as joined codes.
        /// </summary>
        public LogoutCB() { }
        #endregion
        private string _sClassName = "LogoutCB";
        /// <summary>
        /// Public field holding the joined codes of the most recent failure; it is reset to empty
        /// before each join and left as it is on success.
        /// </summary>
        public string sMessage;
        /// <summary>
        /// notify
        /// </summary>
        /// <param name="oRq">order message</param>
        /// <param name="oNM">response</param>
        /// <param name="oContext">context object passed</param>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            try
            {
                int nRp;
                nRp = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + this._sClassName + "_notify:" + Environment.NewLine
                    + "   nRps: " + nRp.ToString().Trim());
                if (nRp > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // The constant 1 is the only value sent on success; no reply field is
                            // read.
                            CGeneral.oINestRespCB.LogoutResponse(1);
                        }
                        else
                        {
                            sMessage = "";
                            for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                            {
                                sMessage += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            throw new Exception(sMessage);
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

    /*********************************************/
    /* retrieve Image                            */
    /*********************************************/
    class RetrieveImageCB : RqCb
    {
        #region Constructor
        /// <summary>
        /// Streams image data to the sink: RetrieveImageStart, then one RetrieveImage per reply
        /// message with that message's raw bytes, then RetrieveImageEnd.
        /// </summary>
        public RetrieveImageCB() { }
        #endregion
        private string _sClassName = "RetrieveImageCB";
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start is sent before the messages are read. A throw inside the loop
                            // reaches the catch after Start but without End, and a reply with no
                            // messages gives Start followed directly by End.
                            CGeneral.oINestRespCB.RetrieveImageStart();
                            // Messages come from the first reply only, in list order, which is the
                            // order the sink receives them.
                            ArrayList oRpMessage = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int i = 0; i < oRpMessage.Count; i++)
                            {
                                // The bytes come from the REG_SECRET_QUES field at position 0 of
                                // each reply message and are taken as raw data rather than as a
                                // string.
                                byte[] aImage = ((OMNM)oRpMessage[i]).OMgetDataItem(FIELDS.REG_SECRET_QUES, 0).OMgetData();
                                CGeneral.oINestRespCB.RetrieveImage(aImage);
                            }
                            CGeneral.oINestRespCB.RetrieveImageEnd();
                        }
                        else
                        {
                            sErrMsg = "";
                            for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                            }
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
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

    /*****************/
    /* ExchangeWatch */
    /*****************/
    class ExtMktReconWatch : WatchCb
    {
        #region constructor
        /// <summary>
        /// Watch handler for pushed messages: forwards the first DISPLAY_32_BIT value, trimmed,
        /// with null turned into an empty string, to ExtMktReconNotify.
        /// </summary>
        public ExtMktReconWatch() { }
        #endregion
        private string _sClassName = "ExtMktReconWatch";
        public void notify(OMNM oNM, int iType, WatchInfo oWatch, Object oContext)
        {
            try
            {
                string sExtMktRecon = "";
                // Watch messages have no reply-code check. Every notification is forwarded, and
                // one without the field arrives at the sink as an empty string.
                sExtMktRecon = (oNM.OMgetDataString(FIELDS.DISPLAY_32_BIT, 0) ?? "").Trim();
                CGeneral.oINestRespCB.ExtMktReconNotify(sExtMktRecon);
            }
            catch (Exception ex)
            {
                // Only an exception from the read or from ExtMktReconNotify lands here.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }

    /*****************/
    /* ExchangeWatch */
    /*****************/
    class ExtMktWatch : WatchCb
    {
        #region constructor
        /// <summary>
        /// Same handling as ExtMktReconWatch, but the value goes to ExtMktNotify.
        /// </summary>
        public ExtMktWatch() { }
        #endregion
        private string _sClassName = "ExtMktWatch";
        public void notify(OMNM oNM, int iType, WatchInfo oWatch, Object oContext)
        {
            try
            {
                string sExtMkt = "";
                sExtMkt = (oNM.OMgetDataString(FIELDS.DISPLAY_32_BIT, 0) ?? "").Trim();
                CGeneral.oINestRespCB.ExtMktNotify(sExtMkt);
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }

    /*********************************/
    /* SetUserDefaultMWCB */
    /*********************************/
    class SetUserDefaultMWCB : RqCb
    {
        #region Constructor
        /// <summary>
        /// Reports the outcome of the set request: the literal 'SUCCESS' on an empty first code,
        /// otherwise the joined codes through ErrorNotify.
        /// </summary>
        public SetUserDefaultMWCB() { }
        #endregion
        private string _sClassName = "SetUserDefaultMWCB";
        /// <summary>
        /// Public field holding the joined codes of the most recent failure; it is not cleared
        /// after a success.
        /// </summary>
        public string sMessage;
        /// <summary>
        /// notify
        /// </summary>
        /// <param name="oRq">order message</param>
        /// <param name="oNM">response</param>
        /// <param name="oContext">context object passed</param>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            try
            {
                int nRp;
                nRp = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + this._sClassName + "_notify:" + Environment.NewLine
                    + "   nRps: " + nRp.ToString().Trim());
                if (nRp > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.SetUserDefaultMWResp("SUCCESS");
                        }
                        else
                        {
                            sMessage = "";
                            for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                            {
                                sMessage += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            throw new Exception(sMessage);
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

    /*********************************/
    /* GetUserDefaultMwCB        */
    /*********************************/
    class GetUserDefaultMwCB : RqCb
    {
        #region Constructor
        /// <summary>
        /// Forwards one content string per reply message through SendUserDefaultMw. There is no
        /// start or end call, so the sink sees only the individual items.
        /// </summary>
        public GetUserDefaultMwCB() { }
        #endregion
        private string _sClassName = "GetUserDefaultMwCB";
        /// <summary>
        /// notify
        /// </summary>
        /// <param name="oRq">order message</param>
        /// <param name="oNM">response</param>
        /// <param name="oContext">context object passed</param>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                int nRp;
                // Reassigned for each message before use, so no value carries over between
                // messages.
                string sContent = "";
                nRp = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + this._sClassName + "_notify:" + Environment.NewLine
                    + "   nRps: " + nRp.ToString().Trim());
                if (nRp > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            ArrayList oRpMessage = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int i = 0; i < oRpMessage.Count; i++)
                            {
                                OMNM oMsg = (OMNM)oRpMessage[i];
                                // Field 64715 is preferred, and MESSAGE_TEXT fills in only when it
                                // is missing or empty. If both are absent, an empty string is
                                // still forwarded, so the sink gets exactly one call per message.
                                sContent = oMsg.OMgetDataString(64715, 0) ?? "";
                                if (sContent == "")
                                {
                                    sContent = oMsg.OMgetDataString(FIELDS.MESSAGE_TEXT, 0) ?? "";
                                }
                                CGeneral.oINestRespCB.SendUserDefaultMw(sContent);
                            }
                        }
                        else
                        {
                            sErrMsg = "";
                            for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                            }
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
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

    /*********************************************/
    /* GetGroupSettingsCB                        */
    /*********************************************/
    class GetGroupSettingsCB : RqCb
    {
        #region Constructor
        /// <summary>
        /// Same per-message flow as GetUserDefaultMwCB, but the preferred field is CLASS_DATA and
        /// the sink call is SendGroupSettings.
        /// </summary>
        public GetGroupSettingsCB() { }
        #endregion
        private string _sClassName = "GetGroupSettingsCB";
        /// <summary>
        /// notify
        /// </summary>
        /// <param name="oRq">order message</param>
        /// <param name="oNM">response</param>
        /// <param name="oContext">context object passed</param>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                string sContent = "";
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            ArrayList oRpMessage = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int i = 0; i < oRpMessage.Count; i++)
                            {
                                OMNM oMsg = (OMNM)oRpMessage[i];
                                sContent = oMsg.OMgetDataString(FIELDS.CLASS_DATA, 0) ?? "";
                                // A missing CLASS_DATA and an empty one are treated alike; both
                                // fall back to MESSAGE_TEXT, and then to an empty string.
                                if (sContent == "")
                                {
                                    sContent = oMsg.OMgetDataString(FIELDS.MESSAGE_TEXT, 0) ?? "";
                                }
                                CGeneral.oINestRespCB.SendGroupSettings(sContent);
                            }
                        }
                        else
                        {
                            sErrMsg = "";
                            for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                            }
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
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


    /*********************************************/
    /* OfsHistoryOrderCB                         */
    /*********************************************/
    class OfsHistoryOrderCB : RqCb
    {
        #region Constructor
        /// <summary>
        /// Turns an order-history reply into a series of OfsHistoryOrderResp calls, one per reply
        /// message, bracketed by OfsHistoryOrderStart and OfsHistoryOrderEnd.
        /// </summary>
        public OfsHistoryOrderCB(){ }
        #endregion
        private string _sClassName = "OfsHistoryOrderCB";
        /// <summary>
        /// notify
        /// </summary>
        /// <param name="oRq">order message</param>
        /// <param name="oNM">response</param>
        /// <param name="oContext">context object passed</param>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                // Every local below is reassigned for each message before the sink call, so a
                // field missing from one message is sent as empty and never as the previous
                // message's value.
                string sAccount = "";
                string sExchange = "";
                string sExchMktID = "";
                string sInternalOrderID = "";
                string sOrderAckStep = "";
                string sTransactionCode = "";
                string sOrderType = "";
                string sBuySellType = "";
                string sAccountType = "";
                string sPriceType = "";
                string sPrice = "";
                string sActionStatus = "";
                string sCancelPending = "";
                string sReplacePending = "";
                string sCompleteIndicator = "";
                string sEntryDateTime = "";
                string sUpdateDateTime = "";
                string sAlgoPartyFreeText = "";
                string sOriginalOrderType = "";
                string sEntryMethod = "";
                string sOrderStatus = "";
                string sRemainingQty = "";
                string sFilledQty = "";
                string sCancelledQty = "";
                string sMessageText = "";
                string sSymbol = "";
                string sValidityCode = "";
                string sGoodTillDate = "";
                string sOrderQty = "";
                string sCustomerOrderFlow = "";
                string sAON = "";
                string sMatchedQty = "";
                string sFutSettDate = "";
                string sTriggerCondition = "";
                string sTriggerPrice = "";
                string sWorkingIndicator = "";
                string sOrderOwnerID = "";
                string sOrderOwnerName = "";
                string sMasterAccount = "";
                string sAvgPrice = "";
                string sTrailPointSign = "";
                string sTrailPointValue = "";
                string sTrailGainSign = "";
                string sTrailGainValue = "";
                string sDisclosedQty = "";
                string sOriginatorID = "";
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start is sent before any message is read; with an empty message
                            // list, Start is followed directly by End.
                            CGeneral.oINestRespCB.OfsHistoryOrderStart();
                            ArrayList oRpMessages = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int i = 0; i < oRpMessages.Count; i++)
                            {
                                OMNM oMsg = (OMNM)oRpMessages[i];
                                // Each value is read at position 0 by field number or FIELDS
                                // constant, with null turned into an empty string and surrounding
                                // spaces trimmed; values stay strings and are not parsed.
                                sAccount = (oMsg.OMgetDataString(FIELDS.ACCOUNT, 0) ?? "").Trim();
                                sExchange = (oMsg.OMgetDataString(64056, 0) ?? "").Trim();
                                sExchMktID = (oMsg.OMgetDataString(54001, 0) ?? "").Trim();
                                sInternalOrderID = (oMsg.OMgetDataString(54002, 0) ?? "").Trim();
                                sOrderAckStep = (oMsg.OMgetDataString(13034, 0) ?? "").Trim();
                                sTransactionCode = (oMsg.OMgetDataString(10100, 0) ?? "").Trim();
                                sOrderType = (oMsg.OMgetDataString(64001, 0) ?? "").Trim();
                                sBuySellType = (oMsg.OMgetDataString(64820, 0) ?? "").Trim();
                                sAccountType = (oMsg.OMgetDataString(50110, 0) ?? "").Trim();
                                sPriceType = (oMsg.OMgetDataString(30029, 0) ?? "").Trim();
                                sPrice = (oMsg.OMgetDataString(12003, 0) ?? "").Trim();
                                sActionStatus = (oMsg.OMgetDataString(12004, 0) ?? "").Trim();
                                sCancelPending = (oMsg.OMgetDataString(10306, 0) ?? "").Trim();
                                sReplacePending = (oMsg.OMgetDataString(10852, 0) ?? "").Trim();
                                sCompleteIndicator = (oMsg.OMgetDataString(49246, 0) ?? "").Trim();
                                sEntryDateTime = (oMsg.OMgetDataString(10027, 0) ?? "").Trim();
                                sUpdateDateTime = (oMsg.OMgetDataString(64916, 0) ?? "").Trim();
                                sAlgoPartyFreeText = (oMsg.OMgetDataString(54056, 0) ?? "").Trim();
                                sOriginalOrderType = (oMsg.OMgetDataString(12008, 0) ?? "").Trim();
                                sEntryMethod = (oMsg.OMgetDataString(10332, 0) ?? "").Trim();
                                sOrderStatus = (oMsg.OMgetDataString(64170, 0) ?? "").Trim();
                                sRemainingQty = (oMsg.OMgetDataString(63058, 0) ?? "").Trim();
                                sFilledQty = (oMsg.OMgetDataString(63076, 0) ?? "").Trim();
                                sCancelledQty = (oMsg.OMgetDataString(30024, 0) ?? "").Trim();
                                sMessageText = (oMsg.OMgetDataString(FIELDS.DISPLAY_32_BIT, 0) ?? "").Trim();
                                sSymbol = (oMsg.OMgetDataString(64027, 0) ?? "").Trim();
                                sValidityCode = (oMsg.OMgetDataString(64750, 0) ?? "").Trim();
                                sGoodTillDate = (oMsg.OMgetDataString(64013, 0) ?? "").Trim();
                                sOrderQty = (oMsg.OMgetDataString(20001, 0) ?? "").Trim();
                                sCustomerOrderFlow = (oMsg.OMgetDataString(49238, 0) ?? "").Trim();
                                sAON = (oMsg.OMgetDataString(10303, 0) ?? "").Trim();
                                sMatchedQty = (oMsg.OMgetDataString(20008, 0) ?? "").Trim();
                                sFutSettDate = (oMsg.OMgetDataString(64953, 0) ?? "").Trim();
                                sTriggerCondition = (oMsg.OMgetDataString(64911, 0) ?? "").Trim();
                                sTriggerPrice = (oMsg.OMgetDataString(64969, 0) ?? "").Trim();
                                sWorkingIndicator = (oMsg.OMgetDataString(64954, 0) ?? "").Trim();
                                sOrderOwnerID = (oMsg.OMgetDataString(64051, 0) ?? "").Trim();
                                sOrderOwnerName = (oMsg.OMgetDataString(63152, 0) ?? "").Trim();
                                sMasterAccount = (oMsg.OMgetDataString(63022, 0) ?? "").Trim();
                                sAvgPrice = (oMsg.OMgetDataString(63023, 0) ?? "").Trim();
                                sTrailPointSign = (oMsg.OMgetDataString(54103, 0) ?? "").Trim();
                                sTrailPointValue = (oMsg.OMgetDataString(12005, 0) ?? "").Trim();
                                sTrailGainSign = (oMsg.OMgetDataString(64025, 0) ?? "").Trim();
                                sTrailGainValue = (oMsg.OMgetDataString(64927, 0) ?? "").Trim();
                                sDisclosedQty = (oMsg.OMgetDataString(3, 0) ?? "").Trim();
                                sOriginatorID = (oMsg.OMgetDataString(10610, 0) ?? "").Trim();

                                // The arguments are positional and all strings, so their order
                                // must match the sink's parameter list exactly. A swapped pair
                                // would still compile and would hand values to the wrong
                                // parameters.
                                CGeneral.oINestRespCB.OfsHistoryOrderResp(sAccount, sExchange, sExchMktID, sInternalOrderID, sOrderAckStep,
                                    sTransactionCode, sOrderType, sBuySellType, sAccountType, sPriceType, sPrice, sActionStatus, sCancelPending,
                                    sReplacePending, sCompleteIndicator, sEntryDateTime, sUpdateDateTime, sAlgoPartyFreeText, sOriginalOrderType,
                                    sEntryMethod, sOrderStatus, sRemainingQty, sFilledQty, sCancelledQty, sMessageText,
                                    sSymbol, sValidityCode, sGoodTillDate, sOrderQty, sCustomerOrderFlow,
                                    sAON, sMatchedQty, sFutSettDate, sTriggerCondition, sTriggerPrice, sWorkingIndicator, sOrderOwnerID, sOrderOwnerName,
                                    sMasterAccount, sAvgPrice, sTrailPointSign, sTrailPointValue, sTrailGainSign, sTrailGainValue, sDisclosedQty,
                                    sOriginatorID);
                            }
                            // End is reached only when every message was forwarded; a throw inside
                            // the loop goes to the catch with Start already sent.
                            CGeneral.oINestRespCB.OfsHistoryOrderEnd();
                        }
                        else
                        {
                            sErrMsg = "";
                            for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                            }
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Code failures, field-read errors and exceptions from the sink's history calls
                // are all reported here the same way.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
    /**********************/
    /* SaveImageCB        */
    /* - with bypass parser */
    /**********************/
    class SaveImageCB : RqCb
    {
        #region Constructor
        /// <summary>
        /// Reports the save outcome: the literal 'SUCCESS' through SaveImageResp on an empty first
        /// code, otherwise the joined codes through ErrorNotify.
        /// </summary>
        public SaveImageCB() { }
        #endregion
        private string _sClassName = "SaveImageCB";
        /// <summary>
        /// notify
        /// </summary>
        /// <param name="oRq">order message</param>
        /// <param name="oNM">response</param>
        /// <param name="oContext">context object passed</param>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            String sErrMsg = "";             
            try
            {
                string sResp = "";
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            sResp = "SUCCESS";
                            // No reply field is read on success; the sink receives only the fixed
                            // text.
                            CGeneral.oINestRespCB.SaveImageResp(sResp);
                        }
                        else
                        {
                            sErrMsg = "";
                            for (int n = 0; n <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; n++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, n) + "|";
                            }
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from SaveImageResp are also caught and reported here as errors.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
    
}
