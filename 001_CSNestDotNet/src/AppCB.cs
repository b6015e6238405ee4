/*
 * Turns the first reply of a request into calls on CGeneral.oINestRespCB, for four kinds of reply:
 * positions, RMS limits, a session id and top-n keys. Every notify follows one path. It reads the
 * code message of reply 0 and treats an empty first RP_CODE string as success. It then walks that
 * reply's message list, reading numbered fields as trimmed strings (parsed to numbers where
 * needed), and forwards each row. Positions, limits and top-n keys put their rows between a Start
 * call and an End call. A non-empty code, an unparsable number or any other exception ends as one
 * ErrorNotify message prefixed with the class name.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    /// <summary>
    /// Callback whose notify sends GetPositionsStart, then one GetAllPositions call per row that
    /// carries at least one quantity, then GetPositionsEnd, all tagged with PERST_oEcho.
    /// </summary>
    class GetPositionsCB : com.prideren.omne.ose.RqCb
    {
        /// <summary>
        /// Prefix used in the text passed to ErrorNotify, so a message reads like
        /// "[GetPositionsCB_notify]: ..." and shows which callback failed.
        /// </summary>
        string _sClassName = "GetPositionsCB";
        /// <summary>
        /// Passed unchanged as the first argument of GetPositionsStart, GetAllPositions and
        /// GetPositionsEnd; notify never reads or changes it, so whatever is stored here when the
        /// reply arrives tags all three calls, and if it is left unset null is passed.
        /// </summary>
        internal object PERST_oEcho;

        /// <summary>
        /// Receives the request with its replies and returns nothing; every exception raised inside
        /// the try, including one from the receiver calls, is caught below and reported through
        /// ErrorNotify rather than escaping to the caller.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            // Declared before the try but filled in only in the error branch; the catch reports
            // e.Message, not this variable.
            string sErrMsg = "";
            try
            {
                // Row values are declared outside the loop, but each one is assigned again for
                // every row, either from its field or from the sentinel, so nothing carries over
                // from one row into the next.
                string sExch = "", sExchSeg = "", sEntCode = "", sEp_ID = "", sTrdAcct = "";
                // -1 marks a numeric field that was empty; a field whose text really parses to -1
                // cannot be told apart from an empty one in the forwarding test below.
                double dFillBuyQty = -1, dFillSellQty = -1, dFillBuyAmount = -1, dFillSellAmount = -1, dCfBuyQty = -1, dCfSellQty = -1, dCfBuyAmount = -1, dCfSellAmount = -1;
                // With no reply at all the method does nothing: no Start, no End and no error is
                // reported.
                if (oRq.OMgetRpCount() > 0)
                {
                    string sTemp;
                    // Only reply 0 is read; its code message decides success or failure for the
                    // whole batch.
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // If the code message carries no RP_CODE field the method also returns
                    // silently, without calling Start or End.
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // An empty or missing first RP_CODE string means success; any other text
                        // sends control to the error branch, which joins all codes.
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start is sent before the first row, so an empty message list
                            // produces Start followed directly by End.
                            CGeneral.oINestRespCB.GetPositionsStart(PERST_oEcho);

                            // Rows are the reply's message list, visited in order; each entry
                            // becomes at most one GetAllPositions call.
                            ArrayList oList = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int iList = 0; iList < oList.Count; iList++)
                            {
                                // The cast throws if the list holds anything other than an OMNM;
                                // that is caught below, so rows already sent stay sent and
                                // GetPositionsEnd is skipped.
                                OMNM oNM0 = (OMNM)oList[iList];
                                // A missing text field becomes an empty string after the
                                // null-coalesce and Trim, so the text arguments passed on are
                                // never null.
                                sExch = (oNM0.OMgetDataString(63001, 0) ?? "").Trim();
                                sExchSeg = (oNM0.OMgetDataString(10100, 0) ?? "").Trim();
                                sEntCode = (oNM0.OMgetDataString(54001, 0) ?? "").Trim();
                                sEp_ID = (oNM0.OMgetDataString(64030, 0) ?? "").Trim();
                                sTrdAcct = (oNM0.OMgetDataString(63100, 0) ?? "").Trim();

                                // Each numeric field is trimmed and parsed with NumberStyles.Float
                                // plus AllowThousands under the invariant culture, so "1,250.50"
                                // gives 1250.5 and "-3e2" gives -300 whatever the machine's
                                // regional settings are.
                                sTemp = (oNM0.OMgetDataString(54041, 0) ?? "").Trim();
                                // An empty field gets the -1 sentinel; text that fails to parse
                                // throws, which abandons the rest of this reply and reports the
                                // field name, such as "Invalid FillBuyQty", through ErrorNotify.
                                if (sTemp == "")
                                    dFillBuyQty = -1;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dFillBuyQty))
                                    throw new Exception("Invalid FillBuyQty");

                                sTemp = (oNM0.OMgetDataString(54042, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dFillSellQty = -1;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dFillSellQty))
                                    throw new Exception("Invalid FillSellQty");

                                // Amounts follow the same sentinel rule but, unlike the
                                // quantities, play no part in deciding whether the row is
                                // forwarded.
                                sTemp = (oNM0.OMgetDataString(54043, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dFillBuyAmount = -1;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dFillBuyAmount))
                                    throw new Exception("Invalid FillBuyAmount");

                                sTemp = (oNM0.OMgetDataString(54044, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dFillSellAmount = -1;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dFillSellAmount))
                                    throw new Exception("Invalid FillSellAmount");

                                // The four Cf values use the same rule; their two quantities count
                                // toward the forwarding test just like the fill quantities.
                                sTemp = (oNM0.OMgetDataString(64770, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCfBuyQty = -1;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCfBuyQty))
                                    throw new Exception("Invalid CfBuyQty");

                                sTemp = (oNM0.OMgetDataString(64771, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCfSellQty = -1;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCfSellQty))
                                    throw new Exception("Invalid CfSellQty");

                                sTemp = (oNM0.OMgetDataString(64772, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCfBuyAmount = -1;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCfBuyAmount))
                                    throw new Exception("Invalid CfBuyAmount");

                                sTemp = (oNM0.OMgetDataString(64773, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCfSellAmount = -1;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCfSellAmount))
                                    throw new Exception("Invalid CfSellAmount");

                                // A row is forwarded only when at least one of the four quantities
                                // is present. Example: fill buy qty empty, fill sell qty empty, Cf
                                // buy qty "0" and Cf sell qty empty give -1, -1, 0, -1, and 0 !=
                                // -1 lets the row through. With all four empty the row is dropped
                                // even if amounts are filled in.
                                if ((dFillBuyQty != -1 || dFillSellQty != -1 || dCfBuyQty != -1 || dCfSellQty != -1))
                                {
                                    // Arguments are positional: five trimmed strings, then fill
                                    // buy qty, fill sell qty, fill buy amount and fill sell
                                    // amount, then the same four Cf values. Neighbours share a
                                    // type, so swapped arguments would still compile and hand the
                                    // receiver the wrong values.
                                    CGeneral.oINestRespCB.GetAllPositions(PERST_oEcho, sExch, sExchSeg, sEntCode, sEp_ID, sTrdAcct,
                                            dFillBuyQty, dFillSellQty, dFillBuyAmount, dFillSellAmount,
                                            dCfBuyQty, dCfSellQty, dCfBuyAmount, dCfSellAmount);
                                }
                            }
                            // End follows the last row and is reached only if every row parsed;
                            // after a failure the receiver gets ErrorNotify instead of
                            // GetPositionsEnd.
                            CGeneral.oINestRespCB.GetPositionsEnd(PERST_oEcho);
                        }
                        else
                        {
                            sErrMsg = "";
                            // Every RP_CODE entry is appended with a trailing "|"; for codes "E1"
                            // and "E2" this builds "E1|E2|".
                            for (int iFldCnt = 0; iFldCnt <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iFldCnt++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, iFldCnt) + "|";
                            }
                            // TrimEnd removes all trailing pipes, not just the last, so "E1|E2|"
                            // becomes "E1|E2", and a null or empty last code ("E1||") also leaves
                            // no dangling separator.
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            // Throwing routes the joined codes to the catch below, so error
                            // replies and parse failures reach the receiver through the same
                            // ErrorNotify call.
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure in this method is reported with code 0 and the class-name prefix,
                // for example "[GetPositionsCB_notify]: Invalid FillBuyQty"; the catch does not
                // rethrow.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Callback that forwards RMS limit rows: one SendRmsLimits call per reply message between
    /// GetRmsLimitsStart and GetRmsLimitsEnd, with an available-margin figure computed here from
    /// the parsed amounts.
    /// </summary>
    class GetRmsLimitsCB : com.prideren.omne.ose.RqCb
    {
        string _sClassName = "GetRmsLimitsCB";
        /// <summary>
        /// Same reply handling as GetPositionsCB.notify, but with no echo value, no row filter, and
        /// 0 instead of -1 for empty amounts.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sErrMsg = "";
            try
            {
                string sExchTrdId = "", sRequestId = "";
                // BoardLotLimit is the only integer here and the only field whose empty value
                // becomes -1 rather than 0.
                int iBoardLotLimit = 0;
                // Every double is reassigned on each row before use, dAvailableMargin included, so
                // none carries over from the previous message.
                double dCollateralValue = 0, dCollateral = 0, dRmsCollateral = 0, dAdhocMargin = 0, dNotionalCash = 0, dCdsSreadBenefit = 0, dAmountUtilizedPrsnt = 0, dUnrealizedMtomPrsnt = 0, dRealizedMtomPrsnt = 0, dExposureMarginPrsnt = 0, dSpanMarginPrsnt = 0, dNfoSpreadBenefit = 0, dPremiumPrsnt = 0, dMarginVarPrsnt = 0, dMarginScripBasketPrsnt = 0, dMtomWarningPrcntPrsnt = 0, dMarginWarningPrcntPrsnt = 0, dMtomSquareOffWarningPrcntPrsnt = 0, dMarginUsed = 0, dRmsPayInAmt = 0, dRmsPayOutAmt = 0, dAvailableMargin = 0, dBranchAdhoc = 0, dRmsIpoAmt = 0, dRmsMutualFundAmt = 0, dGrossColl = 0, dCNCSellCredPrsnt = 0, dCOMarginPrsnt = 0, dScripBsktMarginCustomPrsnt = 0, dT1GrossColl = 0, dGrossExposurePrsnt = 0, dTurnoverOrdLevelPrsnt = 0, dBranchAdhocToClnt = 0, dMarginELMPrsnt = 0, dAdhocScripMargin = 0, dScripMargin = 0, dSpecialMargin = 0, dTenderMargin = 0, dAddPreExpiryMargin = 0, dAdditionalMargin = 0, dDeliveryMargin = 0, dRmsLienAmt = 0, dFinanceLimit = 0, dViewRealizedMTOM = 0, dViewUnrealizedMTOM = 0, dDaneLimit = 0, dBOMarginPrsnt = 0, dMtomSqroffPrcntWarn = 0;

                // No reply, or no RP_CODE field below, means a silent return with no Start, End or
                // error.
                if (oRq.OMgetRpCount() > 0)
                {
                    string sTemp;
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start takes no argument here, unlike the positions callback; an
                            // empty message list yields Start followed directly by End.
                            CGeneral.oINestRespCB.GetRmsLimitsStart();

                            // Each message in the list becomes exactly one SendRmsLimits call, in
                            // list order, unless parsing fails first.
                            ArrayList oList = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int iCnt = 0; iCnt < oList.Count; iCnt++)
                            {
                                OMNM oNM0 = (OMNM)oList[iCnt];
                                // Text fields are trimmed and missing ones become empty strings;
                                // sRequestId is placed in the middle of the SendRmsLimits argument
                                // list, not at the end.
                                sExchTrdId = (oNM0.OMgetDataString(13034, 0) ?? "").Trim();
                                sRequestId = (oNM0.OMgetDataString(63002, 0) ?? "").Trim();

                                sTemp = (oNM0.OMgetDataString(64257, 0) ?? "").Trim();
                                // int.TryParse without a culture or style argument uses
                                // NumberStyles.Integer and the current culture, so "1,000" or
                                // "2.5" fails and throws, unlike the double fields, which accept
                                // group separators and decimals.
                                if (sTemp == "")
                                    iBoardLotLimit = -1;
                                else if (!int.TryParse(sTemp, out iBoardLotLimit))
                                    throw new Exception("Invalid BoardLotLimit");

                                // From here on, empty numeric fields count as 0, so a missing
                                // amount adds nothing to the margin sums below and cannot be told
                                // apart from an explicit 0.
                                sTemp = (oNM0.OMgetDataString(64031, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCollateralValue = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCollateralValue))
                                    throw new Exception("Invalid CollateralValue");

                                sTemp = (oNM0.OMgetDataString(64169, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCollateral = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCollateral))
                                    throw new Exception("Invalid Collateral");

                                sTemp = (oNM0.OMgetDataString(64286, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dRmsCollateral = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dRmsCollateral))
                                    throw new Exception("Invalid RmsCollateral");

                                sTemp = (oNM0.OMgetDataString(64158, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dAdhocMargin = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dAdhocMargin))
                                    throw new Exception("Invalid AdhocMargin");

                                sTemp = (oNM0.OMgetDataString(64302, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dNotionalCash = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dNotionalCash))
                                    throw new Exception("Invalid NotionalCash");

                                sTemp = (oNM0.OMgetDataString(41033, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCdsSreadBenefit = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCdsSreadBenefit))
                                    throw new Exception("Invalid CdsSreadBenefit");

                                sTemp = (oNM0.OMgetDataString(64123, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dAmountUtilizedPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dAmountUtilizedPrsnt))
                                    throw new Exception("Invalid AmountUtilizedPrsnt");

                                sTemp = (oNM0.OMgetDataString(64116, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dUnrealizedMtomPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dUnrealizedMtomPrsnt))
                                    throw new Exception("Invalid UnrealizedMtomPrsnt");

                                sTemp = (oNM0.OMgetDataString(64117, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dRealizedMtomPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dRealizedMtomPrsnt))
                                    throw new Exception("Invalid RealizedMtomPrsnt");

                                sTemp = (oNM0.OMgetDataString(64119, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dExposureMarginPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dExposureMarginPrsnt))
                                    throw new Exception("Invalid ExposureMarginPrsnt");

                                sTemp = (oNM0.OMgetDataString(64120, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dSpanMarginPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dSpanMarginPrsnt))
                                    throw new Exception("Invalid SpanMarginPrsnt");

                                sTemp = (oNM0.OMgetDataString(64333, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dNfoSpreadBenefit = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dNfoSpreadBenefit))
                                    throw new Exception("Invalid NfoSpreadBenefit");

                                sTemp = (oNM0.OMgetDataString(64118, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dPremiumPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dPremiumPrsnt))
                                    throw new Exception("Invalid PremiumPrsnt");

                                sTemp = (oNM0.OMgetDataString(64101, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dMarginVarPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dMarginVarPrsnt))
                                    throw new Exception("Invalid MarginVarPrsnt");

                                sTemp = (oNM0.OMgetDataString(64105, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dMarginScripBasketPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dMarginScripBasketPrsnt))
                                    throw new Exception("Invalid MarginScripBasketPrsnt");

                                sTemp = (oNM0.OMgetDataString(64306, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dMtomWarningPrcntPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dMtomWarningPrcntPrsnt))
                                    throw new Exception("Invalid MtomWarningPrcntPrsnt");

                                sTemp = (oNM0.OMgetDataString(64307, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dMarginWarningPrcntPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dMarginWarningPrcntPrsnt))
                                    throw new Exception("Invalid MarginWarningPrcntPrsnt");

                                sTemp = (oNM0.OMgetDataString(41032, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dMtomSquareOffWarningPrcntPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dMtomSquareOffWarningPrcntPrsnt))
                                    throw new Exception("Invalid MtomSquareOffWarningPrcntPrsnt");

                                // MarginUsed is one of the four amounts subtracted when the
                                // available margin is computed below.
                                sTemp = (oNM0.OMgetDataString(64157, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dMarginUsed = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dMarginUsed))
                                    throw new Exception("Invalid MarginUsed");

                                // Pay-in is added to the available side of the margin sum, while
                                // the pay-out parsed next is subtracted.
                                sTemp = (oNM0.OMgetDataString(64287, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dRmsPayInAmt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dRmsPayInAmt))
                                    throw new Exception("Invalid RmsPayInAmt");

                                sTemp = (oNM0.OMgetDataString(64288, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dRmsPayOutAmt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dRmsPayOutAmt))
                                    throw new Exception("Invalid RmsPayOutAmt");

                                sTemp = (oNM0.OMgetDataString(64255, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dBranchAdhoc = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBranchAdhoc))
                                    throw new Exception("Invalid BranchAdhoc");

                                // The IPO and mutual fund amounts are both on the used side of the
                                // available-margin calculation.
                                sTemp = (oNM0.OMgetDataString(64289, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dRmsIpoAmt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dRmsIpoAmt))
                                    throw new Exception("Invalid RmsIpoAmt");

                                sTemp = (oNM0.OMgetDataString(64290, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dRmsMutualFundAmt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dRmsMutualFundAmt))
                                    throw new Exception("Invalid RmsMutualFundAmt");

                                sTemp = (oNM0.OMgetDataString(64360, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dGrossColl = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dGrossColl))
                                    throw new Exception("Invalid GrossColl");

                                sTemp = (oNM0.OMgetDataString(64317, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCNCSellCredPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCNCSellCredPrsnt))
                                    throw new Exception("Invalid CNCSellCredPrsnt");

                                sTemp = (oNM0.OMgetDataString(64401, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dCOMarginPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dCOMarginPrsnt))
                                    throw new Exception("Invalid COMarginPrsnt");

                                sTemp = (oNM0.OMgetDataString(41169, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dScripBsktMarginCustomPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dScripBsktMarginCustomPrsnt))
                                    throw new Exception("Invalid ScripBsktMarginCustomPrsnt");

                                sTemp = (oNM0.OMgetDataString(64460, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dT1GrossColl = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dT1GrossColl))
                                    throw new Exception("Invalid T1GrossColl");

                                sTemp = (oNM0.OMgetDataString(64106, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dGrossExposurePrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dGrossExposurePrsnt))
                                    throw new Exception("Invalid GrossExposurePrsnt");

                                sTemp = (oNM0.OMgetDataString(64296, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dTurnoverOrdLevelPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dTurnoverOrdLevelPrsnt))
                                    throw new Exception("Invalid TurnoverOrdLevelPrsnt");

                                sTemp = (oNM0.OMgetDataString(64328, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dBranchAdhocToClnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBranchAdhocToClnt))
                                    throw new Exception("Invalid BranchAdhocToClnt");

                                sTemp = (oNM0.OMgetDataString(64102, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dMarginELMPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dMarginELMPrsnt))
                                    throw new Exception("Invalid MarginELMPrsnt");

                                sTemp = (oNM0.OMgetDataString(64185, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dAdhocScripMargin = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dAdhocScripMargin))
                                    throw new Exception("Invalid AdhocScripMargin");

                                sTemp = (oNM0.OMgetDataString(64042, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dScripMargin = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dScripMargin))
                                    throw new Exception("Invalid ScripMargin");

                                sTemp = (oNM0.OMgetDataString(64419, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dSpecialMargin = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dSpecialMargin))
                                    throw new Exception("Invalid SpecialMargin");

                                sTemp = (oNM0.OMgetDataString(64455, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dTenderMargin = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dTenderMargin))
                                    throw new Exception("Invalid TenderMargin");

                                sTemp = (oNM0.OMgetDataString(64454, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dAddPreExpiryMargin = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dAddPreExpiryMargin))
                                    throw new Exception("Invalid AddPreExpiryMargin");

                                sTemp = (oNM0.OMgetDataString(64452, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dAdditionalMargin = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dAdditionalMargin))
                                    throw new Exception("Invalid AdditionalMargin");

                                sTemp = (oNM0.OMgetDataString(64453, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dDeliveryMargin = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dDeliveryMargin))
                                    throw new Exception("Invalid DeliveryMargin");

                                sTemp = (oNM0.OMgetDataString(41363, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dRmsLienAmt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dRmsLienAmt))
                                    throw new Exception("Invalid RmsLienAmt");

                                sTemp = (oNM0.OMgetDataString(64164, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dFinanceLimit = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dFinanceLimit))
                                    throw new Exception("Invalid FinanceLimit");

                                sTemp = (oNM0.OMgetDataString(64456, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dViewRealizedMTOM = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dViewRealizedMTOM))
                                    throw new Exception("Invalid ViewRealizedMTOM");

                                sTemp = (oNM0.OMgetDataString(64457, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dViewUnrealizedMTOM = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dViewUnrealizedMTOM))
                                    throw new Exception("Invalid ViewUnrealizedMTOM");

                                sTemp = (oNM0.OMgetDataString(41282, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dDaneLimit = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dDaneLimit))
                                    throw new Exception("Invalid DaneLimit");

                                sTemp = (oNM0.OMgetDataString(41335, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dBOMarginPrsnt = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dBOMarginPrsnt))
                                    throw new Exception("Invalid BOMarginPrsnt");

                                sTemp = (oNM0.OMgetDataString(64264, 0) ?? "").Trim();
                                if (sTemp == "")
                                    dMtomSqroffPrcntWarn = 0;
                                else if (!double.TryParse(sTemp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dMtomSqroffPrcntWarn))
                                    throw new Exception("Invalid MtomSqroffPrcntWarn");

                                // Seven amounts are summed as margin available: adhoc margin, RMS
                                // collateral, collateral, collateral value, branch adhoc, pay-in
                                // and notional cash. BranchAdhocToClnt, GrossColl and T1GrossColl
                                // are parsed but not included.
                                double dTotalMarginAvail = dAdhocMargin + dRmsCollateral + dCollateral + dCollateralValue + dBranchAdhoc + dRmsPayInAmt + dNotionalCash;
                                // Four amounts count as used: margin used, IPO amount, mutual fund
                                // amount and pay-out.
                                double dTotalMarginUsed = dMarginUsed + dRmsIpoAmt + dRmsMutualFundAmt + dRmsPayOutAmt;
                                // Example: adhoc 1000, collateral value 500, pay-in 200 and the
                                // other four available fields empty give 1700; margin used 300 and
                                // pay-out 100 give 400, so available margin is 1300. The result
                                // goes negative when usage exceeds the available sum.
                                dAvailableMargin = dTotalMarginAvail - dTotalMarginUsed;

                                // Called once per message with no filtering, and the argument
                                // order is fixed: dAvailableMargin sits right after dRmsPayOutAmt
                                // and sRequestId right after dScripMargin. Most neighbours are
                                // doubles, so a misplaced argument would still compile.
                                CGeneral.oINestRespCB.SendRmsLimits(sExchTrdId, iBoardLotLimit, dCollateralValue, dCollateral, dRmsCollateral, dAdhocMargin, dNotionalCash, dCdsSreadBenefit, dAmountUtilizedPrsnt, dUnrealizedMtomPrsnt, dRealizedMtomPrsnt, dExposureMarginPrsnt, dSpanMarginPrsnt, dNfoSpreadBenefit, dPremiumPrsnt, dMarginVarPrsnt, dMarginScripBasketPrsnt, dMtomWarningPrcntPrsnt, dMarginWarningPrcntPrsnt, dMtomSquareOffWarningPrcntPrsnt, dMarginUsed, dRmsPayInAmt, dRmsPayOutAmt, dAvailableMargin,
                                    dBranchAdhoc, dRmsIpoAmt, dRmsMutualFundAmt, dGrossColl, dCNCSellCredPrsnt, dCOMarginPrsnt, dScripBsktMarginCustomPrsnt, dT1GrossColl, dGrossExposurePrsnt, dTurnoverOrdLevelPrsnt, dBranchAdhocToClnt, dMarginELMPrsnt, dAdhocScripMargin, dScripMargin, sRequestId, dSpecialMargin, dTenderMargin, dAddPreExpiryMargin, dAdditionalMargin, dDeliveryMargin, dRmsLienAmt, dFinanceLimit, dViewRealizedMTOM, dViewUnrealizedMTOM, dDaneLimit, dBOMarginPrsnt, dMtomSqroffPrcntWarn);
                            }


                            // Reached only when every message parsed; a parse error or a bad cast
                            // throws past it, so the receiver gets ErrorNotify instead of
                            // GetRmsLimitsEnd.
                            CGeneral.oINestRespCB.GetRmsLimitsEnd();
                        }
                        else
                        {
                            sErrMsg = "";
                            // Error codes are joined with "|" exactly as in the positions callback
                            // and thrown to the catch below.
                            for (int iFldCnt = 0; iFldCnt <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iFldCnt++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, iFldCnt) + "|";
                            }
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are reported with code 0 as "[GetRmsLimitsCB_notify]: " plus the
                // message, for example "Invalid MarginUsed" or the joined codes.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Callback that passes the field read into sUserReserved from each reply message to
    /// SendSessionId, with no Start or End calls and no numeric parsing.
    /// </summary>
    class GetSessionIdCB : com.prideren.omne.ose.RqCb
    {
        string _sClassName = "GetSessionIdCB";

        /// <summary>
        /// Uses the same success test on the first RP_CODE string of reply 0 as the other
        /// callbacks; a missing reply or code field returns silently.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sErrMsg = "";
            try
            {
                string sUserReserved = "";
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // If the reply holds several messages SendSessionId is called once for
                            // each, in list order; if it holds none, nothing is sent and no error
                            // is reported.
                            ArrayList oList = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int iCnt = 0; iCnt < oList.Count; iCnt++)
                            {
                                OMNM oNM0 = (OMNM)oList[iCnt];
                                // A missing field becomes an empty string, and that empty string
                                // is still sent.
                                sUserReserved = (oNM0.OMgetDataString(54131, 0) ?? "").Trim();
                                CGeneral.oINestRespCB.SendSessionId(sUserReserved);
                            }
                        }
                        else
                        {
                            // Non-empty codes are joined with "|", trailing pipes are trimmed, and
                            // the result is thrown so the catch reports it.
                            sErrMsg = "";
                            for (int iFldCnt = 0; iFldCnt <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iFldCnt++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, iFldCnt) + "|";
                            }
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Error text is prefixed with "[GetSessionIdCB_notify]: ", and this also covers
                // any exception thrown by SendSessionId itself.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Callback that forwards each reply message as a key/value pair through SendTopnKeys, between
    /// GetTopnKeysStart and GetTopnKeysEnd.
    /// </summary>
    class GetTopnKeysCB : com.prideren.omne.ose.RqCb
    {
        string _sClassName = "GetTopnKeysCB";

        /// <summary>
        /// Same reply-code check as the other callbacks; the rows hold only text, so there is no
        /// parsing step that could abort the batch partway.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sErrMsg = "";
            try
            {
                string sTopnKey = "", sTopnKeyValue = "";
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpMsg = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpMsg.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start is sent only on success and before any pair; an empty list
                            // gives Start then End.
                            CGeneral.oINestRespCB.GetTopnKeysStart();

                            ArrayList oList = oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int iCnt = 0; iCnt < oList.Count; iCnt++)
                            {
                                OMNM oNM0 = (OMNM)oList[iCnt];
                                // Key and value come from two separate fields, both trimmed and
                                // defaulting to empty strings; a pair is sent even when both are
                                // empty.
                                sTopnKey = (oNM0.OMgetDataString(59302, 0) ?? "").Trim();
                                sTopnKeyValue = (oNM0.OMgetDataString(59301, 0) ?? "").Trim();

                                CGeneral.oINestRespCB.SendTopnKeys(sTopnKey, sTopnKeyValue);
                            }
                            // End is skipped if a cast or a receiver call throws during the loop,
                            // and the error goes to ErrorNotify instead.
                            CGeneral.oINestRespCB.GetTopnKeysEnd();
                        }
                        else
                        {
                            // Error codes are joined and thrown as in the other callbacks.
                            sErrMsg = "";
                            for (int iFldCnt = 0; iFldCnt <= oRpMsg.OMgetFieldCount(FIELDS.RP_CODE) - 1; iFldCnt++)
                            {
                                sErrMsg += oRpMsg.OMgetDataString(FIELDS.RP_CODE, iFldCnt) + "|";
                            }
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reported with code 0 as "[GetTopnKeysCB_notify]: " followed by the joined codes
                // or the exception message.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }
}
