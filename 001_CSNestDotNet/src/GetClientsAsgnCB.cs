/*
 * Completes a login step from a request's reply. On success it stores each reply message's
 * AssignedClients value in CGeneral.lstClientsAsgn and registers a series of watches on
 * COmne.oInterDDEngine. It then sends LoginResponse or LoginBypassResp according to
 * PERST_CALLED_FROM. The PERST_ fields are never set here, so whoever creates this callback fills
 * them, and they are copied into the login response unchanged. On reply error text it sends the
 * failure form of the same response. Exceptions are rethrown with the class prefix instead of
 * going to ErrorNotify.
 */
using System;
using System.Collections.Generic;
using com.prideren.omne.matching;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;

namespace CSNestDotNet
{
    class GetClientsAsgnCB : RqCb
    {
        string _sClassName = "GetClientsAsgnCB";

        #region RqCb Members

        /// <summary>
        /// State carried in from the code that created this callback. PERST_CALLED_FROM picks which
        /// response is sent, and the rest are echoed into LoginResponse. PERST_sUser and
        /// PERST_sUserType are not read here.
        /// </summary>
        internal string PERST_CALLED_FROM,
            PERST_sUser, PERST_sPwdReset, PERST_sDaysLeft, PERST_sLoginTime, PERST_sUserType, PERST_sTransPwdReset,
            PERST_sUserCompliant;

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";
            try
            {
                string sClientId = "";
                int nRps;

                nRps = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine +
                    "   nRps: " + nRps.ToString().Trim()
                    );

                if (nRps > 0)
                {
                    OMNM oRpNM;
                    oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) > 0)
                    {
                        if ((oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, 0) ?? "") == "")
                        {
                            CGeneral.PushLog("Trying to read response(s)");

                            ArrayList rpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int i = 0; i < rpMsgs.Count; i++)
                            {
                                OMNM rpNM = (OMNM)rpMsgs[i];

                                CGeneral.PushLog("oRpNM[" + i.ToString().Trim() + "]:");
                                
                                // Only the first AssignedClients value of each message is taken,
                                // and a missing one adds an empty string to the list.
                                sClientId = rpNM.OMgetDataString((int)CGateway.CustomTags.AssignedClients, 0) ?? "";

                                // The list is shared through CGeneral and created lazily. It is
                                // never cleared here, so clients from an earlier reply stay in it
                                // and are looped over again below.
                                if (CGeneral.lstClientsAsgn == null)
                                {
                                    CGeneral.lstClientsAsgn = new List<string>();
                                }

                                // Just to make sure that the client id is not duplicated
                                if (!CGeneral.lstClientsAsgn.Contains(sClientId))
                                {
                                    CGeneral.lstClientsAsgn.Add(sClientId);
                                }
                            }
                            CGeneral.PushLog("Stored assigned clients");

                            // With sClientOverview equal to 'Y', order watches are keyed by
                            // Account, one per assigned client. Otherwise a single watch is keyed
                            // by the logged-in user's ActiveUserProfile.
                            if (CGeneral.sClientOverview == "Y")
                            {
                                CGeneral.PushLog("Subscribing to order/trade messages for the assigned clients");

                                // One OrdersWatch instance and one context object serve every
                                // client watch in the loop.
                                OrdersWatch oOrderWatch1 = new OrdersWatch();
                                object oTmpObj1 = new object();
                                // Tags and match strings pair by index: MessageTypeId pairs with
                                // null, and Account pairs with the client id.
                                int[] nTags1 = new int[2] { (int)BaseEnums.Tags.MessageTypeId, (int)BaseEnums.Tags.Account };

                                foreach (string s in CGeneral.lstClientsAsgn)
                                {
                                    string[] sMatches1 = new string[2] { null, s };

                                    // Every addWatch call in this method passes the same boolean
                                    // and integer options, so registrations differ only in tags,
                                    // match strings, handler and context.
                                    COmne.oInterDDEngine.addWatch(nTags1, sMatches1, oOrderWatch1, oTmpObj1,
                                        false, 0, true, false, true, false
                                        );
                                }
                                CGeneral.PushLog("Subscribed to order/trade messages for the assigned clients");
                            }
                            else
                            {
                                CGeneral.PushLog("Subscribing to Orders of the User");

                                OrdersWatch oOrderWatch2 = new OrdersWatch();
                                object oTmpObj2 = new object();
                                int[] nTags2 = new int[2] { (int)BaseEnums.Tags.MessageTypeId, (int)BaseEnums.Tags.ActiveUserProfile };
                                string[] sMatches2 = new string[2] { null, CGeneral.sLoginId };

                                COmne.oInterDDEngine.addWatch(nTags2, sMatches2, oOrderWatch2, oTmpObj2,
                                false, 0, true, false, true, false
                                    );
                                CGeneral.PushLog("Subscribed to Orders of the User");
                            }

                            // The watches from here on are registered for every successful reply,
                            // whatever the overview setting.
                            CGeneral.PushLog("Subscribing to 'user_pos' broadcast");

                            object oTmpObj3 = new object();
                            int[] tags = new int[2] { (int)BaseEnums.Tags.ActiveUserProfile, (int)BaseEnums.Tags.AlertName };
                            string[] matchStrs = new string[2] { CGeneral.sLoginId, "user_pos" };

                            UserPosWatch oUserPosWatch = new UserPosWatch();
                            COmne.oInterDDEngine.addWatch(tags, matchStrs, oUserPosWatch, oTmpObj3,
                                false, 0, true, false, true, false
                                );
                            CGeneral.PushLog("Subscribed to 'user_pos' message");


                            //for investor type users - begin
                            if (CGeneral.sUserType == "INVESTOR_CLIENT")
                            {
                                // EVENT NOTIFY watches are added only when CGeneral.sUserType is
                                // exactly 'INVESTOR_CLIENT', one per assigned client, keyed by
                                // AlertName and Account.
                                CGeneral.PushLog(
                            "Subscribing to the alert module event notification broadcasts for assigned clients");

                                EvtMgrNotifyWatch oEvtMgrNotifyWatch = new EvtMgrNotifyWatch();
                                object oTmpObj = new object();
                                int[] clntNtfyTags = new int[2] { (int)BaseEnums.Tags.AlertName, (int)BaseEnums.Tags.Account };

                                foreach (string s in CGeneral.lstClientsAsgn)
                                {
                                    string[] clntNtfymatchStrs = new string[2] { "EVENT NOTIFY", s };

                                    COmne.oInterDDEngine.addWatch(clntNtfyTags, clntNtfymatchStrs,
                                        oEvtMgrNotifyWatch, oTmpObj,
                                        false, 0, true, false, true, false
                                        );
                                }
                                CGeneral.PushLog(
                                    "Subscribed to the alert module event notification broadcasts for assigned clients");
                            }
                            //for investor type users - end

                            CGeneral.PushLog("Subscribing for the message: 54211 1 'ext mkt'");

                            // A single-tag watch on AlertName 'ext mkt', with no user or account
                            // tag in its match.
                            ExtMktWatch oExtMktWatch = new ExtMktWatch();
                            object oTmpObj4 = new object();
                            int[] extMktTags = new int[1] { (int)BaseEnums.Tags.AlertName };
                            string[] extMktStrs = new string[1] { "ext mkt" };

                            COmne.oInterDDEngine.addWatch(
                                extMktTags,
                                extMktStrs,
                                oExtMktWatch, oTmpObj4,
                                false, 0, true, false, true, false
                                );
                            CGeneral.PushLog("Subscribed for the message: 54211 1 'ext mkt'");



                            CGeneral.PushLog("Subscribing for the message: 54211 1 'ext mkt recon'");

                            // Registered separately from the 'ext mkt' watch, with its own
                            // handler, matching AlertName 'ext mkt recon'.
                            ExtMktReconWatch oExtMktReconWatch = new ExtMktReconWatch();
                            object oTmpObj5 = new object();
                            int[] extMktReconTags = new int[1] { (int)BaseEnums.Tags.AlertName };
                            string[] extMktReconStrs = new string[1] { "ext mkt recon" };

                            COmne.oInterDDEngine.addWatch(
                                extMktReconTags,
                                extMktReconStrs,
                                oExtMktReconWatch, oTmpObj5,
                                false, 0, true, false, true, false
                                );
                            CGeneral.PushLog("Subscribed for the message: 54211 1 'ext mkt recon'");




                            CGeneral.PushLog("Subscribing to ProcId broadcast");

                            object oTmpObj6 = new object();
                            int[] procIdTags = new int[3] { 
                                (int)BaseEnums.Tags.ProcessId, 
                                (int)BaseEnums.Tags.PageName, 
                                (int)BaseEnums.Tags.ActiveTraderID 
                            };
                            // Only the third tag, ActiveTraderID, is given the login id; ProcessId
                            // and PageName are paired with null.
                            string[] procIdMatchStrs = new string[3] { null, null, CGeneral.sLoginId };

                            ProcIdWatch oProcIdWatch = new ProcIdWatch();
                            COmne.oInterDDEngine.addWatch(procIdTags, procIdMatchStrs, oProcIdWatch, oTmpObj6,
                                false, 0, true, false, true, false
                                );
                            CGeneral.PushLog("Subscribed to ProcId broadcast");


                            CGeneral.PushLog("Subscribing to 'user logged out' broadcast");

                            object oTmpObj7 = new object();
                            int[] userLoggedOutTags = new int[2] { (int)BaseEnums.Tags.AlertName, (int)BaseEnums.Tags.ActiveUserProfile };
                            // Pairs the 'user logged out' alert name with this login id on
                            // ActiveUserProfile.
                            string[] userLoggedOutMatchStrs = new string[2] { "user logged out", CGeneral.sLoginId };

                            UserLoggedOutWatch oUserLoggedOutWatch = new UserLoggedOutWatch();
                            COmne.oInterDDEngine.addWatch(userLoggedOutTags, userLoggedOutMatchStrs, oUserLoggedOutWatch, oTmpObj7,
                                false, 0, true, false, true, false
                                );
                            CGeneral.PushLog("Subscribed to 'user logged out' message");


                            // All watches are in place before the success flag and response are
                            // set. If PERST_CALLED_FROM matches neither name, the watches stay
                            // registered, no response is sent and bLoginSuccess is untouched.
                            if (PERST_CALLED_FROM == "NLMRegCB")
                            {
                                CGeneral.bLoginSuccess = true;

                                CGeneral.PushLog("Login success. Sending LoginResponse()");

                                sMessage = "Login Success";
                                // Status 1 marks success; the PERST_ values pass through
                                // unchanged.
                                CGeneral.oINestRespCB.LoginResponse(
                                sMessage, 1,
                                PERST_sPwdReset, PERST_sDaysLeft, PERST_sLoginTime, PERST_sTransPwdReset,
                            PERST_sUserCompliant
                                );
                            }
                            else if (PERST_CALLED_FROM == "LoginBypassCB")
                            {
                                CGeneral.bLoginSuccess = true;

                                CGeneral.PushLog("Login Bypass success. Sending LoginBypassResp()");
                                
                                sMessage = "Login Bypass Success";
                                // The bypass response carries only the message text, not the
                                // PERST_ values.
                                CGeneral.oINestRespCB.LoginBypassResp(sMessage);
                            }
                        }
                        else
                        {
                            // On reply error text nothing is stored or watched, and bLoginSuccess
                            // is left as it was.
                            if (PERST_CALLED_FROM == "NLMRegCB")
                            {
                                CGeneral.PushLog("Exception in " + _sClassName + "_notify. Login Failure. Sending LoginResponse()");

                                // Example: entries 'Bad id' and 'Retry' give 'Login failed:
                                // [GetClientsAsgnCB_notify]: Bad id|Retry', sent with status 0.
                                sMessage = "Login failed: [" + _sClassName + "_notify]: ";
                                for (int i = 0; i <= (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) - 1); i++)
                                {
                                    sMessage = sMessage + oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, i) + "|";
                                }
                                sMessage = sMessage.TrimEnd("|".ToCharArray());
                                CGeneral.oINestRespCB.LoginResponse(
                                    sMessage, 0,
                                    PERST_sPwdReset, PERST_sDaysLeft, PERST_sLoginTime, PERST_sTransPwdReset,
                                    PERST_sUserCompliant
                                    );
                            }
                            else if (PERST_CALLED_FROM == "LoginBypassCB")
                            {
                                CGeneral.PushLog("Exception in " + _sClassName + "_notify. Login Bypass Failure. Sending LoginBypassResp()");

                                sMessage = "Login Bypass Failed: [" + _sClassName + "_notify]: ";
                                for (int i = 0; i <= (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) - 1); i++)
                                {
                                    sMessage = sMessage + oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, i) + "|";
                                }
                                sMessage = sMessage.TrimEnd("|".ToCharArray());
                                CGeneral.oINestRespCB.LoginBypassResp(sMessage);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows rather than calling ErrorNotify, so the caller of notify must handle
                // it. The original exception type and stack trace are replaced by a plain
                // Exception.
                throw new Exception("[" + _sClassName + "_notify]: " + ex.Message);
            }
        }

        #endregion

    }
}
