/*
 * Turns each order notification into calls on CGeneral.oINestRespCB. notify first drops messages
 * that carry no exchange order number, no transaction type and no "fill giveup" status. It then
 * reads every field it needs as a trimmed string and converts the numeric ones. Only after all
 * conversions succeed does it send a FillReport, an order update, or both. Fill reports take
 * leg-specific fields from the leg number in the message, while the update form is chosen by the
 * leg code. Any conversion error or exception aborts the message and is reported through
 * ErrorNotify, so a bad field means no callbacks at all for that message.
 */
using System;
using System.Globalization;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    /// <summary>
    /// Keeps no data between notifications apart from the class name below; every call works only
    /// from the message it is given.
    /// </summary>
    class OrdersWatch : WatchCb
    {
        /// <summary>
        /// Prefix for error text, giving messages such as "[OrdersWatch_notify]: Invalid FillSize".
        /// </summary>
        private string _sClassName = "OrdersWatch";

        /// <summary>
        /// The result goes out through CGeneral.oINestRespCB callbacks rather than a return value,
        /// and no exception leaves this method because the catch at the end reports it.
        /// </summary>
        public void notify(OMNM oNM, int iType, WatchInfo oWatch, Object oContext)
        {

            // The try covers both field reading and the callbacks, so an exception thrown inside
            // FillReport or an update callback is also turned into an ErrorNotify call.
            try
            {
                // Gate: the message continues if the field later read as sExchOrdNo is non-blank,
                // or else if the one read as sTransType is non-blank, or else if the status is
                // exactly "fill giveup". A message with all three blank, or with both numbers
                // blank and status "open", returns here with no callback. The ?? "" and Trim make
                // null, empty and whitespace-only values all count as blank.
                if ((oNM.OMgetDataString(10303, 0) ?? "").Trim() == "")
                {
                    if ((oNM.OMgetDataString(54055, 0) ?? "").Trim() == "")
                    {
                        if ((oNM.OMgetDataString(20001, 0) ?? "").Trim() != "fill giveup")
                        {
                            return;
                        }
                    }
                }

                // Messages whose field 20008 is exactly this phrase are dropped even after passing
                // the gate. The match is exact and case-sensitive after trimming, so any other
                // wording goes through.
                if ((oNM.OMgetDataString(20008, 0) ?? "").Trim() == "client order id already exist")
                {
                    return;
                }

                // Every field is read the same way: a null becomes "" and surrounding whitespace
                // is removed. Later code therefore only tests against "" and needs no null checks.
                string sClOrdId = (oNM.OMgetDataString(64001, 0) ?? "").Trim();
                string sOrigClOrdId = (oNM.OMgetDataString(64002, 0) ?? "").Trim();
                string sExchange = (oNM.OMgetDataString(63001, 0) ?? "").Trim();
                string sExchOrdNo = (oNM.OMgetDataString(10303, 0) ?? "").Trim();
                string sTradeQty = (oNM.OMgetDataString(10076, 0) ?? "").Trim();
                string sUnfilledSize = (oNM.OMgetDataString(10304, 0) ?? "").Trim();
                string sLeg = (oNM.OMgetDataString(12008, 0) ?? "").Trim();
                string sOrderQty = (oNM.OMgetDataString(12004, 0) ?? "").Trim();
                string sPrice = (oNM.OMgetDataString(10306, 0) ?? "").Trim();
                string sOrderType = (oNM.OMgetDataString(12003, 0) ?? "").Trim();
                // The same field the gate compared with "fill giveup"; it is tested below for
                // exactly "fill" and passed to FillReport unchanged.
                string status = (oNM.OMgetDataString(20001, 0) ?? "").Trim();
                string sStrategyType = (oNM.OMgetDataString(50100, 0) ?? "").Trim();
                string sProductCode = (oNM.OMgetDataString(54025, 0) ?? "").Trim();
                string sResidualQty = (oNM.OMgetDataString(49238, 0) ?? "").Trim();
                string sAvgPrice = (oNM.OMgetDataString(10322, 0) ?? "").Trim();
                string sFillPrice = (oNM.OMgetDataString(10307, 0) ?? "").Trim();
                string sFillSize = (oNM.OMgetDataString(10308, 0) ?? "").Trim();
                string sFillTime = (oNM.OMgetDataString(10310, 0) ?? "").Trim();
                string sTradeType = (oNM.OMgetDataString(10309, 0) ?? "").Trim();
                string sFillId = (oNM.OMgetDataString(10311, 0) ?? "").Trim();
                string sClientId = (oNM.OMgetDataString(54056, 0) ?? "").Trim();
                string sTimeInForce = (oNM.OMgetDataString(10332, 0) ?? "").Trim();
                string sOrderStatus = (oNM.OMgetDataString(10100, 0) ?? "").Trim();
                string sPriceType = (oNM.OMgetDataString(12005, 0) ?? "").Trim();
                string sSymbol = (oNM.OMgetDataString(63100, 0) ?? "").Trim();
                string sTriggerPrice = (oNM.OMgetDataString(49247, 0) ?? "").Trim();
                string sDisclosedQty = (oNM.OMgetDataString(54289, 0) ?? "").Trim();
                string sAccountId = (oNM.OMgetDataString(31003, 0) ?? "").Trim();
                string sOrdNo = (oNM.OMgetDataString(54001, 0) ?? "").Trim();
                string sLegOrder = (oNM.OMgetDataString(64650, 0) ?? "").Trim();
                string sGatewayOrdId = (oNM.OMgetDataString(49248, 0) ?? "").Trim();
                string sProductExpiry = (oNM.OMgetDataString(64016, 0) ?? "").Trim();
                string sOrderTime = (oNM.OMgetDataString(10300, 0) ?? "").Trim();
                string sLastModified = (oNM.OMgetDataString(10301, 0) ?? "").Trim();
                string sExchTime = (oNM.OMgetDataString(10201, 0) ?? "").Trim();
                string sInstType = (oNM.OMgetDataString(64030, 0) ?? "").Trim();
                string sRejectReason = (oNM.OMgetDataString(54147, 0) ?? "").Trim();
                string sOptionType = (oNM.OMgetDataString(64655, 0) ?? "").Trim();
                string sStrikePrice = (oNM.OMgetDataString(64750, 0) ?? "").Trim();
                string sOrderRoute = (oNM.OMgetDataString(64970, 0) ?? "").Trim();
                string sTraderId = (oNM.OMgetDataString(64756, 0) ?? "").Trim();
                string sSeries = (oNM.OMgetDataString(63070, 0) ?? "").Trim();
                string sReferExpiry = (oNM.OMgetDataString(54158, 0) ?? "").Trim();
                string sMarketType = (oNM.OMgetDataString(64005, 0) ?? "").Trim();
                string sOrderQtyLeg2 = (oNM.OMgetDataString(64501, 0) ?? "").Trim();
                string sDisclosedQtyLeg2 = (oNM.OMgetDataString(64502, 0) ?? "").Trim();
                string sSymbolLeg2 = (oNM.OMgetDataString(64503, 0) ?? "").Trim();
                string sOrderTypeLeg2 = (oNM.OMgetDataString(64504, 0) ?? "").Trim();
                string sPriceLeg2 = (oNM.OMgetDataString(64505, 0) ?? "").Trim();
                string sOrderStatusLeg2 = (oNM.OMgetDataString(64512, 0) ?? "").Trim();
                string sUnfilledSizeLeg2 = (oNM.OMgetDataString(64513, 0) ?? "").Trim();
                string sTradeQtyLeg2 = (oNM.OMgetDataString(64520, 0) ?? "").Trim();
                string sAvgPriceLeg2 = (oNM.OMgetDataString(64521, 0) ?? "").Trim();
                string sPriceTypeLeg2 = (oNM.OMgetDataString(64523, 0) ?? "").Trim();
                string sOrderQtyLeg3 = (oNM.OMgetDataString(64526, 0) ?? "").Trim();
                string sDisclosedQtyLeg3 = (oNM.OMgetDataString(64527, 0) ?? "").Trim();
                string sSymbolLeg3 = (oNM.OMgetDataString(64528, 0) ?? "").Trim();
                string sOrderTypeLeg3 = (oNM.OMgetDataString(64529, 0) ?? "").Trim();
                string sPriceLeg3 = (oNM.OMgetDataString(64530, 0) ?? "").Trim();
                string sOrderStatusLeg3 = (oNM.OMgetDataString(64537, 0) ?? "").Trim();
                string sUnfilledSizeLeg3 = (oNM.OMgetDataString(64538, 0) ?? "").Trim();
                string sTradeQtyLeg3 = (oNM.OMgetDataString(64544, 0) ?? "").Trim();
                string sAvgPriceLeg3 = (oNM.OMgetDataString(64545, 0) ?? "").Trim();
                string sPriceTypeLeg3 = (oNM.OMgetDataString(64547, 0) ?? "").Trim();
                // The same field tested in the gate. A non-blank value both lets a message through
                // and, further down, limits it to FillReport with no order update.
                string sTransType = (oNM.OMgetDataString(54055, 0) ?? "").Trim();
                string sPositionType = (oNM.OMgetDataString(64657, 0) ?? "").Trim();
                string sOrderSource = (oNM.OMgetDataString(64631, 0) ?? "").Trim();
                string sResidualQtyLeg2 = (oNM.OMgetDataString(64555, 0) ?? "").Trim();
                string sResidualQtyLeg3 = (oNM.OMgetDataString(64605, 0) ?? "").Trim();
                string sCancelledSize = (oNM.OMgetDataString(10318, 0) ?? "").Trim();
                string sValidity = (oNM.OMgetDataString(64775, 0) ?? "").Trim();
                string sProtectedPrice = (oNM.OMgetDataString(64776, 0) ?? "").Trim();
                string sMktProtPrice = (oNM.OMgetDataString(64776, 0) ?? "").Trim();
                string sTriggerStatus = (oNM.OMgetDataString(64759, 0) ?? "").Trim();
                string sRemarks = (oNM.OMgetDataString(61103, 0) ?? "").Trim();
                string sAlgoId = (oNM.OMgetDataString(64916, 0) ?? "").Trim();
                string sUserTag = (oNM.OMgetDataString(61107, 0) ?? "").Trim();
                string sSessionId = (oNM.OMgetDataString(54033, 0) ?? "").Trim();
                string sScripToken = (oNM.OMgetDataString(64027, 0) ?? "").Trim();

                // iLeg only chooses between MultiLegOrderUpdate and OrderUpdate. It defaults to 1,
                // so any leg code other than the three matched below, including blank, means a
                // single-leg update.
                short iLeg = 1;

                if (sLeg != null)
                {
                    // Matching is exact and case-sensitive: "SP" and "2L" give 2 and "3L" gives 3,
                    // while "sp" or "4L" leave 1.
                    switch (sLeg)
                    {
                        case "SP":
                        case "2L":
                            iLeg = 2;
                            break;
                        case "3L":
                            iLeg = 3;
                            break;
                    }
                }

                // iFillLeg comes from a separate field, sLegOrder. It selects which leg's fields
                // go into FillReport and is also passed to FillReport itself.
                short iFillLeg = 1;
                if (sLegOrder == "")
                {
                    iFillLeg = 1;
                }
                else
                {
                    // A non-blank value must parse as a 16-bit integer or the whole message is
                    // rejected: "2" gives 2, while "2A" or "40000" throw and end in ErrorNotify. A
                    // value that parses but is not 1, 2 or 3, such as "0" or "4", passes here but
                    // later matches no FillReport case.
                    if (!Int16.TryParse(sLegOrder, out iFillLeg))
                    {
                        throw new System.Exception("Invalid FillLeg");
                    }
                }

                // Blank leg price types inherit the main price type for the legs the fill leg
                // covers: leg 2 for fill leg 2, and legs 2 and 3 for fill leg 3. Other fill leg
                // values change nothing.
                switch (iFillLeg)
                {
                    case 2:
                        if (sPriceTypeLeg2 == "")
                        {
                            sPriceTypeLeg2 = sPriceType;
                        }
                        break;

                    case 3:
                        if (sPriceTypeLeg2 == "")
                        {
                            sPriceTypeLeg2 = sPriceType;
                        }
                        if (sPriceTypeLeg3 == "")
                        {
                            sPriceTypeLeg3 = sPriceType;
                        }
                        break;
                }
                
                // All numeric conversions follow one rule. A blank string gives 0 and skips
                // parsing, while a non-blank string must parse fully or an exception with a
                // field-specific message aborts the message. Integers use the default Int32 parse,
                // which follows the current culture and rejects separators and decimals: sFillSize
                // "25" gives 25, but "1,000" or "10.0" throw.
                int iFillSize = 0;
                if (sFillSize == "")
                {
                    iFillSize = 0;
                }
                else
                {
                    if (!Int32.TryParse(sFillSize, out iFillSize))
                    {
                        throw new System.Exception("Invalid FillSize");
                    }
                }

                // Prices parse with the invariant culture, which allows thousands separators, a
                // decimal point and exponents. "1,234.50" gives 1234.5 whatever the machine's
                // regional settings. A comma used as a decimal mark, as in "12,5", is read as a
                // thousands separator and gives 125.
                double dFillPrice = 0;
                if (sFillPrice == "")
                {
                    dFillPrice = 0;
                }
                else
                {
                    if (!Double.TryParse(sFillPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dFillPrice))
                    {
                        throw new System.Exception("Invalid FillPrice");
                    }
                }

                // The traded and ordered quantities for legs 2 and 3 are parsed for every message,
                // single-leg ones included. When those leg fields are blank they become 0, but a
                // malformed leg value still rejects the whole message.
                int iTradeQty = 0;
                if (sTradeQty == "")
                {
                    iTradeQty = 0;
                }
                else
                {
                    if (!Int32.TryParse(sTradeQty, out iTradeQty))
                    {
                        throw new System.Exception("Invalid FilledShares");
                    }
                }

                int iTradeQtyLeg2 = 0;
                if (sTradeQtyLeg2 == "")
                {
                    iTradeQtyLeg2 = 0;
                }
                else
                {
                    if (!Int32.TryParse(sTradeQtyLeg2, out iTradeQtyLeg2))
                    {
                        throw new System.Exception("Invalid FilledSharesLeg2");
                    }
                }

                int iTradeQtyLeg3 = 0;
                if (sTradeQtyLeg3 == "")
                {
                    iTradeQtyLeg3 = 0;
                }
                else
                {
                    if (!Int32.TryParse(sTradeQtyLeg3, out iTradeQtyLeg3))
                    {
                        throw new System.Exception("Invalid FilledSgaresLeg3");
                    }
                }
                

                // iOrderQty and its leg variants are sent only in the update calls, never in
                // FillReport.
                int iOrderQty = 0;
                if (sOrderQty == "")
                {
                    iOrderQty = 0;
                }
                else
                {
                    if (!Int32.TryParse(sOrderQty, out iOrderQty))
                    {
                        throw new System.Exception("Invalid QuanToFill");
                    }
                }

                int iOrderQtyLeg2 = 0;
                if (sOrderQtyLeg2 == "")
                {
                    iOrderQtyLeg2 = 0;
                }
                else
                {
                    if (!Int32.TryParse(sOrderQtyLeg2, out iOrderQtyLeg2))
                    {
                        throw new System.Exception("Invalid QuanToFillLeg2");
                    }
                }

                int iOrderQtyLeg3 = 0;
                if (sOrderQtyLeg3 == "")
                {
                    iOrderQtyLeg3 = 0;
                }
                else
                {
                    if (!Int32.TryParse(sOrderQtyLeg3, out iOrderQtyLeg3))
                    {
                        throw new System.Exception("Invalid QuanToFillLeg3");
                    }
                }
                

                // Unfilled sizes become the iOrderQtyRemaining values passed to the updates.
                // Residual quantities, by contrast, stay as strings and are never parsed.
                int iOrderQtyRemaining = 0;
                if (sUnfilledSize == "")
                {
                    iOrderQtyRemaining = 0;
                }
                else
                {
                    if (!Int32.TryParse(sUnfilledSize, out iOrderQtyRemaining))
                    {
                        throw new System.Exception("Invalid UnfilledSize");
                    }
                }

                int iOrderQtyRemainingLeg2 = 0;
                if (sUnfilledSizeLeg2 == "")
                {
                    iOrderQtyRemainingLeg2 = 0;
                }
                else
                {
                    if (!Int32.TryParse(sUnfilledSizeLeg2, out iOrderQtyRemainingLeg2))
                    {
                        throw new System.Exception("Invalid UnfilledSizeLeg2");
                    }
                }

                int iOrderQtyRemainingLeg3 = 0;
                if (sUnfilledSizeLeg3 == "")
                {
                    iOrderQtyRemainingLeg3 = 0;
                }
                else
                {
                    if (!Int32.TryParse(sUnfilledSizeLeg3, out iOrderQtyRemainingLeg3))
                    {
                        throw new System.Exception("Invalid UnfilledSizeLeg3");
                    }
                }
                

                // Leg 2 and 3 disclosed quantities go only to MultiLegOrderUpdate; OrderUpdate
                // receives just iDisclosedVol.
                int iDisclosedVol = 0;
                if (sDisclosedQty == "")
                {
                    iDisclosedVol = 0;
                }
                else
                {
                    if (!Int32.TryParse(sDisclosedQty, out iDisclosedVol))
                    {
                        throw new System.Exception("Invalid OrdDiscQty");
                    }
                }

                int iDisclosedVolLeg2 = 0;
                if (sDisclosedQtyLeg2 == "")
                {
                    iDisclosedVolLeg2 = 0;
                }
                else
                {
                    if (!Int32.TryParse(sDisclosedQtyLeg2, out iDisclosedVolLeg2))
                    {
                        throw new System.Exception("Invalid OrdDiscQtyLeg2");
                    }
                }

                int iDisclosedVolLeg3 = 0;
                if (sDisclosedQtyLeg3 == "")
                {
                    iDisclosedVolLeg3 = 0;
                }
                else
                {
                    if (!Int32.TryParse(sDisclosedQtyLeg3, out iDisclosedVolLeg3))
                    {
                        throw new System.Exception("Invalid OrdDiscQtyLeg3");
                    }
                }
                

                // iCancelledOrdSize is sent only by the single-leg OrderUpdate.
                int iCancelledOrdSize = 0;
                if (sCancelledSize == "")
                {
                    iCancelledOrdSize = 0;
                }
                else
                {
                    if (!int.TryParse(sCancelledSize, out iCancelledOrdSize))
                    {
                        throw new System.Exception("Invalid CancelledSize");
                    }
                }

                // Uses the integer rule although the field is a price, so "15" gives 15 while
                // "1.5" throws "Invalid MktProtPrice". That drops the whole message, including any
                // fill report.
                int iMktProtPrice = 0;
                if (sMktProtPrice == "")
                {
                    iMktProtPrice = 0;
                }
                else
                {
                    if (!Int32.TryParse(sMktProtPrice, out iMktProtPrice))
                    {
                        throw new System.Exception("Invalid MktProtPrice");
                    }
                }

                // Trigger and average prices follow the same invariant-culture rule as the fill
                // price. A blank value gives 0.0, so receivers cannot tell blank from a literal
                // zero.
                double dTriggerPrice = 0;
                if (sTriggerPrice == "")
                {
                    dTriggerPrice = 0;
                }
                else
                {
                    if (!Double.TryParse(sTriggerPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dTriggerPrice))
                    {
                        throw new System.Exception("Invalid TriggerPrice");
                    }
                }

                double dAvgPrice = 0;
                if (sAvgPrice == "")
                {
                    dAvgPrice = 0;
                }
                else
                {
                    if (!Double.TryParse(sAvgPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dAvgPrice))
                    {
                        throw new System.Exception("Invalid AvgPrice");
                    }
                }

                double dAvgPriceLeg2 = 0;
                if (sAvgPriceLeg2 == "")
                {
                    dAvgPriceLeg2 = 0;
                }
                else
                {
                    if (!Double.TryParse(sAvgPriceLeg2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dAvgPriceLeg2))
                    {
                        throw new System.Exception("Invalid AvgPriceLeg2");
                    }
                }

                double dAvgPriceLeg3 = 0;
                if (sAvgPriceLeg3 == "")
                {
                    dAvgPriceLeg3 = 0;
                }
                else
                {
                    if (!Double.TryParse(sAvgPriceLeg3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dAvgPriceLeg3))
                    {
                        throw new System.Exception("Invalid AvgPriceLeg3");
                    }
                }


                // dPrice and its leg variants are the order prices sent in the updates, separate
                // from dFillPrice, which only FillReport receives.
                double dPrice = 0;
                if (sPrice == "")
                {
                    dPrice = 0;
                }
                else
                {
                    if (!double.TryParse(sPrice, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPrice))
                    {
                        throw new System.Exception("Invalid PriceToFill");
                    }
                }

                double dPriceLeg2 = 0;
                if (sPriceLeg2 == "")
                {
                    dPriceLeg2 = 0;
                }
                else
                {
                    if (!double.TryParse(sPriceLeg2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPriceLeg2))
                    {
                        throw new System.Exception("Invalid PriceToFillLeg2");
                    }
                }

                double dPriceLeg3 = 0;
                if (sPriceLeg3 == "")
                {
                    dPriceLeg3 = 0;
                }
                else
                {
                    if (!double.TryParse(sPriceLeg3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPriceLeg3))
                    {
                        throw new System.Exception("Invalid PriceToFillLeg3");
                    }
                }
                    

                // A fill report goes out when the status is exactly "fill" or a transaction type
                // is present. A "fill giveup" status with a blank transaction type does not match,
                // so that message reaches only the update branch below.
                if (status == "fill" || sTransType != "")
                {
                    // The fill leg picks the field set. Leg 1 sends the main residual, order type,
                    // symbol and order status, and legs 2 and 3 send that leg's versions of those
                    // four. Every other argument is the same in all cases. Any other fill leg
                    // value sends nothing here and raises no error.
                    switch (iFillLeg)
                    {
                        case 1:
                                CGeneral.oINestRespCB.FillReport(sClOrdId, iFillSize, dFillPrice, sFillId, sFillTime, sTradeType, sResidualQty,
                                            sReferExpiry, sMarketType, iFillLeg, sOrderType, status, sExchange, sSymbol, sProductExpiry, sSeries,
                                            sOrderStatus, sExchOrdNo, sInstType, sOrdNo, sClientId, sProductCode, sTransType, sOrderRoute,
                                            sOrderTime, sLastModified, sExchTime, sOrderSource, sTraderId, sGatewayOrdId, sValidity, sRemarks,
                                            sAlgoId, sScripToken);
                                break;
                        case 2:
                                // Leg 2 fills still report the message's single fill size, fill
                                // price and exchange order number; only residual, order type,
                                // symbol and order status come from leg 2 fields.
                                CGeneral.oINestRespCB.FillReport(sClOrdId, iFillSize, dFillPrice, sFillId, sFillTime, sTradeType, sResidualQtyLeg2,
                                            sReferExpiry, sMarketType, iFillLeg, sOrderTypeLeg2, status, sExchange, sSymbolLeg2, sProductExpiry, sSeries,
                                            sOrderStatusLeg2, sExchOrdNo, sInstType, sOrdNo, sClientId, sProductCode, sTransType, sOrderRoute,
                                            sOrderTime, sLastModified, sExchTime, sOrderSource, sTraderId, sGatewayOrdId, sValidity, sRemarks,
                                            sAlgoId, sScripToken);
                                break;

                        case 3:
                                CGeneral.oINestRespCB.FillReport(sClOrdId, iFillSize, dFillPrice, sFillId, sFillTime, sTradeType, sResidualQtyLeg3,
                                            sReferExpiry, sMarketType, iFillLeg, sOrderTypeLeg3, status, sExchange, sSymbolLeg3, sProductExpiry, sSeries,
                                            sOrderStatusLeg3, sExchOrdNo, sInstType, sOrdNo, sClientId, sProductCode, sTransType, sOrderRoute,
                                            sOrderTime, sLastModified, sExchTime, sOrderSource, sTraderId, sGatewayOrdId, sValidity, sRemarks,
                                            sAlgoId, sScripToken);
                                break;
                    }
                }

                // Order updates are sent only when there is no transaction type. A message with
                // status "fill" and a blank transaction type therefore produces a FillReport first
                // and then an update. One with a transaction type produces only the FillReport.
                if (sTransType == "")
                {
                    // The leg code decides the form. "SP", "2L" and "3L" use MultiLegOrderUpdate
                    // with all three legs' values. Anything else uses OrderUpdate, which alone
                    // receives the times, cancelled size, protection prices, trigger status,
                    // reject reason and account id.
                    if (iLeg > 1)
                    {
                        CGeneral.oINestRespCB.MultiLegOrderUpdate(sExchange, sOrdNo, sPriceType, sClientId, sInstType, sLeg, sProductExpiry, sSeries,
                                        sSymbol, sSymbolLeg2, sSymbolLeg3, sOrderType, sOrderTypeLeg2, sOrderTypeLeg3,
                                        iDisclosedVol, iDisclosedVolLeg2, iDisclosedVolLeg3, dTriggerPrice, dAvgPrice, dAvgPriceLeg2, dAvgPriceLeg3,
                                        sClOrdId, sResidualQty, sOrigClOrdId, iTradeQty, iTradeQtyLeg2, iTradeQtyLeg3,
                                        iOrderQtyRemaining, iOrderQtyRemainingLeg2, iOrderQtyRemainingLeg3, sExchOrdNo, sOptionType,
                                        sStrategyType, sProductCode, sStrikePrice, sPositionType, sReferExpiry, sMarketType, sTimeInForce,
                                        sPositionType, dPrice, dPriceLeg2, dPriceLeg3, iOrderQty, iOrderQtyLeg2, iOrderQtyLeg3,
                                        sOrderStatus, sOrderStatusLeg2, sOrderStatusLeg3, sValidity, sRemarks, sAlgoId, sUserTag,
                                        sSessionId, sScripToken);
                    }
                    else
                    { 
                        // Single-leg form: it takes only the main-leg quantities and prices, and
                        // the fill leg number plays no part in choosing it.
                        CGeneral.oINestRespCB.OrderUpdate(sExchange, sOrdNo, sPriceType, sClientId, sInstType, sLeg, sSymbol, sOrderType,
                                 iDisclosedVol, dTriggerPrice, dAvgPrice, dPrice, sClOrdId, sResidualQty, sOrigClOrdId, iTradeQty,
                                 iOrderQtyRemaining, sExchOrdNo, sOptionType, sStrategyType, sProductCode, sStrikePrice, sPositionType,
                                 sProductExpiry, sSeries, sReferExpiry, sMarketType, sTimeInForce, sPositionType, iOrderQty, sOrderTime,
                                 sLastModified, sExchTime, sOrderStatus, iCancelledOrdSize, sValidity, sProtectedPrice, iMktProtPrice,
                                 sOrderSource, sTraderId, sGatewayOrdId, sTriggerStatus, sRejectReason, sAccountId, sRemarks, sAlgoId,
                                 sUserTag, sSessionId, sScripToken);
                    }

                }

            }
            catch (System.Exception E)
            {
                // Any parse failure or callback exception ends here with code 0 and the
                // class-prefixed text, for example "[OrdersWatch_notify]: Invalid FillPrice". The
                // message is then not processed further.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + this._sClassName + "_notify]: " + E.Message);
            }
        }
    }
}
