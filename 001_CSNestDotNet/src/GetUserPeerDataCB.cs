/*
 * Runs one step of a login sequence. From the first message of a successful reply it stores
 * broker, branch and a client-overview value in CGeneral globals, rebuilds
 * CGeneral.lstProductTypes, and queues an om_get_all_clients request for CGeneral.sLoginId. That
 * request goes out with a GetClientsAsgnCB that receives all of this object's PERST_ values.
 * Whoever creates this callback must set the PERST_ fields. PERST_CALLED_FROM selects the extra
 * user-type read on success and the kind of failure response. Exceptions are rethrown with the
 * class tag rather than passed to ErrorNotify.
 */
using System;

using com.prideren.omne;
using om = com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class GetUserPeerDataCB : RqCb
    {
        private string _sClassName = "GetUserPeerDataCB";
        /// <summary>
        /// Compared against "NLMRegCB" and "LoginBypassCB". Any other value, including null, means
        /// no user-type read on success and no response at all on failure.
        /// </summary>
        internal string PERST_CALLED_FROM;
        internal string PERST_sUser;
        internal string PERST_sPwdReset;
        internal string PERST_sDaysLeft;
        internal string PERST_sLoginTime;
        internal string PERST_sUserType;
        internal string PERST_sTransPwdReset;
        internal string PERST_sUserCompliant;

        public void notify(om.OMRequest oRq, om.OMNM oNM, object oContext)
        {
            string sMsg = "";
            try
            {
                int nRps = oRq.OMgetRpCount();
                // Logged before any checks, so every invocation leaves a trace even when nothing
                // else happens.
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + System.Environment.NewLine +
                                 "   nRps: " + nRps.ToString().Trim());
                if (nRps > 0)
                {
                    om.OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.PushLog("Trying to read response(s)");
                            // Only the first reply message is read; any further messages in the
                            // list are ignored.
                            om.OMNM oRpMsgNM = (om.OMNM)((System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs())[0];
                            CGeneral.PushLog("oRpNM[0]:");
                            CGeneral.sBroker = (oRpMsgNM.OMgetDataString(64056, 0) ?? "").Trim();
                            CGeneral.sBranchId = (oRpMsgNM.OMgetDataString(64053, 0) ?? "").Trim();
                            CGeneral.sClientOverview = (oRpMsgNM.OMgetDataString(63225, 0) ?? "").Trim();
                            CGeneral.PushLog("[Broker|Branch|ClientOverView]: [" + CGeneral.sBroker + "|" +
                                             CGeneral.sBranchId + "|" + CGeneral.sClientOverview + "]");
                            // The user type is taken from this reply only on the bypass path. For
                            // other callers, PERST_sUserType keeps the value the creator set and
                            // is forwarded unchanged.
                            if (PERST_CALLED_FROM == "LoginBypassCB")
                            {
                                CGeneral.sUserType = (oRpMsgNM.OMgetDataString(54036, 0) ?? "").Trim();
                                PERST_sUserType = CGeneral.sUserType;
                                CGeneral.PushLog("Login Bypass UserType: " + CGeneral.sUserType);
                            }
                            int nCount;
                            string sTemp = "";
                            // A fresh list replaces any earlier one, so product types from a
                            // previous run do not remain.
                            CGeneral.lstProductTypes = new System.Collections.Generic.List<string>();
                            nCount = oRpMsgNM.OMgetFieldCount(64030);
                            for (int ictr = 0; ictr < nCount; ictr++)
                            {
                                CGeneral.lstProductTypes.Add((oRpMsgNM.OMgetDataString(64030, ictr) ?? "").Trim());
                                // sTemp only feeds the log line below; the list above is what
                                // other code reads through CGeneral.
                                sTemp = sTemp + (oRpMsgNM.OMgetDataString(64030, ictr) ?? "").Trim() + "|";
                            }
                            if (sTemp.EndsWith("|"))
                                sTemp = sTemp.TrimEnd(new char[] { '|' });
                            CGeneral.PushLog("ProdsEnabled: [" + sTemp + "]");
                            CGeneral.PushLog("Getting assigned clients");
                            GetClientsAsgnCB oGetClientsAsgn = new GetClientsAsgnCB();
                            Object myContext = new Object();
                            // The request message carries a single added field, 31003, holding the
                            // login id. Only this message is passed to addRq; the OMRequest built
                            // here is not kept.
                            om.OMNM oRqMsgNM = new com.prideren.omne.om.OMNM((new om.OMRequest("om_get_all_clients")).OMgetRqMsg());
                            oRqMsgNM.OMaddData(31003, CGeneral.sLoginId);
                            //Store these values in a new class to be passed it along to getClientAssigned
                            oGetClientsAsgn.PERST_CALLED_FROM = PERST_CALLED_FROM;
                            oGetClientsAsgn.PERST_sUser = PERST_sUser;
                            oGetClientsAsgn.PERST_sPwdReset = PERST_sPwdReset;
                            oGetClientsAsgn.PERST_sDaysLeft = PERST_sDaysLeft;
                            oGetClientsAsgn.PERST_sLoginTime = PERST_sLoginTime;
                            oGetClientsAsgn.PERST_sUserType = PERST_sUserType;
                            oGetClientsAsgn.PERST_sTransPwdReset = PERST_sTransPwdReset;
                            oGetClientsAsgn.PERST_sUserCompliant = PERST_sUserCompliant;
                            // This method returns right after queuing. The reply to
                            // om_get_all_clients is handled by GetClientsAsgnCB.notify, not here.
                            COmne.oInterDDEngine.addRq(oRqMsgNM, oGetClientsAsgn, myContext);
                            CGeneral.PushLog("Request sent: om_get_all_clients (User: " + CGeneral.sLoginId + ")");
                        }
                        else
                        {
                            if (PERST_CALLED_FROM == "NLMRegCB")
                            {
                                CGeneral.PushLog("Exception in " + _sClassName + "_notify. Login Failure. Sending LoginResponse()");
                                //Issue a LoginResponse() 
                                sMsg = "Login failed: " + "[" + _sClassName + "_notify]: ";
                                // Example: codes "E1","E2" produce "Login failed:
                                // [GetUserPeerDataCB_notify]: E1|E2" once the trailing '|' is
                                // trimmed.
                                for (int ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                                {
                                    sMsg = sMsg + oRpNM.OMgetDataString(FIELDS.RP_CODE, ictr) + "|";
                                }
                                sMsg = sMsg.TrimEnd("|".ToCharArray());
                                // On failure, 0 is passed as the second argument, together with
                                // the PERST_ values received from the creator.
                                CGeneral.oINestRespCB.LoginResponse(sMsg, 0, PERST_sPwdReset, PERST_sDaysLeft, PERST_sLoginTime, PERST_sTransPwdReset,
                                                                    PERST_sUserCompliant);
                            }
                            else if (PERST_CALLED_FROM == "LoginBypassCB")
                            {
                                CGeneral.PushLog("Exception in " + _sClassName + "_notify. Login Bypass Failure. Sending LoginBypassResp()");
                                //Issue a LoginBypassResponse() 
                                sMsg = "Login Bypass Failed: " + "[" + _sClassName + "_notify]: ";
                                for (int ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                                {
                                    sMsg = sMsg + oRpNM.OMgetDataString(FIELDS.RP_CODE, ictr) + "|";
                                }
                                sMsg = sMsg.TrimEnd("|".ToCharArray());
                                // Unlike LoginResponse, this call carries only the message text.
                                CGeneral.oINestRespCB.LoginBypassResp(sMsg);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The new exception keeps only the original message, prefixed with the class tag,
                // and leaves notify for its caller to handle.
                throw new System.Exception("[" + _sClassName + "_notify]: " + ex.Message);
            }
        }

    }
}
