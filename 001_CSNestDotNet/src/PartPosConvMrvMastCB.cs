/*
 * Second step of a partial position conversion. It reads scrip details from each reply message,
 * normalizes the numeric factors, and queues om_get_day_cf_positions with a PartPosConvScrDtlsCB.
 * That callback receives both the conversion fields set on this object and the values read here.
 * sExchSeg is overwritten from each reply message before it is used. A non-empty first MNM_ERROR
 * value is turned into an exception; any exception, including an unparsable factor, is reported
 * with ErrorNotify code 0 and stops further requests.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class PartPosConvMrvMastCB : com.prideren.omne.ose.RqCb
    {
        /// <summary>
        /// FIELD_EXCH_SEG is both read from replies and written into the position request.
        /// ACCOUNTID, PRODUCT, USERID and TOKEN are only written; all the others are only read from
        /// reply messages.
        /// </summary>
        private const int FIELD_MNM_ERROR = 32766;
        private const int FIELD_EXCH_SEG = 63001;
        private const int FIELD_SYMBOLNAME = 3;
        private const int FIELD_SERISE = 10610;
        private const int FIELD_INSTRUMENTNAME = 10106;
        private const int FIELD_GENNUM = 63051;
        private const int FIELD_GENDEN = 63057;
        private const int FIELD_PRICENUM = 63066;
        private const int FIELD_PRICEDEN = 63067;
        private const int FIELD_BOARDLOTLIMIT = 64257;
        private const int FIELD_MULTIPLIER = 63176;
        private const int FIELD_DECIMALPRECISION = 63050;
        private const int FIELD_PREVCLOSE = 49134;
        private const int FIELD_LASTTRADEPRICE = 6;
        private const int FIELD_ACCOUNTID = 54001;
        private const int FIELD_PRODUCT = 64030;
        private const int FIELD_USERID = 31003;
        private const int FIELD_TOKEN = 10100;

        private string _sClassName = "PartPosConvMrvMastCB";
        public string sMessage;

        /// <summary>
        /// Conversion parameters copied unchanged onto PartPosConvScrDtlsCB. Of these, only
        /// sAccountId, sOldProduct and sToken also go into the position request here, and sExchSeg
        /// is replaced by each reply's value.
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

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                // These starting values mirror the per-field fallbacks applied below, and every
                // one is reassigned for each reply message before it is used.
                string sSymbolName = "";
                string sInstrumentName = "";
                double dGenNum = 1;
                double dGenDen = 1;
                double dPriceNum = 1;
                double dPriceDen = 1;
                long lBoardLotLimit = 1;
                long lMultiplier = 1;
                long lDecimalPrecision = 2;
                long lPrevClose = 0;
                long lLastTradePrice = 0;

                // Scratch values shared by the parse blocks; each block sets them fresh before
                // reading them.
                string sBuffer;
                double dBuffer;
                long lBuffer;

                int nRpCount = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine + "   nRps: " + nRpCount.ToString().Trim());

                // Nothing is queued or reported when there are no replies, or when the first
                // reply's code message has no MNM_ERROR field.
                if (nRpCount > 0)
                {
                    OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount(FIELD_MNM_ERROR) > 0)
                    {
                        // A null first error value and an empty one both mean success here.
                        if ((oRpNM.OMgetDataString(FIELD_MNM_ERROR, 0) ?? "") == "")
                        {
                            ArrayList oRpMNMs = (System.Collections.ArrayList)(oRq.OMgetRp(0).OMgetRpMsgs());
                            // Each reply message produces its own om_get_day_cf_positions request,
                            // so three scrip messages yield three follow-up callbacks.
                            for (int i = 0; i < oRpMNMs.Count; i++)
                            {
                                OMNM oRpNMTmp = (OMNM)oRpMNMs[i];

                                sExchSeg = (oRpNMTmp.OMgetDataString(FIELD_EXCH_SEG, 0) ?? "").Trim();
                                sSymbolName = (oRpNMTmp.OMgetDataString(FIELD_SYMBOLNAME, 0) ?? "").Trim();
                                // The match is exact and case-sensitive. For "nse_cm" the
                                // instrument name comes from FIELD_SERISE; for every other segment
                                // it comes from FIELD_INSTRUMENTNAME.
                                if (sExchSeg == "nse_cm")
                                {
                                    sInstrumentName = (oRpNMTmp.OMgetDataString(FIELD_SERISE, 0) ?? "").Trim();
                                }
                                else
                                {
                                    sInstrumentName = (oRpNMTmp.OMgetDataString(FIELD_INSTRUMENTNAME, 0) ?? "").Trim();
                                }
                                // An empty name becomes "XX", so the next step never receives an
                                // empty instrument name from here. PartPosConvScrDtlsCB compares
                                // this value with "OPT".
                                if (sInstrumentName == "")
                                {
                                    sInstrumentName = "XX";
                                }

                                // Each factor follows one pattern. Missing or blank text gives the
                                // default, text that fails to parse throws and ends the whole
                                // notify, and a parsed value of zero or less is replaced by the
                                // default. For example, "0" and "-3" both become 1, and "abc"
                                // throws "Invalid GenNum". Doubles are parsed with the invariant
                                // culture, allowing exponents and thousands separators, so "1,000"
                                // and "1e3" both read as 1000.
                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_GENNUM, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 1;
                                }
                                else if (!Double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid GenNum");
                                }
                                if (dBuffer <= 0)
                                {
                                    dBuffer = 1;

                                }
                                dGenNum = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_GENDEN, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 1;
                                }
                                else if (!Double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid GenDen");
                                }
                                // A non-positive GenDen falls back to 1. Keeping GenDen and
                                // PriceDen above zero keeps the product GenDen * PriceDen, which
                                // PartPosConvScrDtlsCB divides by, from being zero.
                                if (dBuffer <= 0)
                                {
                                    dBuffer = 1;

                                }
                                dGenDen = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_PRICENUM, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 1;
                                }
                                else if (!Double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid PriceNum");
                                }
                                if (dBuffer <= 0)
                                {
                                    dBuffer = 1;

                                }
                                dPriceNum = dBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_PRICEDEN, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    dBuffer = 1;
                                }
                                else if (!Double.TryParse(sBuffer, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBuffer))
                                {
                                    throw new System.Exception("Invalid PriceDen");
                                }
                                if (dBuffer <= 0)
                                {
                                    dBuffer = 1;

                                }
                                dPriceDen = dBuffer;

                                // The long fields use long.TryParse with its default integer style
                                // and the current culture. Unlike the factors above, "1,000" or
                                // "2.5" fail to parse and throw "Invalid BoardLotLimit".
                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_BOARDLOTLIMIT, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    lBuffer = 1;
                                }
                                else if (!long.TryParse(sBuffer, out lBuffer))
                                {
                                    throw new System.Exception("Invalid BoardLotLimit");
                                }
                                if (lBuffer <= 0)
                                {
                                    lBuffer = 1;

                                }
                                lBoardLotLimit = lBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_MULTIPLIER, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    lBuffer = 1;
                                }
                                else if (!long.TryParse(sBuffer, out lBuffer))
                                {
                                    throw new System.Exception("Invalid Multiplier");
                                }
                                if (lBuffer <= 0)
                                {
                                    lBuffer = 1;

                                }
                                lMultiplier = lBuffer;

                                // Decimal precision defaults to 2 and replaces zero as well as
                                // negatives, so a reply value of "0" still yields 2.
                                // PartPosConvScrDtlsCB scales amounts by 10 to this power, which
                                // is 100 for the default.
                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_DECIMALPRECISION, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    lBuffer = 2;
                                }
                                else if (!long.TryParse(sBuffer, out lBuffer))
                                {
                                    throw new System.Exception("Invalid DecimalPrecision");
                                }
                                if (lBuffer <= 0)
                                {
                                    lBuffer = 2;

                                }
                                lDecimalPrecision = lBuffer;

                                // Prices fall back to 0 rather than 1, so a missing or negative
                                // previous close becomes 0. PartPosConvScrDtlsCB multiplies
                                // lPrevClose into option Cf amounts.
                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_PREVCLOSE, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    lBuffer = 0;
                                }
                                else if (!long.TryParse(sBuffer, out lBuffer))
                                {
                                    throw new System.Exception("Invalid PrevClose");
                                }
                                if (lBuffer <= 0)
                                {
                                    lBuffer = 0;

                                }
                                lPrevClose = lBuffer;

                                sBuffer = (oRpNMTmp.OMgetDataString(FIELD_LASTTRADEPRICE, 0) ?? "").Trim();
                                if (sBuffer == "")
                                {
                                    lBuffer = 0;
                                }
                                else if (!long.TryParse(sBuffer, out lBuffer))
                                {
                                    throw new System.Exception("Invalid LastTradePrice");
                                }
                                if (lBuffer <= 0)
                                {
                                    lBuffer = 0;

                                }
                                lLastTradePrice = lBuffer;

                                // Builds the position request for this reply's segment, using the
                                // account and old product set on this object and the current login
                                // id.
                                PartPosConvScrDtlsCB oScrDtlsCB = new PartPosConvScrDtlsCB();
                                object oContextTmp = new object();
                                OMRequest oRq1 = new OMRequest("om_get_day_cf_positions");
                                OMNM oRqNM = new OMNM(oRq1.OMgetRqMsg());

                                oRqNM.OMaddData(FIELD_EXCH_SEG, sExchSeg);
                                oRqNM.OMaddData(FIELD_ACCOUNTID, sAccountId);
                                oRqNM.OMaddData(FIELD_PRODUCT, sOldProduct);
                                oRqNM.OMaddData(FIELD_USERID, CGeneral.sLoginId);
                                // An empty sToken leaves FIELD_TOKEN out of the request.
                                if (sToken != "")
                                {
                                    oRqNM.OMaddData(FIELD_TOKEN, sToken);
                                }

                                // The next callback works only from these copied fields plus its
                                // own reply. Any new conversion parameter must therefore be copied
                                // here and added as a field there.
                                oScrDtlsCB.sAccountId = sAccountId;
                                oScrDtlsCB.sToken = sToken;
                                oScrDtlsCB.sTrdSymbol = sTrdSymbol;
                                oScrDtlsCB.sExchSeg = sExchSeg;
                                oScrDtlsCB.sTransType = sTransType;
                                oScrDtlsCB.sOldProduct = sOldProduct;
                                oScrDtlsCB.sNewProduct = sNewProduct;
                                oScrDtlsCB.sBranchId = sBranchId;
                                oScrDtlsCB.sBrokerId = sBrokerId;
                                oScrDtlsCB.sType = sType;
                                oScrDtlsCB.sNetQtyYesNo = sNetQtyYesNo;
                                oScrDtlsCB.sCustFirm = sCustFirm;
                                oScrDtlsCB.lQuanToFill = lQuanToFill;
                                oScrDtlsCB.sExchange = sExchange;
                                oScrDtlsCB.sSegment = sSegment;
                                oScrDtlsCB.sSymbolName = sSymbolName;
                                oScrDtlsCB.sInstrumentName = sInstrumentName;
                                oScrDtlsCB.dGenNum = dGenNum;
                                oScrDtlsCB.dGenDen = dGenDen;
                                oScrDtlsCB.dPriceNum = dPriceNum;
                                oScrDtlsCB.dPriceDen = dPriceDen;
                                oScrDtlsCB.lBoardLotLimit = lBoardLotLimit;
                                oScrDtlsCB.lMultiplier = lMultiplier;
                                oScrDtlsCB.lDecimalPrecision = lDecimalPrecision;
                                oScrDtlsCB.lPrevClose = lPrevClose;
                                oScrDtlsCB.lLastTradePrice = lLastTradePrice;

                                // Queued through the shared COmne.oInterDDEngine with oScrDtlsCB
                                // as its callback and a fresh context object.
                                COmne.oInterDDEngine.addRq(oRqNM, oScrDtlsCB, oContextTmp);
                                CGeneral.PushLog("Request sent: om_get_day_cf_positions");
                            }
                        }
                        else
                        {
                            sMessage = "";
                            // Joins all MNM_ERROR values with '|' and throws them, so the catch
                            // block reports, for example, "[PartPosConvMrvMastCB_notify]: E1|E2".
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
                // Reports code 0 with the class prefix. Requests already sent for earlier reply
                // messages are not withdrawn.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }

    }
} // end of namespace CSNestDotNet
