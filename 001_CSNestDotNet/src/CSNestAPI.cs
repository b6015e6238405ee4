/*
 * Validates and normalizes order, alert and margin-check arguments, and builds and queues holdings
 * and IPO requests. The internal *_PreValid methods trim their ref arguments in place, replace
 * some inputs with the values later requests carry, and throw an Exception naming the first rule
 * broken, so a caller gets back either cleaned values or an error. The public request methods
 * share one pattern: check CGeneral.bLoginSuccess, trim inputs, build an OMNM message for a named
 * API method, add keyed fields, and pass it with a new callback object to
 * COmne.oInterDDEngine.addRq. Any exception inside them is reported through
 * CGeneral.oINestRespCB.ErrorNotify rather than thrown to the caller.
 */
using System;
using System.Linq;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    public partial class CSNest
    {
		#region PreValidNUpdateMethods

		/// <summary>
		/// Checks and normalizes position-conversion arguments; every string comes back trimmed
		/// through ref, and sExchange and sSegment are outputs whose incoming values are
		/// overwritten. A null string argument makes Trim throw a NullReferenceException, which
		/// propagates like the validation exceptions.
		/// </summary>
		internal void PartialPosConv_PreValid(ref string sAccountId, ref string sToken, ref string sTrdSymbol, ref string sExchSeg, ref string sTransType, ref string sOldProduct, ref string sNewProduct, ref string sBranchId, ref string sBrokerId, ref string sType, ref string sNetQtyYesNo, ref string sCustFirm, ref long lQuanToFill, ref string sExchange, ref string sSegment)
        {
            sAccountId = sAccountId.Trim();
            if (sAccountId == "") { throw new Exception("Invalid AccountId"); }

            sExchSeg = sExchSeg.Trim();
            // The exchange-segment key must be trimmed before the lookup, so " NSE " style input
            // still matches; the looked-up value's element 0 becomes the exchange and element 1
            // the segment.
            if (!CGeneral.dctExchSegs.ContainsKey(sExchSeg)) { throw new Exception("Invalid ExchSeg"); }
            sExchange = CGeneral.dctExchSegs[sExchSeg][0];
            sSegment = CGeneral.dctExchSegs[sExchSeg][1];

            sOldProduct = sOldProduct.Trim();
            sNewProduct = sNewProduct.Trim();
            // Both products are trimmed first, so values that differ only by surrounding spaces
            // are rejected as equal.
            if (sOldProduct == sNewProduct) { throw new Exception("NewProduct cannot be same as OldProduct"); }

            sToken = sToken.Trim();

            // Uppercasing before the list check makes the transaction type case-insensitive here,
            // unlike in CheckMargin_PreValid, which only trims.
            sTransType = sTransType.Trim().ToUpper();
            if (!(CGeneral.lstTransTypes.Contains(sTransType))) { throw new Exception("Invalid TransType"); }

            sBranchId = sBranchId.Trim();

            sBrokerId = sBrokerId.Trim();

            sCustFirm = sCustFirm.Trim().ToUpper();
            // Only "C" and "P" pass, after trimming and uppercasing; for example " c " becomes
            // "C".
            if (sCustFirm != "C" && sCustFirm != "P") { throw new Exception("Invalid CustomerFirm"); }
            // Runs after sAccountId was trimmed, so the mapping lookup uses the cleaned id. A "P"
            // value skips this check entirely; a "C" value requires the account to be in
            // CGeneral.lstClientsAsgn.
            if (sCustFirm != "P" && !(CGeneral.lstClientsAsgn.Contains(sAccountId))) { throw new Exception("AccountId (" + sAccountId + ") is not mapped to this dealer"); }

            sTrdSymbol = sTrdSymbol.Trim();
            // Zero and negative quantities are rejected; the value is not otherwise changed.
            if (lQuanToFill <= 0) { throw new Exception("Invalid QuanToFill"); }

            sType = sType.Trim().ToUpper();

            sNetQtyYesNo = sNetQtyYesNo.Trim().ToUpper();
        }

        /// <summary>
        /// Validates a market alert request and replaces the source name with the code sent for it.
        /// The incoming order of checks decides which message is thrown when several fields are
        /// bad.
        /// </summary>
        internal void SetAlert_PreValid(ref string sExchSeg, ref string sSymbol, ref string sSource, ref string sTargetId, ref string sOperation, ref string sModeOfIntimation, ref string sAlertValidity, ref string sEmailAddr, ref string sCellAddr)
        {
            sExchSeg = sExchSeg.Trim();
            if (!(CGeneral.dctExchSegs.ContainsKey(sExchSeg))) { throw new Exception("Invalid ExchSeg"); }

            sSymbol = sSymbol.Trim();
            if (sSymbol == "") { throw new Exception("Invalid Symbol"); }

            sSource = sSource.Trim();
            // The source is matched case-sensitively after trimming; any name outside these five
            // throws, and a matched name is replaced by its code, e.g. "SLTP" becomes "6".
            switch (sSource)
            {
                case "SLTP":
                    sSource = "6"; break;
                case "TTVOLFD":
                    sSource = "32"; break;
                case "TTVALFD":
                    sSource = "44444"; break;
                case "SVWAP":
                    sSource = "10802"; break;
                case "INDXALRT":
                    sSource = "59375"; break;
                default:
                    throw new Exception("Invalid Source");
            }

            sTargetId = sTargetId.Trim();
            if (sTargetId == "") { throw new Exception("Invalid TargetId"); }

            sOperation = sOperation.Trim();
            if (sOperation == "") { throw new Exception("Invalid Operation"); }

            sModeOfIntimation = sModeOfIntimation.Trim();
            if (sModeOfIntimation == "") { throw new Exception("Invalid ModeOfIntimation"); }

            // The validity is only trimmed; an empty value is accepted.
            sAlertValidity = sAlertValidity.Trim();

            sEmailAddr = sEmailAddr.Trim();
            // Both addresses are trimmed before the mode switch, so an address of only spaces
            // counts as missing.
            sCellAddr = sCellAddr.Trim();
            // The mode is matched case-sensitively. Each combined mode needs both addresses, and
            // the email check runs first, so with both missing the message is "EmailAddr
            // required". A non-empty mode not listed here passes with no address required.
            switch (sModeOfIntimation)
            {
                case "EMAIL":
                case "EMAILTWS":
                    if (sEmailAddr == "") { throw new Exception("EmailAddr required"); } break;
                case "SMS":
                case "CELLTWS":
                    if (sCellAddr == "") { throw new Exception("CellAddr required"); } break;
                case "EMAILSMS":
                case "EMAILCELLTWS":
                    if (sEmailAddr == "") { throw new Exception("EmailAddr required"); }
                    if (sCellAddr == "") { throw new Exception("CellAddr required"); } break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same checks and source mapping as SetAlert_PreValid, with a required, trimmed sAlertId
        /// added at the end, so an empty alert id is reported only after every other field has
        /// passed.
        /// </summary>
        internal void ModifyAlert_PreValid(ref string sExchSeg, ref string sSymbol, ref string sSource, ref string sTargetId, ref string sOperation, ref string sModeOfIntimation, ref string sAlertValidity, ref string sEmailAddr, ref string sCellAddr, ref string sAlertId)
        {
            sExchSeg = sExchSeg.Trim();
            if (!(CGeneral.dctExchSegs.ContainsKey(sExchSeg))) { throw new Exception("Invalid ExchSeg"); }

            sSymbol = sSymbol.Trim();
            if (sSymbol == "") { throw new Exception("Invalid Symbol"); }

            sSource = sSource.Trim();
            switch (sSource)
            {
                case "SLTP":
                    sSource = "6"; break;
                case "TTVOLFD":
                    sSource = "32"; break;
                case "TTVALFD":
                    sSource = "44444"; break;
                case "SVWAP":
                    sSource = "10802"; break;
                case "INDXALRT":
                    sSource = "59375"; break;
                default:
                    throw new Exception("Invalid Source");
            }

            sTargetId = sTargetId.Trim();
            if (sTargetId == "") { throw new Exception("Invalid TargetId"); }

            sOperation = sOperation.Trim();
            if (sOperation == "") { throw new Exception("Invalid Operation"); }

            sModeOfIntimation = sModeOfIntimation.Trim();
            if (sModeOfIntimation == "") { throw new Exception("Invalid ModeOfIntimation"); }

            sAlertValidity = sAlertValidity.Trim();

            sEmailAddr = sEmailAddr.Trim();
            sCellAddr = sCellAddr.Trim();
            switch (sModeOfIntimation)
            {
                case "EMAIL":
                case "EMAILTWS":
                    if (sEmailAddr == "") { throw new Exception("EmailAddr required"); } break;
                case "SMS":
                case "CELLTWS":
                    if (sCellAddr == "") { throw new Exception("CellAddr required"); } break;
                case "EMAILSMS":
                case "EMAILCELLTWS":
                    if (sEmailAddr == "") { throw new Exception("EmailAddr required"); }
                    if (sCellAddr == "") { throw new Exception("CellAddr required"); } break;
                default:
                    break;
            }

            // Checked last, after the mode and address rules.
            sAlertId = sAlertId.Trim();
            if (sAlertId == "") { throw new Exception("Invalid AlertId"); }
        }

        /// <summary>
        /// Validates an order-status alert. Unlike the market alert checks there is no exchange
        /// segment or symbol; the source name alone decides sSource, sTargetId and sOperation.
        /// </summary>
        internal void SetOrderAlert_PreValid(ref string sNestOrderNo, ref string sSource, ref string sTargetId, ref string sOperation, ref string sModeOfIntimation, ref string sAlertValidity, ref string sEmailAddr, ref string sCellAddr)
        {
            sNestOrderNo = sNestOrderNo.Trim();
            if (sNestOrderNo == "") { throw new Exception("Invalid NestOrderNo"); }

            sSource = sSource.Trim();
            // Each accepted name overwrites sTargetId and sOperation, so whatever the caller
            // passed for those two is discarded; for example "FILL" yields source "20001", target
            // "fill" and operation "==". Several names share one source code and are told apart
            // only by the target.
            switch (sSource)
            {
                case "CANCEL":
                    sSource = "10303"; sTargetId = "cancelled"; sOperation = "=="; break;
                case "COMPLETE":
                    sSource = "10303"; sTargetId = "complete"; sOperation = "=="; break;
                case "REJECT":
                    sSource = "10303"; sTargetId = "rejected"; sOperation = "=="; break;
                case "FILL":
                    sSource = "20001"; sTargetId = "fill"; sOperation = "=="; break;
                case "TRIGGER":
                    sSource = "20001"; sTargetId = "trigger"; sOperation = "=="; break;
				case "MODIFY":
					sSource = "10303"; sTargetId = "modified"; sOperation = "=="; break;
				default:
                    throw new Exception("Invalid Source");
            }

            // The mode and address rules below match those in SetAlert_PreValid.
            sModeOfIntimation = sModeOfIntimation.Trim();
            if (sModeOfIntimation == "") { throw new Exception("Invalid ModeOfIntimation"); }

            sAlertValidity = sAlertValidity.Trim();

            sEmailAddr = sEmailAddr.Trim();
            sCellAddr = sCellAddr.Trim();
            switch (sModeOfIntimation)
            {
                case "EMAIL":
                case "EMAILTWS":
                    if (sEmailAddr == "") { throw new Exception("EmailAddr required"); } break;
                case "SMS":
                case "CELLTWS":
                    if (sCellAddr == "") { throw new Exception("CellAddr required"); } break;
                case "EMAILSMS":
                case "EMAILCELLTWS":
                    if (sEmailAddr == "") { throw new Exception("EmailAddr required"); }
                    if (sCellAddr == "") { throw new Exception("CellAddr required"); } break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same mapping and checks as SetOrderAlert_PreValid, followed by a required, trimmed
        /// sAlertId.
        /// </summary>
        internal void ModifyOrderAlert_PreValid(ref string sNestOrderNo, ref string sSource, ref string sTargetId, ref string sOperation, ref string sModeOfIntimation, ref string sAlertValidity, ref string sEmailAddr, ref string sCellAddr, ref string sAlertId)
        {
            sNestOrderNo = sNestOrderNo.Trim();
            if (sNestOrderNo == "") { throw new Exception("Invalid NestOrderNo"); }

            sSource = sSource.Trim();
            // As in SetOrderAlert_PreValid, the caller's sTargetId and sOperation are replaced for
            // every accepted source name.
            switch (sSource)
            {
                case "CANCEL":
                    sSource = "10303"; sTargetId = "cancelled"; sOperation = "=="; break;
                case "COMPLETE":
                    sSource = "10303"; sTargetId = "complete"; sOperation = "=="; break;
                case "REJECT":
                    sSource = "10303"; sTargetId = "rejected"; sOperation = "=="; break;
                case "FILL":
                    sSource = "20001"; sTargetId = "fill"; sOperation = "=="; break;
				case "TRIGGER":
					sSource = "20001"; sTargetId = "trigger"; sOperation = "=="; break;
				case "MODIFY":
					sSource = "10303"; sTargetId = "modified"; sOperation = "=="; break;
				default:
                    throw new Exception("Invalid Source");
            }

            sModeOfIntimation = sModeOfIntimation.Trim();
            if (sModeOfIntimation == "") { throw new Exception("Invalid ModeOfIntimation"); }

            sAlertValidity = sAlertValidity.Trim();

            sEmailAddr = sEmailAddr.Trim();
            sCellAddr = sCellAddr.Trim();
            switch (sModeOfIntimation)
            {
                case "EMAIL":
                case "EMAILTWS":
                    if (sEmailAddr == "") { throw new Exception("EmailAddr required"); } break;
                case "SMS":
                case "CELLTWS":
                    if (sCellAddr == "") { throw new Exception("CellAddr required"); } break;
                case "EMAILSMS":
                case "EMAILCELLTWS":
                    if (sEmailAddr == "") { throw new Exception("EmailAddr required"); }
                    if (sCellAddr == "") { throw new Exception("CellAddr required"); } break;
                default:
                    break;
            }

            // Checked only after the source, mode and address rules pass.
            sAlertId = sAlertId.Trim();
            if (sAlertId == "") { throw new Exception("Invalid AlertId"); }
        }

        /// <summary>
        /// Only trims the SIP order arguments and decorates the login source; no value is rejected
        /// here, apart from a null string making Trim throw.
        /// </summary>
        internal void PlaceEquitySipOrder_PreValid(ref string sAcctId, ref string sExchSeg, ref string sSymbol, ref string sTradSymbol, ref string sTransType, ref string sPriceType, ref string sProduct, ref string sTypeofQty, ref string sValue, ref string sExecFrequency, ref string sStartDate, ref string sTenureCount, ref string sCustmFirm, ref string sOrdDuration, ref string sBroker, ref string sBranchId, ref string sLoginSource, ref string sExecMode)
        {
            sAcctId = sAcctId.Trim();
            sExchSeg = sExchSeg.Trim();
            sSymbol = sSymbol.Trim();
            sTradSymbol = sTradSymbol.Trim();
            sTransType = sTransType.Trim();
            sPriceType = sPriceType.Trim();
            sProduct = sProduct.Trim();
            sTypeofQty = sTypeofQty.Trim();
            sValue = sValue.Trim();
            sExecFrequency = sExecFrequency.Trim();
            sStartDate = sStartDate.Trim();
            sTenureCount = sTenureCount.Trim();
            sCustmFirm = sCustmFirm.Trim();
            sOrdDuration = sOrdDuration.Trim();
            sBroker = sBroker.Trim();
            sBranchId = sBranchId.Trim();
            sLoginSource = sLoginSource.Trim();
            // An empty login source becomes "COMAPI" and "XYZ" becomes "COMAPI-XYZ". Because the
            // result is written back through ref, calling this twice on the same variables yields
            // "COMAPI-COMAPI-XYZ".
            if (sLoginSource == "") { sLoginSource = "COMAPI"; } else { sLoginSource = "COMAPI-" + sLoginSource; }
            sExecMode = sExecMode.Trim();
        }



        /// <summary>
        /// Validates a margin-check request: general range checks for all products first, then
        /// tighter rules for "CO" and "BO". sExchange and sSegment are outputs filled from the
        /// exchange-segment table.
        /// </summary>
        internal void CheckMargin_PreValid(ref string sExchSeg, ref string sAccountId, ref string sProduct, ref string sOrdType, ref string sTransType, ref int iQuantity, ref double dPrice, ref double dTriggerPrice, ref string sToken, ref double dTickUpSqrOff, ref double dTickDownStopLoss, ref double dTrailingTickStopLoss, ref int iTickSize, ref string sSqrOffAbsOrTick, ref string sSLAbsOrTick, ref string sTrailTickYesNo, ref string sExchange, ref string sSegment)
        {
            sExchSeg = sExchSeg.Trim();
            if (!(CGeneral.dctExchSegs.ContainsKey(sExchSeg))) { throw new Exception("Invalid ExchSeg"); }
            sExchange = CGeneral.dctExchSegs[sExchSeg][0];
            sSegment = CGeneral.dctExchSegs[sExchSeg][1];

            sAccountId = sAccountId.Trim();
            if (sAccountId == "") { throw new Exception("Invalid AccountId"); }

            sProduct = sProduct.Trim();
            if (!(CGeneral.lstProductTypes.Contains(sProduct))) { throw new Exception("Invalid Product"); }

            sOrdType = sOrdType.Trim();
            if (!(CGeneral.lstOrderTypes.Contains(sOrdType))) { throw new Exception("Invalid OrderType"); }
            // An "SP" order may carry a negative price; for every other type only negative prices
            // fail, so a price of zero passes.
            if (sOrdType != "SP" && dPrice < 0) { throw new Exception("Invalid Price"); }
            // The trigger price is checked only for "SL"; zero is accepted.
            if (sOrdType == "SL")
            {
                if (dTriggerPrice < 0) { throw new Exception("Invalid TriggerPrice"); }
            }

            sTransType = sTransType.Trim();
            if (!(CGeneral.lstTransTypes.Contains(sTransType))) { throw new Exception("Invalid TransType"); }

            // Checked after the order type, so a bad order type is reported before a bad quantity.
            if (iQuantity <= 0) { throw new Exception("Invalid Quantity"); }

            sToken = sToken.Trim();
            if (sToken == "") { throw new Exception("Invalid Token"); }

            // These four checks apply to every product and allow zero; the "BO" block below
            // requires some of them to be strictly positive.
            if (dTickUpSqrOff < 0) { throw new Exception("Invalid TickUpSqrOff"); }
            if (dTickDownStopLoss < 0) { throw new Exception("Invalid TickDownStopLoss"); }
            if (dTrailingTickStopLoss < 0) { throw new Exception("Invalid TrailingTickStopLoss"); }
            if (iTickSize < 0) { throw new Exception("Invalid TickSize"); }
            sSqrOffAbsOrTick = sSqrOffAbsOrTick.Trim();
            sSLAbsOrTick = sSLAbsOrTick.Trim();
            // Uppercasing lets "y" count as "Y" in the trailing-stop check below; the two Abs/Tick
            // strings are only trimmed and must match "Absolute" or "Ticks" exactly.
            sTrailTickYesNo = sTrailTickYesNo.Trim().ToUpper();
            // A "CO" product only allows "MKT" or "L" order types, on top of the list check above.
            if (sProduct == "CO")
            {
                if (!(sOrdType == "MKT" || sOrdType == "L")) { throw new Exception("Invalid OrderType for CO"); }
            }

            // For "BO" both mode strings must be "Absolute" or "Ticks". "Absolute" also needs a
            // positive tick size, "Ticks" does not. Example: square-off "Ticks" with dTickUpSqrOff
            // 2 passes, then stop-loss "Absolute" with dTickDownStopLoss 1.5 and iTickSize 0
            // throws. Other products skip this block, so empty mode strings are fine for them.
            if (sProduct == "BO")
            {
                switch (sSqrOffAbsOrTick)
                {
                    case "Absolute":
                        if (dTickUpSqrOff <= 0 || iTickSize <= 0) { throw new Exception("Invalid TickUpSqrOff or TickSize for BO (SqrOffAbsOrTick=Absolute)"); } break;
                    case "Ticks":
                        if (dTickUpSqrOff <= 0) { throw new Exception("Invalid TickUpSqrOff for BO (SqrOffAbsOrTick=Ticks)"); } break;
                    default:
                        throw new Exception("Invalid SqrOffAbsOrTick for BO");
                }
                switch (sSLAbsOrTick)
                {
                    case "Absolute":
                        if (dTickDownStopLoss <= 0 || iTickSize <= 0) { throw new Exception("Invalid TickDownStopLoss or TickSize for BO (SLAbsOrTick=Absolute)"); }
                        // The trailing stop is validated only when the stop-loss mode is
                        // "Absolute"; with "Ticks" the trailing values are not checked.
                        if (sTrailTickYesNo == "Y") { if (dTrailingTickStopLoss <= 0 || iTickSize <= 0) { throw new Exception("Invalid TrailingTickStopLoss or TickSize for BO (SLAbsOrTick=Absolute, TrailTickYesNo=Y)"); } } break;
                    case "Ticks":
                        if (dTickDownStopLoss <= 0) { throw new Exception("Invalid TickDownStopLoss for BO (SLAbsOrTick=Ticks)"); } break;
                    default:
                        throw new Exception("Invalid SLAbsOrTick for BO");
                }
            }
        }
		#endregion

		#region GetHoldings

		/// <summary>
		/// Queues a holdings request for an account. The sMode argument is neither trimmed nor
		/// validated, and the account id may be empty here, unlike in GetT1Holdings.
		/// </summary>
		public void GetViewHoldings(string sAccountId, string sBroker, string sProduct, string sMode)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    sAccountId = sAccountId.Trim();
                    sBroker = sBroker.Trim();
                    sProduct = sProduct.Trim();
                    GetViewHoldingsCB oGetViewHoldingsCB = new GetViewHoldingsCB();
                    OMNM oOMNM;
                    String sApiMethodName;
                    object oInfoMap = new object();
                    // Only the exact string "MF" selects the MF method; anything else, including "
                    // MF" or "mf", sends the plain holdings request.
                    sApiMethodName = (sMode == "MF") ? "om_get_holdings_mf" : "om_get_holdings";
                    oOMNM = new OMNM((new OMRequest(sApiMethodName).OMgetRqMsg()));
                    oOMNM.OMaddData(54001, sAccountId);
                    oOMNM.OMaddData(64056, sBroker);
                    oOMNM.OMaddData(64030, sProduct);
                    oOMNM.OMaddData(54247, CGeneral.sLoginId);

                    // The trimmed account id is stored on the callback object before it is handed
                    // to addRq, so it is already set when that object is used.
                    oGetViewHoldingsCB.sAccountIdPersist = sAccountId;

                    // The request is queued together with the callback object; this method returns
                    // without a result, and oInfoMap is a bare object passed along unchanged.
                    COmne.oInterDDEngine.addRq(oOMNM, oGetViewHoldingsCB, oInfoMap);
                    CGeneral.PushLog("Request sent: " + sApiMethodName);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oEx)
            {
                // Catches the not-logged-in exception above as well as any error raised while
                // building or queuing the request, and reports it with code 0 and the method name
                // as prefix; nothing is rethrown.
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetViewHoldings]: " + oEx.Message);
            }
        }

        /// <summary>
        /// Queues a T1 holdings request. An empty account id is rejected, while an empty product
        /// falls back to "CNC".
        /// </summary>
        public void GetT1Holdings(string sAccountId, string sProduct)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    sAccountId = sAccountId.Trim();
                    if (sAccountId == "") { throw new Exception("Invalid AccountId"); }
                    sProduct = sProduct.Trim();
                    if (sProduct == "") { sProduct = "CNC"; }
                    GetT1HoldingsCB oGetT1HoldingsCB = new GetT1HoldingsCB();
                    OMNM oOMNM;
                    String sApiMethodName;
                    object oInfoMap = new object();
                    sApiMethodName = "om_get_btst_holdings";
                    oOMNM = new OMNM((new OMRequest(sApiMethodName).OMgetRqMsg()));
                    oOMNM.OMaddData(54247, CGeneral.sLoginId);
                    // The broker comes from CGeneral.sBroker, not from an argument as in
                    // GetViewHoldings.
                    oOMNM.OMaddData(64056, CGeneral.sBroker);
                    oOMNM.OMaddData(54001, sAccountId);
                    oOMNM.OMaddData(64030, sProduct);

                    oGetT1HoldingsCB.sAccountIdPersist = sAccountId;

                    COmne.oInterDDEngine.addRq(oOMNM, oGetT1HoldingsCB, oInfoMap);
                    CGeneral.PushLog("Request sent: " + sApiMethodName);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oEx)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetT1Holdings]: " + oEx.Message);
            }
        }

		/// <summary>
		/// Queues an IPO order-book query. Apart from the login id, every filter is optional and is
		/// added only when it is non-empty after trimming.
		/// </summary>
		public void IpoOrderBook(string sAccountid, string sIssueId, string sExchSeg, string sAppNum, string sFromDate, string sToDate)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					sAccountid = sAccountid.Trim();
					sIssueId = sIssueId.Trim();
					sExchSeg = sExchSeg.Trim();
					sAppNum = sAppNum.Trim();
					sFromDate = sFromDate.Trim();
					sToDate = sToDate.Trim();
					
					IpoOrderBookCB oIpoOrderBookCB = new IpoOrderBookCB();
					OMNM oOMNM;
					String sApiMethodName;
					object oInfoMap = new object();
					sApiMethodName = "get_ipo_order_book"; 
					oOMNM = new OMNM((new OMRequest(sApiMethodName).OMgetRqMsg()));
					oOMNM.OMaddData(31003, CGeneral.sLoginId);

					// Empty filters are left out of the message rather than sent as empty values.
					// The dates go out as given, with no format check.
					if (sAccountid != "") { oOMNM.OMaddData(54001, sAccountid); }
					if (sIssueId != "") { oOMNM.OMaddData(63032, sIssueId); }
					if (sExchSeg != "") { oOMNM.OMaddData(63001, sExchSeg); }
					if (sAppNum != "") { oOMNM.OMaddData(64820, sAppNum); }
					if (sFromDate != "") { oOMNM.OMaddData(49148, sFromDate); }
					if (sToDate != "") { oOMNM.OMaddData(65091, sToDate); }

					COmne.oInterDDEngine.addRq(oOMNM, oIpoOrderBookCB, oInfoMap);
					CGeneral.PushLog("Request sent: " + sApiMethodName);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception oEx)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[IpoOrderBook]: " + oEx.Message);
			}
		}

		/// <summary>
		/// Queues an IPO order cancellation. The four numeric arguments are always sent, while each
		/// string field is added only when it is non-empty after trimming.
		/// </summary>
		public void IpoCancelOrder(string sAccountid, string sIssueId, string sTransType, string sAvgFlag, string sCutoff, string sCompMultiplier, string sRefundType, string sBidNo, string sDpAcctNo, string sExchSeg, string sExecuteBroker, string sBankAcctNo, string sBankName, string sBankBranchName, string sBankAddress, string sAppNum, double dPrice, double dMarginRate, long lBuyQty, long lOrdMinQty)
		{
            try
            {
                if (CGeneral.bLoginSuccess)
                {
					sAccountid = sAccountid.Trim();
					sIssueId = sIssueId.Trim();
					sTransType = sTransType.Trim();
					sAvgFlag = sAvgFlag.Trim();
					sCutoff = sCutoff.Trim();
					sCompMultiplier = sCompMultiplier.Trim();
					sRefundType = sRefundType.Trim();
					sBidNo = sBidNo.Trim();
					sDpAcctNo = sDpAcctNo.Trim();
					sExchSeg = sExchSeg.Trim();
					sExecuteBroker = sExecuteBroker.Trim();
					sBankAcctNo = sBankAcctNo.Trim();
					sBankName = sBankName.Trim();
					sBankBranchName = sBankBranchName.Trim();
					sBankAddress = sBankAddress.Trim();
					sAppNum = sAppNum.Trim();

					IpoCancelOrderCB oIpoCancelOrderCB = new IpoCancelOrderCB();
					OMNM oOMNM;
					String sApiMethodName;
					object oInfoMap = new object();
					sApiMethodName = "cancel_ipo_order";
					oOMNM = new OMNM((new OMRequest(sApiMethodName).OMgetRqMsg()));
					oOMNM.OMaddData(31003, CGeneral.sLoginId);
					// The numbers are converted with the current culture, so 105.5 may be sent as
					// "105,5" under a culture that uses a comma for decimals. Zero values are sent
					// as "0" rather than omitted.
					oOMNM.OMaddData(10852, dPrice.ToString().Trim());
					oOMNM.OMaddData(54103, dMarginRate.ToString().Trim());
					oOMNM.OMaddData(54260, lBuyQty.ToString().Trim());
					oOMNM.OMaddData(49246, lOrdMinQty.ToString().Trim());
					if (sAccountid != "") { oOMNM.OMaddData(54001, sAccountid); }
					if (sIssueId != "") { oOMNM.OMaddData(63032, sIssueId); }
					if (sTransType != "") { oOMNM.OMaddData(12003, sTransType); }
					if (sAvgFlag != "") { oOMNM.OMaddData(63058, sAvgFlag); }
					if (sCutoff != "") { oOMNM.OMaddData(63059, sCutoff); }
					if (sCompMultiplier != "") { oOMNM.OMaddData(10027, sCompMultiplier); }
					if (sRefundType != "") { oOMNM.OMaddData(30023, sRefundType); }
					if (sBidNo != "") { oOMNM.OMaddData(50110, sBidNo); }
					if (sDpAcctNo != "") { oOMNM.OMaddData(64966, sDpAcctNo); }
					if (sExchSeg != "") { oOMNM.OMaddData(63001, sExchSeg); }
					if (sExecuteBroker != "") { oOMNM.OMaddData(10332, sExecuteBroker); }
					if (sBankAcctNo != "") { oOMNM.OMaddData(64953, sBankAcctNo); }
					if (sBankName != "") { oOMNM.OMaddData(64911, sBankName); }
					if (sBankBranchName != "") { oOMNM.OMaddData(64969, sBankBranchName); }
					if (sBankAddress != "") { oOMNM.OMaddData(64954, sBankAddress); }
					if (sAppNum != "") { oOMNM.OMaddData(64820, sAppNum); }
					 
					COmne.oInterDDEngine.addRq(oOMNM, oIpoCancelOrderCB, oInfoMap);
					CGeneral.PushLog("Request sent: " + sApiMethodName);
                }
                else
                {
                    throw new Exception("Not yet logged in.");
                }
            }
            catch (Exception oEx)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[IpoCancelOrder]: " + oEx.Message);
            }
        }

		/// <summary>
		/// Queues an IPO order-history query. Unlike the other IPO requests, it adds no login id
		/// and no numeric fields; each string is added only when it is non-empty after trimming.
		/// </summary>
		public void IpoHistoryOrder(string sAccountid, string sIssueId, string sExchSeg, string sAppNum, string sEmailAddr)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					sAccountid = sAccountid.Trim();
					sIssueId = sIssueId.Trim();
					sExchSeg = sExchSeg.Trim();
					sAppNum = sAppNum.Trim();
					sEmailAddr = sEmailAddr.Trim();

					IpoHistoryOrderCB oIpoHistoryOrderCB = new IpoHistoryOrderCB();
					OMNM oOMNM;
					String sApiMethodName;
					object oInfoMap = new object();
					sApiMethodName = "get_ipo_order_hist";
					oOMNM = new OMNM((new OMRequest(sApiMethodName).OMgetRqMsg()));
					if (sAccountid != "") { oOMNM.OMaddData(54001, sAccountid); }
					if (sIssueId != "") { oOMNM.OMaddData(63032, sIssueId); }
					if (sExchSeg != "") { oOMNM.OMaddData(63001, sExchSeg); }
					if (sAppNum != "") { oOMNM.OMaddData(64820, sAppNum); }
					// The email address is sent under key 50110, the same key IpoCancelOrder and
					// IpoModifyOrder use for sBidNo.
					if (sEmailAddr != "") { oOMNM.OMaddData(50110, sEmailAddr); }

					COmne.oInterDDEngine.addRq(oOMNM, oIpoHistoryOrderCB, oInfoMap);
					CGeneral.PushLog("Request sent: " + sApiMethodName);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception oEx)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[IpoHistoryOrder]: " + oEx.Message);
			}
		}

		/// <summary>
		/// Builds the same fields in the same way as IpoCancelOrder and differs only in the API
		/// method name and the callback type, so a change to one is likely needed in the other.
		/// </summary>
		public void IpoModifyOrder(string sAccountid, string sIssueId, string sTransType, string sAvgFlag, string sCutoff, string sCompMultiplier, string sRefundType, string sBidNo, string sDpAcctNo, string sExchSeg, string sExecuteBroker, string sBankAcctNo, string sBankName, string sBankBranchName, string sBankAddress, string sAppNum, double dPrice, double dMarginRate, long lBuyQty, long lOrdMinQty)
		{
			try
			{
				if (CGeneral.bLoginSuccess)
				{
					sAccountid = sAccountid.Trim();
					sIssueId = sIssueId.Trim();
					sTransType = sTransType.Trim();
					sAvgFlag = sAvgFlag.Trim();
					sCutoff = sCutoff.Trim();
					sCompMultiplier = sCompMultiplier.Trim();
					sRefundType = sRefundType.Trim();
					sBidNo = sBidNo.Trim();
					sDpAcctNo = sDpAcctNo.Trim();
					sExchSeg = sExchSeg.Trim();
					sExecuteBroker = sExecuteBroker.Trim();
					sBankAcctNo = sBankAcctNo.Trim();
					sBankName = sBankName.Trim();
					sBankBranchName = sBankBranchName.Trim();
					sBankAddress = sBankAddress.Trim();
					sAppNum = sAppNum.Trim();

					IpoModifyOrderCB oIpoModifyOrderCB = new IpoModifyOrderCB();
					OMNM oOMNM;
					String sApiMethodName;
					object oInfoMap = new object();
					sApiMethodName = "modify_ipo_order";
					oOMNM = new OMNM((new OMRequest(sApiMethodName).OMgetRqMsg()));
					oOMNM.OMaddData(31003, CGeneral.sLoginId);
					// Numeric values use the current culture and are always sent, zeros included,
					// as in IpoCancelOrder.
					oOMNM.OMaddData(10852, dPrice.ToString().Trim());
					oOMNM.OMaddData(54103, dMarginRate.ToString().Trim());
					oOMNM.OMaddData(54260, lBuyQty.ToString().Trim());
					oOMNM.OMaddData(49246, lOrdMinQty.ToString().Trim());
					if (sAccountid != "") { oOMNM.OMaddData(54001, sAccountid); }
					if (sIssueId != "") { oOMNM.OMaddData(63032, sIssueId); }
					if (sTransType != "") { oOMNM.OMaddData(12003, sTransType); }
					if (sAvgFlag != "") { oOMNM.OMaddData(63058, sAvgFlag); }
					if (sCutoff != "") { oOMNM.OMaddData(63059, sCutoff); }
					if (sCompMultiplier != "") { oOMNM.OMaddData(10027, sCompMultiplier); }
					if (sRefundType != "") { oOMNM.OMaddData(30023, sRefundType); }
					if (sBidNo != "") { oOMNM.OMaddData(50110, sBidNo); }
					if (sDpAcctNo != "") { oOMNM.OMaddData(64966, sDpAcctNo); }
					if (sExchSeg != "") { oOMNM.OMaddData(63001, sExchSeg); }
					if (sExecuteBroker != "") { oOMNM.OMaddData(10332, sExecuteBroker); }
					if (sBankAcctNo != "") { oOMNM.OMaddData(64953, sBankAcctNo); }
					if (sBankName != "") { oOMNM.OMaddData(64911, sBankName); }
					if (sBankBranchName != "") { oOMNM.OMaddData(64969, sBankBranchName); }
					if (sBankAddress != "") { oOMNM.OMaddData(64954, sBankAddress); }
					if (sAppNum != "") { oOMNM.OMaddData(64820, sAppNum); }

					COmne.oInterDDEngine.addRq(oOMNM, oIpoModifyOrderCB, oInfoMap);
					CGeneral.PushLog("Request sent: " + sApiMethodName);
				}
				else
				{
					throw new Exception("Not yet logged in.");
				}
			}
			catch (Exception oEx)
			{
				// Failures, including not being logged in, are reported through ErrorNotify with
				// code 0 and are not thrown to the caller.
				CGeneral.oINestRespCB.ErrorNotify(0, "[IpoModifyOrder]: " + oEx.Message);
			}
		}
		#endregion
	}
}
