/*
 * Validates and normalises the arguments of a position conversion, trimming strings in place
 * through ref parameters. It throws an Exception with a message at the first rule that fails. It
 * also derives the exchange and segment from the dctExchSegs entry for the given segment, so
 * callers get both back through sExchange and sSegment. The old and new product, token, ids and
 * fill date and time are only trimmed.
 */
using System;

namespace CSNestDotNet
{
    public partial class CSNest {
        internal void PosConv_PreValid(ref string sAccountId, ref string sExchSeg, ref string sOldProduct, ref string sNewProduct, ref string sToken, 
            ref string sTransType, ref string sNestOrdNum, ref string sFillId, ref string sBranchId, ref string sBrokerId, ref string sCustomerFirm, 
            ref string sFillDate, ref string sFillTime, ref string sOrdDuration, ref string sTrdSymbol, ref string sOrderType, ref double dFillPrice, 
            ref long lFillQuantity, ref long lQuanToFill, ref short siFillLeg, ref string sExchange, ref string sSegment) {

            sAccountId = sAccountId.Trim();
            if (sAccountId == "") {
                throw new Exception("Invalid AccountId");
            }

            sExchSeg = sExchSeg.Trim();
            if (!CGeneral.dctExchSegs.ContainsKey(sExchSeg)) {
                throw new Exception("Invalid ExchSeg");
            }
            // Exchange and segment are taken from elements 0 and 1 of the dictionary entry,
            // replacing whatever the caller passed in.
            sExchange = CGeneral.dctExchSegs[sExchSeg][0];
            sSegment = CGeneral.dctExchSegs[sExchSeg][1];

            sOldProduct = sOldProduct.Trim();
            sNewProduct = sNewProduct.Trim();

            sToken = sToken.Trim();

            sTransType = sTransType.Trim();
            if (!CGeneral.lstTransTypes.Contains(sTransType)) {
                throw new Exception("Invalid TransType");
            }

            sNestOrdNum = sNestOrdNum.Trim();
            sFillId = sFillId.Trim();
            sBranchId = sBranchId.Trim();
            sBrokerId = sBrokerId.Trim();

            sCustomerFirm = sCustomerFirm.Trim();
            if (sCustomerFirm != "C" && sCustomerFirm != "P") {
                throw new Exception("Invalid CustomerFirm");
            }
            // Client ("C") conversions need the account to be assigned to this login, while "P"
            // skips the check.
            if (sCustomerFirm != "P" && !CGeneral.lstClientsAsgn.Contains(sAccountId)) {
                throw new Exception("AccountId (" + sAccountId + ") is not mapped to this dealer");
            }

            sFillDate = sFillDate.Trim();
            sFillTime = sFillTime.Trim();

            sOrdDuration = sOrdDuration.Trim();
            if (!CGeneral.lstOrderDurations.Contains(sOrdDuration)) {
                throw new Exception("Invalid OrdDuration");
            }

            sTrdSymbol = sTrdSymbol.Trim();

            sOrderType = sOrderType.Trim();
            if (!CGeneral.lstOrderTypes.Contains(sOrderType)) {
                throw new Exception("Invalid OrderType");
            }

            // A fill price of zero is accepted and only negatives are rejected.
            if (dFillPrice < 0.0) {
                throw new Exception("Invalid FillPrice");
            }

            // Both quantities must be at least 1.
            if (lFillQuantity <= 0) {
                throw new Exception("Invalid FillQuantity");
            }

            if (lQuanToFill <= 0) {
                throw new Exception("Invalid QuanToFill");
            }
        }
    }
}
