/*
 * Turns the reply to an IPO list request into IpoListResp calls, one per reply message, framed by
 * IpoListStart and IpoListEnd. Each message is unpacked into 31 trimmed strings. Most come from
 * value 0 of a field; a few come from later values of repeated fields. Only the first reply on oRq
 * counts. A non-empty first code is thrown so the joined codes reach ErrorNotify. No reply, or no
 * code field, means no callback.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using System.Collections;

namespace CSNestDotNet
{
    class IpoListCB : RqCb
    {
        private String _sClassName = "IpoListCB";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sErrMsg = "";
            try
            {
                // Every local is overwritten for each message before the callback, so a field
                // absent from one IPO never shows a previous IPO's value.
                string sStat = "";
                string sData = "";
                string sIpoCompanyName = "";
                string sIpoListingDate = "";
                string sIpoOpeningDate = "";
                string sIpoClosingDate = "";
                string sPriceRange = "";
                string sBasketName = "";
                string sDebentureType = "";
                string sAssetCode = "";
                string sSymbol = "";
                string sExchange = "";
                string sIpoCode = "";
                string sInboxId = "";
                string sIpoDebentureType = "";
                string sSector = "";
                string sArea = "";
                string sIsin = "";
                string sTickSize = "";
                string sMaxPriceFreeze = "";
                string sLotSize = "";
                string sClientGroup = "";
                string sExchangeAssetCode = "";
                string sSpreadIncrement = "";
                string sPermittedFrequency = "";
                string sTradingSessionId = "";
                string sBillerId = "";
                string sProductType = "";
                string sSpreadPreferedBid = "";

                // sHigh and sLow come from extra values of field 107, and they are passed right
                // after sPriceRange, not in declaration order.
                string sHigh = "";
                string sLow = "";

                // Only reply 0 is used; with none, the method returns without any callback.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM rpCodeMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)   //: If there's no Fix Rp_code: message
                    {
                        if ((rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start precedes the reads, so an empty successful list yields Start
                            // then End with no IpoListResp in between.
                            CGeneral.oINestRespCB.IpoListStart();

                            ArrayList aRpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();

                            // Rows reach IpoListResp in reply-list order. A non-OMNM element
                            // throws, drops the remaining rows and skips IpoListEnd.
                            for (int iCtr = 0; iCtr < aRpMsgs.Count; iCtr++)
                            {
                                OMNM oNMn = ((OMNM)aRpMsgs[iCtr]);
                                // Each read replaces null with "" and trims, so every argument is
                                // a non-null string.
                                sStat = (oNMn.OMgetDataString(49166, 0) ?? "").Trim();  //: FIELD_stat
                                sData = (oNMn.OMgetDataString(64926, 0) ?? "").Trim();  //: FIELD_p_has_64926_source_time
                                // Id 63032 is passed on here as sIpoCompanyName, while the
                                // order-book and history callbacks pass it as sAvgPrice. The
                                // value's meaning follows the parameter it feeds.
                                sIpoCompanyName = (oNMn.OMgetDataString(63032, 0) ?? "").Trim();    //: FIELD_avg_price
                                sIpoListingDate = (oNMn.OMgetDataString(63017, 0) ?? "").Trim();    //: FIELD_ord_status
                                sIpoOpeningDate = (oNMn.OMgetDataString(10116, 0) ?? "").Trim();    //: FIELD_INTERNAL_RBO_EXPIRY_DATE_TIME
                                sIpoClosingDate = (oNMn.OMgetDataString(13041, 0) ?? "").Trim();    //: FIELD_qty_10000
                                // Field 107 is read at indexes 0, 1 and 2 for price range, high
                                // and low. If the message holds only one value, sHigh and sLow
                                // become "".
                                sPriceRange = (oNMn.OMgetDataString(107, 0) ?? "").Trim();  //: FIELD_leg_action_0
                                sHigh = (oNMn.OMgetDataString(107, 1) ?? "").Trim();  //: FIELD_leg_action_0   
                                sLow = (oNMn.OMgetDataString(107, 2) ?? "").Trim();  //: FIELD_leg_action_0  
                                // Field 55 supplies two values: index 0 becomes sBasketName and
                                // index 1 becomes sDebentureType.
                                sBasketName = (oNMn.OMgetDataString(55, 0) ?? "").Trim();   //: FIELD_tentative_avg_trade_price_0
                                sDebentureType = (oNMn.OMgetDataString(55, 1) ?? "").Trim();   //: FIELD_tentative_avg_trade_price_0 
                                sAssetCode = (oNMn.OMgetDataString(30024, 0) ?? "").Trim(); //: FIELD_Error_Code
                                sSymbol = (oNMn.OMgetDataString(10027, 0) ?? "").Trim();    //: FIELD_dq_qty
                                sExchange = (oNMn.OMgetDataString(10303, 0) ?? "").Trim();  //: FIELD_rep_type
                                sIpoCode = (oNMn.OMgetDataString(13004, 0) ?? "").Trim();   //: FIELD_cum_qty
                                sInboxId = (oNMn.OMgetDataString(10046, 0) ?? "").Trim();   //: FIELD_dis_qty
                                sIpoDebentureType = (oNMn.OMgetDataString(10100, 0) ?? "").Trim();  //: FIELD_pend_qty
                                sSector = (oNMn.OMgetDataString(3, 0) ?? "").Trim();    //: FILED_dsc_qty
                                sArea = (oNMn.OMgetDataString(10610, 0) ?? "").Trim();  //: FIELD_exch
                                sIsin = (oNMn.OMgetDataString(40001, 0) ?? "").Trim();  //: FIELD_expiry_date_p_has_67_expiry_date
                                sTickSize = (oNMn.OMgetDataString(40002, 0) ?? "").Trim();  //: FIELD_security_id_p_has_12_sym
                                sMaxPriceFreeze = (oNMn.OMgetDataString(67, 0) ?? "").Trim();   //: FIELD_par_ord_id
                                sLotSize = (oNMn.OMgetDataString(54009, 0) ?? "").Trim();    //: FIELD_p_inst_name_has_66_instrument_type
                                sClientGroup = (oNMn.OMgetDataString(64211, 0) ?? "").Trim();   //: FIELD_norenid
                                sExchangeAssetCode = (oNMn.OMgetDataString(66, 0) ?? "").Trim();    //: FIELD_order_status
                                sSpreadIncrement = (oNMn.OMgetDataString(12019, 0) ?? "").Trim();    //: FIELD_par_client_id
                                sPermittedFrequency = (oNMn.OMgetDataString(12020, 0) ?? "").Trim();    //: FIELD_current_limit
                                sTradingSessionId = (oNMn.OMgetDataString(30021, 0) ?? "").Trim(); //: FIELD_p_is_cancelled_replaced_has_55_odin
                                sBillerId = (oNMn.OMgetDataString(30021, 0) ?? "").Trim(); //: FIELD_p_is_cancelled_replaced_has_55_odin
                                sProductType = (oNMn.OMgetDataString(63005, 0) ?? "").Trim();   //: FIELD_fix_exp_date
                                sSpreadPreferedBid = (oNMn.OMgetDataString(63030, 0) ?? "").Trim();   //: FIELD_lot_size
                                // The 31 string arguments are matched by position. Note that sHigh
                                // and sLow sit between sPriceRange and sBasketName.
                                CGeneral.oINestRespCB.IpoListResp(sStat, sData, sIpoCompanyName, sIpoListingDate,  sIpoOpeningDate,
                                                                  sIpoClosingDate,   sPriceRange, sHigh, sLow,  sBasketName,  sDebentureType,  sAssetCode,
                                                                  sSymbol,  sExchange,  sIpoCode,  sInboxId,  sIpoDebentureType,
                                                                  sSector,  sArea,  sIsin,  sTickSize,  sMaxPriceFreeze,
                                                                  sLotSize,  sClientGroup,  sExchangeAssetCode,  sSpreadIncrement,  sPermittedFrequency,
                                                                  sTradingSessionId,  sBillerId,  sProductType,  sSpreadPreferedBid);
                            }
                            // Reached only after every message was passed on; an exception in the
                            // loop skips it.
                            CGeneral.oINestRespCB.IpoListEnd();
                        }
                        else
                        {
                            for (int iCtr = 0; iCtr <= rpCodeMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iCtr++)
                            {
                                sErrMsg = sErrMsg + rpCodeMsg.OMgetDataString(FIELDS.RP_CODE, iCtr) + "|";
                            }

                            // TrimEnd removes all trailing "|", so codes "E1" and "E2" end as
                            // "E1|E2".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            // The thrown message carries the joined codes into the catch, so a
                            // rejected list shows up only through ErrorNotify.
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Gives, for example, "[IpoListCB_notify]: E1|E2" with code 0.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
