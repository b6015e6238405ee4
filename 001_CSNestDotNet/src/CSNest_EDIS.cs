/*
 * Handles replies to two holdings queries and forwards them row by row to CGeneral.oINestRespCB.
 * Both callbacks take the first reply's code message and treat a present but empty first
 * MNM_RP_TEXT value as success. On success they call a Start method with sAccountIdPersist, one
 * row method per reply message, then an End method. Other MNM_RP_TEXT content is joined into one
 * error text and thrown, and exceptions in notify end in ErrorNotify. GetT1HoldingsCB passes
 * fields on as trimmed strings, while GetViewHoldingsCB parses most of them to doubles, using -1
 * for absent values.
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    #region [Get_T1_holdings]
    /// <summary>
    /// Reply callback for the T1 holdings query. It keeps no state between rows beyond the locals
    /// declared in notify.
    /// </summary>
    internal class GetT1HoldingsCB : RqCb
    {
        private String _sClassName = "GetT1HoldingsCB";

        /// <summary>
        /// Never assigned in this class; whatever it holds when notify runs is echoed to
        /// GetT1HoldingsStart and GetT1HoldingsEnd, and it is null if never set.
        /// </summary>
        internal string sAccountIdPersist;

        /// <summary>
        /// Reads only oRq; oNM and oContext are not used. With no reply, or no MNM_RP_TEXT field in
        /// the code message, it returns without any notification, not even Start or End.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            String sErrMsgText = "";
            try
            {
                #region [Declaration]
                string sEdisFlg = "";
                string sIsin = "";
                string sCmExchSeg = "";
                string sFoExchSeg = "";
                string sCdExchSeg = "";
                string sCmToken = "";
                string sFoToken = "";
                string sCdToken = "";
                string sT1Qty = "";
                string sUsedQty = "";
                string sHoldQty = "";
                #endregion

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oOMNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oOMNM.OMgetFieldCount(OMField.MNM_RP_TEXT) > 0)
                    {
                        // Success test on the first response text only; the ?? "" makes a null
                        // value count as success too.
                        if ((oOMNM.OMgetDataString(OMField.MNM_RP_TEXT, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetT1HoldingsStart(sAccountIdPersist);

                            ArrayList arRps = oRq.OMgetRp(0).OMgetRpMsgs();
                            foreach (OMNM omRp in arRps)
                            {
                                sIsin = (omRp.OMgetDataString(OMField.MNM_SECUR_ID, 0) ?? "").Trim();
                                sEdisFlg = (omRp.OMgetDataString(OMField.MNM_BO_EDIS_FLAG, 0) ?? "").Trim();
                                // Reset per row so a row listing fewer segments than the previous
                                // one does not inherit its segment codes or tokens.
                                sCmExchSeg = ""; sFoExchSeg = ""; sCdExchSeg = ""; sCmToken = ""; sFoToken = ""; sCdToken = "";

                                // Segments fill slots by position only: index 0 fills the Cm pair,
                                // 1 the Fo pair, 2 the Cd pair, and any index from 3 up is looked
                                // up but dropped. A row with two segments, for example, leaves
                                // sCdExchSeg and sCdToken empty.
                                for (int i = 0; i < omRp.OMgetFieldCount(OMField.MNM_EXCH_SEG); i++)
                                {
                                    var vExchSeg = (omRp.OMgetDataString(OMField.MNM_EXCH_SEG, i) ?? "").Trim();
                                    // The segment text is replaced by the first element of its
                                    // dctExchSegs entry before being passed on.
                                    var sCodedExchSeg = CGeneral.dctExchSegs[vExchSeg][0];

                                    // Tokens are read at the same index as segments, so MNM_SYM
                                    // and MNM_EXCH_SEG values are paired by position.
                                    var vToken = (omRp.OMgetDataString(OMField.MNM_SYM, i) ?? "").Trim();
                                    switch (i)
                                    {
                                        case 0: sCmToken = vToken; sCmExchSeg = sCodedExchSeg; break;
                                        case 1: sFoToken = vToken; sFoExchSeg = sCodedExchSeg; break;
                                        case 2: sCdToken = vToken; sCdExchSeg = sCodedExchSeg; break;
                                    }
                                }

                                // These three values are read by numeric field id and passed
                                // through as trimmed strings, empty when absent, without any
                                // parsing.
                                sT1Qty = (omRp.OMgetDataString(64204, 0) ?? "").Trim();
                                sUsedQty = (omRp.OMgetDataString(64435, 0) ?? "").Trim();
                                sHoldQty = (omRp.OMgetDataString(64437, 0) ?? "").Trim();

                                // One GetT1HoldingsResp call per reply message; the arguments are
                                // positional, so reordering them here changes which value the
                                // receiver gets.
                                CGeneral.oINestRespCB.GetT1HoldingsResp(
                                    sIsin,
                                    sEdisFlg,
                                    sCmExchSeg,
                                    sFoExchSeg,
                                    sCdExchSeg,
                                    sCmToken,
                                    sFoToken,
                                    sCdToken,
                                    sT1Qty,
                                    sUsedQty,
                                    sHoldQty
                                );
                            }

                            // Reached only when every row was forwarded; an exception part way
                            // through skips it, so a listener can see Start and some rows followed
                            // by ErrorNotify instead of End.
                            CGeneral.oINestRespCB.GetT1HoldingsEnd(sAccountIdPersist);
                        }
                        else
                        {
                            sErrMsgText = "";
                            // Joins every response text with "|" and then trims trailing pipes,
                            // e.g. texts "E1" and "E2" give "E1|E2|" and then "E1|E2"; a null text
                            // adds only its separator.
                            for (int i = 0; i <= oOMNM.OMgetFieldCount(OMField.MNM_RP_TEXT) - 1; i++)
                            {
                                sErrMsgText = sErrMsgText + oOMNM.OMgetDataString(OMField.MNM_RP_TEXT, i) + "|";
                            }
                            sErrMsgText = sErrMsgText.TrimEnd("|".ToCharArray());

                            // Thrown into the local catch so the joined text reaches ErrorNotify
                            // with the class prefix.
                            throw new Exception(sErrMsgText);
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                // Reported as "[GetT1HoldingsCB_notify]: " plus the message, with code 0.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + Exc.Message);
            };
        }

    }
    #endregion

    #region [Get_holdings]
    /// <summary>
    /// Reply callback for the holdings view query. It validates and converts each row before
    /// forwarding it, so one bad value stops the rest of the reply.
    /// </summary>
    internal class GetViewHoldingsCB : RqCb
    {
        private String _sClassName = "GetViewHoldingsCB";
        /// <summary>
        /// Echoed unchanged to ViewHoldingsStart and ViewHoldingsEnd; nothing in this class sets
        /// it.
        /// </summary>
        internal string sAccountIdPersist;

        /// <summary>
        /// Same reply checks as GetT1HoldingsCB: no reply or no response text field means no
        /// notification at all.
        /// </summary>
        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            String sErrMsgText = "";

            try
            {
                #region [Declaration]
                string sIsin = "";
                string sScripName = "";
                string sCmExchSeg = "";
                string sFoExchSeg = "";
                string sCdExchSeg = "";
                string sCmToken = "";
                string sFoToken = "";
                string sCdToken = "";
                double dblT1Qty = 0;
                double dblHoldQty = 0;
                double dblDpQty = 0;
                double dblMaxCollVal = 0;
                double dblCollQty = 0;
                double dblWithHeldColQty = 0;
                double dblCollUpdQty = 0;
                double dblHoldUpdQty = 0;
                double dblWithheldHoldQty = 0;
                double dblPrice = 0;
                double dblHairCut = 0;
                string sColPricLtpInd = "";
                string sEdisFlg = "";
                int iColPricLtpInd = 0;
                #endregion

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oOMNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oOMNM.OMgetFieldCount(OMField.MNM_RP_TEXT) > 0)
                    {
                        if ((oOMNM.OMgetDataString(OMField.MNM_RP_TEXT, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.ViewHoldingsStart(sAccountIdPersist);

                            ArrayList arRps = oRq.OMgetRp(0).OMgetRpMsgs();
                            foreach (OMNM omRp in arRps)
                            {
                                sIsin = (omRp.OMgetDataString(OMField.MNM_SECUR_ID, 0) ?? "").Trim();
                                sScripName = (omRp.OMgetDataString(64182, 0) ?? "").Trim();
                                // Cleared per row for the same reason as in GetT1HoldingsCB: a row
                                // with fewer segments must not reuse the previous row's values.
                                sCmExchSeg = ""; sFoExchSeg = ""; sCdExchSeg = ""; sCmToken = ""; sFoToken = ""; sCdToken = "";
                                sEdisFlg = (omRp.OMgetDataString(OMField.MNM_BO_EDIS_FLAG, 0) ?? "").Trim();

                                // Same positional slotting as GetT1HoldingsCB: only the first
                                // three segment and token pairs are kept.
                                for (int i = 0; i < omRp.OMgetFieldCount(OMField.MNM_EXCH_SEG); i++)
                                {
                                    var vExchSeg = (omRp.OMgetDataString(OMField.MNM_EXCH_SEG, i) ?? "").Trim();
                                    var sCodedExchSeg = CGeneral.dctExchSegs[vExchSeg][0];

                                    var vToken = (omRp.OMgetDataString(OMField.MNM_SYM, i) ?? "").Trim();
                                    switch (i)
                                    {
                                        case 0: sCmToken = vToken; sCmExchSeg = sCodedExchSeg; break;
                                        case 1: sFoToken = vToken; sFoExchSeg = sCodedExchSeg; break;
                                        case 2: sCdToken = vToken; sCdExchSeg = sCodedExchSeg; break;
                                    }
                                }

                                // The indicator string is reused: it first holds the raw field
                                // text, then is overwritten with the label that is passed on.
                                sColPricLtpInd = (omRp.OMgetDataString(64171, 0) ?? "").Trim();

                                // Empty text becomes -1, which falls to the "n/a" label below
                                // instead of failing the parse.
                                if (sColPricLtpInd == "")
                                {
                                    iColPricLtpInd = -1;
                                }
                                else if (!int.TryParse(sColPricLtpInd, out iColPricLtpInd))
                                {
                                    // Non-integer text such as "x" aborts the whole reply rather
                                    // than being labelled "n/a".
                                    throw new Exception("Invalid ColType (MNM_CLPRICE_OR_LTRATE_IND)");
                                }
                                // Integers map to labels: "0" to "CL", "1" to "LT", "2" to "WC";
                                // -1 from an empty field and any other integer, such as 7, become
                                // "n/a".
                                switch (iColPricLtpInd)
                                {
                                    case 0: sColPricLtpInd = "CL"; break;
                                    case 1: sColPricLtpInd = "LT"; break;
                                    case 2: sColPricLtpInd = "WC"; break;
                                    default: sColPricLtpInd = "n/a"; break;
                                }

                                // Pattern repeated for every numeric field: empty text gives the
                                // -1 marker, otherwise the text is parsed with the invariant
                                // culture using Float and AllowThousands, so "1,250.5" reads as
                                // 1250.5 whatever the machine's locale. Text that fails to parse
                                // throws a field-specific message and abandons the rest of the
                                // reply.
                                var vValue = (omRp.OMgetDataString(64044, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblHoldQty = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblHoldQty))
                                {
                                    throw new Exception("Invalid Qty");
                                }

                                // vValue is reassigned before each test, so no text from the
                                // previous field carries over.
                                vValue = (omRp.OMgetDataString(64205, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblDpQty = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblDpQty))
                                {
                                    throw new Exception("Invalid UsedQty");
                                }

                                vValue = (omRp.OMgetDataString(64204, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblT1Qty = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblT1Qty))
                                {
                                    throw new Exception("Invalid T1Qty");
                                }

                                vValue = (omRp.OMgetDataString(64297, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblCollQty = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblCollQty))
                                {
                                    throw new Exception("Invalid CollateralQty");
                                }

                                vValue = (omRp.OMgetDataString(64301, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblCollUpdQty = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblCollUpdQty))
                                {
                                    throw new Exception("Invalid CollUpdateQty");
                                }

                                vValue = (omRp.OMgetDataString(64300, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblHoldUpdQty = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblHoldUpdQty))
                                {
                                    throw new Exception("Invalid HoldUpdateQty");
                                }

                                vValue = (omRp.OMgetDataString(64461, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblWithheldHoldQty = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblWithheldHoldQty))
                                {
                                    throw new Exception("Invalid WithheldHoldQty");
                                }

                                vValue = (omRp.OMgetDataString(64462, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblWithHeldColQty = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblWithHeldColQty))
                                {
                                    throw new Exception("Invalid WithheldColQty");
                                }

                                // Same empty-means-minus-one rule; a listener cannot tell an
                                // absent value from one actually sent as -1.
                                vValue = (omRp.OMgetDataString(59351, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblPrice = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblPrice))
                                {
                                    throw new Exception("Invalid Price");
                                }

                                vValue = (omRp.OMgetDataString(64172, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblHairCut = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblHairCut))
                                {
                                    throw new Exception("Invalid HairCut");
                                }

                                // Last numeric field; every parse above must succeed before the
                                // row is forwarded.
                                vValue = (omRp.OMgetDataString(64444, 0) ?? "").Trim();
                                if (vValue == "")
                                {
                                    dblMaxCollVal = -1;
                                }
                                else if (!double.TryParse(vValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dblMaxCollVal))
                                {
                                    throw new Exception("Invalid MaxCollValue");
                                }

                                // One ViewHoldings call per reply message, made only after all of
                                // that row's fields parsed; the arguments are positional and do
                                // not follow the order in which the fields were read.
                                CGeneral.oINestRespCB.ViewHoldings(
                                    sCmExchSeg, 
                                    sFoExchSeg, 
                                    sCdExchSeg, 
                                    sCmToken, 
                                    sFoToken, 
                                    sCdToken, 
                                    sIsin, 
                                    sEdisFlg,
                                    sColPricLtpInd, 
                                    sScripName, 
                                    dblHoldQty, 
                                    dblDpQty, 
                                    dblT1Qty, 
                                    dblPrice, 
                                    dblHairCut, 
                                    dblCollQty, 
                                    dblCollUpdQty, 
                                    dblHoldUpdQty, 
                                    dblWithheldHoldQty, 
                                    dblWithHeldColQty, 
                                    dblMaxCollVal
                                );
                            }

                            // Called only when every row parsed and was forwarded; a parse failure
                            // leaves Start without a matching End.
                            CGeneral.oINestRespCB.ViewHoldingsEnd(sAccountIdPersist);
                        }
                        else
                        {
                            sErrMsgText = "";
                            // Same join as in GetT1HoldingsCB: response texts separated by "|",
                            // with trailing pipes trimmed.
                            for (int i = 0; i <= oOMNM.OMgetFieldCount(OMField.MNM_RP_TEXT) - 1; i++)
                            {
                                sErrMsgText = sErrMsgText + oOMNM.OMgetDataString(OMField.MNM_RP_TEXT, i) + "|";
                            }
                            sErrMsgText = sErrMsgText.TrimEnd("|".ToCharArray());

                            throw new Exception(sErrMsgText);
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                // Reported with the "[GetViewHoldingsCB_notify]: " prefix and code 0.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + Exc.Message);
            };
        }
    }
    #endregion
}
