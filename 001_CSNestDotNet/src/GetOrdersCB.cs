/*
 * Delivers the final state of each order in a reply to CGeneral.oINestRespCB, framed by
 * GetOrderHistoryFinalStateStart and GetOrderHistoryFinalStateEnd. notify takes the first response
 * and raises an ErrorNotify when its code message carries text. Otherwise it turns each message
 * into one GetOrderHistoryFinalState call. Of the 63 fields read per message, quantities become
 * ints and prices doubles, with empty treated as 0. Other values, including the buy and sell fill
 * quantities, stay trimmed strings. Any conversion or callback failure stops the loop and is
 * reported once through ErrorNotify.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne;
using com.prideren.omne.ose;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    /// <summary>
    /// The class holds no state besides the class-name prefix; the request layer drives it through
    /// the RqCb type's notify.
    /// </summary>
    class GetOrdersCB : RqCb
    {
        /// <summary>
        /// Error text carries "[GetOrdersCB_notify]: ". That prefix, not the
        /// GetOrderHistoryFinalState callback names, is what identifies errors from this class.
        /// </summary>
        private string _sClassName = "GetOrdersCB";

        /// <summary>
        /// Everything that can fail, from the server error text to a single bad number, is
        /// funnelled into the one catch at the end, so the consumer gets at most one ErrorNotify
        /// per call.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, System.Object oContext)
        {
            string sErrMsg="";
            try
            {
                // No response, or no CODE_MSG value in the code message, ends the call silently:
                // no Start, End or ErrorNotify is raised.
                if (oRq.OMgetRpCount() <= 0)
                    return;

                OMNM oMsgRecd = oRq.OMgetRp(0).OMgetRpCodeMsg();
                if (oMsgRecd.OMgetFieldCount((int)ORSConstants.EFIXFldId.CODE_MSG) <= 0)
                    return;

                // A non-empty first CODE_MSG entry fails the whole reply. Entries are joined with
                // "|" and all trailing pipes are trimmed, so "E1", "", "" becomes "E1".
                if (!(oMsgRecd.OMgetDataString((int)ORSConstants.EFIXFldId.CODE_MSG, 0) ?? "").Equals(""))
                {
                    sErrMsg = "";
                    for (int i = 0; i <= oMsgRecd.OMgetFieldCount((int)ORSConstants.EFIXFldId.CODE_MSG) - 1; i++)
                    {
                        sErrMsg = sErrMsg + oMsgRecd.OMgetDataString((int)ORSConstants.EFIXFldId.CODE_MSG, i) + "|";
                    }
                    sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                    throw new System.Exception(sErrMsg);
                }

                // Start is raised once the error check passes, even if the message list is empty;
                // End follows only if no exception escapes the loop.
                CGeneral.oINestRespCB.GetOrderHistoryFinalStateStart();
                // Only the messages of response 0 are converted.
                ArrayList ordersList = oRq.OMgetRp(0).OMgetRpMsgs();
                for (int j = 0; j < ordersList.Count; j++)
                {
                    // The locals are fresh for each pass, so every GetOrderHistoryFinalState call
                    // is built only from its own message's fields.
                    OMNM oOrderMsg = (OMNM)ordersList[j];
                    // Each read takes value index 0 and turns a null result into an empty string
                    // before trimming; exchange comes from EXCH_SEGMENT.
                    string sExchange = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.EXCH_SEGMENT, 0) ?? "").Trim();
                    string sPosType = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.POS_TYPE, 0) ?? "").Trim();
                    string sAccountID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ACCOUNT_ID, 0) ?? "").Trim();
                    string sProduct = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.PRODUCT, 0) ?? "").Trim();
                    string sSide = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SIDE, 0) ?? "").Trim();
                    string sFilledShares = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CUM_QTY, 0) ?? "").Trim();
                    string sUnFilledSize = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.LEAVES_QTY, 0) ?? "").Trim();
                    string sOrgClOrderID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ORG_CL_ORDER_ID, 0) ?? "").Trim();
                    string sQuanToFill = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.QUANTITY, 0) ?? "").Trim();
                    string sPriceToFill = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.PRICE, 0) ?? "").Trim();
                    string sOMSOrderID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.OMS_ORDER_ID, 0) ?? "").Trim();
                    string sCFI = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CFI_CODE, 0) ?? "").Trim();
                    string sOrderType = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ORD_TYPE, 0) ?? "").Trim();
                    string sBucketID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.BUCKET_ID, 0) ?? "").Trim();
                    string sAvgPrice = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.AVG_PX, 0) ?? "").Trim();
                    string sTIF = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TIME_IN_FORCE, 0) ?? "").Trim();
                    string sStrategy = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.STRATEGY, 0) ?? "").Trim();
                    string sOrderSource = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ORDER_SOURCE, 0) ?? "").Trim();
                    string sContraParty = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CONTRA_PARTY, 0) ?? "").Trim();
                    string sPosEfect = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.POSIT_EFFECT, 0) ?? "").Trim();
                    string sFillNo = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.FILL_NO, 0) ?? "").Trim();
                    string sContextParty = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CONTEXT_PARTY, 0) ?? "").Trim();
                    string sTriggerPrice = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TRIGGER_PRICE, 0) ?? "").Trim();
                    string sOrdDiscQty = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.DISC_QTY, 0) ?? "").Trim();
                    string sOrderStatus = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ORD_STATUS, 0) ?? "").Trim();
                    string sClOrderID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CL_ORDER_ID, 0) ?? "").Trim();
                    string sWorkingIndicator = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.WORKING_INDICATOR, 0) ?? "").Trim();
                    string sSymbol = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SYMBOL, 0) ?? "").Trim();
                    string sAlgoInstruction = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ALGO_INSTRUCTION, 0) ?? "").Trim();
                    string sTargetStrategy = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TGT_STRATEGY, 0) ?? "").Trim();
                    string sTransactType = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TRANSACT_TYPE, 0) ?? "").Trim();
                    string sUserID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.NINE_ST_USER_ID, 0) ?? "").Trim();
                    string sAlgoStrategyID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ALGO_STRATEGY_ID, 0) ?? "").Trim();
                    // Maturity uses EXPIRY_DATE, the destination uses DESTINATION and the security
                    // id uses SECURITY_CODE, matching the order-history reader rather than the
                    // exercise-order reader.
                    string sMaturityDate = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.EXPIRY_DATE, 0) ?? "").Trim();
                    string sHandInst = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.HAND_INST, 0) ?? "").Trim();
                    string sExportDest = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.DESTINATION, 0) ?? "").Trim();
                    string sSecurityID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SECURITY_CODE, 0) ?? "").Trim();
                    // The second and third legs repeat leg 1's quantity, disclosed quantity, side,
                    // time in force, price, leaves, cumulative and average-price fields under
                    // their own ids.
                    string sQuanToFillLeg2 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ORDER_QTY_LEG_2, 0) ?? "").Trim();
                    string sOrdDiscQtyLeg2 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.DISC_QTY_LEG_2, 0) ?? "").Trim();
                    string sSideLeg2 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SIDE_LEG_2, 0) ?? "").Trim();
                    string sTif2 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TIF_2, 0) ?? "").Trim();
                    string sPriceToFillLeg2 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.PRICE_LEG_2, 0) ?? "").Trim();
                    string sUnFilledSizeLeg2 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.LEAVES_QTY_LEG_2, 0) ?? "").Trim();
                    string sFilledSharesLeg2 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CUM_QTY_LEG_2, 0) ?? "").Trim();
                    string sAvgPriceLeg2 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.AVG_PX_LEG_2, 0) ?? "").Trim();
                    string sQuanToFillLeg3 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ORDER_QTY_LEG_3, 0) ?? "").Trim();
                    string sOrdDiscQtyLeg3 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.DISC_QTY_LEG_3, 0) ?? "").Trim();
                    string sSideLeg3 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SIDE_LEG_3, 0) ?? "").Trim();
                    string sTif3 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TIF_3, 0) ?? "").Trim();
                    string sPriceToFillLeg3 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.PRICE_LEG_3, 0) ?? "").Trim();
                    string sUnFilledSizeLeg3 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.LEAVES_QTY_LEG_3, 0) ?? "").Trim();
                    string sFilledSharesLeg3 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CUM_QTY_LEG_3, 0) ?? "").Trim();
                    string sAvgPriceLeg3 = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.AVG_PX_LEG_3, 0) ?? "").Trim();
                    string sTransactTime = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TRANSACT_TIME, 0) ?? "").Trim();
                    string sProgram = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.PROGRAM, 0) ?? "").Trim();
                    string sTwapIndex = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TWAP_INDEX, 0) ?? "").Trim();
                    string sStopLossPrice = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.STOP_LOSS_PRICE, 0) ?? "").Trim();
                    string sTakeProfitPrice = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TAKE_PROFIT_PRICE, 0) ?? "").Trim();
                    string sCCPStatus = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CCP_STATUS, 0) ?? "").Trim();
                    string sCCPErrorMsg = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CCP_ERRMSG, 0) ?? "").Trim();
                    // The buy and sell fill quantities are forwarded as text without conversion,
                    // so an empty value or a value like "12.5" reaches the consumer unchanged and
                    // never causes a failure.
                    string sBuyFillQty = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.BUY_FILL_QTY, 0) ?? "").Trim();
                    string sSellFillQty = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SELL_FILL_QTY, 0) ?? "").Trim();
                    string sEndTime = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.END_TIME, 0) ?? "").Trim();
                    // Integers follow one rule: empty gives 0; otherwise int.TryParse, with
                    // integer style and the current culture, must accept the text. For example
                    // "40" gives 40, but "40.0" throws "Invalid FilledShares" and ends the whole
                    // reply.
                    int FilledShares = 0;
                    if (sFilledShares == "")
                        FilledShares = 0;
                    else if (!int.TryParse(sFilledShares, out FilledShares))
                        throw new System.Exception("Invalid FilledShares");
                    int FilledSharesLeg2 = 0;
                    if (sFilledSharesLeg2 == "")
                        FilledSharesLeg2 = 0;
                    else if (!int.TryParse(sFilledSharesLeg2, out FilledSharesLeg2))
                        throw new System.Exception("Invalid FilledSharesLeg2");
                    // Leg 3 uses the same rule, so a reply whose messages leave every leg-3 field
                    // empty reports 0 for all of them.
                    int FilledSharesLeg3 = 0;
                    if (sFilledSharesLeg3 == "")
                        FilledSharesLeg3 = 0;
                    else if (!int.TryParse(sFilledSharesLeg3, out FilledSharesLeg3))
                        throw new System.Exception("Invalid FilledSgaresLeg3");
                    int QuanToFill = 0;
                    if (sQuanToFill == "")
                        QuanToFill = 0;
                    else if (!int.TryParse(sQuanToFill, out QuanToFill))
                        throw new System.Exception("Invalid QuanToFill");
                    int QuanToFillLeg2 = 0;
                    if (sQuanToFillLeg2 == "")
                        QuanToFillLeg2 = 0;
                    else if (!int.TryParse(sQuanToFillLeg2, out QuanToFillLeg2))
                        throw new System.Exception("Invalid QuanToFillLeg2");
                    int QuanToFillLeg3 = 0;
                    if (sQuanToFillLeg3 == "")
                        QuanToFillLeg3 = 0;
                    else if (!int.TryParse(sQuanToFillLeg3, out QuanToFillLeg3))
                        throw new System.Exception("Invalid QuanToFillLeg3");
                    // Leaves quantities for each leg are converted independently; they are not
                    // checked against the filled or requested quantities.
                    int UnFilledSize = 0;
                    if (sUnFilledSize == "")
                        UnFilledSize = 0;
                    else if (!int.TryParse(sUnFilledSize, out UnFilledSize))
                        throw new System.Exception("Invalid UnfilledSize");
                    int UnFilledSizeLeg2 = 0;
                    if (sUnFilledSizeLeg2 == "")
                        UnFilledSizeLeg2 = 0;
                    else if (!int.TryParse(sUnFilledSizeLeg2, out UnFilledSizeLeg2))
                        throw new System.Exception("Invalid UnfilledSizeLeg2");
                    int UnFilledSizeLeg3 = 0;
                    if (sUnFilledSizeLeg3 == "")
                        UnFilledSizeLeg3 = 0;
                    else if (!int.TryParse(sUnFilledSizeLeg3, out UnFilledSizeLeg3))
                        throw new System.Exception("Invalid UnfilledSizeLeg3");
                    // Disclosed quantities follow the empty-means-0 rule, so an empty value and an
                    // explicit "0" look identical to the consumer.
                    int OrdDiscQty = 0;
                    if (sOrdDiscQty == "")
                        OrdDiscQty = 0;
                    else if (!int.TryParse(sOrdDiscQty, out OrdDiscQty))
                        throw new System.Exception("Invalid OrdDiscQty");
                    int OrdDiscQtyLeg2 = 0;
                    if (sOrdDiscQtyLeg2 == "")
                        OrdDiscQtyLeg2 = 0;
                    else if (!int.TryParse(sOrdDiscQtyLeg2, out OrdDiscQtyLeg2))
                        throw new System.Exception("Invalid OrdDiscQtyLeg2");
                    int OrdDiscQtyLeg3 = 0;
                    if (sOrdDiscQtyLeg3 == "")
                        OrdDiscQtyLeg3 = 0;
                    else if (!int.TryParse(sOrdDiscQtyLeg3, out OrdDiscQtyLeg3))
                        throw new System.Exception("Invalid OrdDiscQtyLeg3");
                    // Doubles are parsed with the invariant culture and Float plus AllowThousands:
                    // "2,500.75" gives 2500.75 and "5e-1" gives 0.5. Commas are accepted as
                    // grouping anywhere in the integer part, so "12,5" parses as 125.
                    double TriggerPrice = 0;
                    if (sTriggerPrice == "")
                        TriggerPrice = 0;
                    else if (!double.TryParse(sTriggerPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out TriggerPrice))
                        throw new System.Exception("Invalid TriggerPrice");
                    // Average prices for all three legs default to 0 when empty.
                    double AvgPrice = 0;
                    if (sAvgPrice == "")
                        AvgPrice = 0;
                    else if (!double.TryParse(sAvgPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out AvgPrice))
                        throw new System.Exception("Invalid AvgPrice");
                    double AvgPriceLeg2 = 0;
                    if (sAvgPriceLeg2 == "")
                        AvgPriceLeg2 = 0;
                    else if (!double.TryParse(sAvgPriceLeg2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out AvgPriceLeg2))
                        throw new System.Exception("Invalid AvgPriceLeg2");
                    double AvgPriceLeg3 = 0;
                    if (sAvgPriceLeg3 == "")
                        AvgPriceLeg3 = 0;
                    else if (!double.TryParse(sAvgPriceLeg3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out AvgPriceLeg3))
                        throw new System.Exception("Invalid AvgPriceLeg3");
                    // PriceToFill comes from the PRICE string read above; empty means 0.
                    double PriceToFill = 0;
                    if (sPriceToFill == "")
                        PriceToFill = 0;
                    else if (!double.TryParse(sPriceToFill, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out PriceToFill))
                        throw new System.Exception("Invalid PriceToFill");
                    // The leg 2 and 3 prices are still validated: unparseable text there throws
                    // and aborts the reply just as a leg 1 failure does.
                    double PriceToFillLeg2 = 0;
                    if (sPriceToFillLeg2 == "")
                        PriceToFillLeg2 = 0;
                    else if (!double.TryParse(sPriceToFillLeg2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out PriceToFillLeg2))
                        throw new System.Exception("Invalid PriceToFillLeg2");
                    double PriceToFillLeg3 = 0;
                    if (sPriceToFillLeg3 == "")
                        PriceToFillLeg3 = 0;
                    else if (!double.TryParse(sPriceToFillLeg3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out PriceToFillLeg3))
                        throw new System.Exception("Invalid PriceToFillLeg3");

                    // The arguments are positional. The order is AvgPrice for three legs,
                    // PriceToFill, exchange, bucket and position type, filled then unfilled counts
                    // per leg, a block of strings, the quantities to fill, the disclosed
                    // quantities, TriggerPrice, and strings ending with sBuyFillQty, sSellFillQty
                    // and sEndTime.
                    CGeneral.oINestRespCB.GetOrderHistoryFinalState(AvgPrice
                                                                      , AvgPriceLeg2
                                                                      , AvgPriceLeg3
                                                                      , PriceToFill
                                                                      , sExchange
                                                                      , sBucketID
                                                                      , sPosType
                                                                      , FilledShares
                                                                      , FilledSharesLeg2
                                                                      , FilledSharesLeg3
                                                                      , UnFilledSize
                                                                      , UnFilledSizeLeg2
                                                                      , UnFilledSizeLeg3
                                                                      , sProduct
                                                                      , sAlgoStrategyID
                                                                      , sCFI
                                                                      , sOrderType
                                                                      , sMaturityDate
                                                                      , sSide
                                                                      , sExportDest
                                                                      , sSecurityID
                                                                      , sSymbol
                                                                      , sHandInst
                                                                      , sClOrderID
                                                                      , sOrderSource
                                                                      , sAccountID
                                                                      , sOrgClOrderID
                                                                      , sFillNo
                                                                      , sUserID
                                                                      , sOMSOrderID
                                                                      , sTif2
                                                                      , sTif3
                                                                      , sContextParty
                                                                      , sSideLeg2
                                                                      , sSideLeg3
                                                                      , QuanToFill
                                                                      , QuanToFillLeg2
                                                                      , QuanToFillLeg3
                                                                      , OrdDiscQty
                                                                      , OrdDiscQtyLeg2
                                                                      , OrdDiscQtyLeg3
                                                                      , TriggerPrice
                                                                      , sStrategy
                                                                      , sPosEfect
                                                                      , sTIF
                                                                      , sContraParty
                                                                      , sProgram
                                                                      , sAlgoInstruction
                                                                      , sTargetStrategy
                                                                      , sTransactType
                                                                      , sStopLossPrice
                                                                      , sTakeProfitPrice
                                                                      , sOrderStatus
                                                                      , sTransactTime
                                                                      , sTwapIndex
                                                                      , sWorkingIndicator
                                                                      , sCCPStatus
                                                                      , sCCPErrorMsg
                                                                      , sBuyFillQty
                                                                      , sSellFillQty
                                                                      , sEndTime);
                }
                // This is reached only after every message converted and was delivered; an
                // exception anywhere in the loop skips it.
                CGeneral.oINestRespCB.GetOrderHistoryFinalStateEnd();
            }
            catch (System.Exception e)
            {
                // A server error, any conversion failure and any exception from the consumer
                // callbacks all land here and produce one ErrorNotify whose only distinguishing
                // content is the exception message.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }
}
