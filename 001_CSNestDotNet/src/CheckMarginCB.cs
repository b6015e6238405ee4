/*
 * Turns replies to outgoing requests into calls on the shared receiver CGeneral.oINestRespCB, with
 * one callback class per request kind. Each notify looks only at the first reply's code message.
 * An empty first RP_CODE value means success: the data messages are read by numeric field id,
 * trimmed, and forwarded. Any other code list is joined with "|" and either thrown, which lands in
 * the catch that calls ErrorNotify, or, for the password and OTP callbacks, sent as a "FAILURE: "
 * status. Four callbacks bracket their rows with Start and End calls, and SyomGetTriggerPercCB
 * chains a follow-up "mrv_master" request. No reply, or a code message without RP_CODE, produces
 * no callback at all.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    /// <summary>
    /// Reads the margin figures from the first data message of a successful reply as doubles. It
    /// adds two differences derived from them and a presence flag, and hands all eight values to
    /// CheckMarginResp in a single call.
    /// </summary>
    class CheckMarginCB : RqCb
    {
        /// <summary>
        /// Used only as the prefix of the ErrorNotify text, which reads "[CheckMarginCB_notify]: "
        /// followed by the exception message.
        /// </summary>
        private string _sClassName = "CheckMarginCB";

        #region ICSRqCb Interface Methods

        /// <summary>
        /// Runs the whole pipeline inside one try block: reply count, code check, parse of five
        /// numeric fields, two subtractions, then one callback. Any failure along the way,
        /// including a bad number, is reported through ErrorNotify instead, and CheckMarginResp is
        /// not called.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                string sErrMsg;
                string sErrRef = "";
                // All figures start at zero and stay zero when their field is missing or blank, so
                // CheckMarginResp always receives a number for each slot.
                double fTotalCashAvail = 0;
                double fTotalMarginUsed = 0;
                double fMarginUsed = 0;
                double fTotalAvbCrRev = 0;
                double fRequiredMargin = 0;
                double fAvailMargin = 0;
                double fShortfall = 0;
                string sTmpString;

                // The reply count is logged before any check, so even an empty reply leaves a
                // trace in the log.
                int nRps = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" +
                    System.Environment.NewLine +
                    "   nRps: " + nRps.ToString().Trim());
                // With no replies, nothing is reported to the receiver, not even an error.
                if (nRps > 0)
                {
                    // Only the first reply's code message is inspected; any later replies are
                    // ignored.
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // If RP_CODE is absent, both branches are skipped and the method returns
                    // without any callback.
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // A null first code is treated like an empty one through ??, and both mean
                        // success. Later code occurrences are not examined on this path.
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Only the first data message is read. If the message list is empty,
                            // the index throws inside the try and the receiver gets ErrorNotify
                            // instead of figures.
                            OMNM oNMRspData =
                                (OMNM)((System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs())[0];

                            // This is a presence test, not a value test. Any occurrence of field
                            // 64282, whatever its content, yields "NOT_OK", and its absence yields
                            // "OK".
                            sErrRef = oNMRspData.OMgetFieldCount(64282) > 0 ? "NOT_OK" : "OK";

                            // The same steps apply to all five numeric fields: trim, map blank to
                            // 0, otherwise parse with Float and AllowThousands under the invariant
                            // culture. For example, " 1,234.50 " becomes 1234.5 and "12.5e3"
                            // becomes 12500 on any machine locale, while "abc" fails.
                            sTmpString = (oNMRspData.OMgetDataString(10062, 0) ?? "").Trim();
                            if (sTmpString == "")
                                fTotalCashAvail = 0;
                            else if (Double.TryParse(sTmpString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fTotalCashAvail) == false)
                                throw new Exception("Invalid TotalCashAvail");

                            // The total used figure is needed again below as the minuend of
                            // fTotalAvbCrRev.
                            sTmpString = (oNMRspData.OMgetDataString(64250, 0) ?? "").Trim();
                            if (sTmpString == "")
                                fTotalMarginUsed = 0;
                            else if (Double.TryParse(sTmpString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fTotalMarginUsed) == false)
                                throw new Exception("Invalid TotalMarginUsed");

                            // Parsed after the total so that both operands are ready for the
                            // subtraction that follows.
                            sTmpString = (oNMRspData.OMgetDataString(64157, 0) ?? "").Trim();
                            if (sTmpString == "")
                                fMarginUsed = 0;
                            else if (Double.TryParse(sTmpString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fMarginUsed) == false)
                                throw new Exception("Invalid MarginUsed");

                            // Derived only after both operands are parsed, so this line must stay
                            // below them. For example, a total of 5000 and a used value of 1200
                            // give 3800; no clamping is applied, so the result can be negative.
                            fTotalAvbCrRev = fTotalMarginUsed - fMarginUsed;

                            // Required margin is the first operand of fShortfall below.
                            sTmpString = (oNMRspData.OMgetDataString(41398, 0) ?? "").Trim();
                            if (sTmpString == "")
                                fRequiredMargin = 0;
                            else if (Double.TryParse(sTmpString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fRequiredMargin) == false)
                                throw new Exception("Invalid RequiredMargin");

                            // Available margin is the second operand of fShortfall below.
                            sTmpString = (oNMRspData.OMgetDataString(41397, 0) ?? "").Trim();
                            if (sTmpString == "")
                                fAvailMargin = 0;
                            else if (Double.TryParse(sTmpString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fAvailMargin) == false)
                                throw new Exception("Invalid AvailMargin");

                            // For example, a required margin of 800 and an available margin of
                            // 1000 give -200. A negative value means available exceeds required,
                            // since the plain difference is passed on without clamping.
                            fShortfall = fRequiredMargin - fAvailMargin;

                            // One call carries every figure. The argument order must match the
                            // receiver's parameter order, because all numeric slots are doubles
                            // and a swap would not be caught at compile time.
                            CGeneral.oINestRespCB.CheckMarginResp(
                                fTotalCashAvail,
                                fTotalMarginUsed,
                                fMarginUsed,
                                fTotalAvbCrRev,
                                sErrRef,
                                fRequiredMargin,
                                fAvailMargin,
                                fShortfall
                                );
                        }
                        else
                        {
                            // Failure path: every RP_CODE occurrence is collected into one text so
                            // that all codes reach the error message, not just the first.
                            sErrMsg = "";

                            // The loop bound is written as count - 1 with <=, which visits the
                            // same indexes as i < count.
                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)
                            {
                                // A null occurrence concatenates as an empty string under C#
                                // rules, so it leaves only its separator behind.
                                sErrMsg = sErrMsg + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";
                            }

                            // TrimEnd strips every trailing "|", not just one. For codes "E1", "",
                            // "" the text "E1|||" becomes "E1", and for "E1", "E2" it becomes
                            // "E1|E2".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());

                            // Throwing sends the joined codes through the same catch as parse
                            // errors, so the receiver sees both kinds of failure through
                            // ErrorNotify.
                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Every exception ends here, whether from codes, parsing, casts or indexing, and
                // is reported with code 0 and the class label. Nothing is rethrown to the caller
                // of notify.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Emits one row per occurrence of field 63001 inside a single data message. Fields at the same
    /// occurrence index are treated as one record, and the rows are bracketed by Start and End
    /// calls.
    /// </summary>
    class GetMultiScripInfoCB : RqCb
    {
        private string _sClassName = "GetMultiScripInfoCB";
        /// <summary>
        /// Echo object handed back unchanged to Start, to every row and to End, so the receiver can
        /// tell which request the rows belong to. notify only reads it and never assigns it.
        /// </summary>
        internal object Perst_oEcho;

        #region ICSRqCb Interface Methods

        /// <summary>
        /// Reads the first data message once, then loops over occurrence indexes, forwarding each
        /// row as soon as it is read, so the receiver sees rows streamed between Start and End.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                string sErrMsg;

                // Every row variable is reassigned before each GetMultiScripInfoResp call, so no
                // value carries over from the previous row.
                string sDispName = "";
                string sExchSeg = "";
                string sScripCode = "";
                string sTradSym = "";
                string sInsType = "";
                string sExpiry = "";
                string sOptionType = "";
                string sStrikePrc = "";
                string sCompanyName = "";
                string sMinLotSize = "";
                string sScripGrp = "";
                string sScripSeries = "";
                string sLastTradingDate = "";
                string sLastUpdatedDate = "";
                string sNoDelDays = "";
                string sTradMul = "";
                string sPriceTick = "";
                string sSmsd = "";
                string sSequenceNo = "";
                string sLowerPriceBand = "";
                string sUpperPriceBand = "";
                string sSymbol = "";
                string sExtraInfo1 = "";
                string sExtraInfo2 = "";
                string sExtraInfo3 = "";
                string sExtraInfo4 = "";

                // With no replies nothing is reported, and neither Start nor End is sent.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // A code message without RP_CODE also ends silently, with no Start, End or
                    // error.
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // A null or empty first code selects the row path; anything else goes to
                        // the error branch below.
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start is sent before the data message is fetched. If that fetch or
                            // cast throws, the receiver sees Start and then ErrorNotify, but no
                            // End.
                            CGeneral.oINestRespCB.GetMultiScripInfoStart(Perst_oEcho);
                            // Only the first data message is used; rows come from repeated fields
                            // inside it, not from separate messages.
                            OMNM oNMRspData = (OMNM)((System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs())[0];

                            // The row count comes from field 63001 alone. For example, 3
                            // occurrences produce calls for i = 0, 1 and 2, and 0 occurrences
                            // produce Start followed directly by End.
                            int count = oNMRspData.OMgetFieldCount(63001);
                            for (int i = 0; i < count; i++)
                            {
                                // Every field is read at the same index i, pairing the i-th
                                // occurrence of each field into one row. Whatever OMgetDataString
                                // returns for an index past a field's own occurrences is used,
                                // with null turned into "".
                                sExchSeg = (oNMRspData.OMgetDataString(10100, i) ?? "").Trim();
                                sScripCode = (oNMRspData.OMgetDataString(63001, i) ?? "").Trim();
                                sTradSym = (oNMRspData.OMgetDataString(10610, i) ?? "").Trim();
                                sDispName = (oNMRspData.OMgetDataString(63100, i) ?? "").Trim();
                                sInsType = (oNMRspData.OMgetDataString(3, i) ?? "").Trim();
                                sSmsd = (oNMRspData.OMgetDataString(63006, i) ?? "").Trim();
                                sSymbol = (oNMRspData.OMgetDataString(10106, i) ?? "").Trim();
                                sExpiry = (oNMRspData.OMgetDataString(66, i) ?? "").Trim();
                                sOptionType = (oNMRspData.OMgetDataString(55, i) ?? "").Trim();
                                sStrikePrc = (oNMRspData.OMgetDataString(63005, i) ?? "").Trim();
                                sScripSeries = (oNMRspData.OMgetDataString(63176, i) ?? "").Trim();
                                sCompanyName = (oNMRspData.OMgetDataString(63050, i) ?? "").Trim();
                                sMinLotSize = (oNMRspData.OMgetDataString(46002, i) ?? "").Trim();
                                sScripGrp = (oNMRspData.OMgetDataString(63003, i) ?? "").Trim();
                                sLastTradingDate = (oNMRspData.OMgetDataString(61002, i) ?? "").Trim();
                                sLastUpdatedDate = (oNMRspData.OMgetDataString(63007, i) ?? "").Trim();
                                sNoDelDays = (oNMRspData.OMgetDataString(49033, i) ?? "").Trim();
                                sTradMul = (oNMRspData.OMgetDataString(10611, i) ?? "").Trim();
                                sPriceTick = (oNMRspData.OMgetDataString(64828, i) ?? "").Trim();
                                sSequenceNo = (oNMRspData.OMgetDataString(54058, i) ?? "").Trim();
                                sLowerPriceBand = (oNMRspData.OMgetDataString(64613, i) ?? "").Trim();
                                sUpperPriceBand = (oNMRspData.OMgetDataString(63051, i) ?? "").Trim();
                                sExtraInfo1 = (oNMRspData.OMgetDataString(63057, i) ?? "").Trim();
                                sExtraInfo2 = (oNMRspData.OMgetDataString(63066, i) ?? "").Trim();
                                sExtraInfo3 = (oNMRspData.OMgetDataString(63067, i) ?? "").Trim();
                                sExtraInfo4 = (oNMRspData.OMgetDataString(61636, i) ?? "").Trim();

                                // The argument order must match the receiver's parameters exactly.
                                // Every value is a string, so a swapped pair would compile and
                                // pass silently.
                                CGeneral.oINestRespCB.GetMultiScripInfoResp(
                                    Perst_oEcho,
                                    sExchSeg,
                                    sScripCode,
                                    sTradSym,
                                    sDispName,
                                    sInsType,
                                    sSmsd,
                                    sSymbol,
                                    sExpiry,
                                    sOptionType,
                                    sStrikePrc,
                                    sScripSeries,
                                    sCompanyName,
                                    sMinLotSize,
                                    sScripGrp,
                                    sLastTradingDate,
                                    sLastUpdatedDate,
                                    sNoDelDays,
                                    sTradMul,
                                    sPriceTick,
                                    sSequenceNo,
                                    sLowerPriceBand,
                                    sUpperPriceBand,
                                    sExtraInfo1,
                                    sExtraInfo2,
                                    sExtraInfo3,
                                    sExtraInfo4
                                    );
                            }
                            // End follows the last row, and it is still sent when the loop ran
                            // zero times.
                            CGeneral.oINestRespCB.GetMultiScripInfoEnd(Perst_oEcho);
                        }
                        else
                        {
                            // Failure path: codes are joined and thrown like in the other
                            // callbacks, and no Start or End is sent.
                            sErrMsg = "";

                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)
                            {
                                sErrMsg = sErrMsg + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";
                            }

                            // TrimEnd drops all trailing separators, including those left by empty
                            // trailing codes.
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());

                            // The thrown text reaches the receiver only through ErrorNotify in the
                            // catch below.
                            throw new Exception(sErrMsg);
                        }
                    }
                }

            }
            catch (Exception err)
            {
                // Reports with code 0 and the class label. After a failure past Start, the
                // receiver gets this instead of End.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Emits one row per data message, reading only the first occurrence of each field in that
    /// message, and brackets the rows with Start and End. It forwards two more values than the
    /// multi-scrip callback.
    /// </summary>
    class GetScripInfoCB : RqCb
    {
        private string _sClassName = "GetScripInfoCB";
        /// <summary>
        /// Echo object passed back unchanged to Start, to every row and to End; notify only reads
        /// it.
        /// </summary>
        internal object Perst_oEcho;

        #region ICSRqCb Interface Methods

        /// <summary>
        /// Walks every data message of the first reply and forwards each one as a row as soon as
        /// its fields are read.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            // Assigned only on the error path; the catch reports err.Message, which already
            // carries the same text.
            string sErrMsg = "";

            try
            {
                // Each row variable is reassigned from its message before the call, so nothing
                // leaks between rows.
                string sDispName = "";
                string sExchSeg = "";
                string sScripCode = "";
                string sTradSym = "";
                string sInsType = "";
                string sExpiry = "";
                string sOptionType = "";
                string sStrikePrc = "";
                string sCompanyName = "";
                string sMinLotSize = "";
                string sScripGrp = "";
                string sScripSeries = "";
                string sLastTradingDate = "";
                string sLastUpdatedDate = "";
                string sNoDelDays = "";
                string sTradMul = "";
                string sPriceTick = "";
                string sSmsd = "";
                string sSequenceNo = "";
                string sLowerPriceBand = "";
                string sUpperPriceBand = "";
                string sSymbol = "";
                string sExtraInfo1 = "";
                string sExtraInfo2 = "";
                string sExtraInfo3 = "";
                // These two values are forwarded only by this callback, not by
                // GetMultiScripInfoCB.
                string sMinPriceMove = "";
                string sLocalUpdateFlag = "";
                string sExtraInfo4 = "";

                // No replies means no Start, no End and no error.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // A code message without RP_CODE also ends with no callback.
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start is sent before the message list is fetched, so a later throw
                            // leaves the receiver with Start and ErrorNotify but no End.
                            CGeneral.oINestRespCB.GetScripInfoStart(Perst_oEcho);

                            // All data messages of the first reply are read, unlike the
                            // multi-scrip callback, which reads only message 0.
                            ArrayList oList = oRq.OMgetRp(0).OMgetRpMsgs();

                            // For example, 2 data messages give 2 GetScripInfoResp calls; an empty
                            // list gives Start directly followed by End.
                            for (int i = 0; i < oList.Count; i++)
                            {
                                // The cast throws if an entry is not an OMNM, which ends the run
                                // in ErrorNotify without End.
                                OMNM oNMRspData = (OMNM)oList[i];

                                // Only occurrence 0 of each field is read, so any repeated
                                // occurrences inside a message are ignored.
                                sExchSeg = (oNMRspData.OMgetDataString(10100, 0) ?? "").Trim();
                                sScripCode = (oNMRspData.OMgetDataString(63001, 0) ?? "").Trim();
                                sTradSym = (oNMRspData.OMgetDataString(10610, 0) ?? "").Trim();
                                sDispName = (oNMRspData.OMgetDataString(63100, 0) ?? "").Trim();
                                sInsType = (oNMRspData.OMgetDataString(3, 0) ?? "").Trim();
                                sSmsd = (oNMRspData.OMgetDataString(63006, 0) ?? "").Trim();
                                sSymbol = (oNMRspData.OMgetDataString(10106, 0) ?? "").Trim();
                                sExpiry = (oNMRspData.OMgetDataString(66, 0) ?? "").Trim();
                                sOptionType = (oNMRspData.OMgetDataString(55, 0) ?? "").Trim();
                                sStrikePrc = (oNMRspData.OMgetDataString(63005, 0) ?? "").Trim();
                                sScripSeries = (oNMRspData.OMgetDataString(63176, 0) ?? "").Trim();
                                sCompanyName = (oNMRspData.OMgetDataString(63050, 0) ?? "").Trim();
                                sMinLotSize = (oNMRspData.OMgetDataString(46002, 0) ?? "").Trim();
                                sScripGrp = (oNMRspData.OMgetDataString(63003, 0) ?? "").Trim();
                                sLastTradingDate = (oNMRspData.OMgetDataString(61002, 0) ?? "").Trim();
                                sLastUpdatedDate = (oNMRspData.OMgetDataString(63007, 0) ?? "").Trim();
                                sNoDelDays = (oNMRspData.OMgetDataString(49033, 0) ?? "").Trim();
                                sTradMul = (oNMRspData.OMgetDataString(10611, 0) ?? "").Trim();
                                sPriceTick = (oNMRspData.OMgetDataString(64828, 0) ?? "").Trim();
                                sSequenceNo = (oNMRspData.OMgetDataString(54058, 0) ?? "").Trim();
                                sLowerPriceBand = (oNMRspData.OMgetDataString(64613, 0) ?? "").Trim();
                                sUpperPriceBand = (oNMRspData.OMgetDataString(63051, 0) ?? "").Trim();
                                sExtraInfo1 = (oNMRspData.OMgetDataString(63057, 0) ?? "").Trim();
                                sExtraInfo2 = (oNMRspData.OMgetDataString(63066, 0) ?? "").Trim();
                                sExtraInfo3 = (oNMRspData.OMgetDataString(63067, 0) ?? "").Trim();
                                sMinPriceMove = (oNMRspData.OMgetDataString(62557, 0) ?? "").Trim();
                                sLocalUpdateFlag = (oNMRspData.OMgetDataString(62558, 0) ?? "").Trim();
                                sExtraInfo4 = (oNMRspData.OMgetDataString(61636, 0) ?? "").Trim();

                                // The argument order must match the receiver's parameters; all
                                // values are strings, so a swap would not be caught at compile
                                // time.
                                CGeneral.oINestRespCB.GetScripInfoResp(
                                    Perst_oEcho,
                                    sExchSeg,
                                    sScripCode,
                                    sTradSym,
                                    sDispName,
                                    sInsType,
                                    sSmsd,
                                    sSymbol,
                                    sExpiry,
                                    sOptionType,
                                    sStrikePrc,
                                    sScripSeries,
                                    sCompanyName,
                                    sMinLotSize,
                                    sScripGrp,
                                    sLastTradingDate,
                                    sLastUpdatedDate,
                                    sNoDelDays,
                                    sTradMul,
                                    sPriceTick,
                                    sSequenceNo,
                                    sLowerPriceBand,
                                    sUpperPriceBand,
                                    sExtraInfo1,
                                    sExtraInfo2,
                                    sExtraInfo3,
                                    sMinPriceMove,
                                    sLocalUpdateFlag,
                                    sExtraInfo4
                                    );
                            }
                            // End is sent once, after every message has been forwarded.
                            CGeneral.oINestRespCB.GetScripInfoEnd(Perst_oEcho);
                        }
                        else
                        {
                            // Failure path: all codes are joined with "|" and thrown for the catch
                            // to report.
                            sErrMsg = "";

                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)
                            {
                                sErrMsg = sErrMsg + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";
                            }

                            // All trailing separators are removed, e.g. "E1|E2|" becomes "E1|E2".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());

                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Reports with code 0 and the class label; the receiver gets no End in that case.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Reports the outcome as a status string through SetNewPassCNTResp instead of throwing on
    /// error codes. Only unexpected exceptions reach ErrorNotify.
    /// </summary>
    class SetNewPassCNTCB : RqCb
    {
        /// <summary>
        /// The label reads "SetNewPassCB", not the class name, so ErrorNotify text from this class
        /// starts with "[SetNewPassCB_notify]".
        /// </summary>
        private string _sClassName = "SetNewPassCB";

        #region IAPIRspCB Interface Methods

        /// <summary>
        /// Sends exactly one status call when a coded reply exists, and none when there are no
        /// replies or no RP_CODE field.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sErrMsg = "";

            try
            {
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // A null or empty first code counts as success; no data messages are read
                        // on either path.
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // The literal "SUCCESS" is the success value the receiver is given;
                            // the failure value below always starts with "FAILURE: ".
                            CGeneral.oINestRespCB.SetNewPassCNTResp("SUCCESS");
                        }
                        else
                        {
                            // Failure path: codes are joined rather than thrown, so the receiver
                            // gets them through the status call.
                            sErrMsg = "";

                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)
                            {
                                sErrMsg = sErrMsg + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";
                            }

                            // All trailing separators are trimmed, e.g. codes "E1", "" give "E1".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());

                            // For example, codes "E1" and "E2" yield "FAILURE: E1|E2". ErrorNotify
                            // is not used for coded failures here.
                            CGeneral.oINestRespCB.SetNewPassCNTResp("FAILURE: " + sErrMsg);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Reached only by exceptions raised while reading the reply, never by an error
                // code, which goes through the status call above.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Reports an OTP request's outcome as a status string through GeneralOTPResp, with the same
    /// shape as SetNewPassCNTCB.
    /// </summary>
    class GeneralOTPCB : RqCb
    {
        /// <summary>
        /// Used only as the prefix of the ErrorNotify text.
        /// </summary>
        private string _sClassName = "GeneralOTPCB";

        #region IAPIRspCB Interface Methods

        /// <summary>
        /// Sends exactly one status call when a coded reply exists, and nothing when there are no
        /// replies or no RP_CODE field.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sErrMsg = "";

            try
            {
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // A null or empty first code gives "SUCCESS"; no data message is read.
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GeneralOTPResp("SUCCESS");
                        }
                        else
                        {
                            // Failure path: codes are joined with "|" and returned in the status
                            // instead of being thrown.
                            sErrMsg = "";

                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)
                            {
                                sErrMsg = sErrMsg + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";
                            }

                            // Trailing separators are removed, e.g. "E1|E2|" becomes "E1|E2".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());

                            // For example, a single code "E7" yields "FAILURE: E7".
                            CGeneral.oINestRespCB.GeneralOTPResp("FAILURE: " + sErrMsg);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Only unexpected exceptions arrive here, reported with code 0 and the class
                // label.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Does not report to the receiver directly. For each outcome it builds and queues an
    /// "mrv_master" request whose callback, GetTriggerRangeForCOCB, carries this object's segment,
    /// symbol and transaction type plus the trigger percentage found in the reply.
    /// </summary>
    class SyomGetTriggerPercCB : RqCb
    {
        #region IAPIRspCB Interface Methods

        /// <summary>
        /// Used only as the prefix of the ErrorNotify text.
        /// </summary>
        private string _sClassName = "SyomGetTriggerPercCB";
        /// <summary>
        /// These three fields are only read here. Each is copied into every follow-up callback, and
        /// the first two also go into the follow-up request itself.
        /// </summary>
        internal string sExchangeSeg = "";
        internal string sSymbol = "";
        internal string sTransactionType = "";

        /// <summary>
        /// Both the success and the failure paths queue the follow-up, so the chain continues even
        /// when this reply carries error codes.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                // Stays "" on the failure path, which forwards an empty percentage to the
                // follow-up.
                string sTriggerPercentage = "";

                // With no replies, no follow-up is queued and nothing is reported.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // A code message without RP_CODE also queues no follow-up.
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Every data message of the first reply is visited.
                            ArrayList oRpList = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();

                            // One follow-up request is queued per data message: 2 messages give 2
                            // "mrv_master" requests, and 0 messages give none.
                            foreach (OMNM oNMRspData in oRpList)
                            {
                                // Only occurrence 0 of field 12019 is taken as the percentage for
                                // this message.
                                sTriggerPercentage = (oNMRspData.OMgetDataString(12019, 0) ?? "").Trim();

                                // A new callback per request keeps each percentage separate;
                                // sharing one instance would let later messages overwrite the
                                // value.
                                GetTriggerRangeForCOCB oGetTriggerRangeForCOCB = new GetTriggerRangeForCOCB();
                                // A fresh context object is passed with each request.
                                object oContext_lcl = new object();

                                string sCmd_lcl = "mrv_master";

                                // The request command is fixed to "mrv_master".
                                OMRequest oRq_lcl = new OMRequest(sCmd_lcl);
                                // Fields are added to the OMNM built from oRq_lcl.OMgetRqMsg(),
                                // and that OMNM is what gets queued.
                                OMNM oNM_lcl = new OMNM(oRq_lcl.OMgetRqMsg());

                                oNM_lcl.OMaddData(63001, sExchangeSeg);
                                oNM_lcl.OMaddData(10100, sSymbol);
                                // The callback receives the same values as the request plus the
                                // transaction type and percentage, which the request itself does
                                // not carry.
                                oGetTriggerRangeForCOCB.sExchangeSeg = sExchangeSeg;
                                oGetTriggerRangeForCOCB.sSymbol = sSymbol;
                                oGetTriggerRangeForCOCB.sTransactionType = sTransactionType;
                                oGetTriggerRangeForCOCB.sPercent = sTriggerPercentage;

                                // Queued on COmne.oInterDDEngine together with the new callback
                                // and context.
                                COmne.oInterDDEngine.addRq(oNM_lcl, oGetTriggerRangeForCOCB, oContext_lcl);
                                // Logged after queueing, so the log entry appears only once addRq
                                // has returned without throwing.
                                CGeneral.PushLog("Request sent: " + sCmd_lcl);
                            }
                        }
                        else
                        {
                            // Failure path: the error codes are neither joined nor reported. The
                            // same follow-up is queued once with an empty percentage, so this
                            // block must be kept in step with the loop body above.
                            sTriggerPercentage = "";

                            GetTriggerRangeForCOCB oGetTriggerRangeForCOCB = new GetTriggerRangeForCOCB();
                            object oContext_lcl = new object();

                            string sCmd_lcl = "mrv_master";

                            OMRequest oRq_lcl = new OMRequest(sCmd_lcl);
                            OMNM oNM_lcl = new OMNM(oRq_lcl.OMgetRqMsg());
                            oNM_lcl.OMaddData(63001, sExchangeSeg);
                            oNM_lcl.OMaddData(10100, sSymbol);
                            oGetTriggerRangeForCOCB.sExchangeSeg = sExchangeSeg;
                            oGetTriggerRangeForCOCB.sSymbol = sSymbol;
                            oGetTriggerRangeForCOCB.sTransactionType = sTransactionType;
                            oGetTriggerRangeForCOCB.sPercent = sTriggerPercentage;

                            // Exactly one follow-up is queued here, regardless of how many data
                            // messages exist.
                            COmne.oInterDDEngine.addRq(oNM_lcl, oGetTriggerRangeForCOCB, oContext_lcl);
                            CGeneral.PushLog("Request sent: " + sCmd_lcl);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Only exceptions from reading the reply or queueing the follow-up are reported
                // here.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Streams every occurrence of field 64030 across all data messages as separate rows, between
    /// Start and End calls.
    /// </summary>
    class GetUserProductExchCB : RqCb
    {
        private string _sClassName = "GetUserProductExchCB";

        #region ICSRqCb Interface Methods

        /// <summary>
        /// Start is sent before the messages are read, rows follow one value at a time, and End is
        /// sent last.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sErrMsg = "";

            try
            {
                // Reassigned before each GetUserProductExchResp call, so no value is reused across
                // rows.
                string sUserProductExch = "";

                // No replies means no Start, no End and no error.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // A code message without RP_CODE also ends silently.
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            int iTotalCount;

                            // A failure after this point gives the receiver Start and ErrorNotify
                            // but no End.
                            CGeneral.oINestRespCB.GetUserProductExchRespStart();

                            // All data messages of the first reply are used, not only the first.
                            ArrayList oRpList = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();
                            foreach (OMNM oNMRspData in oRpList)
                            {
                                // The occurrence count is taken per message, so messages can
                                // contribute different numbers of rows.
                                iTotalCount = oNMRspData.OMgetFieldCount(64030);

                                // For example, messages with 2 and 1 occurrences produce 3
                                // GetUserProductExchResp calls in message order.
                                for (int iIndex = 0; iIndex < iTotalCount; iIndex++)
                                {
                                    sUserProductExch = (oNMRspData.OMgetDataString(64030, iIndex) ?? "").Trim();

                                    CGeneral.oINestRespCB.GetUserProductExchResp(sUserProductExch);
                                }
                            }

                            // End follows the last value and is still sent when no occurrences
                            // were found.
                            CGeneral.oINestRespCB.GetUserProductExchRespEnd();
                        }
                        else
                        {
                            // Failure path: the codes are joined and thrown so the catch reports
                            // them.
                            sErrMsg = "";

                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)
                            {
                                sErrMsg = sErrMsg + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";
                            }

                            // All trailing separators are removed.
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());

                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Reports with code 0 and the class label.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Sends one ExtendedUserDtls call per data message. Multi-valued fields are flattened into
    /// "|"-joined strings, and three capability values are folded into a "Y"/"N" triple; there are
    /// no Start or End calls.
    /// </summary>
    class GetExtendedUserDtlsCB : RqCb
    {
        private string _sClassName = "GetExtendedUserDtlsCB";

        #region ICSRqCb Interface Methods

        /// <summary>
        /// Each data message is converted independently, and the per-message variables are reset at
        /// the top of the loop.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sErrMsg = "";

            try
            {
                string sUserid = "";
                string sUserType = "";
                string sAccountID = "";
                string sUserProductExch = "";
                string sBranchCode = "";
                string sExtraList1 = "";
                string sApplicationName = "";
                string sValidDate = "";
                string sAcType = "";
                string sOrderType = "";
                string sExtraList2 = "";
                string sExtraList3 = "";

                // Overwritten for every message before the call, so this initial "N" is never
                // sent.
                string sOrderCapability = "N";

                // Capability flags start at "N" and are set to "Y" only by an exact match below.
                string sOEOCP = "N";
                string sOEOCM = "N";
                string sOEOCC = "N";
                string sNewOrderCapabilityDesc;
                int iMsgTotalCount = 0;

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            ArrayList oRpList = oRq.OMgetRp(0).OMgetRpMsgs();

                            foreach (OMNM oNMRspData in oRpList)
                            {
                                // The accumulators must be cleared for each message; without this,
                                // joined lists and "Y" flags would carry over from the previous
                                // message.
                                sUserProductExch = sBranchCode = sExtraList1 = sOrderType = sExtraList2 = sExtraList3 = "";
                                sOEOCP = sOEOCM = sOEOCC = "N";
                                // These single-valued fields take occurrence 0 only and are simply
                                // reassigned, so they need no reset.
                                sUserid = (oNMRspData.OMgetDataString(54036, 0) ?? "").Trim();

                                sUserType = (oNMRspData.OMgetDataString(64053, 0) ?? "").Trim();
                                sAccountID = (oNMRspData.OMgetDataString(64056, 0) ?? "").Trim();
                                sApplicationName = (oNMRspData.OMgetDataString(28561, 0) ?? "").Trim();
                                sValidDate = (oNMRspData.OMgetDataString(64710, 0) ?? "").Trim();
                                sAcType = (oNMRspData.OMgetDataString(63225, 0) ?? "").Trim();

                                // Each occurrence is trimmed and followed by "|". For example,
                                // values "A" and "B" give "A|B|" before the trim below.
                                iMsgTotalCount = oNMRspData.OMgetFieldCount(64030);
                                for (int iIndex = 0; iIndex < iMsgTotalCount; iIndex++)
                                {
                                    sUserProductExch = sUserProductExch + (oNMRspData.OMgetDataString(64030, iIndex) ?? "").Trim() + "|";
                                }
                                // TrimEnd removes every trailing "|", so "A|B|" becomes "A|B" and
                                // "A||" (a blank last value) becomes "A". A field with no
                                // occurrences stays "".
                                if (sUserProductExch.EndsWith("|"))
                                {
                                    sUserProductExch = sUserProductExch.TrimEnd('|');
                                }

                                // Same join-and-trim pattern as above, applied to field 63212.
                                iMsgTotalCount = oNMRspData.OMgetFieldCount(63212);
                                for (int iIndex = 0; iIndex < iMsgTotalCount; iIndex++)
                                {
                                    sBranchCode = sBranchCode + (oNMRspData.OMgetDataString(63212, iIndex) ?? "").Trim() + "|";
                                }
                                if (sBranchCode.EndsWith("|"))
                                {
                                    sBranchCode = sBranchCode.TrimEnd('|');
                                }

                                // Same join-and-trim pattern as above, applied to field 10109.
                                iMsgTotalCount = oNMRspData.OMgetFieldCount(10109);
                                for (int iIndex = 0; iIndex < iMsgTotalCount; iIndex++)
                                {
                                    sExtraList1 = sExtraList1 + (oNMRspData.OMgetDataString(10109, iIndex) ?? "").Trim() + "|";
                                }
                                if (sExtraList1.EndsWith("|"))
                                {
                                    sExtraList1 = sExtraList1.TrimEnd('|');
                                }

                                // Same join-and-trim pattern as above, applied to field 63001.
                                iMsgTotalCount = oNMRspData.OMgetFieldCount(63001);
                                for (int iIndex = 0; iIndex < iMsgTotalCount; iIndex++)
                                {
                                    sOrderType = sOrderType + (oNMRspData.OMgetDataString(63001, iIndex) ?? "").Trim() + "|";
                                }
                                if (sOrderType.EndsWith("|"))
                                {
                                    sOrderType = sOrderType.TrimEnd('|');
                                }

                                // Same join-and-trim pattern as above, applied to field 64013.
                                iMsgTotalCount = oNMRspData.OMgetFieldCount(64013);
                                for (int iIndex = 0; iIndex < iMsgTotalCount; iIndex++)
                                {
                                    sExtraList2 = sExtraList2 + (oNMRspData.OMgetDataString(64013, iIndex) ?? "").Trim() + "|";
                                }
                                if (sExtraList2.EndsWith("|"))
                                {
                                    sExtraList2 = sExtraList2.TrimEnd('|');
                                }

                                // Same join-and-trim pattern as above, applied to field 64018.
                                iMsgTotalCount = oNMRspData.OMgetFieldCount(64018);
                                for (int iIndex = 0; iIndex < iMsgTotalCount; iIndex++)
                                {
                                    sExtraList3 = sExtraList3 + (oNMRspData.OMgetDataString(64018, iIndex) ?? "").Trim() + "|";
                                }
                                if (sExtraList3.EndsWith("|"))
                                {
                                    sExtraList3 = sExtraList3.TrimEnd('|');
                                }

                                // Every occurrence is checked, so capabilities can arrive in any
                                // order and repeats are harmless.
                                iMsgTotalCount = oNMRspData.OMgetFieldCount(61635);
                                for (int iIndex = 0; iIndex < iMsgTotalCount; iIndex++)
                                {
                                    // Unlike the other fields, this value is not trimmed, so a
                                    // padded value such as " oc_put" does not match any case.
                                    sNewOrderCapabilityDesc = oNMRspData.OMgetDataString(61635, iIndex) ?? "";

                                    // Matching is exact and case-sensitive; unknown values are
                                    // ignored and leave the flags as they were.
                                    switch (sNewOrderCapabilityDesc)
                                    {
                                        case "oc_put":
                                            sOEOCP = "Y";
                                            break;
                                        case "oc_modify":
                                            sOEOCM = "Y";
                                            break;
                                        case "oc_cancel":
                                            sOEOCC = "Y";
                                            break;
                                    }
                                }

                                // The flags are joined in a fixed order, put then modify then
                                // cancel. For example, "oc_put" and "oc_cancel" give "Y|N|Y".
                                sOrderCapability = sOEOCP + "|" + sOEOCM + "|" + sOEOCC;

                                // The argument order must match the receiver's parameters, and it
                                // is a different order from the read order of the fields above.
                                CGeneral.oINestRespCB.ExtendedUserDtls(
                                    sUserid,
                                    sUserType,
                                    sAccountID,
                                    sUserProductExch,
                                    sBranchCode,
                                    sExtraList1,
                                    sApplicationName,
                                    sValidDate,
                                    sAcType,
                                    sOrderType,
                                    sExtraList2,
                                    sExtraList3,
                                    sOrderCapability
                                );
                            }
                        }
                        else
                        {
                            // Failure path: the codes are joined and thrown for the catch to
                            // report.
                            sErrMsg = "";

                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)
                            {
                                sErrMsg = sErrMsg + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";
                            }

                            // All trailing separators are removed.
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());

                            throw new Exception(sErrMsg);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Reports with code 0 and the class label; messages already forwarded before a
                // failure are not retracted.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// Streams one order row per data message, reading occurrence 0 of 41 fields, between
    /// GetEqSipOrderStart and GetEqSipOrderEnd.
    /// </summary>
    class GetEquitySipOrderCB : RqCb
    {
        private string _sClassName = "GetEquitySipOrderCB";

        #region ICSRqCb Interface Methods

        /// <summary>
        /// Starts the receiver's list, forwards each message as a row as soon as it is read, then
        /// closes the list.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sErrMsg = "";
            try
            {
                // Each row variable is reassigned before each call, so no value leaks between
                // rows.
                string sSeqRefNo = "";
                string sOriPanNo = "";
                string sCacheSconAcc = "";
                string sPanNo = "";
                string sRqLocalDate = "";
                string sRqLocalTime = "";
                string sExchSeg = "";
                string sScripCode = "";
                string sScreenNum = "";
                string sQty = "";
                string sOrdDate = "";
                string sIsStartDateEqualToCurrDate = "";
                string sFrequency = "";
                string sRqDays = "";
                string sTriggerPrice = "";
                string sTradingSym = "";
                string sSeries = "";
                string sAmoOrdMFlag = "";
                string sLtpAverage = "";
                string sStopLossTrigger = "";
                string sTargetPrice = "";
                string sLimitPrice = "";
                string sSyomTriggerPrice = "";
                string sAudit = "";
                string sCCPFlag = "";
                string sPriceType = "";
                string sQtyDiscloseFlag = "";
                string sProductType = "";
                string sOrderType = "";
                string sAuction = "";
                string sAuctionPriceType = "";
                string sBoCoStatus = "";
                string sSmartOrderDelivery = "";
                string sBOCOType = "";
                string sExtraField1 = "";
                string sExtraField2 = "";
                string sExtraField3 = "";
                string sExtraField4 = "";
                string sExtraField5 = "";
                string sExtraField6 = "";
                // Forwarded as an ordinary row value from field 64804; it does not stop the loop
                // or raise ErrorNotify.
                string sError = "";

                // No replies means no Start, no End and no error.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // A code message without RP_CODE also ends with no callback.
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // Start comes before the message list is read, so a later throw gives
                            // Start and ErrorNotify but no End.
                            CGeneral.oINestRespCB.GetEqSipOrderStart();

                            // Every data message of the first reply becomes one row.
                            ArrayList oRpList = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();

                            // For example, 3 data messages give 3 GetEqSipOrderResp calls; an
                            // empty list gives Start and End only.
                            foreach (OMNM oNMRspData in oRpList)
                            {
                                // Only occurrence 0 of each field is read; repeated occurrences
                                // are ignored.
                                sSeqRefNo = (oNMRspData.OMgetDataString(20008, 0) ?? "").Trim();
                                sOriPanNo = (oNMRspData.OMgetDataString(10303, 0) ?? "").Trim();
                                sCacheSconAcc = (oNMRspData.OMgetDataString(12005, 0) ?? "").Trim();
                                sPanNo = (oNMRspData.OMgetDataString(10306, 0) ?? "").Trim();
                                sRqLocalDate = (oNMRspData.OMgetDataString(12004, 0) ?? "").Trim();
                                sRqLocalTime = (oNMRspData.OMgetDataString(12003, 0) ?? "").Trim();
                                sExchSeg = (oNMRspData.OMgetDataString(10100, 0) ?? "").Trim();
                                sScripCode = (oNMRspData.OMgetDataString(63001, 0) ?? "").Trim();
                                sScreenNum = (oNMRspData.OMgetDataString(64056, 0) ?? "").Trim();
                                sQty = (oNMRspData.OMgetDataString(31003, 0) ?? "").Trim();
                                sOrdDate = (oNMRspData.OMgetDataString(54056, 0) ?? "").Trim();
                                sIsStartDateEqualToCurrDate = (oNMRspData.OMgetDataString(54001, 0) ?? "").Trim();
                                sFrequency = (oNMRspData.OMgetDataString(64001, 0) ?? "").Trim();
                                sRqDays = (oNMRspData.OMgetDataString(64985, 0) ?? "").Trim();
                                sTriggerPrice = (oNMRspData.OMgetDataString(10615, 0) ?? "").Trim();
                                sTradingSym = (oNMRspData.OMgetDataString(50101, 0) ?? "").Trim();
                                sSeries = (oNMRspData.OMgetDataString(64002, 0) ?? "").Trim();
                                sAmoOrdMFlag = (oNMRspData.OMgetDataString(12008, 0) ?? "").Trim();
                                sLtpAverage = (oNMRspData.OMgetDataString(54289, 0) ?? "").Trim();
                                sStopLossTrigger = (oNMRspData.OMgetDataString(64016, 0) ?? "").Trim();
                                sTargetPrice = (oNMRspData.OMgetDataString(63100, 0) ?? "").Trim();
                                sLimitPrice = (oNMRspData.OMgetDataString(64030, 0) ?? "").Trim();
                                sSyomTriggerPrice = (oNMRspData.OMgetDataString(64053, 0) ?? "").Trim();
                                sAudit = (oNMRspData.OMgetDataString(54220, 0) ?? "").Trim();
                                sCCPFlag = (oNMRspData.OMgetDataString(10076, 0) ?? "").Trim();
                                sPriceType = (oNMRspData.OMgetDataString(64006, 0) ?? "").Trim();
                                sQtyDiscloseFlag = (oNMRspData.OMgetDataString(64659, 0) ?? "").Trim();
                                sProductType = (oNMRspData.OMgetDataString(64010, 0) ?? "").Trim();
                                sOrderType = (oNMRspData.OMgetDataString(10322, 0) ?? "").Trim();
                                sAuction = (oNMRspData.OMgetDataString(63235, 0) ?? "").Trim();
                                sAuctionPriceType = (oNMRspData.OMgetDataString(28561, 0) ?? "").Trim();
                                sBoCoStatus = (oNMRspData.OMgetDataString(64618, 0) ?? "").Trim();
                                sSmartOrderDelivery = (oNMRspData.OMgetDataString(64658, 0) ?? "").Trim();
                                sBOCOType = (oNMRspData.OMgetDataString(64657, 0) ?? "").Trim();
                                sExtraField1 = (oNMRspData.OMgetDataString(10304, 0) ?? "").Trim();
                                sExtraField2 = (oNMRspData.OMgetDataString(64651, 0) ?? "").Trim();
                                sExtraField3 = (oNMRspData.OMgetDataString(12002, 0) ?? "").Trim();
                                sExtraField4 = (oNMRspData.OMgetDataString(64655, 0) ?? "").Trim();
                                sExtraField5 = (oNMRspData.OMgetDataString(20001, 0) ?? "").Trim();
                                sExtraField6 = (oNMRspData.OMgetDataString(10130, 0) ?? "").Trim();
                                sError = (oNMRspData.OMgetDataString(64804, 0) ?? "").Trim();


                                // The 41 string arguments must stay in the receiver's parameter
                                // order; a swap compiles and passes silently.
                                CGeneral.oINestRespCB.GetEqSipOrderResp
                                (
                                    sSeqRefNo,
                                    sOriPanNo,
                                    sCacheSconAcc,
                                    sPanNo,
                                    sRqLocalDate,
                                    sRqLocalTime,
                                    sExchSeg,
                                    sScripCode,
                                    sScreenNum,
                                    sQty,
                                    sOrdDate,
                                    sIsStartDateEqualToCurrDate,
                                    sFrequency,
                                    sRqDays,
                                    sTriggerPrice,
                                    sTradingSym,
                                    sSeries,
                                    sAmoOrdMFlag,
                                    sLtpAverage,
                                    sStopLossTrigger,
                                    sTargetPrice,
                                    sLimitPrice,
                                    sSyomTriggerPrice,
                                    sAudit,
                                    sCCPFlag,
                                    sPriceType,
                                    sQtyDiscloseFlag,
                                    sProductType,
                                    sOrderType,
                                    sAuction,
                                    sAuctionPriceType,
                                    sBoCoStatus,
                                    sSmartOrderDelivery,
                                    sBOCOType,
                                    sExtraField1,
                                    sExtraField2,
                                    sExtraField3,
                                    sExtraField4,
                                    sExtraField5,
                                    sExtraField6,
                                    sError
                                );
                            }

                            // End is sent after the last row, including when there were no rows.
                            CGeneral.oINestRespCB.GetEqSipOrderEnd();
                        }
                        else
                        {
                            // Failure path: the codes are joined with "|" and thrown.
                            sErrMsg = "";

                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)

                            {
                                sErrMsg = sErrMsg + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";

                            }
                            // All trailing separators are removed, e.g. "E1|" becomes "E1".
                            sErrMsg = sErrMsg.TrimEnd("|".ToCharArray());

                            // The text reaches the receiver through ErrorNotify in the catch
                            // below.
                            throw new Exception(sErrMsg);
                        }

                    }
                }

            }

            catch (Exception err)
            {
                // Reports with code 0 and the class label; rows already sent remain sent.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }
        #endregion
    }


    /// <summary>
    /// Reports the sequence reference of each placed order through PlaceEquitySipOrderResp, and
    /// logs the reply count first.
    /// </summary>
    class PlaceEquitySipOrderCB : RqCb
    {
        private string _sClassName = "PlaceEquitySipOrderCB";
        /// <summary>
        /// Holds the joined codes from the most recent failed reply. It is overwritten on each
        /// failure and left unchanged by a successful reply.
        /// </summary>
        public string sMessage;
        #region IAPIRspCB Interface Methods

        /// <summary>
        /// Sends one PlaceEquitySipOrderResp per data message on success, and an ErrorNotify with
        /// the joined codes on failure.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            try
            {
                // The count is logged before any check, so even an empty reply leaves a log entry.
                int nRps = oRq.OMgetRpCount();
                CGeneral.PushLog("Hit " + _sClassName + "_notify:" +
                    System.Environment.NewLine +
                    "   nRps: " + nRps.ToString().Trim());
                // No replies means nothing is reported to the receiver.
                if (nRps > 0)
                {
                    OMNM oNMRsp = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    // A code message without RP_CODE also ends with no callback.
                    if (oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oNMRsp.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            // All data messages of the first reply are visited.
                            ArrayList oRpList = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();

                            // For example, 2 data messages give 2 PlaceEquitySipOrderResp calls;
                            // an empty list gives none, and there are no Start or End calls.
                            foreach (OMNM oNMRspData in oRpList)
                            {
                                // Only occurrence 0 of field 20008 is read, trimmed, and with null
                                // mapped to "".
                                string sSeqRefNo = (oNMRspData.OMgetDataString(20008, 0) ?? "").Trim();

                                // Each reference is sent as soon as it is read.
                                CGeneral.oINestRespCB.PlaceEquitySipOrderResp(sSeqRefNo);
                            }
                        }
                        else
                        {
                            // The public field is reset before joining, so it never mixes codes
                            // from two replies.
                            sMessage = "";

                            for (int iMsgIndex = 0;
                                iMsgIndex <= oNMRsp.OMgetFieldCount(FIELDS.RP_CODE) - 1;
                                iMsgIndex++)
                            {

                                // A null code occurrence concatenates as an empty string and
                                // leaves only its separator.
                                sMessage = sMessage + oNMRsp.OMgetDataString(FIELDS.RP_CODE, iMsgIndex) + "|";

                            }
                            // All trailing separators are removed, e.g. "E1|E2|" becomes "E1|E2";
                            // the trimmed text stays in sMessage after notify returns.
                            sMessage = sMessage.TrimEnd("|".ToCharArray());

                            // Throwing routes the codes to ErrorNotify, the same path as
                            // unexpected exceptions.
                            throw new Exception(sMessage);
                        }

                    }
                }

            }
            catch (Exception err)
            {
                // Reports with code 0 and the class label; nothing is rethrown to the caller of
                // notify.
                CGeneral.oINestRespCB.ErrorNotify(0,
                    "[" + _sClassName + "_notify]: " + err.Message);
            }
        }

        #endregion
    }
}
