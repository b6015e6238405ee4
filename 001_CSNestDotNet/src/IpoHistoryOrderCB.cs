/*
 * Turns the reply to an IPO order-history request into a stream of IpoHistoryResp calls, one per
 * reply message. IpoHistoryStart is sent before the first call and IpoHistoryEnd after the last.
 * Each message is unpacked into 52 strings taken from fixed numeric field ids and passed on by
 * position. Only the first reply on oRq is used, and its code message decides between this stream
 * and an error. A non-empty first code is thrown so ErrorNotify gets the "|"-joined codes. No
 * reply, or no code field, produces no callback at all.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;

namespace CSNestDotNet
{
    class IpoHistoryOrderCB : RqCb
    {
        private String _sClassName = "IpoHistoryOrderCB";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                // The 52 locals are declared outside the loop, but each one is reassigned for
                // every message before the callback, so no value carries over from the previous
                // order. To add a field, declare it here, read it in the loop and pass it in the
                // matching argument position.
                string sStat = "";
                string sRepType = "";
                string sResult = "";
                string sResultText = "";
                string sOrderString = "";
                string sConfNumber = "";
                string sOrigConfNumber = "";
                string sBasketName = "";
                string sInboxId = "";
                string sAssetCode = "";
                string sProduct = "";
                string sValidityType = "";
                string sOrderQty = "";
                string sOrderPrice = "";
                string sOrdDevice = "";
                string sDealerMisc = "";
                string sExpiryDate = "";
                string sOrderAckNumber = "";
                string sOrderAckTime = "";
                string sExchangeOrderTime = "";
                string sSrcOfOrder = "";
                string sRemarks = "";
                string sAvgPrice = "";
                string sPendQty = "";
                string sDealerId = "";
                string sExchange = "";
                string sSymbol = "";
                string sExpiry = "";
                string sStrikePrice = "";
                string sOptionType = "";
                string sSeriesExpiry = "";
                string sScripName = "";
                string sAmoFlag = "";
                string sPendQty1 = "";
                string sDqQty = "";
                string sClOrderId = "";
                string sOrigClOrderId = "";
                string sOrdType = "";
                string sLoginId = "";
                string sPosSqOf = "";
                string sPosType = "";
                string sPParticipantCode = "";
                string sParticipantCode = "";
                string sProCli = "";
                string sTransactionId = "";
                string sExchangeOrderId = "";
                string sTentativeAvgTradePrice = "";
                string sLegAction = "";
                string sExpiryDate1 = "";
                string sSelId = "";
                string sOrdDateTime = "";
                string sOrdStatus = "";

                // Only reply 0 is consulted. With no replies the method returns quietly, without
                // Start, End or an error.
                if (oRq.OMgetRpCount() > 0)
                {
                    // The code message of reply 0 is separate from the data messages fetched later
                    // with OMgetRpMsgs. The codes decide success or failure; the data messages
                    // carry one order each.
                    OMNM rpCodeMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)   //: If there's no Fix Rp_code: message
                    {
                        // A null first code is treated like an empty one. Only the first code is
                        // tested, even when several are present.
                        if ((rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start is sent before any message is read, so a successful reply with
                            // zero messages still yields Start followed directly by End.
                            CGeneral.oINestRespCB.IpoHistoryStart();

                            ArrayList aRpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();

                            // Each list element is cast to OMNM. An element of another type raises
                            // InvalidCastException, which abandons the remaining rows and skips
                            // IpoHistoryEnd.
                            for (int iCtr = 0; iCtr < aRpMsgs.Count; iCtr++)
                            {
                                OMNM oNMn = ((OMNM)aRpMsgs[iCtr]);
                                // Every read follows the same pattern: take value index 0 of the
                                // field, replace null with "" and trim whitespace. Each argument
                                // is therefore a non-null string, possibly empty, and later values
                                // of a repeated field are ignored.
                                sStat = (oNMn.OMgetDataString(49166, 0) ?? "").Trim();  //: FIELD_stat
                                sRepType = (oNMn.OMgetDataString(10303, 0) ?? "").Trim();   //: FIELD_rep_type
                                sResult = (oNMn.OMgetDataString(64820, 0) ?? "").Trim();    //: FIELD_result
                                sResultText = (oNMn.OMgetDataString(64821, 0) ?? "").Trim();    //: FIELD_result_text
                                sOrderString = (oNMn.OMgetDataString(10615, 0) ?? "").Trim();   //: FIELD_orderstring
                                sConfNumber = (oNMn.OMgetDataString(30029, 0) ?? "").Trim();    //: FIELD_conf_number
                                sOrigConfNumber = (oNMn.OMgetDataString(50110, 0) ?? "").Trim();    //: FIELD_Orig_conf_number
                                sBasketName = (oNMn.OMgetDataString(31003, 0) ?? "").Trim();    //: FIELD_basket_name
                                sInboxId = (oNMn.OMgetDataString(54001, 0) ?? "").Trim();   //: FIELD_inboxId
                                sAssetCode = (oNMn.OMgetDataString(54002, 0) ?? "").Trim(); //: FIELD_assetCode
                                sProduct = (oNMn.OMgetDataString(13034, 0) ?? "").Trim();   //: FIELD_product
                                sValidityType = (oNMn.OMgetDataString(64027, 0) ?? "").Trim();  //: FIELD_validity_type
                                sOrderQty = (oNMn.OMgetDataString(64025, 0) ?? "").Trim();  //: FIELD_ordqty
                                sOrderPrice = (oNMn.OMgetDataString(64013, 0) ?? "").Trim();    //: FIELD_orderprice
                                sOrdDevice = (oNMn.OMgetDataString(64968, 0) ?? "").Trim(); //: FIELD_orddevice
                                sDealerMisc = (oNMn.OMgetDataString(64921, 0) ?? "").Trim();    //: FIELD_dealermisc
                                sExpiryDate = (oNMn.OMgetDataString(64922, 0) ?? "").Trim();    //: FIELD_expirydate
                                sOrderAckNumber = (oNMn.OMgetDataString(64825, 0) ?? "").Trim(); //: FIELD_order_ack_number
                                sOrderAckTime = (oNMn.OMgetDataString(64953, 0) ?? "").Trim();  //: FIELD_order_ack_time
                                sExchangeOrderTime = (oNMn.OMgetDataString(64911, 0) ?? "").Trim();    //: FIELD_exchange_order_time
                                sSrcOfOrder = (oNMn.OMgetDataString(64969, 0) ?? "").Trim();    //: FIELD_src_of_order
                                sRemarks = (oNMn.OMgetDataString(64954, 0) ?? "").Trim();   //: FIELD_Remarks
                                sAvgPrice = (oNMn.OMgetDataString(63032, 0) ?? "").Trim();  //: FIELD_avg_price
                                sPendQty = (oNMn.OMgetDataString(10100, 0) ?? "").Trim();   //: FIELD_pend_qty
                                sDealerId = (oNMn.OMgetDataString(3, 0) ?? "").Trim();  //: FIELD_dlr_id
                                sExchange = (oNMn.OMgetDataString(10610, 0) ?? "").Trim();  //: FIELD_exch
                                sSymbol = (oNMn.OMgetDataString(12003, 0) ?? "").Trim();    //: FILED_sym
                                sExpiry = (oNMn.OMgetDataString(12004, 0) ?? "").Trim();    //: FIELD_exp
                                sStrikePrice = (oNMn.OMgetDataString(10306, 0) ?? "").Trim();   //: FIELD_strike_price
                                sOptionType = (oNMn.OMgetDataString(10852, 0) ?? "").Trim();    //: FIELD_opt_type
                                sSeriesExpiry = (oNMn.OMgetDataString(63058, 0) ?? "").Trim();  //: FIELD_series_expiry
                                sScripName = (oNMn.OMgetDataString(63059, 0) ?? "").Trim(); //: FIELD_ScripName
                                sAmoFlag = (oNMn.OMgetDataString(54103, 0) ?? "").Trim();   //: FIELD_amoflag
                                sPendQty1 = (oNMn.OMgetDataString(30035, 0) ?? "").Trim();  //: FIELD_pendqty
                                sDqQty = (oNMn.OMgetDataString(10027, 0) ?? "").Trim(); //: FIELD_dq_qty
                                sClOrderId = (oNMn.OMgetDataString(63022, 0) ?? "").Trim(); //: FIELD_cl_order_id
                                sOrigClOrderId = (oNMn.OMgetDataString(63023, 0) ?? "").Trim(); //: FIELD_Orig_cl_order_id
                                sOrdType = (oNMn.OMgetDataString(30023, 0) ?? "").Trim();   //: FIELD_ord_type
                                sLoginId = (oNMn.OMgetDataString(54056, 0) ?? "").Trim();   //: FIELD_loginid
                                sPosSqOf = (oNMn.OMgetDataString(12005, 0) ?? "").Trim();   //: FIELD_possqof
                                sPosType = (oNMn.OMgetDataString(64056, 0) ?? "").Trim();   //: FIELD_pos_type
                                sPParticipantCode = (oNMn.OMgetDataString(63001, 0) ?? "").Trim(); //: FIELD_p_participant_Code
                                sParticipantCode = (oNMn.OMgetDataString(64026, 0) ?? "").Trim();   //: FIELD_participant_code
                                sProCli = (oNMn.OMgetDataString(20002, 0) ?? "").Trim();    //: FIELD_pro_cli
                                sTransactionId = (oNMn.OMgetDataString(49238, 0) ?? "").Trim(); //: FIELD_transaction_id
                                sExchangeOrderId = (oNMn.OMgetDataString(20008, 0) ?? "").Trim();   //: FIELD_exchange_order_id
                                // Ids 55 and 107 are read only at index 0 here, while IpoListCB
                                // also reads their later indexes.
                                sTentativeAvgTradePrice = (oNMn.OMgetDataString(55, 0) ?? "").Trim();   //: FIELD_tentative_avg_trade_price_0
                                sLegAction = (oNMn.OMgetDataString(107, 0) ?? "").Trim();   //: FIELD_leg_action_0
                                sExpiryDate1 = (oNMn.OMgetDataString(40001, 0) ?? "").Trim();   //: FIELD_expiry_date_p_has_67_expiry_date
                                sSelId = (oNMn.OMgetDataString(40002, 0) ?? "").Trim(); //: FIELD_security_id_p_has_12_sym
                                sOrdDateTime = (oNMn.OMgetDataString(64927, 0) ?? "").Trim();   //: FIELD_ord_date_time
                                sOrdStatus = (oNMn.OMgetDataString(63017, 0) ?? "").Trim(); //: FIELD_ord_status
                                
                                // All 52 arguments are strings matched by position, so swapping
                                // two of them still compiles but misroutes data. The order follows
                                // the reads above, from sStat to sOrdStatus.
                                CGeneral.oINestRespCB.IpoHistoryResp(sStat, sRepType, sResult, sResultText, sOrderString,
                                                                         sConfNumber, sOrigConfNumber, sBasketName, sInboxId, sAssetCode,
                                                                         sProduct, sValidityType, sOrderQty, sOrderPrice, sOrdDevice,
                                                                         sDealerMisc, sExpiryDate, sOrderAckNumber, sOrderAckTime, sExchangeOrderTime,
                                                                         sSrcOfOrder, sRemarks, sAvgPrice, sPendQty, sDealerId,
                                                                         sExchange, sSymbol, sExpiry, sStrikePrice, sOptionType,
                                                                         sSeriesExpiry, sScripName, sAmoFlag, sPendQty1, sDqQty,
                                                                         sClOrderId, sOrigClOrderId, sOrdType, sLoginId, sPosSqOf,
                                                                         sPosType, sPParticipantCode, sParticipantCode, sProCli, sTransactionId,
                                                                         sExchangeOrderId, sTentativeAvgTradePrice, sLegAction, sExpiryDate1, sSelId,
                                                                         sOrdDateTime, sOrdStatus);
                            }
                            // Sent only after every message has been passed on. A failure inside
                            // the loop leaves the receiver with Start and some rows but no End.
                            CGeneral.oINestRespCB.IpoHistoryEnd();
                        }
                        else
                        {
                            // Builds the text "code1|code2|...|", for example "E1|E2|" for codes
                            // "E1" and "E2".
                            for (int iCtr = 0; iCtr <= rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iCtr++)
                            {
                                sErrMsg = sErrMsg + rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, iCtr) + "|";
                            }

                            // TrimEnd removes every trailing "|", so trailing empty codes
                            // disappear as well: "E1" and "" give "E1||" and end as "E1".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            // The thrown message becomes the error text in the catch block, so a
                            // rejected request never reaches IpoHistoryResp.
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // All failures end here, whether from reply codes or from unpacking, with code 0
                // and the class prefix, for example "[IpoHistoryOrderCB_notify]: E1|E2".
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
