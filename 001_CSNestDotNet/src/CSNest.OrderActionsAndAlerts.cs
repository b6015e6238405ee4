/*
 * Builds and queues order-management requests for after-market orders, bracket and cover exits,
 * position conversion, risk limits, market lookups, session tokens and alerts. Each public method
 * first checks the shared login flag in CGeneral. It then trims or pre-validates its arguments and
 * fills an OMNM message made from an OMRequest of a fixed or flag-chosen type. Finally it hands
 * the message to COmne.oInterDDEngine.addRq with a new callback object and cookie.
 * SubscribeAlertMsg differs: it registers a watch through addWatch and builds no request. No
 * method returns a result, and every exception, including the not-logged-in case, is caught and
 * passed to ErrorNotify with code 0 and the method name as prefix, so nothing is rethrown to the
 * caller.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using System.Security.Cryptography;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        /// <summary>
        /// Modifies an after-market order; the final sCriteriaFlag chooses between the "oc_" and
        /// "om_" variants of the modify request. Empty optional strings are left out of the
        /// message.
        /// </summary>
        public void AfterMktModifyOrder(String sNestOrdNum, Double dPrice, int iQuantity, int iDiscQuantity, String sOrdType, Double dTriggerPrice, String sOrdDuration, String sGuiOrdId, String sGuiOrgOrdId, String sTrgSeqNo, int iMktProtectionPrice, String sGTDValidity, String sToken, String sCriteriaFlag)
        {
            try
            {
                // Every method in this class starts with this same gate. A false flag throws "Not
                // yet logged in.", which the catch below turns into an ErrorNotify call, so
                // callers never see the exception.
                if (CGeneral.bLoginSuccess == true)
                {
                    // All fourteen arguments are passed by ref, so this pre-validation step may
                    // rewrite or normalize any of them. Everything below uses the values it leaves
                    // behind.
                    AfterMktModifyOrder_PreValid(ref sNestOrdNum, ref dPrice, ref iQuantity, ref iDiscQuantity, ref sOrdType, ref dTriggerPrice, ref sOrdDuration, ref sGuiOrdId, ref sGuiOrgOrdId, ref sTrgSeqNo, ref iMktProtectionPrice, ref sGTDValidity, ref sToken, ref sCriteriaFlag);
                    ModifyAMOCB oModifyAMOCB = new ModifyAMOCB();
                    Object oModifyAMOCBCookie = new Object();
                    String sRequestType = "om_modify_after_mrkt_orders";
                    // Only an exact "Y" selects the "oc_" request. Any other value, such as "N" or
                    // a lowercase "y" that pre-validation did not upper-case, keeps the "om_"
                    // request.
                    if (sCriteriaFlag == "Y")
                    {
                        sRequestType = "oc_modify_after_mrkt_orders";
                    }
                    else
                    {
                        sRequestType = "om_modify_after_mrkt_orders";
                    }
                    // The OMRequest supplies the raw request message for the chosen type, and OMNM
                    // wraps it so that fields can be appended with OMaddData.
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    // These fields are always sent, even when zero. For example, iDiscQuantity = 0
                    // is sent as "0" and is not omitted.
                    oReq.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    oReq.OMaddData(OMNest.F_ORDER_DURATION, sOrdDuration);
                    oReq.OMaddData(OMNest.F_ORDER_TYPE, sOrdType);
                    oReq.OMaddData(OMNest.F_QUANTITY, iQuantity.ToString().Trim());
                    oReq.OMaddData(OMNest.F_PRICE, dPrice.ToString().Trim());
                    oReq.OMaddData(OMNest.F_DISCLOSED_QUANTITY, iDiscQuantity.ToString().Trim());
                    oReq.OMaddData(OMNest.F_MARKET_PROTECTION_PRICE, iMktProtectionPrice.ToString().Trim());
                    // Each optional identifier is appended only when non-empty. The comparison is
                    // against "" only, so a string of spaces would still be sent unless
                    // pre-validation trimmed it.
                    if (sNestOrdNum != "")
                    {
                        oReq.OMaddData(OMNest.F_ORDER_NUMBER, sNestOrdNum);
                    }
                    if (sGuiOrdId != "")
                    {
                        oReq.OMaddData(OMNest.F_GUI_ORDER_ID, sGuiOrdId);
                    }
                    if (sGuiOrgOrdId != "")
                    {
                        oReq.OMaddData(OMNest.F_GUI_ORG_ORDER_ID, sGuiOrgOrdId);
                    }
                    if (sTrgSeqNo != "")
                    {
                        oReq.OMaddData(OMNest.F_STRATEGY_TRG_SEQ_NO, sTrgSeqNo);
                    }
                    if (sGTDValidity != "")
                    {
                        oReq.OMaddData(OMNest.F_END_TIME, sGTDValidity);
                    }
                    if (sToken != "")
                    {
                        oReq.OMaddData(OMNest.F_TOKEN, sToken);
                    }
                    // For order type "SP", the same quantity and price are sent a second time,
                    // under the bid quantity and bid price fields.
                    if (sOrdType == "SP")
                    {
                        oReq.OMaddData(OMNest.F_BIDQTY, iQuantity.ToString().Trim());
                        oReq.OMaddData(OMNest.F_BIDPRICE, dPrice.ToString().Trim());
                    }
                    // The trigger price is attached only for "SL" and "SL-M". For any other order
                    // type, dTriggerPrice is never sent.
                    if (sOrdType == "SL" || sOrdType == "SL-M")
                    {
                        oReq.OMaddData(OMNest.F_TRIGGER_PRICE, dTriggerPrice.ToString().Trim());
                    }
                    // The request is queued together with a fresh callback object and cookie. The
                    // log line below runs only if addRq returns without throwing.
                    COmne.oInterDDEngine.addRq(oReq, oModifyAMOCB, oModifyAMOCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[AfterMktModifyOrder]: " + oException.Message);
            }
        }

        /// <summary>
        /// Cancels an after-market order. Unlike the modify path, it normalizes and checks its
        /// arguments inline instead of through a pre-validation helper.
        /// </summary>
        public void AfterMktCancelOrder(String sNestOrdNum, String sGuiOrdId, String sGuiOrgOrdId, String sTrgSeqNo, String sCriteriaFlag)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    // Trim is called on each argument, so a null argument throws a
                    // NullReferenceException. That exception is caught and reported through
                    // ErrorNotify like any other failure.
                    sNestOrdNum = sNestOrdNum.Trim();
                    sGuiOrdId = sGuiOrdId.Trim();
                    sGuiOrgOrdId = sGuiOrgOrdId.Trim();
                    sTrgSeqNo = sTrgSeqNo.Trim();
                    // The flag is upper-cased before the check, so " y " becomes "Y" and is
                    // accepted.
                    sCriteriaFlag = sCriteriaFlag.Trim().ToUpper();

                    // Only "Y" or "N" pass; anything else, including an empty string, aborts
                    // before any request is built.
                    if ((sCriteriaFlag != "Y") && (sCriteriaFlag != "N"))
                    {
                        throw new Exception("Invalid CriteriaFlag");
                    }

                    CancelAMOCB oCancelAMOCB = new CancelAMOCB();
                    Object oCancelAMOCBCookie = new Object();
                    String sRequestType;
                    if (sCriteriaFlag == "Y")
                    {
                        sRequestType = "oc_delete_after_mrkt_orders";
                    }
                    else
                    {
                        sRequestType = "om_delete_after_mrkt_orders";
                    }
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    oReq.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    // Every identifier here is optional. If all four are empty, the request goes
                    // out with only the local login id.
                    if (sNestOrdNum != "")
                    {
                        oReq.OMaddData(OMNest.F_ORDER_NUMBER, sNestOrdNum);
                    }
                    if (sGuiOrdId != "")
                    {
                        oReq.OMaddData(OMNest.F_GUI_ORDER_ID, sGuiOrdId);
                    }
                    if (sGuiOrgOrdId != "")
                    {
                        oReq.OMaddData(OMNest.F_GUI_ORG_ORDER_ID, sGuiOrgOrdId);
                    }
                    if (sTrgSeqNo != "")
                    {
                        oReq.OMaddData(OMNest.F_STRATEGY_TRG_SEQ_NO, sTrgSeqNo);
                    }
                    COmne.oInterDDEngine.addRq(oReq, oCancelAMOCB, oCancelAMOCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[AfterMktCancelOrder]: " + oException.Message);
            }
        }
	
        /// <summary>
        /// Requests a square-off of a bracket order through "syom_algo_square_off". A non-empty
        /// order number is required.
        /// </summary>
        public void ExitBracketOrder(String sNestOrdNum, String sSourceUserId)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    sNestOrdNum = sNestOrdNum.Trim();
                    // The check runs after trimming, so an all-space order number is rejected. It
                    // is reported as "Invalid NestOrdNum" through ErrorNotify.
                    if (sNestOrdNum == "")
                    {
                        throw new Exception("Invalid NestOrdNum");
                    }
                    sSourceUserId = sSourceUserId.Trim();

                    ExitBOCB oExitBOCB = new ExitBOCB();
                    Object oExitBOCBCookie = new Object();
                    String sRequestType="syom_algo_square_off";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    oReq.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    oReq.OMaddData(OMNest.F_ORDER_NUMBER, sNestOrdNum);
                    // The source user id is optional and is added under field 54247 only when
                    // non-empty after trimming.
                    if (sSourceUserId != "")
                    {
                        oReq.OMaddData(54247, sSourceUserId);
                    }
                    COmne.oInterDDEngine.addRq(oReq, oExitBOCB, oExitBOCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[ExitBracketOrder]: " + oException.Message);
            }
        }

        /// <summary>
        /// Sends "syom_exit_order" for a cover order. Unlike ExitBracketOrder, it does not reject
        /// an empty order number; it simply leaves that field out.
        /// </summary>
        public void ExitCoverOrder(String sNestOrdNum, String sSourceUserId)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    sNestOrdNum = sNestOrdNum.Trim();
                    sSourceUserId = sSourceUserId.Trim();
                    ExitCOCB oExitCOCB = new ExitCOCB();
                    Object oExitCOCBCookie = new Object();
                    String sRequestType="syom_exit_order";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    oReq.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);

                    if(sNestOrdNum != "")
                        oReq.OMaddData(OMNest.F_ORDER_NUMBER, sNestOrdNum);
                    if(sSourceUserId != "")
                        oReq.OMaddData(54247, sSourceUserId);

                    COmne.oInterDDEngine.addRq(oReq, oExitCOCB, oExitCOCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[ExitCoverOrder]: " + oException.Message);
            }
        }
	
        /// <summary>
        /// Sends a position-conversion validation request for one fill. It carries the fill's
        /// price, quantities, leg and identifiers together with the old and new product.
        /// </summary>
        public void PosConv(String sAccountId, String sExchSeg, String sOldProduct, String sNewProduct, String sToken, 
                            String sTransType, String sNestOrdNum, String sFillId, String sBranchId, String sBrokerId, 
                            String sCustomerFirm, String sFillDate, String sFillTime, String sOrdDuration, String sTrdSymbol, 
                            String sOrderType, Double dFillPrice, long lFillQuantity, long lQuanToFill, short siFillLeg)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    // These start empty and are passed by ref, so pre-validation can fill them in.
                    // Each is sent further down only if it is no longer empty.
                    String sExchange = "", sSegment = "";
                    // Every argument, including the numeric fill values, goes by ref and may be
                    // rewritten here before the request is built.
                    PosConv_PreValid(ref sAccountId, ref sExchSeg, ref sOldProduct, ref sNewProduct, ref sToken, 
                                      ref sTransType, ref sNestOrdNum, ref sFillId, ref sBranchId, ref sBrokerId, 
                                      ref sCustomerFirm, ref sFillDate, ref sFillTime, ref sOrdDuration, ref sTrdSymbol, 
                                      ref sOrderType, ref dFillPrice, ref lFillQuantity, ref lQuanToFill, ref siFillLeg,
                                      ref sExchange, ref sSegment);

                    PosConvCB oPosConvCB = new PosConvCB();
                    Object oPosConvCBCookie = new Object();
                    String sRequestType="om_pos_cvrt_validation_request";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    oReq.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                    
                    // These fields are always added, whatever their content. The fixed login
                    // source "COMAPI" is also always sent.
                    oReq.OMaddData(OMNest.F_EXCH_SEG, sExchSeg);
                    oReq.OMaddData(OMNest.F_CLIENT_ACCOUNT_ID, sAccountId);
                    oReq.OMaddData(OMNest.F_ORDER_DURATION, sOrdDuration);
                    oReq.OMaddData(OMNest.F_CP_TYPE, sCustomerFirm);
                    oReq.OMaddData(OMNest.F_ORDER_TYPE, sOrderType);
                    oReq.OMaddData(OMNest.F_BUY_SELL, sTransType);
                    // lQuanToFill goes under the standard quantity field. The fill quantity, fill
                    // leg and fill price go under the numeric field ids 10308, 64650 and 10307.
                    oReq.OMaddData(OMNest.F_QUANTITY, lQuanToFill.ToString().Trim());
                    oReq.OMaddData(10308, lFillQuantity.ToString().Trim());
                    oReq.OMaddData(64650, siFillLeg.ToString().Trim());
                    oReq.OMaddData(10307, dFillPrice.ToString().Trim());
                    oReq.OMaddData(OMNest.F_LOGIN_SOURCE, "COMAPI");

                    // The old product and the new product are optional and independent of each
                    // other. Either one can be sent without the other.
                    if(sOldProduct != "")
                        oReq.OMaddData(64201, sOldProduct);
                    if(sNewProduct != "")
                        oReq.OMaddData(OMNest.F_PRODUCT_TYPE, sNewProduct);
                    if(sNestOrdNum != "")
                        oReq.OMaddData(OMNest.F_ORDER_NUMBER, sNestOrdNum);
                    if(sTrdSymbol != "")
                        oReq.OMaddData(OMNest.F_TRADING_SYMBOL, sTrdSymbol);
                    if(sFillTime != "")
                        oReq.OMaddData(10309, sFillTime);
                    if(sFillDate != "")
                        oReq.OMaddData(10310, sFillDate);
                    if(sBrokerId != "")
                        oReq.OMaddData(64056, sBrokerId);
                    if(sBranchId != "")
                        oReq.OMaddData(64053, sBranchId);
                    if(sFillId != "")
                        oReq.OMaddData(10311, sFillId);
                    if(sToken != "")
                        oReq.OMaddData(OMNest.F_TOKEN, sToken);
                    // Exchange and segment come only from the pre-validation step, since the
                    // caller does not pass them to PosConv.
                    if(sExchange != "")
                        oReq.OMaddData(10101, sExchange);
                    if(sSegment != "")
                        oReq.OMaddData(63002, sSegment);

                    COmne.oInterDDEngine.addRq(oReq, oPosConvCB, oPosConvCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[PosConv]: " + oException.Message);
            }
        }

        /// <summary>
        /// Starts a partial position conversion by sending an "mrv_master" request keyed only by
        /// exchange segment and optional token. All the conversion parameters are parked on the
        /// callback object instead of being placed in the request.
        /// </summary>
        public void PartialPosConv(String sAccountId, String sToken, String sTrdSymbol, String sExchSeg,
                                    String sTransType, String sOldProduct, String sNewProduct, String sBranchId,
                                    String sBrokerId, String sType, String sNetQtyYesNo, String sCustFirm, long lQuanToFill)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    // As in PosConv, exchange and segment start empty and may be produced by
                    // pre-validation through the ref parameters.
                    String sExchange = "", sSegment = "";
                    PartialPosConv_PreValid(ref sAccountId, ref sToken, ref sTrdSymbol, ref sExchSeg,
                                            ref sTransType, ref sOldProduct, ref sNewProduct, ref sBranchId,
                                            ref sBrokerId, ref sType, ref sNetQtyYesNo, ref sCustFirm, ref lQuanToFill,
                                            ref sExchange, ref sSegment);

                    PartPosConvMrvMastCB oPartPosConvMrvMastCB = new PartPosConvMrvMastCB();
                    Object oPartPosConvMrvMastCBCookie = new Object();
                    String sRequestType="mrv_master";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                   
                    // The exchange segment is added even when empty. The token is added only when
                    // non-empty.
                    oReq.OMaddData(63001, sExchSeg);
                    if(sToken != "")
                        oReq.OMaddData(10100, sToken);

                    // The account, product, quantity and other parameters travel only on the
                    // callback object. Whatever that object does when the reply arrives must get
                    // them from these fields, because none of them appears in this request.
                    oPartPosConvMrvMastCB.sAccountId = sAccountId;
                    oPartPosConvMrvMastCB.sToken = sToken;
                    oPartPosConvMrvMastCB.sTrdSymbol = sTrdSymbol;
                    oPartPosConvMrvMastCB.sExchSeg = sExchSeg;
                    oPartPosConvMrvMastCB.sTransType = sTransType;
                    oPartPosConvMrvMastCB.sOldProduct = sOldProduct;
                    oPartPosConvMrvMastCB.sNewProduct = sNewProduct;
                    oPartPosConvMrvMastCB.sBranchId = sBranchId;
                    oPartPosConvMrvMastCB.sBrokerId = sBrokerId;
                    oPartPosConvMrvMastCB.sType = sType;
                    oPartPosConvMrvMastCB.sNetQtyYesNo = sNetQtyYesNo;
                    oPartPosConvMrvMastCB.sCustFirm = sCustFirm;
                    // lQuanToFill is copied as set by pre-validation, which received it by ref.
                    oPartPosConvMrvMastCB.lQuanToFill = lQuanToFill;
                    oPartPosConvMrvMastCB.sExchange = sExchange;
                    oPartPosConvMrvMastCB.sSegment = sSegment;

                    COmne.oInterDDEngine.addRq(oReq, oPartPosConvMrvMastCB, oPartPosConvMrvMastCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[PartialPosConv]: " + oException.Message);
            }
        }
        
        /// <summary>
        /// Requests risk values for an account. The optional filters are exchange, segment and
        /// product, each sent only when non-empty after trimming.
        /// </summary>
        public void GetRmsLimits(String sSourceUserId, String sAccountId, String sSegment, String sExchange, String sProduct)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    sSourceUserId = sSourceUserId.Trim();
                    sAccountId = sAccountId.Trim();
                    sSegment = sSegment.Trim();
                    sExchange = sExchange.Trim();
                    sProduct = sProduct.Trim();
                    GetRmsLimitsCB oGetRmsLimitsCB = new GetRmsLimitsCB();
                    Object oGetRmsLimitsCBCookie = new Object();
                    String sRequestType="om_get_prsnt_values";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());

                    // The source user id and account id are added unconditionally. An empty
                    // account id is still sent as an empty field.
                    oReq.OMaddData(54247, sSourceUserId);
                    oReq.OMaddData(54001, sAccountId);
                    if(sExchange != "")
                        oReq.OMaddData(10101, sExchange);
                    if(sSegment != "")
                        oReq.OMaddData(63002, sSegment);
                    if(sProduct != "")
                        oReq.OMaddData(64030, sProduct);

                    COmne.oInterDDEngine.addRq(oReq, oGetRmsLimitsCB, oGetRmsLimitsCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetRmsLimits]: " + oException.Message);
            }
        }
        
        /// <summary>
        /// Requests exercise orders for the logged-in user, identified by CGeneral.sLoginId under
        /// field 31003. The request can optionally be narrowed to one exchange segment.
        /// </summary>
        public void GetExerciseOrders(String sExchSeg)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    sExchSeg = sExchSeg.Trim();
                    GetExerciseOrdersCB oGetExerciseOrdersCB = new GetExerciseOrdersCB();
                    Object oGetExerciseOrdersCBCookie = new Object();
                    String sRequestType="om_get_ex_del_orders";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());

                    oReq.OMaddData(31003, CGeneral.sLoginId);
                    // An empty segment after trimming means no filter field at all, not an empty
                    // one.
                    if(sExchSeg != "")
                        oReq.OMaddData(63001, sExchSeg);

                    COmne.oInterDDEngine.addRq(oReq, oGetExerciseOrdersCB, oGetExerciseOrdersCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetExerciseOrders]: " + oException.Message);
            }
        }

        /// <summary>
        /// Asks for the trigger percentage used for cover orders. The segment, symbol and
        /// upper-cased transaction type are not added to the request; they are only stored on the
        /// callback object.
        /// </summary>
        public void GetTriggerRangeForCO(String sExchangeSeg, String sSymbol, String sTransactionType)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    sExchangeSeg = sExchangeSeg.Trim();
                    sSymbol = sSymbol.Trim();
                    // Upper-casing here means a caller passing "b" and one passing "B" leave the
                    // same value on the callback object.
                    sTransactionType = sTransactionType.Trim().ToUpper();
                    SyomGetTriggerPercCB oSyomGetTriggerPercCB = new SyomGetTriggerPercCB();
                    Object oSyomGetTriggerPercCBCookie = new Object();
                    String sRequestType="syom_get_trigger_percentage";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());

                    // These three values reach the callback only through its fields, since the
                    // request built above carries nothing beyond its type.
                    oSyomGetTriggerPercCB.sExchangeSeg = sExchangeSeg;
                    oSyomGetTriggerPercCB.sSymbol = sSymbol;
                    oSyomGetTriggerPercCB.sTransactionType = sTransactionType;

                    COmne.oInterDDEngine.addRq(oReq, oSyomGetTriggerPercCB, oSyomGetTriggerPercCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetTriggerRangeForCO]: " + oException.Message);
            }
        }

        /// <summary>
        /// Queries market status for one exchange segment. The trimmed segment is sent under field
        /// 63001 even if it is empty.
        /// </summary>
        public void GetMarketStatus(String sExchSeg)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    sExchSeg = sExchSeg.Trim();
                    GetMarketStatusCB oGetMarketStatusCB = new GetMarketStatusCB();
                    Object oGetMarketStatusCBCookie = new Object();
                    String sRequestType="mrv_market_status_show_tree";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    
                    oReq.OMaddData(63001, sExchSeg);
                    
                    COmne.oInterDDEngine.addRq(oReq, oGetMarketStatusCB, oGetMarketStatusCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetMarketStatus]: " + oException.Message);
            }
        }

        /// <summary>
        /// Requests VWAP data for a symbol, periodicity and last-update time. All four are sent
        /// unconditionally after trimming.
        /// </summary>
        public void GetAllVwapData(String sExchSeg, String sSymbol, String sPeriodicity, String sLastTimeUpdate, String sEcho)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    sExchSeg = sExchSeg.Trim();
                    sSymbol = sSymbol.Trim();
                    sPeriodicity = sPeriodicity.Trim();
                    sLastTimeUpdate = sLastTimeUpdate.Trim();
                    sEcho = sEcho.Trim();
                    GetAllVwapDataCB oGetAllVwapDataCB = new GetAllVwapDataCB();
                    Object oGetAllVwapDataCBCookie = new Object();
                    String sRequestType="om_get_vwap_data";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                
                    oReq.OMaddData(63001, sExchSeg);
                    oReq.OMaddData(63100, sSymbol);
                    oReq.OMaddData(10803, sPeriodicity);
                    oReq.OMaddData(63055, sLastTimeUpdate);

                    // sEcho is never sent to the server. It is kept on the callback object so that
                    // the same caller-supplied value is at hand there when the reply is handled.
                    oGetAllVwapDataCB.sEcho = sEcho;

                    COmne.oInterDDEngine.addRq(oReq, oGetAllVwapDataCB, oGetAllVwapDataCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetAllVwapData]: " + oException.Message);
            }
        }

        /// <summary>
        /// Requests the order list for the logged-in user. The login id is the only field.
        /// </summary>
        public void GetOrderHistoryFinalState()
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    GetOrdersCB oGetOrdersCB = new GetOrdersCB();
                    Object oGetOrdersCBCookie = new Object();
                    String sRequestType="om_get_orders";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());

                    oReq.OMaddData(31003, CGeneral.sLoginId);
                    
                    COmne.oInterDDEngine.addRq(oReq, oGetOrdersCB, oGetOrdersCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetOrderHistoryFinalState]: " + oException.Message);
            }
        }

        /// <summary>
        /// Sends a session update for sUser carrying a random ten-digit number. The number comes
        /// from a cryptographic random source, not from System.Random.
        /// </summary>
        public void GenerateToken(String sUser)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    // Four random bytes are enough to fill one Int32.
                    byte[] rgbRdm = new byte[4];
                    using (RNGCryptoServiceProvider oRng = new RNGCryptoServiceProvider())
                    {
                        oRng.GetBytes(rgbRdm);
                    }
                    // Masking with int.MaxValue clears the sign bit, so iNbr lies between 0 and
                    // int.MaxValue inclusive and the scaling below never goes negative.
                    int iNbr = BitConverter.ToInt32(rgbRdm, 0) & int.MaxValue;
                    // The scaling maps iNbr onto 1000000000 to 9999999999 inclusive, so the result
                    // always has ten digits. For example, iNbr = 1073741823 gives a ratio just
                    // under 0.5, which scales to about 4499999997 after truncation, and the result
                    // is about 5499999997.
                    long lDouNbr = 1000000000L + (long)(iNbr / (double)int.MaxValue * 8999999999L);
                    GenerateTokenCB oGenerateTokenCB = new GenerateTokenCB();
                    Object oGenerateTokenCBCookie = new Object();
                    String sRequestType="om_update_session_id";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    // The user id comes from the sUser argument, not from CGeneral.sLoginId, so
                    // the request can name a user other than the one logged in.
                    oReq.OMaddData(31003, sUser);
                    oReq.OMaddData(54131, lDouNbr.ToString().Trim());

                    COmne.oInterDDEngine.addRq(oReq, oGenerateTokenCB, oGenerateTokenCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GenerateToken]: " + oException.Message);
            }
        }

        /// <summary>
        /// Requests the session id of the logged-in user. The login id under field 31003 is the
        /// only field.
        /// </summary>
        public void GetSessionId()
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    GetSessionIdCB oGetSessionIdCB = new GetSessionIdCB();
                    Object oGetSessionIdCBCookie = new Object();
                    String sRequestType="om_get_session_id";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    oReq.OMaddData(31003, CGeneral.sLoginId);

                    COmne.oInterDDEngine.addRq(oReq, oGetSessionIdCB, oGetSessionIdCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetSessionId]: " + oException.Message);
            }
        }


        /// <summary>
        /// Looks up security details through the same "mrv_master" request type as PartialPosConv,
        /// but with a different callback object. No trimming is done here, so the symbol and
        /// exchange are sent exactly as given.
        /// </summary>
        public void SecurityInfo(String sSymbol, String sExchange)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    SecurityInfoCB oSecurityInfoCB = new SecurityInfoCB();
                    Object oSecurityInfoCBCookie = new Object();
                    String sRequestType="mrv_master";

                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    oReq.OMaddData(10100, sSymbol);
                    oReq.OMaddData(63001, sExchange);
                    COmne.oInterDDEngine.addRq(oReq, oSecurityInfoCB, oSecurityInfoCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[SecurityInfo]: " + oException.Message);
            }
        }

        /// <summary>
        /// Requests the list of top-n keys. Apart from its type, the request carries no fields.
        /// </summary>
        public void GetTopnKeys()
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    GetTopnKeysCB oGetTopnKeysCB = new GetTopnKeysCB();
                    Object oGetTopnKeysCBCookie = new Object();
                    String sRequestType="mrv_topn_keys";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());

                    COmne.oInterDDEngine.addRq(oReq, oGetTopnKeysCB, oGetTopnKeysCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetTopnKeys]: " + oException.Message);
            }
        }

        /// <summary>
        /// Requests top-n values for one criteria and basket. Both are sent unconditionally and
        /// untrimmed.
        /// </summary>
        public void GetTopnValues(String sTopnCriteria, String sTopnBasket)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    GetTopnValuesCB oGetTopnValuesCB = new GetTopnValuesCB();
                    Object oGetTopnValuesCBCookie = new Object();
                    String sRequestType="mrv_topn";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    oReq.OMaddData(59302, sTopnCriteria);
                    oReq.OMaddData(59301, sTopnBasket);
                    
                    COmne.oInterDDEngine.addRq(oReq, oGetTopnValuesCB, oGetTopnValuesCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetTopnValues]: " + oException.Message);
            }
        }

        /// <summary>
        /// Registers a standing watch instead of a one-off request. Messages matching the listed
        /// field ids and values are delivered to the SubscribeAlertMsgWatch object.
        /// </summary>
        public void SubscribeAlertMsg()
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    
                    // The cookie is null here, whereas every request method in this class passes a
                    // new Object.
                    Object oSubscribeAlertMsgWatchCookie = null;
                    // The two arrays are parallel: each field id pairs with the value at the same
                    // index. The third id is paired with null.
                    int[] rgdwOFId = { 54211, 31003, 44212 };
                    String[] rgsPropVal = { "alert_info", CGeneral.sLoginId, null };
                    SubscribeAlertMsgWatch oSubscribeAlertMsgWatch = new SubscribeAlertMsgWatch();

                    // The trailing boolean and integer arguments of addWatch are passed as
                    // literals with no names, so their effect depends on that method's signature.
                    COmne.oInterDDEngine.addWatch(rgdwOFId, rgsPropVal, oSubscribeAlertMsgWatch, oSubscribeAlertMsgWatchCookie, 
                                                    false, 0, true, false, true, false);
                    CGeneral.PushLog("Subscription added");
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[SubscribeAlertMsg]: " + oException.Message);
            }
        }

        /// <summary>
        /// Requests the alerts stored for the logged-in user. The request holds two
        /// MNM_ALERT_INT_TYP entries: first the MNM_LOGIN_ID field number written as text, then the
        /// login id itself.
        /// </summary>
        public void GetAlertInfo()
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    GetAlertInfoCB oGetAlertInfoCB = new GetAlertInfoCB();
                    Object oGetAlertInfoCBCookie = new Object();
                    String sRequestType="get_alert_info";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    // This is the same pair that SetAlert puts at the start of each intimation
                    // group.
                    oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                    oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);

                    COmne.oInterDDEngine.addRq(oReq, oGetAlertInfoCB, oGetAlertInfoCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetAlertInfo]: " + oException.Message);
            }
        }
        
        /// <summary>
        /// Creates an alert for a symbol. Its fixed fields identify the alert, and a variable
        /// number of intimation groups is added depending on sModeOfIntimation.
        /// </summary>
        public void SetAlert(String sExchSeg, String sSymbol, String sSource, String sTargetId, String sOperation,
                                String sModeOfIntimation, String sAlertValidity, String sEmailAddr, String sCellAddr)
        {
            try
            {
                if (CGeneral.bLoginSuccess == true)
                {
                    // Pre-validation receives all nine arguments by ref. The switch below
                    // therefore matches whatever mode string that step leaves.
                    SetAlert_PreValid(ref sExchSeg, ref sSymbol, ref sSource, ref sTargetId, ref sOperation, ref sModeOfIntimation, ref sAlertValidity, ref sEmailAddr, ref sCellAddr);

                    SetAlertCB oSetAlertCB = new SetAlertCB();
                    Object oSetAlertCBCookie = new Object();
                    String sRequestType="set_alert";
                    var oRqObj = new com.prideren.omne.om.OMRequest(sRequestType);
                    var oReq = new com.prideren.omne.om.OMNM(oRqObj.OMgetRqMsg());
                    oReq.OMaddData(OMField.MNM_EXCH_SEG, sExchSeg);
                    oReq.OMaddData(OMField.MNM_SYM, sSymbol);
                    oReq.OMaddData(OMField.MNM_SOURCE, sSource);
                    oReq.OMaddData(OMField.MNM_TRGT_ID, sTargetId);
                    oReq.OMaddData(OMField.MNM_NEST_REQ_TYP, sOperation);
                    // The request subtype is fixed to "A" for every alert this method sends.
                    oReq.OMaddData(OMField.MNM_TRADENEST_REQ_TYPE, "A");

                    // Validity is optional and is left out entirely when empty.
                    if (sAlertValidity != "")
                        oReq.OMaddData(OMField.MNM_VALIDITY, sAlertValidity);

                    // Each channel adds a group of three MNM_ALERT_INT_TYP entries: the
                    // MNM_LOGIN_ID field number as text, the login id, and a letter. "M" is
                    // followed by the email address, "S" by the cell number, and "B" by nothing.
                    // Combined modes repeat the group, so "EMAILCELLTWS" adds nine such entries
                    // plus the two addresses. A mode that matches no case adds no groups, and the
                    // request is still sent.
                    switch(sModeOfIntimation)
                    {
                        case "EMAIL":
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                            oReq.OMaddData(OMField.MNM_ALERT_EMAIL,sEmailAddr);
                            break;

                        case "SMS":
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                            oReq.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                            break;
                        
                        // Email and SMS groups are added in that order, each followed by its own
                        // address field.
                        case "EMAILSMS":
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                            oReq.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                            oReq.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                            break;

                        case "TWS":
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                            break;
                        
                        // The email group comes before the "B" group, and the "B" group adds no
                        // address.
                        case "EMAILTWS":
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                            oReq.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                            break;

                        // The cell group comes before the "B" group, and only the cell address is
                        // added.
                        case "CELLTWS":
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                            oReq.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                            break;

                        case "EMAILCELLTWS":
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "M");
                            oReq.OMaddData(OMField.MNM_ALERT_EMAIL, sEmailAddr);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "S");
                            oReq.OMaddData(OMField.MNM_ALERT_CEL, sCellAddr);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, OMField.MNM_LOGIN_ID.ToString().Trim());
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, CGeneral.sLoginId);
                            oReq.OMaddData(OMField.MNM_ALERT_INT_TYP, "B");
                            break;
                    }

                    // The alert request is queued only after the switch has finished, so every
                    // intimation group is already part of the message when addRq receives it.
                    COmne.oInterDDEngine.addRq(oReq, oSetAlertCB, oSetAlertCBCookie);
                    CGeneral.PushLog("Request sent: " + sRequestType);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oException)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[SetAlert]: " + oException.Message);
            }
        }
    }
}
