/*
 * Builds request messages for the order-management server and queues them: login and two-factor
 * login, logout, passwords, OTPs, account unblocking, login-id recovery, security images and IPO
 * orders, issues and banks. The methods share one pattern. Each one trims or normalises its inputs
 * and checks them, then creates an OMNM from an OMRequest named by a request string. Next it adds
 * tag/value pairs with OMaddData and hands the message, a method-specific callback object and a
 * fresh user-data object to COmne.oInterDDEngine.addRq, then logs "Request sent". Shared state
 * sits in CGeneral: Login and LoginDirect store sLoginId, which later calls read, and
 * bLoginSuccess gates the IPO calls, GetAllQuestions and CheckTokenValidity. Failures reach the
 * caller through CGeneral.oINestRespCB.ErrorNotify with code 0 and a "[MethodName]: " prefix; the
 * try block does not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        /// <summary>
        /// Places an IPO Order
        /// </summary>
        /// <param name="sAccountid">Account Id</param>
        /// <param name="sIssueId">Issue Id</param>
        /// <param name="sTransType">Order Type (NEW/MODIFY/CANCEL)</param>
        /// <param name="sAvgFlag">Average Flag</param>
        /// <param name="sCompMultiplier">Bid Multiple</param>
        /// <param name="sRefundType">Refund Type (ECS/NREFUND)</param>
        /// <param name="sBidNo">Order Refence Number</param>
        /// <param name="sDpAcctNo">DP Account Number</param>
        /// <param name="sExchSeg">Exchange Name (nse_ipo/bse_ipo)</param>
        /// <param name="sExecuteBroker">Execute Broker</param>
        /// <param name="sStrikePrice">Modify Only: Original Order Reference Number</param>
        /// <param name="sBankAcctNo">ASBA Bank Account Number</param>
        /// <param name="sBankName">ASBA Bank Name</param>
        /// <param name="sBankBranchName">ASBA Bank City</param>
        /// <param name="sBankAddress">ASBA Bank Branch Address</param>
        /// <param name="sOrdGenType">Valid values: 1.PHYSICAL 2.ELECTRONIC</param>
        /// <param name="dPrice">Bid Price in numbers</param>
        /// <param name="dMarginRate">Cutoff Price in numbers</param>
        /// <param name="lBuyQty">Bid Buy Qty in numbers. Needs to be some multiple of "sCompMultiplier".</param>
        /// <param name="lOrdMinQty">LotSize value in numbers</param>
        public void IpoPlaceOrder(string sAccountid, string sIssueId, string sTransType,
            string sAvgFlag, string sCutoff, string sCompMultiplier, string sRefundType,
            string sBidNo, string sDpAcctNo, string sExchSeg, string sExecuteBroker,
            string sStrikePrice, string sBankAcctNo, string sBankName,
            string sBankBranchName, string sBankAddress, string sOrdGenType,
            double dPrice, double dMarginRate,
            Int64 lBuyQty, Int64 lOrdMinQty
            )
        {
            // Any exception in this block is caught below and becomes an ErrorNotify call, so the
            // caller never sees it. A null string argument makes its Trim() throw
            // NullReferenceException, and then no request is queued.
            try
            {
                // The gate reads CGeneral.bLoginSuccess, which this class never sets. An IPO order
                // is only built after some other code has marked the session as logged in.
                if (CGeneral.bLoginSuccess == true)
                {
                    // Trimming comes before the empty checks below, so an argument of only spaces,
                    // such as "   ", becomes "" and its tag is left out of the message.
                    sAccountid = sAccountid.Trim();
                    sIssueId = sIssueId.Trim();
                    sTransType = sTransType.Trim();
                    sAvgFlag = sAvgFlag.Trim();
                    sCutoff = sCutoff.Trim();
                    sCompMultiplier = sCompMultiplier.Trim();
                    sRefundType = sRefundType.Trim();
                    sBidNo = sBidNo.Trim();
                    sDpAcctNo = sDpAcctNo.Trim();
                    sExchSeg = sExchSeg.Trim();
                    sExecuteBroker = sExecuteBroker.Trim();
                    sStrikePrice = sStrikePrice.Trim();
                    sBankAcctNo = sBankAcctNo.Trim();
                    sBankName = sBankName.Trim();
                    sBankBranchName = sBankBranchName.Trim();
                    sBankAddress = sBankAddress.Trim();
                    sOrdGenType = sOrdGenType.Trim();

                    // A new callback object is made per request and passed to addRq with the
                    // message. The result of the order is handled there, not returned by this
                    // method.
                    IpoPlaceOrderCB cb = new IpoPlaceOrderCB();
                    // This fresh object is passed as the user-data argument of addRq, and nothing
                    // in this class reads it back.
                    Object oUserData = new Object();

                    String strRQ = "set_ipo_order";
                    // The request name is turned into the message header by OMRequest.OMgetRqMsg,
                    // and the OMNM built from it collects the tag/value pairs added below.
                    com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                    // The user id comes from the value stored by Login or LoginDirect, not from an
                    // argument, so orders always go out under the id that started the session.
                    omNm.OMaddData(31003, CGeneral.sLoginId);
                    // The four numeric values are added on every order, even 0, because unlike the
                    // strings they have no empty check. Double.ToString() uses the current
                    // culture, so dPrice 125.5 is sent as "125.5" under a culture whose decimal
                    // separator is a dot.
                    omNm.OMaddData(10852, dPrice.ToString().Trim());
                    omNm.OMaddData(54103, dMarginRate.ToString().Trim());
                    omNm.OMaddData(54260, lBuyQty.ToString().Trim());
                    omNm.OMaddData(49246, lOrdMinQty.ToString().Trim());

                    // Each optional string is added only when non-empty after trimming. For
                    // example, a NEW order with sBidNo "" has no tag 50110, while " 1234 " is sent
                    // as "1234".
                    if (sAccountid != "")
                        omNm.OMaddData(54001, sAccountid);
                    if (sIssueId != "")
                        omNm.OMaddData(63032, sIssueId);
                    if (sTransType != "")
                        omNm.OMaddData(12003, sTransType);
                    if (sAvgFlag != "")
                        omNm.OMaddData(63058, sAvgFlag);
                    if (sCutoff != "")
                        omNm.OMaddData(63059, sCutoff);
                    if (sCompMultiplier != "")
                        omNm.OMaddData(10027, sCompMultiplier);
                    if (sRefundType != "")
                        omNm.OMaddData(30023, sRefundType);
                    if (sBidNo != "")
                        omNm.OMaddData(50110, sBidNo);
                    if (sDpAcctNo != "")
                        omNm.OMaddData(64966, sDpAcctNo);
                    if (sExchSeg != "")
                        omNm.OMaddData(63001, sExchSeg);
                    if (sExecuteBroker != "")
                        omNm.OMaddData(10332, sExecuteBroker);
                    if (sStrikePrice != "")
                        omNm.OMaddData(66, sStrikePrice);
                    if (sBankAcctNo != "")
                        omNm.OMaddData(64953, sBankAcctNo);
                    if (sBankName != "")
                        omNm.OMaddData(64911, sBankName);
                    if (sBankBranchName != "")
                        omNm.OMaddData(64969, sBankBranchName);
                    if (sBankAddress != "")
                        omNm.OMaddData(64954, sBankAddress);
                    if (sOrdGenType != "")
                        omNm.OMaddData(54205, sOrdGenType);

                    // The message is queued together with its callback. If addRq throws, the log
                    // line below is skipped and the catch reports the error instead.
                    COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                    CGeneral.PushLog("Request sent: " + strRQ);
                }
                else
                {
                    // This exception is caught straight away by the catch below, which turns the
                    // missing login into an ErrorNotify message.
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exp)
            {
                // Code 0 and the method-name prefix are shared by the handlers in this class, so
                // the prefix is the only thing that tells which request failed.
                CGeneral.oINestRespCB.ErrorNotify(0, "[IpoPlaceOrder]: " + Exp.Message);
            }
        }

        /// <summary>
        /// Gets the List of all the active IPO Issues
        /// </summary>
        /// <param name="sExchSeg">Valid values: nse_ipo  bse_ipo</param>
        public void IpoList(String sExchSeg)
        {
            // A null sExchSeg makes Trim() throw inside this try, and it is reported through
            // ErrorNotify with the "[IpoList]" prefix.
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    sExchSeg = sExchSeg.Trim();

                    IpoListCB cb = new IpoListCB();
                    Object oUserData = new Object();

                    String strRQ = "get_current_issues";
                    com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());

                    // When the segment is empty after trimming, the message carries only the
                    // request name and no tag 63001.
                    if (sExchSeg != "")
                        omNm.OMaddData(63001, sExchSeg);

                    COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                    CGeneral.PushLog("Request sent: " + strRQ);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[IpoList]: " + Exp.Message);
            }
        }

        /// <summary>
        /// Retrieves all the NSE banks which opted the ASBA service.
        /// </summary>
        public void GetNseIpoAsbaBanks()
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    // This method takes no arguments, so the only possible failures are a missing
                    // login or an exception raised while building or queueing the message.
                    GetNseIpoAsbaBanksCB cb = new GetNseIpoAsbaBanksCB();
                    Object oUserData = new Object();

                    String strRQ = "get_asba_banks";
                    com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                    // The segment is fixed to "nse_ipo" on tag 63001, the same tag that IpoList
                    // and IpoPlaceOrder fill from sExchSeg.
                    omNm.OMaddData(63001, "nse_ipo");

                    COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                    CGeneral.PushLog("Request sent: " + strRQ);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetNseIpoAsbaBanks]: " + Exp.Message);
            }
        }

        /// <summary>
        /// Sends a login request
        /// </summary>
        /// <param name="sUser">Logged-in user Id</param>
        /// <param name="sPassword">Password</param>
        public int Login(String sUser, String sPassword, String sIPOrIMEI)
        {
            // A status of 1 only means that building and queueing the request threw nothing. The
            // login outcome itself is handled by the LoginCB passed to addRq.
            int iStatus = 1;

            // The id is stored untrimmed and before the try, so it stays set even if the request
            // fails. LoginTwoFactor, Logout, GetAllQuestions, CheckTokenValidity and IpoPlaceOrder
            // read it, and ModifyUserAnswer and ChangePassword compare against it.
            CGeneral.sLoginId = sUser;
            try
            {
                LoginCB cb = new LoginCB();
                Object oUserData = new Object();

                String strRQ = "om_login";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                // The user id and password are sent exactly as given, with no trimming and no
                // empty check.
                omNm.OMaddData(31003, sUser);
                omNm.OMaddData(30004, sPassword);
                // These three tags carry fixed client-identifying strings that are the same in
                // LoginDirect, so both login paths describe the client identically.
                omNm.OMaddData(31803, "1.19.3.0");
                omNm.OMaddData(44031, "CSNestDotNet");
                omNm.OMaddData(63212, "COMAPI");
                // The caller's IP or IMEI string is sent unchanged on tag 63215.
                omNm.OMaddData(63215, sIPOrIMEI);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                // The status drops to 0 only when an exception was thrown here, and then
                // ErrorNotify is called as well.
                iStatus = 0;
                CGeneral.oINestRespCB.ErrorNotify(0, "[Login]: " + Exp.Message);
            }

            return iStatus;
        }

        /// <summary>
        /// No bLoginSuccess check is made here. The message uses CGeneral.sLoginId rather than
        /// sUser, so Login or LoginDirect must have run first to store the id.
        /// </summary>
        public void LoginTwoFactor(String sUser, String sAnswer1, String sAnswer2, String sIndex1, String sIndex2)
        {
            try
            {
                // Answers are lowercased but not trimmed, and a null answer throws here and is
                // reported through ErrorNotify.
                sAnswer1 = sAnswer1.ToLower();
                sAnswer2 = sAnswer2.ToLower();

                LoginCB cb = new LoginCB();
                Object oUserData = new Object();

                String strRQ = "om_verify_answer_and_login";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                // Each answer is sent as "index answer". For example, sIndex1 "3" with sAnswer1
                // "Blue" becomes "3 blue".
                String sData1 = sIndex1 + " " + sAnswer1;
                String sData2 = sIndex2 + " " + sAnswer2;

                omNm.OMaddData(31003, CGeneral.sLoginId);
                // Tag 43436 is added twice, once per pair, in the order of the two index/answer
                // arguments.
                omNm.OMaddData(43436, sData1);
                omNm.OMaddData(43436, sData2);
                omNm.OMaddData(63212, "COMAPI");

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[LoginTwoFactor]: " + Exp.Message);
            }
        }

        /// <summary>
        /// The five index/answer pairs are only sent when the trimmed sUser equals the stored login
        /// id. Any other id fails with a "differs" error before anything is queued.
        /// </summary>
        public void ModifyUserAnswer(String sUser, String sAnswer1, String sAnswer2, String sAnswer3, String sAnswer4, String sAnswer5,
            String sIndex1, String sIndex2, String sIndex3, String sIndex4, String sIndex5)
        {
            try
            {
                sUser = sUser.Trim();
                // The comparison is an exact, case-sensitive string equality against the untrimmed
                // id stored at login. A login as "abc" accepts " abc " here but rejects "ABC".
                if (CGeneral.sLoginId == sUser)
                {
                    sAnswer1 = sAnswer1.Trim();
                    sAnswer2 = sAnswer2.Trim();
                    sAnswer3 = sAnswer3.Trim();
                    sAnswer4 = sAnswer4.Trim();
                    sAnswer5 = sAnswer5.Trim();
                    sIndex1 = sIndex1.Trim();
                    sIndex2 = sIndex2.Trim();
                    sIndex3 = sIndex3.Trim();
                    sIndex4 = sIndex4.Trim();
                    sIndex5 = sIndex5.Trim();

                    ModifyUserAnswerCB cb = new ModifyUserAnswerCB();
                    Object oUserData = new Object();

                    String strRQ = "om_set_question_index_answer";
                    com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                    omNm.OMaddData(31003, sUser);

                    // The pairs are built like LoginTwoFactor's, e.g. "2 red", but these answers
                    // are trimmed instead of lowercased.
                    String sData1 = sIndex1 + " " + sAnswer1;
                    String sData2 = sIndex2 + " " + sAnswer2;
                    String sData3 = sIndex3 + " " + sAnswer3;
                    String sData4 = sIndex4 + " " + sAnswer4;
                    String sData5 = sIndex5 + " " + sAnswer5;

                    // Tag 43436 repeats five times, in index order 1 to 5.
                    omNm.OMaddData(43436, sData1);
                    omNm.OMaddData(43436, sData2);
                    omNm.OMaddData(43436, sData3);
                    omNm.OMaddData(43436, sData4);
                    omNm.OMaddData(43436, sData5);

                    COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                    CGeneral.PushLog("Request sent: " + strRQ);
                }
                else
                {
                    throw new Exception("User Id differs from the one who initiated login.");
                }
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[ModifyUserAnswer]: " + Exp.Message);
            }
        }

        /// <summary>
        /// Direct Login too, similar to "Login" above.
        /// </summary>
        public int LoginDirect(String sUser, String sPassword, String sText, String sIPOrIMEI)
        {
            // This runs before the try block, so a null sText throws straight to the caller and is
            // not turned into an ErrorNotify. After lowercasing, the text goes on tag 20008.
            sText = sText.ToLower();
            // As in Login, 1 only means the request was queued without an exception, and the
            // outcome goes to LoginCB.
            int iStatus = 1;

            // The id is stored exactly as in Login, so the methods that read or compare against it
            // behave the same after either login path.
            CGeneral.sLoginId = sUser;
            try
            {
                LoginCB cb = new LoginCB();
                Object oUserData = new Object();

                String strRQ = "om_quick_login";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);
                omNm.OMaddData(30004, sPassword);
                omNm.OMaddData(20008, sText);
                omNm.OMaddData(31803, "1.19.3.0");
                omNm.OMaddData(44031, "CSNestDotNet");
                omNm.OMaddData(63212, "COMAPI");
                omNm.OMaddData(63215, sIPOrIMEI);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                iStatus = 0;
                CGeneral.oINestRespCB.ErrorNotify(0, "[LoginDirect]: " + Exp.Message);
            }

            return iStatus;
        }

        public void GetAllImages()
        {
            try
            {
                // Neither login nor any input is checked, so this request can be sent before
                // logging in, and it carries no tags.
                GetAllImagesCB cb = new GetAllImagesCB();
                Object oUserData = new Object();

                String strRQ = "om_get_all_mu_images";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetAllImages]: " + Exp.Message);
            }
        }

        /// <summary>
        /// The image index is set through an "om_modify_user" request for sUser. Neither value is
        /// trimmed or checked, and no login check is made.
        /// </summary>
        public void SaveImage(String sUser, String sImageIndex)
        {
            try
            {
                SaveImageCB cb = new SaveImageCB();
                Object oUserData = new Object();

                String strRQ = "om_modify_user";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);
                omNm.OMaddData(48154, sImageIndex);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[SaveImage]: " + Exp.Message);
            }
        }

        /// <summary>
        /// The user id is sent as given on tag 31003, with no trimming or login check.
        /// </summary>
        public void GetImage(String sUser)
        {
            try
            {
                GetImageCB cb = new GetImageCB();
                Object oUserData = new Object();

                String strRQ = "om_get_image";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());

                omNm.OMaddData(31003, sUser);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetImage]: " + Exp.Message);
            }
        }

        /// <summary>
        /// The index is sent unchanged on tag 53005 under the request name "mrv_tfd", and no login
        /// check is made.
        /// </summary>
        public void RetrieveImage(String sImageIndex)
        {
            try
            {
                RetrieveImageCB cb = new RetrieveImageCB();
                Object oUserData = new Object();

                String strRQ = "mrv_tfd";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(53005, sImageIndex);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[RetrieveImage]: " + Exp.Message);
            }
        }

        /// <summary>
        /// No login check is made. Two requests are queued in order, "om_logout" and then
        /// "nlm_unregister", and CGeneral.LoggingOut runs only after both addRq calls return.
        /// </summary>
        public void Logout()
        {
            try
            {
                LogoutCB cb = new LogoutCB();
                Object oUserData = new Object();

                String strRQ = "om_logout";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, CGeneral.sLoginId);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);


                {
                    // The bare block only limits the scope of the second request's locals. Its
                    // request carries the stored login id on three tags, the host IP and fixed
                    // client strings.
                    NLMUnregCB cb2 = new NLMUnregCB();
                    Object oUserData2 = new Object();

                    String strRQ2 = "nlm_unregister";
                    com.prideren.omne.om.OMNM omNm2 = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ2).OMgetRqMsg());
                    omNm2.OMaddData(31003, CGeneral.sLoginId);
                    omNm2.OMaddData(30001, CGeneral.sLoginId);
                    omNm2.OMaddData(30006, CGeneral.sLoginId);
                    // The host IP comes from CGeneral.getHostIP at logout time, and an exception
                    // there skips the second request and LoggingOut.
                    omNm2.OMaddData(31406, CGeneral.getHostIP());
                    omNm2.OMaddData(63220, "COMAPI");
                    omNm2.OMaddData(31803, "1.19.3.0");
                    COmne.oInterDDEngine.addRq(omNm2, cb2, oUserData2);
                    CGeneral.PushLog("Request sent: " + strRQ2);
                }

                // This call is skipped if either request throws while being built or queued, and
                // the catch reports the failure instead.
                CGeneral.LoggingOut();
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[Logout]: " + Exp.Message);
            }
        }

        public void ChangePassword(String sUser, String sOldPassword, String sNewPassword)
        {
            try
            {
                // Like ModifyUserAnswer, this is limited to the id that logged in: the trimmed
                // sUser must equal CGeneral.sLoginId exactly, or nothing is sent.
                sUser = sUser.Trim();
                if (CGeneral.sLoginId == sUser)
                {
                    // Both passwords are trimmed, so leading or trailing spaces are never part of
                    // what is sent. Empty passwords are not rejected here.
                    sOldPassword = sOldPassword.Trim();
                    sNewPassword = sNewPassword.Trim();

                    ChangePasswordCB cb = new ChangePasswordCB();
                    Object oUserData = new Object();

                    String strRQ = "om_change_password";
                    com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                    omNm.OMaddData(31003, sUser);
                    omNm.OMaddData(54023, sOldPassword);
                    omNm.OMaddData(54022, sNewPassword);

                    COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                    CGeneral.PushLog("Request sent: " + strRQ);
                }
                else
                {
                    throw new Exception("User Id differs from the one who initiated login.");
                }
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[ChangePassword]: " + Exp.Message);
            }
        }

        public void ForgetPassword(String sEmail, String sPan, String sMobile, String sTransFlag, String sUserToken, String sUser, String sMode)
        {
            try
            {
                sEmail = sEmail.Trim();
                sPan = sPan.Trim();
                sMobile = sMobile.Trim();
                sTransFlag = sTransFlag.Trim();
                sUserToken = sUserToken.Trim();
                sUser = sUser.Trim();
                // The mode is uppercased so that "email", "Cell" or "both" pass the check below.
                // Empty means no mode tag at all.
                sMode = sMode.Trim().ToUpper();

                ForgetPasswordCB cb = new ForgetPasswordCB();
                Object oUserData = new Object();

                String strRQ = "om_forgot_password";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                // The user id is added even when it is empty after trimming, because this method
                // has no empty check for it.
                omNm.OMaddData(31003, sUser);

                // The email, PAN, mobile, flag and token values are each optional and are added
                // only when non-empty after trimming.
                if (sEmail != "")
                    omNm.OMaddData(50110, sEmail);
                if (sPan != "")
                    omNm.OMaddData(64916, sPan);
                if (sMobile != "")
                    omNm.OMaddData(50111, sMobile);
                if (sTransFlag != "")
                    omNm.OMaddData(63202, sTransFlag);
                if (sUserToken != "")
                    omNm.OMaddData(53010, sUserToken);
                if (sMode != "")
                {
                    // An unknown mode, such as "SMS", throws before addRq, so a request with a bad
                    // mode is never queued.
                    if (sMode == "EMAIL" || sMode == "CELL" || sMode == "BOTH")
                        omNm.OMaddData(54239, sMode);
                    else
                        throw new Exception("Invalid Mode. Expected \"\" / \"EMAIL\" / \"CELL\" / \"BOTH\"");
                }

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[ForgetPassword]: " + Exp.Message);
            }
        }

        /// <summary>
        /// This method shares ForgetPasswordCB with ForgetPassword, so the replies to both requests
        /// go through the same callback type.
        /// </summary>
        public void ForgotPassOTP(String sCell, String sPan, String sEmail, String sUser, String sMode)
        {
            try
            {
                sCell = sCell.Trim();
                sPan = sPan.Trim();
                sEmail = sEmail.Trim();
                sUser = sUser.Trim();
                // Unlike ForgetPassword, an empty user id is rejected here, before any message is
                // built.
                if (sUser == "")
                    throw new Exception("Invalid User");
                sMode = sMode.Trim().ToUpper();

                ForgetPasswordCB cb = new ForgetPasswordCB();
                Object oUserData = new Object();

                String strRQ = "om_forgot_password_generate_otp";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);

                if (sCell != "")
                    omNm.OMaddData(50111, sCell);
                if (sPan != "")
                    omNm.OMaddData(64916, sPan);
                if (sEmail != "")
                    omNm.OMaddData(50110, sEmail);
                if (sMode != "")
                {
                    // The mode check matches ForgetPassword's: "" leaves the tag out,
                    // EMAIL/CELL/BOTH are sent, and anything else aborts.
                    if (sMode == "EMAIL" || sMode == "CELL" || sMode == "BOTH")
                        omNm.OMaddData(54239, sMode);
                    else
                        throw new Exception("Invalid Mode. Expected \"\" / \"EMAIL\" / \"CELL\" / \"BOTH\"");
                }

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[ForgotPassOTP]: " + Exp.Message);
            }
        }

        public void AuthForgotPassOTP(String sOTP, String sUser)
        {
            try
            {
                // Both checks run on trimmed values. An OTP of "  " is rejected as "Invalid OTP"
                // before the user is even checked.
                sOTP = sOTP.Trim();
                if (sOTP == "")
                    throw new Exception("Invalid OTP");
                sUser = sUser.Trim();
                if (sUser == "")
                    throw new Exception("Invalid User");

                AuthForgotPassOTPCB cb = new AuthForgotPassOTPCB();
                Object oUserData = new Object();

                String strRQ = "om_authenticate_forgot_password_otp";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);
                // The OTP goes on tag 43450, which AuthGeneralOTP and AuthUnblockAccountOTP use as
                // well.
                omNm.OMaddData(43450, sOTP);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[AuthForgotPassOTP]: " + Exp.Message);
            }
        }

        /// <summary>
        /// Both the user and the password must be non-empty after trimming. The password goes on
        /// tag 30004, the tag Login uses for it.
        /// </summary>
        public void SetNewPassCNT(String sUser, String sPass)
        {
            try
            {
                sUser = sUser.Trim();
                if (sUser == "")
                    throw new Exception("Invalid User");
                sPass = sPass.Trim();
                if (sPass == "")
                    throw new Exception("Password is required.");

                SetNewPassCNTCB cb = new SetNewPassCNTCB();
                Object oUserData = new Object();

                String strRQ = "om_set_cnt_password";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);
                omNm.OMaddData(30004, sPass);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[SetNewPassCNT]: " + Exp.Message);
            }
        }

        public void GetAllQuestions()
        {
            try
            {
                // The stored login id is sent, so this needs a logged-in session and takes no
                // arguments.
                if (CGeneral.bLoginSuccess == true)
                {
                    GetAllQuestionsCB cb = new GetAllQuestionsCB();
                    Object oUserData = new Object();

                    String strRQ = "om_get_questions";
                    com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                    omNm.OMaddData(31003, CGeneral.sLoginId);

                    COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                    CGeneral.PushLog("Request sent: " + strRQ);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetAllQuestions]: " + Exp.Message);
            }
        }

        public void GeneralOTP(String sUser, String sAction, String sMode)
        {
            try
            {
                // The user id is uppercased here, unlike the other OTP methods, so "abc" is sent
                // as "ABC".
                sUser = sUser.Trim().ToUpper();
                if (sUser == "")
                    throw new Exception("Invalid User");

                sAction = sAction.Trim();
                // The action is trimmed but not uppercased, so "generate" is rejected while "
                // GENERATE " is accepted.
                if (sAction != "GENERATE" && sAction != "RESEND")
                    throw new Exception("Invalid Action. Expected \"GENERATE\" / \"RESEND\"");

                sMode = sMode.Trim().ToUpper();

                GeneralOTPCB cb = new GeneralOTPCB();
                Object oUserData = new Object();

                // The validated action picks the request name: "GENERATE" gives "om_generate_otp"
                // and "RESEND" gives "om_resend_otp". Both carry the same tags.
                String strRQ = (sAction == "GENERATE") ? "om_generate_otp" : "om_resend_otp";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);

                if (sMode != "")
                {
                    if (sMode == "EMAIL" || sMode == "CELL" || sMode == "BOTH")
                        omNm.OMaddData(54239, sMode);
                    else
                        throw new Exception("Invalid Mode. Expected \"\" / \"EMAIL\" / \"CELL\" / \"BOTH\"");
                }

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GeneralOTP]: " + Exp.Message);
            }
        }

        public void AuthGeneralOTP(String sOTP, String sUser)
        {
            try
            {
                // The same checks as AuthForgotPassOTP apply: OTP first, then user, both on
                // trimmed values.
                sOTP = sOTP.Trim();
                if (sOTP == "")
                    throw new Exception("Invalid OTP");
                sUser = sUser.Trim();
                if (sUser == "")
                    throw new Exception("Invalid User");

                AuthGeneralOTPCB cb = new AuthGeneralOTPCB();
                Object oUserData = new Object();

                String strRQ = "om_validate_otp";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);
                omNm.OMaddData(43450, sOTP);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[AuthGeneralOTP]: " + Exp.Message);
            }
        }

        public void UnblockAccount(String sUser, String sEmailId, String sPanNo)
        {
            try
            {
                // No field is required here, and an empty user id is still added to both user
                // tags.
                sUser = sUser.Trim();
                sEmailId = sEmailId.Trim();
                sPanNo = sPanNo.Trim();

                UnblockAccountCB cb = new UnblockAccountCB();
                Object oUserData = new Object();

                String strRQ = "om_validate_input_parameter";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);

                // The trimmed user id is sent a second time on tag 54247, and a fixed "E" goes on
                // tag 63213.
                omNm.OMaddData(54247, sUser);
                omNm.OMaddData(63213, "E");

                // The email and PAN are optional and are left out when empty after trimming.
                if (sEmailId != "")
                    omNm.OMaddData(50110, sEmailId);
                if (sPanNo != "")
                    omNm.OMaddData(64916, sPanNo);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[UnblockAccount]: " + Exp.Message);
            }
        }

        public void UnblockAccountOTP(String sCell, String sPan, String sEmail, String sUser, String sMode)
        {
            try
            {
                sCell = sCell.Trim();
                sPan = sPan.Trim();
                sEmail = sEmail.Trim();
                sUser = sUser.Trim();
                // Only the user id is required. The cell, PAN, email and mode follow the same
                // optional-tag and mode rules as ForgotPassOTP.
                if (sUser == "")
                    throw new Exception("Invalid User");
                sMode = sMode.Trim().ToUpper();

                UnblockAccountOTPCB cb = new UnblockAccountOTPCB();
                Object oUserData = new Object();

                String strRQ = "om_unblock_user_generate_otp";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);

                if (sCell != "")
                    omNm.OMaddData(50111, sCell);
                if (sPan != "")
                    omNm.OMaddData(64916, sPan);
                if (sEmail != "")
                    omNm.OMaddData(50110, sEmail);
                if (sMode != "")
                {
                    if (sMode == "EMAIL" || sMode == "CELL" || sMode == "BOTH")
                        omNm.OMaddData(54239, sMode);
                    else
                        throw new Exception("Invalid Mode. Expected \"\" / \"EMAIL\" / \"CELL\" / \"BOTH\"");
                }

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[UnblockAccountOTP]: " + Exp.Message);
            }
        }

        public void AuthUnblockAccountOTP(String sOTP, String sUser)
        {
            try
            {
                // The request name and tags match AuthForgotPassOTP. Only the callback type
                // differs, so its reply is handled by AuthUnblockAccountOTPCB.
                sOTP = sOTP.Trim();
                if (sOTP == "")
                    throw new Exception("Invalid OTP");
                sUser = sUser.Trim();
                if (sUser == "")
                    throw new Exception("Invalid User");

                AuthUnblockAccountOTPCB cb = new AuthUnblockAccountOTPCB();
                Object oUserData = new Object();

                String strRQ = "om_authenticate_forgot_password_otp";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(31003, sUser);
                omNm.OMaddData(43450, sOTP);

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[AuthUnblockAccountOTP]: " + Exp.Message);
            }
        }

        public void ForgotLoginIdByPAN(String sEmail, String sPan, String sMobile, String sMode)
        {
            try
            {
                // The PAN is the only required value and the only always-present tag, since this
                // request carries no user id.
                sEmail = sEmail.Trim();
                sPan = sPan.Trim();
                if (sPan == "")
                    throw new Exception("Invalid PAN");
                sMobile = sMobile.Trim();
                sMode = sMode.Trim().ToUpper();

                ForgotLoginIdByPANCB cb = new ForgotLoginIdByPANCB();
                Object oUserData = new Object();

                String strRQ = "om_forgot_loginid";
                com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                omNm.OMaddData(64916, sPan);

                if (sEmail != "")
                    omNm.OMaddData(50110, sEmail);
                if (sMobile != "")
                    omNm.OMaddData(50111, sMobile);
                if (sMode != "")
                {
                    // "NONE" is accepted here in addition to the three modes the other methods
                    // allow, and it is sent like them on tag 54239.
                    if (sMode == "EMAIL" || sMode == "CELL" || sMode == "BOTH" || sMode == "NONE")
                        omNm.OMaddData(54239, sMode);
                    else
                        throw new Exception("Invalid Mode. Expected \"\" / \"EMAIL\" / \"CELL\" / \"BOTH\" / \"NONE\"");
                }

                COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                CGeneral.PushLog("Request sent: " + strRQ);
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[ForgotLoginIdByPAN]: " + Exp.Message);
            }
        }

        public void CheckTokenValidity()
        {
            try
            {
                // A session check: it needs bLoginSuccess and sends the stored login id under
                // "om_get_user_session_id", and the CheckTokenValidityCB handles the reply.
                if (CGeneral.bLoginSuccess == true)
                {
                    CheckTokenValidityCB cb = new CheckTokenValidityCB();
                    Object oUserData = new Object();

                    String strRQ = "om_get_user_session_id";
                    com.prideren.omne.om.OMNM omNm = new com.prideren.omne.om.OMNM(new com.prideren.omne.om.OMRequest(strRQ).OMgetRqMsg());
                    omNm.OMaddData(31003, CGeneral.sLoginId);

                    COmne.oInterDDEngine.addRq(omNm, cb, oUserData);
                    CGeneral.PushLog("Request sent: " + strRQ);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exp)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[CheckTokenValidity]: " + Exp.Message);
            }
        }
    }
}
