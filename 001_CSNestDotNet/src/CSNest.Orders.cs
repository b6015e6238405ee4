/*
 * Builds and sends order requests through the inter DD engine: placing, modifying and cancelling
 * orders, storing after-market orders, and asking for order history and fills. Each public method
 * first checks CGeneral.bLoginSuccess and picks a message name, using a CRITERIA_ variant when the
 * criteria flag is "Y". It then wraps a new OMRequest's message in an OMNM, adds fields and passes
 * it to COmne.oInterDDEngine.addRq with a fresh callback and echo object. The place, modify and
 * after-market paths first run their _PreValid method on ref parameters, so the fields sent are
 * the values that method leaves behind. Any exception, including the not-logged-in one, is caught
 * and passed to CGeneral.oINestRespCB.ErrorNotify with code 0 and the method name.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.ose;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        /// <summary>
        /// Sends one new order. The mandatory block below adds its fields even when they are empty
        /// or zero. The optional strings are tested against "" only after pre-validation, so an
        /// empty string leaves its field out. The bracket-order arguments (tick values, tick size,
        /// LTP/ATP, trail and category flags) are read only when sProduct is NEST_PRODUCT_BO.
        /// </summary>
        public void PlaceOrder(String sExchSeg, String sAccountId, String sOrdDuration, String sCustFirm, String sProduct, String sOrdType,
                            String sTrdSymbol, String sTransType, int iQuantity, double dPrice, double dTriggerPrice, int iDiscQuantity,
                            String sStrategyCode, String sWarehouseLoc, String sGuiOrdId, String sGuiOrgOrdId, String sPCode, String sBasketId,
                            String sWaveId, String sLineId, String sUniqueKey, int iClassification, String sStrategyId, String sStrTrgSeqNo, int iMktProtectionPrice,
                            String sToken, double dTickUpSqrOff, double dTickDownStopLoss, double dTrailingTickStopLoss, int iTickSize, String sLtpOrAtp, String sSqrOffAbsOrTick, String sSLAbsOrTick,
                            String sTrailTickYesNo, String sVendorCode, String sGTDValidity, string sLoginSource, string sStrategyCategory, string sFlagToAddCategory, string sAuctionNo, string sCriteriaFlag)
        {
            try
            {
                // The login flag is shared static state. When it is false nothing is built, and
                // the else branch throws into the catch below, which reports "Not yet logged in.".
                if (CGeneral.bLoginSuccess)
                {
                    // Every argument goes by ref, so the validation can replace any value and
                    // every check below sees the replaced value. An exception thrown there skips
                    // the send and is reported by the catch.
                    PlaceOrder_PreValid(ref sExchSeg, ref sAccountId, ref sOrdDuration, ref sCustFirm, ref sProduct, ref sOrdType,
                           ref sTrdSymbol, ref sTransType, ref iQuantity, ref dPrice, ref dTriggerPrice, ref iDiscQuantity,
                           ref sStrategyCode, ref sWarehouseLoc, ref sGuiOrdId, ref sGuiOrgOrdId, ref sPCode, ref sBasketId,
                           ref sWaveId, ref sLineId, ref sUniqueKey, ref iClassification, ref sStrategyId, ref sStrTrgSeqNo, ref iMktProtectionPrice,
                           ref sToken, ref dTickUpSqrOff, ref dTickDownStopLoss, ref dTrailingTickStopLoss, ref iTickSize, ref sLtpOrAtp, ref sSqrOffAbsOrTick, ref sSLAbsOrTick,
                           ref sTrailTickYesNo, ref sVendorCode, ref sGTDValidity, ref sLoginSource, ref sStrategyCategory, ref sFlagToAddCategory, ref sAuctionNo, ref sCriteriaFlag);

                    // A new callback object is created for every call and travels to addRq
                    // together with the request.
                    PutOrderCB cb = new PutOrderCB();
                    // The echo object is a bare new object. Nothing is stored in it here; it is
                    // only passed along with the request.
                    object oEcho = new object();

                    #region "Request Details"
                    String sMessageName;
                    // Only the exact string "Y" selects the criteria message. "y", "N", an empty
                    // string or anything else yields the plain PUT_ORDER_RQ, unless pre-validation
                    // has rewritten the flag.
                    if (sCriteriaFlag == "Y")
                        sMessageName = OMNest.CRITERIA_PUT_ORDER_RQ;
                    else
                        sMessageName = OMNest.PUT_ORDER_RQ;
                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMessageName);
                    // Fields are added through this wrapper, and it is the wrapper, not
                    // requestObject, that is later handed to addRq.
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());

                    //Mandatory Fields
                    nmObject.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    // The exchange segment sent here is also the value that the CTCL, Smart Order
                    // Routing and exchange checks further down compare against.
                    nmObject.OMaddData(OMNest.F_EXCH_SEG, sExchSeg);
                    nmObject.OMaddData(OMNest.F_CLIENT_ACCOUNT_ID, sAccountId);
                    nmObject.OMaddData(OMNest.F_ORDER_DURATION, sOrdDuration);
                    nmObject.OMaddData(OMNest.F_CP_TYPE, sCustFirm);
                    nmObject.OMaddData(OMNest.F_ORDER_TYPE, sOrdType);
                    nmObject.OMaddData(OMNest.F_BUY_SELL, sTransType);
                    // Integers go out as their decimal text, so a quantity of 250 becomes "250". A
                    // zero quantity is still sent as "0" rather than omitted.
                    nmObject.OMaddData(OMNest.F_QUANTITY, iQuantity.ToString().Trim());
                    // dPrice.ToString() follows the current culture. For example, 101.5 is sent as
                    // "101.5" where the decimal separator is a period, and a price of 0 is still
                    // sent.
                    nmObject.OMaddData(OMNest.F_PRICE, dPrice.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_DISCLOSED_QUANTITY, iDiscQuantity.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_MARKET_PROTECTION_PRICE, iMktProtectionPrice.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_LOGIN_SOURCE, sLoginSource);
                    // The same login source fills both F_LOGIN_SOURCE and F_RECVD_LOGIN_SOURCE.
                    nmObject.OMaddData(OMNest.F_RECVD_LOGIN_SOURCE, sLoginSource);
                    //Optional Fields
                    if (sProduct != "") nmObject.OMaddData(OMNest.F_PRODUCT_TYPE, sProduct);
                    // The trading symbol added here can be deleted again by the Smart Order
                    // Routing branch further down, so this addition has to stay before that
                    // deletion.
                    if (sTrdSymbol != "") nmObject.OMaddData(OMNest.F_TRADING_SYMBOL, sTrdSymbol);
                    // The strategy code travels in the remarks field. sStrategyId is sent
                    // separately under F_STRATEGY_ID.
                    if (sStrategyCode != "") nmObject.OMaddData(OMNest.F_REMARKS, sStrategyCode);
                    if (sWarehouseLoc != "") nmObject.OMaddData(OMNest.F_WAREHOUSE_LOC, sWarehouseLoc);
                    if (sGuiOrdId != "") nmObject.OMaddData(OMNest.F_GUI_ORDER_ID, sGuiOrdId);
                    if (sGuiOrgOrdId != "") nmObject.OMaddData(OMNest.F_GUI_ORG_ORDER_ID, sGuiOrgOrdId);
                    if (sPCode != "") nmObject.OMaddData(OMNest.F_PCODE, sPCode);
                    if (sBasketId != "") nmObject.OMaddData(OMNest.F_BASKET_ID, sBasketId);
                    if (sWaveId != "") nmObject.OMaddData(OMNest.F_WAVE_ID, sWaveId);
                    if (sLineId != "") nmObject.OMaddData(OMNest.F_LINE_ID, sLineId);
                    if (sStrategyId != "") nmObject.OMaddData(OMNest.F_STRATEGY_ID, sStrategyId);
                    if (sStrTrgSeqNo != "") nmObject.OMaddData(OMNest.F_STRATEGY_TRG_SEQ_NO, sStrTrgSeqNo);
                    // The token is optional here and is sent alongside the trading symbol when
                    // both are non-empty.
                    if (sToken != "") nmObject.OMaddData(OMNest.F_TOKEN, sToken);
                    if (sVendorCode != "") nmObject.OMaddData(OMNest.F_VENDOR_CODE, sVendorCode);
                    // GTD validity goes into F_END_TIME whenever it is non-empty, whatever the
                    // order duration is.
                    if (sGTDValidity != "") nmObject.OMaddData(OMNest.F_END_TIME, sGTDValidity);
                    // The strategy category is sent as F_ORDER_CATEGORY. sFlagToAddCategory is a
                    // separate field, sent only for bracket orders.
                    if (sStrategyCategory != "") nmObject.OMaddData(OMNest.F_ORDER_CATEGORY, sStrategyCategory);
                    // The auction number is added under the numeric field id 63090, written
                    // directly rather than through an OMNest constant.
                    if (sAuctionNo != "") nmObject.OMaddData(63090, sAuctionNo);

                    //For these exchange segments, add the CTCL custom details
                    if (sExchSeg == OMNest.NEST_EXCH_CM ||
                        sExchSeg == OMNest.NEST_EXCH_FO ||
                        sExchSeg == OMNest.NEST_EXCH_CUR ||
                        sExchSeg == OMNest.NEST_EXCH_COM)
                    {

                        // Within these four segments, "C" picks the client CTCL string, and any
                        // other sCustFirm value, including an empty one, picks the pro string. If
                        // the chosen configured string is empty, no CTCL field is added. For any
                        // other segment neither string is sent.
                        if (sCustFirm == "C")
                        {
                            if (CGeneral.sCTCLCli != "") nmObject.OMaddData(OMNest.CTCL_CUSTOM_DETAILS, CGeneral.sCTCLCli);
                        }
                        else
                        {
                            if (CGeneral.sCTCLPro != "") nmObject.OMaddData(OMNest.CTCL_CUSTOM_DETAILS, CGeneral.sCTCLPro);
                        }
                    }

                    // Classification codes map to wire values: 0 to "1", 2 to "0", 3 to "MOB", 4
                    // to "SOR" and 6 to "SOR-AL". Any other value, such as 1 or 5, adds no
                    // classification field at all.
                    switch (iClassification)
                    {
                        case 0://Normal
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "1");
                            break;
                        case 2://MSIF
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "0");
                            break;
                        case 3://Mobile Order
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "MOB");
                            break;
                        case 4://Smart Order Routing
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "SOR");
                            break;
                        case 6://Smart Order Routing - Algo
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "SOR-AL");
                            break;
                    }

                    //If its Smart Order Routing && sExchSeg=any, then include unique key(F_CLIENT_UNIQUE_KEY) and delete trading symbol field
                    if (sUniqueKey != "" && sExchSeg == OMNest.NEST_EXCH_ANY && iClassification == 4)
                    {
                        // All three conditions are needed. With classification 4 and exchange
                        // NEST_EXCH_ANY but an empty unique key, the trading symbol is kept and no
                        // unique key or proceed answer is added.
                        nmObject.OMaddData(OMNest.F_CLIENT_UNIQUE_KEY, sUniqueKey);
                        nmObject.OMaddData(OMNest.F_PROCEED, OMNest.NEST_ANSWER_OK);
                        nmObject.OMdeleteField(OMNest.F_TRADING_SYMBOL);
                    }

                    //Trigger Price
                    if (sOrdType == OMNest.NEST_ORDER_TYPE_SL || sOrdType == OMNest.NEST_ORDER_TYPE_SLM || sProduct == OMNest.NEST_PRODUCT_CO)
                        nmObject.OMaddData(OMNest.F_TRIGGER_PRICE, dTriggerPrice.ToString().Trim());

                    //Values for  Bracket Order
                    if (sProduct == OMNest.NEST_PRODUCT_BO)
                    {
                        // The LTP/ATP choice is added for every bracket order without the
                        // empty-string test the optional fields get, so an empty value is sent as
                        // well.
                        nmObject.OMaddData(OMNest.F_LTP_APP_AT_TRL, sLtpOrAtp);

                        //Square off Price Field
                        if (sSqrOffAbsOrTick != null)
                        {
                            // "Absolute" turns a price distance into a whole tick count:
                            // dTickUpSqrOff 12.5 with iTickSize 5 gives 2.5, and the long cast
                            // truncates that to 2. "Ticks" sends the value unchanged. Any other
                            // text, including a different letter case, adds no square-off field.
                            switch (sSqrOffAbsOrTick)
                            {
                                case "Absolute":
                                    nmObject.OMaddData(OMNest.F_TICK_UP_SQOFF, ((long)(dTickUpSqrOff / iTickSize)).ToString().Trim());
                                    break;
                                case "Ticks":
                                    nmObject.OMaddData(OMNest.F_TICK_UP_SQOFF, dTickUpSqrOff.ToString().Trim());
                                    break;
                            }
                        }

                        //Stop Loss Values
                        if (sSLAbsOrTick != null)
                        {
                            // Stop loss uses the same two modes as square-off. The trailing value
                            // is added only when sTrailTickYesNo equals NEST_ANSWER_YES, and it is
                            // converted the same way: an absolute 7.5 with tick size 5 becomes 1
                            // tick.
                            switch (sSLAbsOrTick)
                            {
                                case "Absolute":
                                    nmObject.OMaddData(OMNest.F_TICK_DWN_SQOFF, ((long)(dTickDownStopLoss / iTickSize)).ToString().Trim());
                                    if (sTrailTickYesNo == OMNest.NEST_ANSWER_YES)
                                    {
                                        nmObject.OMaddData(OMNest.F_TRAIL_SLTICKS, ((long)(dTrailingTickStopLoss / iTickSize)).ToString().Trim());
                                    }
                                    break;
                                case "Ticks":
                                    nmObject.OMaddData(OMNest.F_TICK_DWN_SQOFF, dTickDownStopLoss.ToString().Trim());
                                    if (sTrailTickYesNo == OMNest.NEST_ANSWER_YES)
                                    {
                                        nmObject.OMaddData(OMNest.F_TRAIL_SLTICKS, dTrailingTickStopLoss.ToString().Trim());
                                    }
                                    break;
                            }
                        }
                        // The category flag is sent only inside the bracket-order branch. For any
                        // other product, sFlagToAddCategory has no effect.
                        if (sFlagToAddCategory != "")
                            nmObject.OMaddData(OMNest.F_FLAG, sFlagToAddCategory);
                    }

                    #endregion

                    //Add request to DD.
                    COmne.oInterDDEngine.addRq(nmObject, cb, oEcho);
                    // The log line records the message name once addRq has returned. No reply data
                    // is returned to the caller from here.
                    CGeneral.PushLog("Request sent: " + sMessageName);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                // Failures from validation, message building or addRq all end here with code 0 and
                // the method name in the text, and the method then returns normally.
                CGeneral.oINestRespCB.ErrorNotify(0, "[PlaceOrder]: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends a change to an existing order. The order can be named by sNestOrdNum, by the GUI
        /// ids or by both; each empty identifier is simply left out of the message. No exchange,
        /// account or product field is sent, unlike PlaceOrder.
        /// </summary>
        public void ModifyOrder(String sNestOrdNum, Double dPrice, int iQuantity, int iDiscQuantity, string sOrdType,
                                Double dTriggerPrice, String sOrdDuration, String sGuiOrdId, string sGuiOrgOrdId, String sTrgSeqNo, int iMktProtectionPrice, String sGTDValidity, String sCriteriaFlag)
        {
            try
            {
                // The same login gate as PlaceOrder: without it, the else branch throws and the
                // catch reports the error.
                if (CGeneral.bLoginSuccess)
                {
                    //Pre-Validation for Modify Order request
                    ModifyOrder_PreValid(ref sNestOrdNum, ref dPrice, ref iQuantity, ref iDiscQuantity, ref sOrdType, ref dTriggerPrice,
                        ref sOrdDuration, ref sGuiOrdId, ref sGuiOrgOrdId, ref sTrgSeqNo, ref iMktProtectionPrice, ref sGTDValidity, ref sCriteriaFlag);

                    ModifyOrderCB cb = new ModifyOrderCB();
                    object oEcho = new object();

                    #region "Request Details"

                    String sMessageName;
                    // A spread order type picks the spread message, and the criteria flag then
                    // picks its criteria variant, so four message names are possible here. Only an
                    // exact "Y" selects a criteria variant.
                    if (sOrdType == OMNest.NEST_ORDER_TYPE_SP)
                    {
                        if (sCriteriaFlag == "Y")
                            sMessageName = OMNest.CRITERIA_MODIFY_SPREAD_ORDER_RQ;
                        else
                            sMessageName = OMNest.MODIFY_SPREAD_ORDER_RQ;
                    }
                    else
                    {
                        if (sCriteriaFlag == "Y")
                            sMessageName = OMNest.CRITERIA_MODIFY_ORDER_RQ;
                        else
                            sMessageName = OMNest.MODIFY_ORDER_RQ;
                    }

                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMessageName);
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());


                    //Adding mandatory fields
                    nmObject.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    // As with placing, quantity, price, disclosed quantity and market protection
                    // are always sent, even when they are zero.
                    nmObject.OMaddData(OMNest.F_ORDER_DURATION, sOrdDuration);
                    nmObject.OMaddData(OMNest.F_ORDER_TYPE, sOrdType);
                    nmObject.OMaddData(OMNest.F_QUANTITY, iQuantity.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_PRICE, dPrice.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_DISCLOSED_QUANTITY, iDiscQuantity.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_MARKET_PROTECTION_PRICE, iMktProtectionPrice.ToString().Trim());

                    // An empty order number is skipped, so a request identified only by GUI ids or
                    // a trigger sequence number still goes out.
                    if (sNestOrdNum != "") nmObject.OMaddData(OMNest.F_ORDER_NUMBER, sNestOrdNum);
                    if (sGuiOrdId != "") nmObject.OMaddData(OMNest.F_GUI_ORDER_ID, sGuiOrdId);
                    if (sGuiOrgOrdId != "") nmObject.OMaddData(OMNest.F_GUI_ORG_ORDER_ID, sGuiOrgOrdId);
                    if (sTrgSeqNo != "") nmObject.OMaddData(OMNest.F_STRATEGY_TRG_SEQ_NO, sTrgSeqNo);
                    if (sGTDValidity != "") nmObject.OMaddData(OMNest.F_END_TIME, sGTDValidity);
                    // Spread modifications repeat quantity and price in the bid fields, in
                    // addition to F_QUANTITY and F_PRICE added above.
                    if (sOrdType == OMNest.NEST_ORDER_TYPE_SP)
                    {
                        nmObject.OMaddData(OMNest.F_BIDQTY, iQuantity.ToString().Trim());
                        nmObject.OMaddData(OMNest.F_BIDPRICE, dPrice.ToString().Trim());
                    }

                    // Trigger price is sent only for SL and SLM types. This method has no product
                    // parameter, so only the order type decides.
                    if (sOrdType == OMNest.NEST_ORDER_TYPE_SL || sOrdType == OMNest.NEST_ORDER_TYPE_SLM)
                        nmObject.OMaddData(OMNest.F_TRIGGER_PRICE, dTriggerPrice.ToString().Trim());
                    #endregion
                    // After addRq returns, only a log line follows; no reply data is returned to
                    // the caller.
                    COmne.oInterDDEngine.addRq(nmObject, cb, oEcho);
                    CGeneral.PushLog("Request sent: " + sMessageName);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[ModifyOrder]: " + ex.Message);
            }
        }

        /// <summary>
        /// Cancels an order. Every string argument is trimmed first, so a null argument fails at
        /// Trim and is reported through the catch.
        /// </summary>
        public void CancelOrder(String sNestOrdNum, String sGuiOrdId, string sGuiOrgOrdId, String sTrgSeqNo, String sCriteriaFlag)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    sNestOrdNum = sNestOrdNum.Trim();
                    sGuiOrdId = sGuiOrdId.Trim();
                    sGuiOrgOrdId = sGuiOrgOrdId.Trim();
                    sTrgSeqNo = sTrgSeqNo.Trim();
                    // The flag is trimmed and upper-cased before the check, so " y " is accepted
                    // as "Y". Any value other than Y or N stops the cancel before a request is
                    // built.
                    sCriteriaFlag = sCriteriaFlag.Trim().ToUpper();
                    if (sCriteriaFlag != "Y" && sCriteriaFlag != "N") throw new Exception("Invalid CriteriaFlag");

                    CancelOrderCB cb = new CancelOrderCB();
                    object oEcho = new object();

                    #region "Request Details"
                    String sMessageName;
                    // Unlike the other methods, the flag has already been normalised here, so
                    // lower-case "y" also reaches the criteria cancel message.
                    if (sCriteriaFlag == "Y")
                        sMessageName = OMNest.CRITERIA_CANCEL_ORDER_RQ;
                    else
                        sMessageName = OMNest.CANCEL_ORDER_RQ;


                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMessageName);
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());

                    //Adding mandatory fields
                    nmObject.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    // With every identifier empty, the request still goes out carrying only
                    // F_LOCAL_ID.
                    if (sNestOrdNum != "") nmObject.OMaddData(OMNest.F_ORDER_NUMBER, sNestOrdNum);
                    if (sGuiOrdId != "") nmObject.OMaddData(OMNest.F_GUI_ORDER_ID, sGuiOrdId);
                    if (sGuiOrgOrdId != "") nmObject.OMaddData(OMNest.F_GUI_ORG_ORDER_ID, sGuiOrgOrdId);
                    if (sTrgSeqNo != "") nmObject.OMaddData(OMNest.F_STRATEGY_TRG_SEQ_NO, sTrgSeqNo);

                    #endregion
                    COmne.oInterDDEngine.addRq(nmObject, cb, oEcho);
                    CGeneral.PushLog("Request sent: " + sMessageName);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[CancelOrder]: " + ex.Message);
            }
        }

        /// <summary>
        /// Requests the history of one order. The number is trimmed first, and an empty number
        /// sends a request that carries only the login id.
        /// </summary>
        public void GetOrderHistory(String sNestOrdNum)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    sNestOrdNum = sNestOrdNum.Trim();
                    GetOrderHistoryCB cb = new GetOrderHistoryCB();
                    object oEcho = new object();

                    #region "Request Details"
                    String sMessageName = OMNest.GET_ORDER_HISTORY_RQ;

                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMessageName);
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());

                    //Adding mandatory fields
                    nmObject.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    if (sNestOrdNum != "") nmObject.OMaddData(OMNest.F_ORDER_NUMBER, sNestOrdNum);
                    #endregion
                    COmne.oInterDDEngine.addRq(nmObject, cb, oEcho);
                    CGeneral.PushLog("Request sent: " + sMessageName);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetOrderHistory]: " + ex.Message);
            }
        }

        /// <summary>
        /// Requests the fills for the logged-in id. The message carries no filter beyond
        /// F_LOCAL_ID.
        /// </summary>
        public void GetTradeHistory()
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    GetTradeHistoryCB cb = new GetTradeHistoryCB();
                    object oEcho = new object();

                    #region "Request Details"

                    String sMessageName = OMNest.GET_FILLS_RQ;
                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMessageName);
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());

                    //Adding mandatory fields
                    nmObject.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);

                    #endregion
                    COmne.oInterDDEngine.addRq(nmObject, cb, oEcho);
                    CGeneral.PushLog("Request sent: " + sMessageName);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetTradeHistory]: " + ex.Message);
            }
        }

        /// <summary>
        /// Stores an after-market order. It sends the same mandatory and optional fields as
        /// PlaceOrder, with the criteria flag choosing between the two store messages. It has no
        /// bracket-order, auction-number or category-flag parameters, and it uses its own
        /// pre-validation and a StoreAMOCB.
        /// </summary>
        public void PlaceAfterMktOrder(String sExchSeg, String sAccountId, String sOrdDuration, String sCustFirm, String sProduct, String sOrdType,
                                    String sTrdSymbol, String sTransType, int iQuantity, Double dPrice, Double dTriggerPrice, int iDiscQuantity,
                                    String sStrategyCode, String sWarehouseLoc, String sGuiOrdId, String sGuiOrgOrdId, String sPCode, String sBasketId,
                                    String sWaveId, String sLineId, String sUniqueKey, int iClassification, String sStrategyId, String sStrTrgSeqNo,
                                    int iMktProtectionPrice, String sVendorCode, String sGTDValidity, string sLoginSource,
                                    String sToken, string sStrategyCategory, String sCriteriaFlag)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {

                    // This pre-validation has its own parameter set, passed by ref. The fields
                    // below read whatever values it leaves.
                    PlaceAfterMktOrder_PreValid(ref sExchSeg, ref sAccountId, ref sOrdDuration, ref sCustFirm, ref sProduct, ref sOrdType,
                       ref sTrdSymbol, ref sTransType, ref iQuantity, ref dPrice, ref dTriggerPrice, ref iDiscQuantity,
                       ref sStrategyCode, ref sWarehouseLoc, ref sGuiOrdId, ref sGuiOrgOrdId, ref sPCode, ref sBasketId,
                       ref sWaveId, ref sLineId, ref sUniqueKey, ref iClassification, ref sStrategyId, ref sStrTrgSeqNo,
                       ref iMktProtectionPrice, ref sVendorCode, ref sGTDValidity, ref sLoginSource, ref sToken, ref sStrategyCategory, ref sCriteriaFlag);

                    StoreAMOCB cb = new StoreAMOCB();
                    object oEcho = new object();

                    #region "Request Details"
                    String sMessageName;

                    // Only an exact "Y" picks the criteria store message; every other value picks
                    // the plain one.
                    if (sCriteriaFlag == "Y")
                        sMessageName = OMNest.CRITERIA_STORE_AFTER_MRKT_ORDERS_RQ;
                    else
                        sMessageName = OMNest.STORE_AFTER_MRKT_ORDERS_RQ;
                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMessageName);
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());

                    //Mandatory Fields
                    nmObject.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    nmObject.OMaddData(OMNest.F_EXCH_SEG, sExchSeg);
                    nmObject.OMaddData(OMNest.F_CLIENT_ACCOUNT_ID, sAccountId);
                    nmObject.OMaddData(OMNest.F_ORDER_DURATION, sOrdDuration);
                    nmObject.OMaddData(OMNest.F_CP_TYPE, sCustFirm);
                    nmObject.OMaddData(OMNest.F_ORDER_TYPE, sOrdType);
                    nmObject.OMaddData(OMNest.F_BUY_SELL, sTransType);
                    nmObject.OMaddData(OMNest.F_QUANTITY, iQuantity.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_PRICE, dPrice.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_DISCLOSED_QUANTITY, iDiscQuantity.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_MARKET_PROTECTION_PRICE, iMktProtectionPrice.ToString().Trim());
                    nmObject.OMaddData(OMNest.F_LOGIN_SOURCE, sLoginSource);
                    nmObject.OMaddData(OMNest.F_RECVD_LOGIN_SOURCE, sLoginSource);
                    //Optional Fields
                    if (sProduct != "") nmObject.OMaddData(OMNest.F_PRODUCT_TYPE, sProduct);
                    if (sTrdSymbol != "") nmObject.OMaddData(OMNest.F_TRADING_SYMBOL, sTrdSymbol);
                    if (sStrategyCode != "") nmObject.OMaddData(OMNest.F_REMARKS, sStrategyCode);
                    if (sWarehouseLoc != "") nmObject.OMaddData(OMNest.F_WAREHOUSE_LOC, sWarehouseLoc);
                    if (sGuiOrdId != "") nmObject.OMaddData(OMNest.F_GUI_ORDER_ID, sGuiOrdId);
                    if (sGuiOrgOrdId != "") nmObject.OMaddData(OMNest.F_GUI_ORG_ORDER_ID, sGuiOrgOrdId);
                    if (sPCode != "") nmObject.OMaddData(OMNest.F_PCODE, sPCode);
                    if (sBasketId != "") nmObject.OMaddData(OMNest.F_BASKET_ID, sBasketId);
                    if (sWaveId != "") nmObject.OMaddData(OMNest.F_WAVE_ID, sWaveId);
                    if (sLineId != "") nmObject.OMaddData(OMNest.F_LINE_ID, sLineId);
                    if (sStrategyId != "") nmObject.OMaddData(OMNest.F_STRATEGY_ID, sStrategyId);
                    if (sStrTrgSeqNo != "") nmObject.OMaddData(OMNest.F_STRATEGY_TRG_SEQ_NO, sStrTrgSeqNo);
                    if (sVendorCode != "") nmObject.OMaddData(OMNest.F_VENDOR_CODE, sVendorCode);
                    if (sGTDValidity != "") nmObject.OMaddData(OMNest.F_END_TIME, sGTDValidity);

                    //For these exchange segments, add the CTCL custom details
                    if (sExchSeg == OMNest.NEST_EXCH_CM ||
                        sExchSeg == OMNest.NEST_EXCH_FO ||
                        sExchSeg == OMNest.NEST_EXCH_CUR ||
                        sExchSeg == OMNest.NEST_EXCH_COM)
                    {
                        if (sCustFirm == "C")
                        {
                            if (CGeneral.sCTCLCli != "") nmObject.OMaddData(OMNest.CTCL_CUSTOM_DETAILS, CGeneral.sCTCLCli);
                        }
                        else
                        {
                            if (CGeneral.sCTCLPro != "") nmObject.OMaddData(OMNest.CTCL_CUSTOM_DETAILS, CGeneral.sCTCLPro);
                        }
                    }

                    // Token and order category sit after the CTCL block here, but they follow the
                    // same rule as the optional fields: an empty string leaves them out.
                    if (sToken != "") nmObject.OMaddData(OMNest.F_TOKEN, sToken);
                    if (sStrategyCategory != "") nmObject.OMaddData(OMNest.F_ORDER_CATEGORY, sStrategyCategory);

                    // The classification mapping matches PlaceOrder's: codes 0, 2, 3, 4 and 6 add
                    // a value, and any other code adds nothing.
                    switch (iClassification)
                    {
                        case 0://Normal
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "1");
                            break;
                        case 2://MSIF
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "0");
                            break;
                        case 3://Mobile Order
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "MOB");
                            break;
                        case 4://Smart Order Routing
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "SOR");
                            break;
                        case 6://Smart Order Routing - Algo
                            nmObject.OMaddData(OMNest.F_ORDER_CLASSIFICATION, "SOR-AL");
                            break;
                    }

                    //If its Smart Order Routing && sExchSeg=any, then include unique key(F_CLIENT_UNIQUE_KEY) and delete trading symbol field
                    if (sUniqueKey != "" && sExchSeg == OMNest.NEST_EXCH_ANY && iClassification == 4)
                    {
                        // The symbol deletion depends on the trading symbol having already been
                        // added in the optional-field block above.
                        nmObject.OMaddData(OMNest.F_CLIENT_UNIQUE_KEY, sUniqueKey);
                        nmObject.OMaddData(OMNest.F_PROCEED, OMNest.NEST_ANSWER_OK);
                        nmObject.OMdeleteField(OMNest.F_TRADING_SYMBOL);
                    }

                    //Trigger Price
                    if (sOrdType == OMNest.NEST_ORDER_TYPE_SL || sOrdType == OMNest.NEST_ORDER_TYPE_SLM || sProduct == OMNest.NEST_PRODUCT_CO)
                        nmObject.OMaddData(OMNest.F_TRIGGER_PRICE, dTriggerPrice.ToString().Trim());

                    #endregion
                    COmne.oInterDDEngine.addRq(nmObject, cb, oEcho);
                    CGeneral.PushLog("Request sent: " + sMessageName);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                // Errors are reported with code 0 and the method name, and the method returns
                // normally.
                CGeneral.oINestRespCB.ErrorNotify(0, "[PlaceAfterMktOrder]: " + ex.Message);
            }
        }
    }
}
