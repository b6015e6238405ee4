/*
 * Builds and submits alert requests: modify an alert, set or modify an alert tied to an order, and
 * cancel an alert by id through two entry points. Each public method first requires
 * CGeneral.bLoginSuccess. The three builders pass their inputs by ref through a *_PreValid helper,
 * then fill an OMNM message made from an OMRequest for their function code. The message goes to
 * COmne.oInterDDEngine.addRq with a new callback instance and context object. No method returns a
 * result; an exception in the body, including the not-logged-in case, is reported through
 * CGeneral.oINestRespCB.ErrorNotify with code 0 and a bracketed method-name prefix.
 */
using System;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        #region [modify_alert]
        /// <summary>
        /// Sends a modify_alert request for the alert named by sAlertId on a symbol in an exchange
        /// segment. All ten arguments pass by ref through ModifyAlert_PreValid first, so the
        /// message carries whatever that call leaves in them, which need not be what the caller
        /// passed. This method reads no reply; the ModifyAlertCB instance is handed to addRq with
        /// the message.
        /// </summary>
        public void ModifyAlert(string sExchSeg, string sSymbol, string sSource, string sTargetId, string sOperation, 
            string sModeOfIntimation, string sAlertValidity, string sEmailAddr, string sCellAddr, string sAlertId)
        {
            try
            {
                // The login flag is checked before anything else, so without a login neither
                // pre-validation nor message building runs; the else branch throws and the catch
                // turns that into an ErrorNotify call.
                if (CGeneral.bLoginSuccess)
                {
                    //Pre validations
                    ModifyAlert_PreValid(ref sExchSeg, ref sSymbol, ref sSource, ref sTargetId,  ref sOperation, ref sModeOfIntimation,
                        ref sAlertValidity, ref sEmailAddr, ref sCellAddr, ref sAlertId);

                    // Each request gets its own callback instance and its own empty context
                    // object, created fresh on every call.
                    ModifyAlertCB oRqCb = new ModifyAlertCB();
                    object oContext = new object();

                    // Create Request Object
                    string sRqFnCd = "modify_alert";
                    // The function code string selects the request message and is reused in the
                    // log line, so changing it here changes both.
                    OMNM oOMNM = new OMNM(new OMRequest(sRqFnCd).OMgetRqMsg());
                    oOMNM.OMaddData(OMField.MNM_EXCH_SEG, sExchSeg);
                    oOMNM.OMaddData(OMField.MNM_SYM, sSymbol);
                    oOMNM.OMaddData(OMField.MNM_SOURCE, sSource);
                    oOMNM.OMaddData(OMField.MNM_TRGT_ID, sTargetId);
                    oOMNM.OMaddData(OMField.MNM_NEST_REQ_TYP, sOperation);
                    // The fixed "A" value is sent by all three builders in this file; the cancel
                    // requests send only the alert id.
                    oOMNM.OMaddData(OMField.MNM_TRADENEST_REQ_TYPE, "A");
                    // The alert id is added as the pre-validation call left it; unlike
                    // CancelAlert, this method does no trim or empty check of its own.
                    oOMNM.OMaddData(OMField.MNM_ALERT_ID, sAlertId);

                    // An empty validity string leaves the field out of the message rather than
                    // sending an empty value.
                    if (sAlertValidity != "") oOMNM.OMaddData(OMField.MNM_VALIDITY, sAlertValidity);

                    /*Intimation Options - 
                      EMAIL, SMS, EMAILSMS, TWS, EMAILTWS, CELLTWS, EMAILCELLTWS, NONE*/
                    if (sModeOfIntimation != null)
                    {
                        // Matching is exact and case-sensitive: "email", " EMAIL" and "NONE" match
                        // no case, so those values, like null, add no intimation fields. The
                        // combined modes chain the single-channel blocks: EMAILSMS is M then S,
                        // EMAILTWS is M then B, CELLTWS is S then B.
                        switch (sModeOfIntimation)
                        {
                            case "EMAIL":
                                // Each channel block adds three MNM_ALERT_INT_TYP values in a
                                // fixed order: the text of the MNM_LOGIN_ID field constant, the
                                // logged-in id from CGeneral.sLoginId, and a one-letter channel
                                // code, here M. Repeated adds of one field give several values, so
                                // block order sets the order the values are read back in.
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                // The email address follows its M triple and is sent even when
                                // empty, as nothing here checks it.
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);
                                break;

                            case "SMS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                // The S block carries the cell number in MNM_ALERT_CEL, again
                                // unchecked here.
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                                break;

                            case "EMAILSMS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                // Second half of EMAILSMS: the S triple and cell number come after
                                // the whole email block, so all M values precede the S values.
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                                break;

                            case "TWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                // The B channel adds only its triple, with no address field.
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            case "EMAILTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            case "CELLTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            // All three channels in order M, S, B: nine MNM_ALERT_INT_TYP values
                            // plus one email field and one cell field.
                            case "EMAILCELLTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                        }
                    }

                    //Send Request to PrideRen
                    COmne.oInterDDEngine.addRq(oOMNM, oRqCb, oContext);

                    // Logged only after addRq returns; if addRq throws, control jumps to the catch
                    // and no "Request sent" line is written.
                    CGeneral.PushLog("Request sent: " + sRqFnCd);
                }
                else
                {
                    // Thrown only to reach the shared catch, so a missing login is reported the
                    // same way as any other failure, as "[ModifyAlert]: Not yet logged in.".
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exc)
            {
                // Errors end here instead of reaching the caller: code 0 is passed for every
                // failure, so the bracketed prefix is what tells a listener which method failed.
                CGeneral.oINestRespCB.ErrorNotify(0, "[ModifyAlert]: " + Exc.Message);
            }
        }
        #endregion

        #region [cancel_alert]
        /// <summary>
        /// Sends a cancel_alert request carrying only the alert id; there is no pre-validation
        /// helper, and the checks below are the only ones made.
        /// </summary>
        public void CancelAlert(string sAlertId)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    // Trimming also acts as the null check: a null id throws
                    // NullReferenceException here, which the catch reports like any other error.
                    sAlertId = sAlertId.Trim();
                    // Whitespace-only ids trim to empty and are rejected, e.g. "  " becomes "" and
                    // raises "Invalid AlertId" before any message is built.
                    if (sAlertId == "") throw new Exception("Invalid AlertId");

                    //Send Request to NestTrader
                    CancelAlertCB oRqCb = new CancelAlertCB();
                    Object oContext = new Object();

                    //Create Request Object
                    string sRqFnCd = "cancel_alert";
                    OMNM oOMNM = new OMNM(new OMRequest(sRqFnCd).OMgetRqMsg());
                    // Only the trimmed id goes into the message; no login id, segment or symbol is
                    // sent.
                    oOMNM.OMaddData(OMField.MNM_ALERT_ID, sAlertId);

                    //Send Request to PrideRen
                    COmne.oInterDDEngine.addRq(oOMNM, oRqCb, oContext);
                    CGeneral.PushLog("Request sent: " + sRqFnCd);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exc)
            {
                // Same reporting path as ModifyAlert, with the "[CancelAlert]" prefix.
                CGeneral.oINestRespCB.ErrorNotify(0, "[CancelAlert]: " + Exc.Message);
            }
        }
        #endregion

        #region [set_order_alert]
        /// <summary>
        /// Sends a set_order_alert request tied to an order number rather than a symbol. Target id
        /// and operation are not parameters: they start empty and only SetOrderAlert_PreValid can
        /// fill them, since it takes them by ref along with the six arguments.
        /// </summary>
        public void SetOrderAlert(string sNestOrderNo, string sSource, string sModeOfIntimation, string sAlertValidity, string sEmailAddr, string sCellAddr)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    //----------------------------------------------------------------------
                    string sTargetId = "";
                    // If pre-validation leaves these two untouched, the message carries empty
                    // target id and operation values.
                    string sOperation = "";

                    //Pre-Validations
                    SetOrderAlert_PreValid(ref sNestOrderNo, ref sSource, ref sTargetId, ref sOperation, ref sModeOfIntimation,
                                           ref sAlertValidity, ref sEmailAddr, ref sCellAddr);

                    //----------------------------------------------------------------------
                    //Send Request to NestTrader
                    SetOrderAlertCB oRqCb = new SetOrderAlertCB();
                    Object oContext = new Object();

                    //Create Request Object
                    string sRqFnCd = "set_order_alert";
                    OMNM oOMNM = new OMNM(new OMRequest(sRqFnCd).OMgetRqMsg());
                    oOMNM.OMaddData(OMField.MNM_NEST_ORD_NO, sNestOrderNo);
                    // The order-alert requests send the session login id in its own field, which
                    // ModifyAlert does not.
                    oOMNM.OMaddData(OMField.MNM_LOGIN_ID, CGeneral.sLoginId);
                    oOMNM.OMaddData(OMField.MNM_SOURCE, sSource);
                    oOMNM.OMaddData(OMField.MNM_TRGT_ID, sTargetId);
                    oOMNM.OMaddData(OMField.MNM_NEST_REQ_TYP, sOperation);

                    oOMNM.OMaddData(OMField.MNM_TRADENEST_REQ_TYPE, "A");
                    // Same rule as in ModifyAlert: an empty validity leaves the field out.
                    if (sAlertValidity != "") oOMNM.OMaddData(OMField.MNM_VALIDITY, sAlertValidity);

                    /*Intimation Options - 
                      EMAIL, SMS, EMAILSMS, TWS, EMAILTWS, CELLTWS, EMAILCELLTWS, NONE*/
                    if (sModeOfIntimation != null)
                    {
                        // The mode mapping matches the switch in ModifyAlert; a new channel has to
                        // be added to all three copies to keep the requests consistent.
                        switch (sModeOfIntimation)
                        {
                            case "EMAIL":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);
                                break;

                            case "SMS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                                break;

                            case "EMAILSMS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                                break;

                            case "TWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            case "EMAILTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            case "CELLTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            case "EMAILCELLTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                        }
                    }

                    //Send Request to PrideRen
                    COmne.oInterDDEngine.addRq(oOMNM, oRqCb, oContext);
                    // Written only once addRq has returned without throwing.
                    CGeneral.PushLog("Request sent: " + sRqFnCd);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exc)
            {
                // Failures surface as "[SetOrderAlert]: " plus the exception text, code 0.
                CGeneral.oINestRespCB.ErrorNotify(0, "[SetOrderAlert]: " + Exc.Message);
            }
        }
        #endregion

        #region [modify_order_alert]
        /// <summary>
        /// Sends a modify_order_alert request: the set_order_alert fields plus the id of the alert
        /// being changed. The seven arguments and two empty locals pass by ref through
        /// ModifyOrderAlert_PreValid before anything is added.
        /// </summary>
        public void ModifyOrderAlert(string sNestOrderNo, string sSource, string sModeOfIntimation, 
            string sAlertValidity, string sEmailAddr, string sCellAddr, string sAlertId)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    //----------------------------------------------------------------------
                    string sTargetId = "";
                    // As in SetOrderAlert, these stay empty unless the pre-validation call sets
                    // them.
                    string sOperation = "";

                    //Pre-Validations
                    ModifyOrderAlert_PreValid(ref sNestOrderNo, ref sSource, ref sTargetId, ref sOperation, ref sModeOfIntimation,
                                              ref sAlertValidity, ref sEmailAddr, ref sCellAddr, ref sAlertId);

                    //----------------------------------------------------------------------
                    //Send Request to NestTrader
                    ModifyOrderAlertCB oRqCb = new ModifyOrderAlertCB();
                    Object oContext = new Object();

                    //Create Request Object
                    string sRqFnCd = "modify_order_alert";
                    OMNM oOMNM = new OMNM(new OMRequest(sRqFnCd).OMgetRqMsg());
                    oOMNM.OMaddData(OMField.MNM_NEST_ORD_NO, sNestOrderNo);
                    oOMNM.OMaddData(OMField.MNM_LOGIN_ID, CGeneral.sLoginId);
                    oOMNM.OMaddData(OMField.MNM_SOURCE, sSource);
                    oOMNM.OMaddData(OMField.MNM_TRGT_ID, sTargetId);
                    oOMNM.OMaddData(OMField.MNM_NEST_REQ_TYP, sOperation);

                    oOMNM.OMaddData(OMField.MNM_TRADENEST_REQ_TYPE, "A");
                    // The alert id is sent as pre-validation left it, with no local trim or empty
                    // check.
                    oOMNM.OMaddData(OMField.MNM_ALERT_ID, sAlertId);

                    if (sAlertValidity != "") oOMNM.OMaddData(OMField.MNM_VALIDITY, sAlertValidity);

                    /*Intimation Options - 
                      EMAIL, SMS, EMAILSMS, TWS, EMAILTWS, CELLTWS, EMAILCELLTWS, NONE*/
                    if (sModeOfIntimation != null)
                    {
                        // Third copy of the same mode switch; the three builders differ only in
                        // the fields added before it.
                        switch (sModeOfIntimation)
                        {
                            case "EMAIL":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);
                                break;

                            case "SMS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                                break;

                            case "EMAILSMS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                                break;

                            case "TWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            case "EMAILTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            case "CELLTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;

                            case "EMAILCELLTWS":
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                                oOMNM.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                                oOMNM.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);

                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                                oOMNM.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                                break;
                        }
                    }

                    //Send Request to PrideRen
                    COmne.oInterDDEngine.addRq(oOMNM, oRqCb, oContext);
                    // Logged after addRq returns, as in the other builders.
                    CGeneral.PushLog("Request sent: " + sRqFnCd);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exc)
            {
                // Failures surface as "[ModifyOrderAlert]: " plus the exception text.
                CGeneral.oINestRespCB.ErrorNotify(0, "[ModifyOrderAlert]: " + Exc.Message);
            }
        }
        #endregion

        #region [cancel_alert]
        /// <summary>
        /// Sends the same cancel_alert function code and the same single alert id field as
        /// CancelAlert; the only differences are the CancelOrderAlertCB callback handed to addRq
        /// and the "[CancelOrderAlert]" error prefix.
        /// </summary>
        public void CancelOrderAlert(string sAlertId)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    sAlertId = sAlertId.Trim();
                    // Same guard as CancelAlert: a null id fails in Trim, a blank one raises
                    // "Invalid AlertId".
                    if (sAlertId == "") throw new Exception("Invalid AlertId");

                    //Send Request to NestTrader
                    CancelOrderAlertCB oRqCb = new CancelOrderAlertCB();
                    Object oContext = new Object();

                    //Create Request Object
                    string sRqFnCd = "cancel_alert";
                    // The message template comes from the cancel_alert code, identical to
                    // CancelAlert's.
                    OMNM oOMNM = new OMNM(new OMRequest(sRqFnCd).OMgetRqMsg());
                    oOMNM.OMaddData(OMField.MNM_ALERT_ID, sAlertId);

                    //Send Request to PrideRen
                    COmne.oInterDDEngine.addRq(oOMNM, oRqCb, oContext);
                    CGeneral.PushLog("Request sent: " + sRqFnCd);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception Exc)
            {
                // The prefix is the only sign in an error that this cancel came from the
                // order-alert path.
                CGeneral.oINestRespCB.ErrorNotify(0, "[CancelOrderAlert]: " + Exc.Message);
            }
        }
        #endregion

    }
}
