/*
 * Third step of a partial position conversion. From each position reply it derives average fill
 * prices, checks the requested quantity against the existing position, and queues
 * om_pos_conversion_explicit with a PartPosConvCB to report the result. The conversion parameters
 * and scrip factors come from the internal fields that PartPosConvMrvMastCB copies in before
 * queuing this object's request. sType chooses between the day fill fields ("DAY") and the Cf fill
 * fields ("NET"), and sTransType chooses the buy ("B") or sell side. Amounts arrive as scaled
 * numbers: they are divided down by lMultiplier and 10^lDecimalPrecision to get prices, and the
 * new amount is scaled back up the same way. Any parse or validation failure throws, stops further
 * reply messages, and is reported with ErrorNotify code 0.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class PartPosConvScrDtlsCB : com.prideren.omne.ose.RqCb
    {
        /// <summary>
        /// The four day fill fields and their four Cf counterparts are read from the reply and
        /// written back into the conversion request. The remaining numbers identify the other
        /// request fields set below.
        /// </summary>
        private const int FIELD_MNM_ERROR = 32766;
        private const int FIELD_FILLSELLAMT = 54044;
        private const int FIELD_FILLBUYAMT = 54043;
        private const int FIELD_FILLSELLQTY = 54042;
        private const int FIELD_FILLBUYQTY = 54041;
        private const int FIELD_FILLSELLAMTCF = 64773;
        private const int FIELD_FILLBUYAMTCF = 64772;
        private const int FIELD_FILLSELLQTYCF = 64771;
        private const int FIELD_FILLBUYQTYCF = 64770;
        private const int FIELD_EXCH_SEG = 63001;
        private const int FIELD_ACCOUNTID = 54001;
        private const int FIELD_OLDPRODUCT = 64201;
        private const int FIELD_PRODUCT = 64030;
        private const int FIELD_SEGMENT = 10101;
        private const int FIELD_EXCHANGE = 63002;
        private const int FIELD_TOKEN = 10100;
        private const int FIELD_ORDERSIDE = 12003;
        private const int FIELD_REF4 = 64053;
        private const int FIELD_REF7 = 64056;
        private const int FIELD_CUSTOMERFIRM = 54056;
        private const int FIELD_TRDSYMBOL = 63100;
        private const int FIELD_SYMBOLNAME = 3;
        private const int FIELD_INSTRUMENTNAME = 10106;
        private const int FIELD_USERID = 31003;
        private const int FIELD_REQSOURCE = 54247;
        private const int FIELD_PRODUCTTYPE = 63059;

        private string _sClassName = "PartPosConvScrDtlsCB";
        public string sMessage;

        /// <summary>
        /// Conversion parameters copied from PartPosConvMrvMastCB. sType, sTransType, sNetQtyYesNo
        /// and lQuanToFill steer the checks; most of the others are passed into the conversion
        /// request.
        /// </summary>
        internal string sAccountId;
        internal string sToken;
        internal string sTrdSymbol;
        internal string sExchSeg;
        internal string sTransType;
        internal string sOldProduct;
        internal string sNewProduct;
        internal string sBranchId;
        internal string sBrokerId;
        internal string sType;
        internal string sNetQtyYesNo;
        internal string sCustFirm;
        internal long lQuanToFill;
        internal string sExchange;
        internal string sSegment;
        /// <summary>
        /// Scrip values read by PartPosConvMrvMastCB. When set there, the four factors are positive
        /// and the decimal precision is at least 1.
        /// </summary>
        internal string sSymbolName;
        internal string sInstrumentName;
        internal double dGenNum;
        internal double dGenDen;
        internal double dPriceNum;
        internal double dPriceDen;
        internal long lBoardLotLimit;
        internal long lMultiplier;
        internal long lDecimalPrecision;
        internal long lPrevClose;
        internal long lLastTradePrice;

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                double dNetFillSellQty = 0;
                double dNetFillBuyQty = 0;
                double dFillSellAmtCf = 0;
                double dFillBuyAmtCf = 0;
                double dFillSellQtyCf = 0;
                double dFillBuyQtyCf = 0;

                double dFillSellAmt;
                double dFillBuyAmt;
                double dFillSellQty;
                double dFillBuyQty;
                double dAvgFillSellPrice = 0;
                double dAvgFillBuyPrice = 0;
                double dAvgFillSellPriceCf = 0;
                double dAvgFillBuyPriceCf = 0;
                double dNetQty = 0;
                double dDenominatorFillAmt;
                double dAsPerNetQtyValidationPosQty;

                long lQuanToFillHold = 0;

                string sBuffer;
                double dBuffer;

                int nRpCount = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine + "   nRps: " + nRpCount.ToString().Trim());

                if (nRpCount > 0)
                {
                    OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount(FIELD_MNM_ERROR) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELD_MNM_ERROR, 0) ?? "") == "")
                        {
                            ArrayList oRpMNMs = (System.Collections.ArrayList)(oRq.OMgetRp(0).OMgetRpMsgs());
                            // Each reply message is one position and, once its checks pass, leads
                            // to its own conversion request.
                            for (int i = 0; i < oRpMNMs.Count; i++)
                            {
                                OMNM oRpNMTmp = (OMNM)oRpMNMs[i];
                                // Averages are zeroed for every message, so a message without
                                // fills uses 0 rather than the previous message's price.
                                dAvgFillSellPrice = 0;
                                dAvgFillBuyPrice = 0;
                                dAvgFillSellPriceCf = 0;
                                dAvgFillBuyPriceCf = 0;

                                // All eight fill values share one pattern: blank or missing means
                                // 0, unparsable text throws a named error, and negative values are
                                // kept as they are, unlike the factor fields in
                                // PartPosConvMrvMastCB. Parsing uses the invariant culture with
                                // thousands separators allowed, so "12,500" reads as 12500.
                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_FILLSELLAMT, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 0;
                                }
                                else if (!double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid FillSellAmt");
                                }
                                dFillSellAmt = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_FILLBUYAMT, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 0;
                                }
                                else if (!double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid FillBuyAmt");
                                }
                                dFillBuyAmt = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_FILLSELLQTY, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 0;
                                }
                                else if (!double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid FillSellQty");
                                }
                                dFillSellQty = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_FILLBUYQTY, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 0;
                                }
                                else if (!double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid FillBuyQty");
                                }
                                dFillBuyQty = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_FILLSELLAMTCF, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 0;
                                }
                                else if (!double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid FillSellAmtCf");
                                }
                                dFillSellAmtCf = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_FILLBUYAMTCF, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 0;
                                }
                                else if (!double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid FillBuyAmtCf");
                                }
                                dFillBuyAmtCf = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_FILLSELLQTYCF, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 0;
                                }
                                else if (!double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid FillSellQtyCf");
                                }
                                dFillSellQtyCf = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_FILLBUYQTYCF, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 0;
                                }
                                else if (!double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid FillBuyQtyCf");
                                }
                                dFillBuyQtyCf = dBuffer;

                                // The DAY net quantity is day buys minus day sells. It is computed
                                // only when some day amount and some day quantity are non-zero;
                                // for example, buy 50 and sell 20 give 30.
                                if (sType == "DAY")
                                {
                                    if (dFillSellAmt != 0 || dFillBuyAmt != 0)
                                    {
                                        if (dFillSellQty != 0 || dFillBuyQty != 0)
                                        {
                                            dNetQty = dFillBuyQty - dFillSellQty;
                                        }
                                    }
                                }
                                // NET adds Cf and day quantities per side before netting. For
                                // example, Cf buy 100, day buy 0, Cf sell 0 and day sell 40 give a
                                // net of 60. A negative result means a net sell position.
                                if (sType == "NET")
                                {
                                    dNetFillBuyQty = dFillBuyQtyCf + dFillBuyQty;
                                    dNetFillSellQty = dFillSellQtyCf + dFillSellQty;
                                    if (dNetFillBuyQty != 0 || dNetFillSellQty != 0)
                                    {
                                        dNetQty = dNetFillBuyQty - dNetFillSellQty;
                                    }
                                }

                                // In net-quantity mode, NET positions whose instrument name is
                                // "OPT" have their Cf amounts replaced by Cf quantity times
                                // lPrevClose. Their Cf average price then becomes lPrevClose
                                // divided by lMultiplier and 10^lDecimalPrecision. Only amounts
                                // that were already non-zero are replaced.
                                if (sNetQtyYesNo == "Y")
                                {
                                    if (sInstrumentName == "OPT" && dFillSellAmtCf != 0 && sType == "NET")
                                    {
                                        // For example, a Cf sell quantity of 10 with lPrevClose
                                        // 2500 sets the Cf sell amount to 25000.
                                        dFillSellAmtCf = dFillSellQtyCf * lPrevClose;
                                    }
                                    if (sInstrumentName == "OPT" && dFillBuyAmtCf != 0 && sType == "NET")
                                    {
                                        dFillBuyAmtCf = dFillBuyQtyCf * lPrevClose;
                                    }
                                }

                                // The amount ratio is (GenNum * PriceNum) / (GenDen * PriceDen).
                                // With every factor at its default of 1, the ratio is 1 and only
                                // the power of ten matters.
                                dDenominatorFillAmt = dGenNum * dPriceNum;
                                double dDenominatorFillAmt1 = dGenDen * dPriceDen;
                                double holdvar;
                                double holdvar1;
                                double dFillSellQty1;
                                double dFillBuyQty1;

                                // The day sell amount is rescaled by dividing it by 10^p times the
                                // ratio, but the average price uses the raw amount. For example, a
                                // raw 150000 for 10 units with multiplier 1 and precision 2 gives
                                // 150000 / 10 / 100 = 150. A zero or negative raw amount or
                                // quantity leaves the average at 0.
                                if (dFillSellAmt != 0 || dFillSellQty != 0)
                                {
                                    dFillSellQty1 = dFillSellQty;
                                    holdvar = dFillSellAmt;
                                    dFillSellAmt = holdvar / (Math.Pow(10, lDecimalPrecision) * (dDenominatorFillAmt / dDenominatorFillAmt1));

                                    if (holdvar > 0 && dFillSellQty1 > 0)
                                    {
                                        dAvgFillSellPrice = holdvar / dFillSellQty / (lMultiplier * Math.Pow(10, lDecimalPrecision));
                                    }
                                    else
                                    {
                                        dAvgFillSellPrice = 0;
                                    }
                                }
                                // The buy side mirrors the sell side above, using the day buy
                                // amount and quantity.
                                if (dFillBuyAmt != 0 || dFillBuyQty != 0)
                                {
                                    dFillBuyQty1 = dFillBuyQty;
                                    holdvar1 = dFillBuyAmt;
                                    dFillBuyAmt = holdvar1 / (Math.Pow(10, lDecimalPrecision) * (dDenominatorFillAmt / dDenominatorFillAmt1));

                                    if (holdvar1 > 0 && dFillBuyQty1 > 0)
                                    {
                                        dAvgFillBuyPrice = holdvar1 / dFillBuyQty / (lMultiplier * Math.Pow(10, lDecimalPrecision));
                                    }
                                    else
                                    {
                                        dAvgFillBuyPrice = 0;
                                    }
                                }
                                // Cf averages are computed only for NET. They use the same
                                // divisor, lMultiplier * 10^p, and stay 0 unless both the Cf
                                // amount and the Cf quantity are positive.
                                if (sType == "NET")
                                {
                                    if (dFillSellAmtCf != 0 || dFillSellQtyCf != 0)
                                    {
                                        holdvar = dFillSellAmtCf;
                                        dFillSellQty1 = dFillSellQtyCf;
                                        if (holdvar > 0 && dFillSellQty1 > 0)
                                        {
                                            dAvgFillSellPriceCf = holdvar / dFillSellQtyCf / (lMultiplier * Math.Pow(10, lDecimalPrecision));
                                        }
                                    }
                                    if (dFillBuyAmtCf != 0 || dFillBuyQtyCf != 0)
                                    {
                                        holdvar1 = dFillBuyAmtCf;
                                        dFillBuyQty1 = dFillBuyQtyCf;
                                        if (holdvar1 > 0 && dFillBuyQty1 > 0)
                                        {
                                            dAvgFillBuyPriceCf = holdvar1 / dFillBuyQtyCf / (lMultiplier * Math.Pow(10, lDecimalPrecision));
                                        }
                                    }
                                }

                                // Non-zero Cf amounts are then divided by 10^p and multiplied by
                                // the ratio. With precision 2 and ratio 1, a Cf amount of 50000
                                // becomes 500.
                                if (dFillSellAmtCf != 0)
                                {
                                    dFillSellAmtCf = dFillSellAmtCf / Math.Pow(10, lDecimalPrecision) * (dDenominatorFillAmt / dDenominatorFillAmt1);
                                }
                                if (dFillBuyAmtCf != 0)
                                {
                                    dFillBuyAmtCf = dFillBuyAmtCf / Math.Pow(10, lDecimalPrecision) * (dDenominatorFillAmt / dDenominatorFillAmt1);
                                }
                                // Net-quantity mode caps lQuanToFill at the open net quantity. DAY
                                // uses the absolute day net. Any other sType uses the absolute
                                // net, further limited by the Cf quantity on the same side as the
                                // net. For example, a net of -30 with a Cf sell of 20 allows at
                                // most 20, so a request of 25 throws.
                                if (sNetQtyYesNo == "Y")
                                {
                                    if (sType == "DAY")
                                    {
                                        if (dNetQty < 0)
                                        {
                                            dAsPerNetQtyValidationPosQty = dNetQty * -1;
                                        }
                                        else
                                        {
                                            dAsPerNetQtyValidationPosQty = dNetQty;
                                        }
                                    }
                                    else
                                    {
                                        if (dNetQty < 0)
                                        {
                                            if (dFillSellQtyCf < dNetQty * -1)
                                            {
                                                dAsPerNetQtyValidationPosQty = dFillSellQtyCf;
                                            }
                                            else
                                            {
                                                dAsPerNetQtyValidationPosQty = dNetQty * -1;
                                            }
                                        }
                                        else
                                        {
                                            if (dFillBuyQtyCf < dNetQty)
                                            {
                                                dAsPerNetQtyValidationPosQty = dFillBuyQtyCf;
                                            }
                                            else
                                            {
                                                dAsPerNetQtyValidationPosQty = dNetQty;
                                            }
                                        }
                                    }
                                    // The long is compared with a double, so a fractional limit
                                    // such as 12.5 lets 12 pass and 13 fail. Equal values pass.
                                    if (lQuanToFill > dAsPerNetQtyValidationPosQty)
                                    {
                                        throw new System.Exception("QuanToFill cannot be greater than Net qty");
                                    }
                                }
                                else
                                {
                                    // Without net-quantity mode, the requested quantity must not
                                    // exceed the existing fills on the chosen side: day fills for
                                    // DAY, Cf fills for NET. Equal quantities pass. A transaction
                                    // type other than "B" or "S", or an sType other than DAY or
                                    // NET, skips this check.
                                    if (sType == "DAY")
                                    {
                                        if (sTransType == "B" && lQuanToFill > dFillBuyQty)
                                        {
                                            throw new System.Exception("New Buy Quantity should be less than Old Buy Quantity");
                                        }
                                        if (sTransType == "S" && lQuanToFill > dFillSellQty)
                                        {
                                            throw new System.Exception("New Sell Quantity should be less than Old Sell Quantity");
                                        }
                                    }
                                    if (sType == "NET")
                                    {
                                        if (sTransType == "B" && lQuanToFill > dFillBuyQtyCf)
                                        {
                                            throw new System.Exception("New Buy Quantity should be less than Old Buy Quantity");
                                        }
                                        if (sTransType == "S" && lQuanToFill > dFillSellQtyCf)
                                        {
                                            throw new System.Exception("New Sell Quantity should be less than Old Sell Quantity");
                                        }
                                    }
                                }
                                // Any sType other than "DAY" prices the new fill at the Cf
                                // averages, so the day averages matter only for DAY conversions.
                                if (sType != "DAY")
                                {
                                    dAvgFillBuyPrice = dAvgFillBuyPriceCf;
                                    dAvgFillSellPrice = dAvgFillSellPriceCf;
                                }
                                lQuanToFillHold = lQuanToFill;

                                // Only "B" is treated as buy; every other value fills the sell
                                // side. The new amount reverses the price scaling: 5 units at 150
                                // with multiplier 1 and precision 2 give 5 * 150 * 1 * 100 =
                                // 75000.
                                if (sTransType == "B")
                                {
                                    dFillBuyQty = lQuanToFillHold;
                                    dFillBuyAmt = dFillBuyQty * dAvgFillBuyPrice;
                                    dFillBuyAmt = dFillBuyAmt * lMultiplier * Math.Pow(10, lDecimalPrecision);
                                }
                                else
                                {
                                    dFillSellQty = lQuanToFillHold;
                                    dFillSellAmt = dFillSellQty * dAvgFillSellPrice;
                                    dFillSellAmt = dFillSellAmt * lMultiplier * Math.Pow(10, lDecimalPrecision);
                                }

                                // Builds the conversion request. Segment and exchange are elements
                                // 0 and 1 of CGeneral.dctExchSegs looked up by sExchSeg, and the
                                // login id fills both USERID and REQSOURCE.
                                PartPosConvCB oPartPosConvCB = new PartPosConvCB();
                                object oContextTmp = new object();
                                OMRequest oRq1 = new OMRequest("om_pos_conversion_explicit");
                                OMNM oRqNM = new OMNM(oRq1.OMgetRqMsg());

                                oRqNM.OMaddData(FIELD_EXCH_SEG, sExchSeg);
                                oRqNM.OMaddData(FIELD_ACCOUNTID, sAccountId);
                                oRqNM.OMaddData(FIELD_OLDPRODUCT, sOldProduct);
                                oRqNM.OMaddData(FIELD_PRODUCT, sNewProduct);
                                oRqNM.OMaddData(FIELD_SEGMENT, CGeneral.dctExchSegs[sExchSeg][0]);
                                oRqNM.OMaddData(FIELD_EXCHANGE, CGeneral.dctExchSegs[sExchSeg][1]);
                                oRqNM.OMaddData(FIELD_TOKEN, sToken);
                                oRqNM.OMaddData(FIELD_ORDERSIDE, sTransType);
                                oRqNM.OMaddData(FIELD_REF4, sBranchId);
                                oRqNM.OMaddData(FIELD_REF7, sBrokerId);
                                oRqNM.OMaddData(FIELD_CUSTOMERFIRM, sCustFirm);
                                oRqNM.OMaddData(FIELD_TRDSYMBOL, sTrdSymbol);
                                oRqNM.OMaddData(FIELD_SYMBOLNAME, sSymbolName);
                                oRqNM.OMaddData(FIELD_INSTRUMENTNAME, sInstrumentName);
                                oRqNM.OMaddData(FIELD_USERID, CGeneral.sLoginId);
                                oRqNM.OMaddData(FIELD_REQSOURCE, CGeneral.sLoginId);

                                // The new quantity and amount go into the day fields for DAY and
                                // into the Cf fields otherwise. A transaction type other than "B"
                                // or "S" sends no fill fields at all.
                                if (sTransType == "S")
                                {
                                    if (sType == "DAY")
                                    {
                                        oRqNM.OMaddData(FIELD_FILLSELLQTY, dFillSellQty.ToString().Trim());
                                        oRqNM.OMaddData(FIELD_FILLSELLAMT, dFillSellAmt.ToString().Trim());
                                    }
                                    else
                                    {
                                        oRqNM.OMaddData(FIELD_FILLSELLQTYCF, dFillSellQty.ToString().Trim());
                                        oRqNM.OMaddData(FIELD_FILLSELLAMTCF, dFillSellAmt.ToString().Trim());
                                    }

                                }
                                else if (sTransType == "B")
                                {
                                    if (sType == "DAY")
                                    {
                                        oRqNM.OMaddData(FIELD_FILLBUYQTY, dFillBuyQty.ToString().Trim());
                                        oRqNM.OMaddData(FIELD_FILLBUYAMT, dFillBuyAmt.ToString().Trim());
                                    }
                                    else
                                    {
                                        oRqNM.OMaddData(FIELD_FILLBUYQTYCF, dFillBuyQty.ToString().Trim());
                                        oRqNM.OMaddData(FIELD_FILLBUYAMTCF, dFillBuyAmt.ToString().Trim());
                                    }
                                }

                                // Only NET requests carry PRODUCTTYPE "1".
                                if (sType == "NET")
                                {
                                    oRqNM.OMaddData(FIELD_PRODUCTTYPE, "1");
                                }

                                // The reply to this request goes to PartPosConvCB, which reports
                                // success or failure through CGeneral.oINestRespCB.ErrorNotify.
                                COmne.oInterDDEngine.addRq(oRqNM, oPartPosConvCB, oContextTmp);
                                CGeneral.PushLog("Request sent: om_pos_conversion_explicit");

                            }
                        }
                        else
                        {
                            // A non-empty first MNM_ERROR value joins all values with '|' and
                            // throws, so no conversion request is sent for this reply.
                            sMessage = "";
                            for (int i = 0; i <= oRpNM.OMgetFieldCount(FIELD_MNM_ERROR) - 1; i++)
                            {
                                sMessage += oRpNM.OMgetDataString(FIELD_MNM_ERROR, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());

                            throw (new System.Exception(sMessage));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports code 0 with the class prefix. Conversion requests already sent for
                // earlier reply messages are not withdrawn.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
} // end of namespace CSNestDotNet
