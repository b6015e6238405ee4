/*
 * Sends equity SIP orders to the engine: placing one, listing the user's SIP orders, and
 * cancelling one by sequence number. Each method runs only after login, builds an OMNM message
 * named by its request string, and queues it with a matching callback and a fresh echo object.
 * Placing first passes every argument by reference through PlaceEquitySipOrder_PreValid, then adds
 * only the fields that are non-empty. For some exchange segments it also attaches CTCL details
 * stored in CGeneral. All exceptions are turned into ErrorNotify calls tagged with the method
 * name.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        public void PlaceEquitySipOrder(
            string sAcctId, string sExchSeg, string sSymbol, string sTradSymbol, string sTransType,
            string sPriceType, string sProduct, string sTypeofQty, string sValue, string sExecFrequency,
            string sStartDate, string sTenureCount, string sCustmFirm, string sOrdDuration, string sBroker,
            string sBranchId, string sLoginSource, string sExecMode
        )
        {
            try {
                if (CGeneral.bLoginSuccess) {
                    // Everything after this line uses the values as left by the pre-validation
                    // call, because all arguments are passed by reference.
                    PlaceEquitySipOrder_PreValid(ref sAcctId, ref sExchSeg, ref sSymbol, ref sTradSymbol, ref sTransType,
                        ref sPriceType, ref sProduct, ref sTypeofQty, ref sValue, ref sExecFrequency, ref sStartDate,
                        ref sTenureCount, ref sCustmFirm, ref sOrdDuration, ref sBroker, ref sBranchId, ref sLoginSource,
                        ref sExecMode);

                    PlaceEquitySipOrderCB oCB = new PlaceEquitySipOrderCB();
                    Object oEcho = new Object();
                    string sam = "add_sip_orders";

                    OMNM om = new OMNM(new OMRequest(sam).OMgetRqMsg());
                    om.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    // The login source is always added, even when it is empty, unlike the fields
                    // below.
                    om.OMaddData(OMNest.F_LOGIN_SOURCE, sLoginSource);

                    // An empty string means "omit this field", so the message carries only the
                    // values the caller supplied.
                    if (sAcctId != "")          om.OMaddData(OMNest.F_CLIENT_ACCOUNT_ID, sAcctId);
                    if (sExchSeg != "")         om.OMaddData(OMNest.F_EXCH_SEG, sExchSeg);
                    if (sSymbol != "")          om.OMaddData(10100, sSymbol);
                    if (sTradSymbol != "")      om.OMaddData(OMNest.F_TRADING_SYMBOL, sTradSymbol);
                    if (sTransType != "")       om.OMaddData(OMNest.F_BUY_SELL, sTransType);
                    if (sPriceType != "")       om.OMaddData(12008, sPriceType);
                    if (sProduct != "")         om.OMaddData(OMNest.F_PRODUCT_TYPE, sProduct);
                    if (sTypeofQty != "")       om.OMaddData(54152, sTypeofQty);
                    if (sValue != "")           om.OMaddData(53063, sValue);
                    if (sExecFrequency != "")   om.OMaddData(10012, sExecFrequency);
                    if (sStartDate != "")       om.OMaddData(49165, sStartDate);
                    if (sTenureCount != "")     om.OMaddData(63415, sTenureCount);
                    if (sCustmFirm != "")       om.OMaddData(OMNest.F_CP_TYPE, sCustmFirm);
                    if (sOrdDuration != "")     om.OMaddData(OMNest.F_ORDER_DURATION, sOrdDuration);
                    if (sBroker != "")          om.OMaddData(64056, sBroker);
                    if (sBranchId != "")        om.OMaddData(64053, sBranchId);
                    if (sExecMode != "")        om.OMaddData(63715, sExecMode);

                    // CTCL details are attached only for these four segments; other segments get
                    // none.
                    if (sExchSeg == "nse_cm" || sExchSeg == "nse_fo" || sExchSeg == "cde_fo" ||
                        sExchSeg == "nse_com") 
                    {
                        // "C" picks the client CTCL value and any other value picks the pro value,
                        // e.g. segment "nse_fo" with "P" uses sCTCLPro; nothing is added if the
                        // chosen value is empty.
                        if (sCustmFirm == "C") {
                            if (CGeneral.sCTCLCli != "") 
                                om.OMaddData(OMNest.CTCL_CUSTOM_DETAILS, CGeneral.sCTCLCli);
                        }
                        else {
                            if (CGeneral.sCTCLPro != "") 
                                om.OMaddData(OMNest.CTCL_CUSTOM_DETAILS, CGeneral.sCTCLPro);
                        }
                    }

                    COmne.oInterDDEngine.addRq(om, oCB, oEcho);
                    CGeneral.PushLog("Request sent: " + sam);
                }
                else
                    throw new Exception("Not yet logged in.");
            }
            catch (Exception ex){
                CGeneral.oINestRespCB.ErrorNotify(0, "[PlaceEquitySipOrder]: "+ ex.Message);
            }
        }
        
        /// <summary>
        /// Lists SIP orders for the logged-in user; the only field sent is the login id.
        /// </summary>
        public void GetEquitySipOrder()
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    GetEquitySipOrderCB oCB = new GetEquitySipOrderCB();
                    Object oEcho = new Object();
                    string sam = "om_get_sip_orders";

                    OMNM om = new OMNM(new OMRequest(sam).OMgetRqMsg());
                    om.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);

                    COmne.oInterDDEngine.addRq(om, oCB, oEcho);
                    CGeneral.PushLog("Request sent: " + sam);
                }
                else
                    throw new Exception("Not yet logged in.");
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetEquitySipOrder]: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Cancels the SIP order whose sequence number is given; the number is sent under field
        /// 64804.
        /// </summary>
        public void CancelEquitySipOrder(string sSequenceNo)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    // The sequence number is trimmed but not checked, so an empty value is still
                    // sent; a null value throws here and ends in ErrorNotify.
                    sSequenceNo = sSequenceNo.Trim();
                    CancelEquitySipOrderCB oCB = new CancelEquitySipOrderCB();
                    Object oEcho = new Object();
                    string sam = "cancel_sip_order";

                    OMNM om = new OMNM(new OMRequest(sam).OMgetRqMsg());
                    om.OMaddData(64804, sSequenceNo);

                    COmne.oInterDDEngine.addRq(om, oCB, oEcho);
                    CGeneral.PushLog("Request sent: " + sam);
                }
                else
                    throw new Exception("Not yet logged in.");
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[CancelEquitySipOrder]: " + ex.Message);
            }
        }
    }
}
