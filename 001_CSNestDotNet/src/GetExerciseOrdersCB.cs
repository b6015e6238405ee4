/*
 * Turns the reply to an exercise-orders request into callbacks on CGeneral.oINestRespCB. notify
 * looks only at the first response and raises an error if its code message carries text. Otherwise
 * it brackets one GetExerciseOrders call per returned message between GetExerciseOrdersStart and
 * GetExerciseOrdersEnd. Each message's fields are read as trimmed strings and its numeric fields
 * are parsed. A message that fails is reported through ErrorNotify and skipped, and the remaining
 * messages are still delivered. Every failure, whether for the whole reply or for one message,
 * ends in ErrorNotify with first argument 0 and a prefix built from _sClassName.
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
    /// The class holds no per-request state; everything happens inside notify, which the request
    /// layer invokes through the RqCb type.
    /// </summary>
    class GetExerciseOrdersCB : RqCb
    {
        /// <summary>
        /// Only used to build the "[GetExerciseOrdersCB_notify]: " prefix, so changing it changes
        /// the text of every error this class reports.
        /// </summary>
        private string _sClassName = "GetExerciseOrdersCB";

        /// <summary>
        /// Exceptions raised inside the outer try are not passed back to the caller; they are
        /// turned into one ErrorNotify call, and nothing is returned.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, System.Object oContext)
        {
            string sErrMsg="";
            try
            {
                // These locals outlive a single loop pass, but every one of them is reassigned for
                // each message before GetExerciseOrders is called, and a failed message skips that
                // call, so no value from one message reaches another message's callback.
                string sClOrderID = "";
                string sOrderSource = "";
                string sAccountID = "";
                string sUserID = "";
                string sContextParty = "";
                string sOMSOrderID = "";
                string sBucketID = "";
                string sExportDest = "";
                string sPosType = "";
                string sMaturityDate = "";
                string sExchange = "";
                string sSecurityID = "";
                string sProduct = "";
                string sCFI = "";
                string sOpenClose = "";
                string sHandInst = "";
                string sSide = "";
                string sPosEfect = "";
                string sOrderStatus = "";
                string sTransactTime = "";
                string sFilledShares;
                int FilledShares = 0;
                string sUnFilledSize;
                int UnFilledSize = 0;
                string sQuantity;
                int Quantity = 0;
                string sDiscQuantity;
                int DiscQuantity = 0;
                string sAvgPrice;
                double AvgPrice = 0;
                string sStrikePrice;
                double StrikePrice = 0;
                string sPrice;
                double Price = 0;
                string sTriggerPrice;
                double TriggerPrice = 0;

                // With no response at all, notify returns without raising Start, End or
                // ErrorNotify, so the consumer hears nothing for this request.
                if (oRq.OMgetRpCount() <= 0)
                    return;

                // Only response 0 is examined; its code-message object decides whether the reply
                // is treated as an error or as data.
                OMNM oMsgRecd = oRq.OMgetRp(0).OMgetRpCodeMsg();
                // A code message without any CODE_MSG value is also dropped silently, so a data
                // reply needs at least one CODE_MSG value whose first entry is empty or null.
                if (oMsgRecd.OMgetFieldCount((int)ORSConstants.EFIXFldId.CODE_MSG) <= 0)
                    return;

                // A non-empty first entry marks the whole reply as failed: every entry is appended
                // with a trailing "|", so "E1" and "E2" build "E1|E2|", and the thrown text
                // reaches the outer catch without Start or End being raised.
                if (!(oMsgRecd.OMgetDataString((int)ORSConstants.EFIXFldId.CODE_MSG, 0) ?? "").Equals(""))
                {
                    sErrMsg = "";
                    for (int i = 0; i <= oMsgRecd.OMgetFieldCount((int)ORSConstants.EFIXFldId.CODE_MSG) - 1; i++)
                    {
                        sErrMsg = sErrMsg + oMsgRecd.OMgetDataString((int)ORSConstants.EFIXFldId.CODE_MSG, i) + "|";
                    }
                    // TrimEnd strips every trailing pipe, not just the last one, so empty entries
                    // at the end vanish as well: "E1", "", "" build "E1|||", which becomes "E1".
                    sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                    throw new System.Exception(sErrMsg);
                }

                // Start is raised even when the message list turns out to be empty, so an empty
                // but successful reply still yields a Start/End pair.
                CGeneral.oINestRespCB.GetExerciseOrdersStart();
                ArrayList ordersList = oRq.OMgetRp(0).OMgetRpMsgs();
                for (int j = 0; j < ordersList.Count; j++)
                {
                    OMNM oOrderMsg = (OMNM)ordersList[j];
                    // Per-message guard: a bad numeric field, or an exception thrown by the
                    // GetExerciseOrders callback, reports only this message and the loop goes on
                    // to the next one.
                    try
                    {
                        // Each read takes value index 0 of the field; a null result becomes an
                        // empty string through ?? before Trim, so none of the string arguments is
                        // null.
                        sClOrderID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CL_ORDER_ID, 0) ?? "").Trim();
                        sOrderSource = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ORDER_SOURCE, 0) ?? "").Trim();
                        sAccountID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ACCOUNT_ID, 0) ?? "").Trim();
                        sUserID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.NINE_ST_USER_ID, 0) ?? "").Trim();
                        sContextParty = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CONTEXT_PARTY, 0) ?? "").Trim();
                        sOMSOrderID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.OMS_ORDER_ID, 0) ?? "").Trim();
                        sBucketID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.BUCKET_ID, 0) ?? "").Trim();
                        sExportDest = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.EXPORT_DEST, 0) ?? "").Trim();
                        sPosType = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.POS_TYPE, 0) ?? "").Trim();
                        sMaturityDate = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.MATURITY_DATE, 0) ?? "").Trim();
                        sExchange = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.EXCHANGE, 0) ?? "").Trim();
                        sSecurityID = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SECURITY_ID, 0) ?? "").Trim();
                        sProduct = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.PRODUCT, 0) ?? "").Trim();
                        sCFI = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CFI_CODE, 0) ?? "").Trim();
                        sOpenClose = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.OPEN_CLOSE, 0) ?? "").Trim();
                        sHandInst = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.HAND_INST, 0) ?? "").Trim();
                        sSide = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.SIDE, 0) ?? "").Trim();
                        sPosEfect = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.POSIT_EFFECT, 0) ?? "").Trim();
                        sOrderStatus = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.ORD_STATUS, 0) ?? "").Trim();
                        sTransactTime = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TRANSACT_TIME, 0) ?? "").Trim();
                        sFilledShares = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.CUM_QTY, 0) ?? "").Trim();
                        // An empty integer field counts as 0. int.TryParse here uses integer style
                        // and the current culture, so "25" gives 25, while "2.0" or "1,000" fails
                        // and throws, which abandons this message only.
                        if (sFilledShares == "")
                            FilledShares = 0;
                        else if (!int.TryParse(sFilledShares, out FilledShares))
                            throw new System.Exception("Invalid FilledShares");
                        sUnFilledSize = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.LEAVES_QTY, 0) ?? "").Trim();
                        if (sUnFilledSize == "")
                            UnFilledSize = 0;
                        else if (!int.TryParse(sUnFilledSize, out UnFilledSize))
                            throw new System.Exception("Invalid UnFilledSize");
                        sQuantity = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.QUANTITY, 0) ?? "").Trim();
                        if (sQuantity == "")
                            Quantity = 0;
                        else if (!int.TryParse(sQuantity, out Quantity))
                            throw new System.Exception("Invalid Quantity");
                        sDiscQuantity = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.DISC_QTY, 0) ?? "").Trim();
                        if (sDiscQuantity == "")
                            DiscQuantity = 0;
                        else if (!int.TryParse(sDiscQuantity, out DiscQuantity))
                            throw new System.Exception("Invalid DiscQuantity");
                        // Prices are parsed with the invariant culture, which allows a decimal
                        // point, an exponent and comma grouping: "1,234.50" gives 1234.5 and "1e3"
                        // gives 1000, whatever the machine's regional settings.
                        sAvgPrice = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.AVG_PX, 0) ?? "").Trim();
                        if (sAvgPrice == "")
                            AvgPrice = 0;
                        else if (!double.TryParse(sAvgPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out AvgPrice))
                            throw new System.Exception("Invalid AvgPrice");
                        // An empty strike becomes -1, while every other empty number here becomes
                        // 0, so a missing strike and a strike of 0 reach the consumer as different
                        // values.
                        sStrikePrice = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.STRIKE_PRICE, 0) ?? "").Trim();
                        if (sStrikePrice == "")
                            StrikePrice = -1;
                        else if (!double.TryParse(sStrikePrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out StrikePrice))
                            throw new System.Exception("Invalid StrikePrice");
                        sPrice = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.PRICE, 0) ?? "").Trim();
                        if (sPrice == "")
                            Price = 0;
                        else if (!double.TryParse(sPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Price))
                            throw new System.Exception("Invalid Price");
                        sTriggerPrice = (oOrderMsg.OMgetDataString((int)ORSConstants.EFIXFldId.TRIGGER_PRICE, 0) ?? "").Trim();
                        if (sTriggerPrice == "")
                            TriggerPrice = 0;
                        else if (!double.TryParse(sTriggerPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out TriggerPrice))
                            throw new System.Exception("Invalid TriggerPrice");

                        // The arguments are positional and follow a different order from the reads
                        // above: the twenty strings, then FilledShares, UnFilledSize, AvgPrice,
                        // StrikePrice, Price, Quantity, DiscQuantity and finally TriggerPrice.
                        CGeneral.oINestRespCB.GetExerciseOrders(sClOrderID, sOrderSource, sAccountID, sUserID, sContextParty, sOMSOrderID, sBucketID, sExportDest,
                          sPosType, sMaturityDate, sExchange, sSecurityID, sProduct, sCFI, sOpenClose, sHandInst, sSide, sPosEfect, sOrderStatus, sTransactTime,
                          FilledShares, UnFilledSize, AvgPrice, StrikePrice, Price, Quantity, DiscQuantity, TriggerPrice);
                    }
                    catch (System.Exception ex)
                    {
                        // A per-message failure carries the same prefix as a whole-reply error;
                        // only ex.Message, such as "Invalid Price", tells the two apart.
                        CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
                    }
                }
                // This is reached whenever the loop completes, because per-message failures are
                // caught inside it.
                CGeneral.oINestRespCB.GetExerciseOrdersEnd();
            }
            catch (System.Exception e)
            {
                // This catch handles a server error from the code message or any exception outside
                // the per-message try, for example one thrown by GetExerciseOrdersStart; in those
                // cases End is not raised.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }
}
