/*
 * Converts a position notification into one GetAllPositions callback. Text fields for exchange,
 * symbol, series, account and status are read and trimmed, and eight numeric fields, the Fill and
 * Cf buy and sell quantities and amounts, are parsed in turn. A missing or empty numeric field
 * becomes -1; a field that does not parse throws, so GetAllPositions is skipped and ErrorNotify
 * receives the message instead.
 */
using System;
using System.Globalization;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    internal class UserPosWatch : com.prideren.omne.ose.WatchCb
    {
        private String _sClassName = "UserPosWatch";

        public void notify(OMNM oNM, int iType, com.prideren.omne.ose.WatchInfo oWatch, Object oContext)
        {
            try
            {
                Object oPosAcc = null;

                String sExchange = "", sSymbol = "", sSeries = "", sAccountId = "", sStatus = "";
                // Every one of these is reassigned below; -1 is also what is passed on for an
                // absent or empty field.
                Double dFillBuyQty = -1, dFillSellQty = -1, dFillBuyAmt = -1, dFillSellAmt = -1, dCfBuyQty = -1, dCfSellQty = -1, dCfBuyAmt = -1, dCfSellAmt = -1;

                // ?? turns a missing text field into an empty string and Trim removes padding, so
                // callers see "" rather than null.
                sExchange = (oNM.OMgetDataString(63001, 0) ?? "").Trim();
                sSymbol = (oNM.OMgetDataString(10100, 0) ?? "").Trim();
                sSeries = (oNM.OMgetDataString(54001, 0) ?? "").Trim();
                sAccountId = (oNM.OMgetDataString(64030, 0) ?? "").Trim();
                sStatus = (oNM.OMgetDataString(63100, 0) ?? "").Trim();

                String sValue;
                Double dValue;

                sValue = (oNM.OMgetDataString(54041, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    // Invariant culture with Float and AllowThousands accepts "1,500" as 1500 and
                    // "2.5E3" as 2500, whatever the machine's regional settings.
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid FillBuyQty"));
                }
                dFillBuyQty = dValue;

                sValue = (oNM.OMgetDataString(54042, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    // A bad value here throws before the amounts are read, so no later field in
                    // the message is reported either.
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid FillSellQty"));
                }
                dFillSellQty = dValue;

                sValue = (oNM.OMgetDataString(54043, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid FillBuyAmount"));
                }
                dFillBuyAmt = dValue;

                sValue = (oNM.OMgetDataString(54044, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid FillSellAmount"));
                }
                dFillSellAmt = dValue;

                sValue = (oNM.OMgetDataString(64770, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    // The Cf fields use their own id range, 64770 to 64773, but follow the same
                    // blank-to--1 and throw-on-bad-text rule as the Fill fields.
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid CfBuyQty"));
                }
                dCfBuyQty = dValue;

                sValue = (oNM.OMgetDataString(64771, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid CfSellQty"));
                }
                dCfSellQty = dValue;

                sValue = (oNM.OMgetDataString(64772, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid CfBuyAmount"));
                }
                dCfBuyAmt = dValue;

                sValue = (oNM.OMgetDataString(64773, 0) ?? "").Trim();
                if (sValue == "")
                    dValue = -1;
                else
                {
                    if (Double.TryParse(sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue) == false)
                        throw (new Exception("Invalid CfSellAmount"));
                }
                dCfSellAmt = dValue;

                // Reached only when all eight numbers parsed; each value is passed in the order it
                // was read, with -1 where the field was blank.
                CGeneral.oINestRespCB.GetAllPositions(oPosAcc, sExchange, sSymbol, sSeries, sAccountId, sStatus, dFillBuyQty, dFillSellQty, dFillBuyAmt, dFillSellAmt, dCfBuyQty, dCfSellQty, dCfBuyAmt, dCfSellAmt);
            }
            catch (Exception ex)
            {
                // The prefix names the class and method, e.g. "[UserPosWatch_notify]: Invalid
                // CfBuyQty", so the failing field can be identified.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
