/*
 * Validates and normalises the arguments for regular order placement and modification. Both
 * methods take every argument by ref, trim strings in place, and throw an Exception carrying a
 * message at the first rule that fails. Allowed values come from lists held in CGeneral.
 * PlaceOrder_PreValid also applies product rules at the end: CO limits the order type, and BO
 * requires an LTP/ATP choice and a valid unit and positive amount for the square-off and stop-loss
 * legs. ModifyOrder_PreValid checks only quantity, order type, price and the criteria flag.
 */
using System;

namespace CSNestDotNet
{
    public partial class CSNest {
        internal void PlaceOrder_PreValid(ref string sExchSeg, ref string sAccountId, ref string sOrdDuration, ref string sCustFirm, ref string sProduct,
            ref string sOrdType, ref string sTrdSymbol, ref string sTransType, ref int iQuantity, ref double dPrice, ref double dTriggerPrice,
            ref int iDiscQuantity, ref string sStrategyCode, ref string sWarehouseLoc, ref string sGuiOrdId, ref string sGuiOrgOrdId,
            ref string sPCode, ref string sBasketId, ref string sWaveId, ref string sLineId, ref string sUniqueKey, ref int iClassification, 
            ref string sStrategyId, ref string sStrTrgSeqNo, ref int iMktProtectionPrice, ref string sToken, ref double dTickUpSqrOff, 
            ref double dTickDownStopLoss, ref double dTrailingTickStopLoss, ref int iTickSize, ref string sLtpOrAtp, ref string sSqrOffAbsOrTick,
            ref string sSLAbsOrTick, ref string sTrailTickYesNo, ref string sVendorCode, ref string sGTDValidity, ref string sLoginSource,
			ref string sStrategyCategory, ref string sFlagToAddCategory, ref string sAuctionNo, ref string sCriteriaFlag) {

            sUniqueKey = sUniqueKey.Trim();
            sGuiOrgOrdId = sGuiOrgOrdId.Trim();
            sGuiOrdId = sGuiOrdId.Trim();
            // The token is only trimmed; no value is rejected.
            sToken = sToken.Trim();

            // Zero and negative quantities are rejected before any other field is validated.
            if (iQuantity <= 0) {
                throw new Exception("Invalid Quantity");
            }

            sOrdType = sOrdType.Trim();
            if (!CGeneral.lstOrderTypes.Contains(sOrdType)) {
                throw new Exception("Invalid OrderType");
            }

            // "SP" orders skip the price check, and every other type needs a price of at least
            // zero.
            if (sOrdType != "SP") {
                if (dPrice < (double)0.0) {
                    throw new Exception("Invalid Price");
                }
            }
            // Only order type "SL" gets the trigger-price check.
            if (sOrdType == "SL") {
                if (dTriggerPrice < (double)0.0) {
                    throw new Exception("Invalid TriggerPrice");
                }
            }
            if (iDiscQuantity < 0) {
                throw new Exception("Invalid DiscQuantity");
            }

            sExchSeg = sExchSeg.Trim();
            if (!CGeneral.dctExchSegs.ContainsKey(sExchSeg)) {
                throw new Exception("Invalid ExchSeg");
            }

            sAccountId = sAccountId.Trim();
            if (sAccountId == "") {
                throw new Exception("Invalid AccountId");
            }

            sOrdDuration = sOrdDuration.Trim();
            if (!CGeneral.lstOrderDurations.Contains(sOrdDuration)) {
                throw new Exception("Invalid OrdDuration");
            }

            sCustFirm = sCustFirm.Trim();
            if (sCustFirm != "C" && sCustFirm != "P") {
                throw new Exception("Invalid CustFirm");
            }
            // Only client ("C") orders must use an account from lstClientsAsgn; "P" orders skip
            // this check.
            if (sCustFirm != "P" && !CGeneral.lstClientsAsgn.Contains(sAccountId)) {
                throw new Exception("AccountId (" + sAccountId + ") is not mapped to this dealer");
            }

            sProduct = sProduct.Trim();
            if (!CGeneral.lstProductTypes.Contains(sProduct)) {
                throw new Exception("Invalid Product");
            }

            sTrdSymbol = sTrdSymbol.Trim();

            sTransType = sTransType.Trim();
            if (!CGeneral.lstTransTypes.Contains(sTransType)) {
                throw new Exception("Invalid TransType");
            }

            sStrategyCode = sStrategyCode.Trim();
            sWarehouseLoc = sWarehouseLoc.Trim();
            sPCode = sPCode.Trim();
            sBasketId = sBasketId.Trim();
            sWaveId = sWaveId.Trim();
            sLineId = sLineId.Trim();
            sStrategyId = sStrategyId.Trim();
            sStrTrgSeqNo = sStrTrgSeqNo.Trim();
            // LtpOrAtp and TrailTickYesNo are uppercased, but the two unit strings are only
            // trimmed, so they must match "Absolute" or "Ticks" exactly in case.
            sLtpOrAtp = sLtpOrAtp.Trim().ToUpper();
            sSqrOffAbsOrTick = sSqrOffAbsOrTick.Trim();
            sTrailTickYesNo = sTrailTickYesNo.Trim().ToUpper();
            sSLAbsOrTick = sSLAbsOrTick.Trim();
            sVendorCode = sVendorCode.Trim();

            // These checks apply to every product and allow zero; the BO rules below require
            // values above zero where they apply.
            if (dTickUpSqrOff < (double)0.0) {
                throw new Exception("Invalid TickUpSqrOff");
            }
            if (dTickDownStopLoss < (double)0.0) {
                throw new Exception("Invalid TickDownStopLoss");
            }
            if (dTrailingTickStopLoss < (double)0.0) {
                throw new Exception("Invalid TrailingTickStopLoss");
            }
            if (iTickSize < 0) {
                throw new Exception("Invalid TickSize");
            }

            sGTDValidity = sGTDValidity.Trim();
            sLoginSource = sLoginSource.Trim();
            if (sLoginSource == "") {
                // An empty source becomes "COMAPI", and any other value gets the prefix, e.g.
                // "ABC" becomes "COMAPI-ABC".
                sLoginSource = "COMAPI";
            } else {
                sLoginSource = "COMAPI" + "-" + sLoginSource;
            }
            sStrategyCategory = sStrategyCategory.Trim();
            // The flag is normalised to "Y" or "N" and anything else is blanked, e.g. " y "
            // becomes "Y" and "x" becomes "".
            sFlagToAddCategory = sFlagToAddCategory.Trim().ToUpper() == "Y" || sFlagToAddCategory.Trim().ToUpper() == "N" ? sFlagToAddCategory.Trim().ToUpper() : "";

            sAuctionNo = sAuctionNo.Trim();

            // The criteria flag must end up "Y" or "N" after uppercasing, so an empty value
            // throws.
            sCriteriaFlag = sCriteriaFlag.Trim().ToUpper();
            if (sCriteriaFlag != "Y" && sCriteriaFlag != "N") {
                throw new Exception("Invalid CriteriaFlag");
            }

            // Product rules run only after all fields are normalised, so they compare trimmed
            // values.
            if (sProduct == "CO") {
                if (sOrdType != "MKT" && sOrdType != "L") {
                    throw new Exception("Invalid OrderType for CO");
                }
            }
            if (sProduct == "BO") {
                // BO needs "LTP" or "ATP", compared after uppercasing, so "ltp" passes.
                if (sLtpOrAtp != "LTP" && sLtpOrAtp != "ATP") {
                    throw new Exception("Invalid LtpOrAtp for BO");
                }
                // In "Absolute" mode the square-off amount and the tick size must both be
                // positive; "Ticks" needs only a positive amount; any other unit throws.
                switch(sSqrOffAbsOrTick) {
                    case "Absolute":
                        if (dTickUpSqrOff <= (double)0.0 || iTickSize <= 0) {
                            throw new Exception("Invalid TickUpSqrOff or TickSize for BO (SqrOffAbsOrTick=Absolute)");
                        }
                        break;

                    case "Ticks":
                        if (dTickUpSqrOff <= (double)0.0) {
                            throw new Exception("Invalid TickUpSqrOff for BO (SqrOffAbsOrTick=Ticks)");
                        }
                        break;

                    default:
                        throw new Exception("Invalid SqrOffAbsOrTick for BO");
                }
                
                // The stop-loss leg follows the same unit rules as square-off.
                switch(sSLAbsOrTick) {
                    case "Absolute":
                        if (dTickDownStopLoss <= (double)0.0 || iTickSize <= 0) {
                            throw new Exception("Invalid TickDownStopLoss or TickSize for BO (SLAbsOrTick=Absolute)");
                        }
                        // A trailing stop-loss is checked only when TrailTickYesNo is "Y" in
                        // Absolute mode; in Ticks mode it only has to be non-negative.
                        if (sTrailTickYesNo == "Y" && (dTrailingTickStopLoss <= (double)0.0 || iTickSize <= 0)) {
                            throw new Exception("Invalid TrailingTickStopLoss or TickSize for BO (SLAbsOrTick=Absolute, TrailTickYesNo=Y)");
                        }
                        break;

                    case "Ticks":
                        if (dTickDownStopLoss <= (double)0.0) {
                            throw new Exception("Invalid TickDownStopLoss for BO (SLAbsOrTick=Ticks)");
                        }
                        break;

                    default:
                        throw new Exception("Invalid SLAbsOrTick for BO");
                }
            }
		}

        /// <summary>
        /// The modify checks cover quantity, order type, non-negative price except "SP", and
        /// criteria flag; the other strings are only trimmed.
        /// </summary>
        internal void ModifyOrder_PreValid(
            ref string sNestOrdNum, ref double dPrice, ref int iQuantity, ref int iDiscQuantity, 
            ref string sOrdType, ref double dTriggerPrice, ref string sOrdDuration,
            ref string sGuiOrdId, ref string sGuiOrgOrdId, ref string sTrgSeqNo, ref int iMktProtectionPrice,
            ref string sGTDValidity, ref string sCriteriaFlag)
        {
            if (iQuantity <= 0) {
                throw new Exception("Invalid Quantity");
            }

            sOrdType = sOrdType.Trim();
            if (!CGeneral.lstOrderTypes.Contains(sOrdType)) {
                throw new Exception("Invalid OrderType");
            }

            if (sOrdType != "SP") {
                if (dPrice < (double)0.0) {
                    throw new Exception("Invalid Price");
                }
            }

            sOrdDuration = sOrdDuration.Trim();
            sNestOrdNum = sNestOrdNum.Trim();
            sGuiOrdId = sGuiOrdId.Trim();
            sGuiOrgOrdId = sGuiOrgOrdId.Trim();
            sTrgSeqNo = sTrgSeqNo.Trim();
            sGTDValidity = sGTDValidity.Trim();

            sCriteriaFlag = sCriteriaFlag.Trim().ToUpper();
            if (sCriteriaFlag != "Y" && sCriteriaFlag != "N") {
                throw new Exception("Invalid CriteriaFlag");
            }
        }
    }
}
