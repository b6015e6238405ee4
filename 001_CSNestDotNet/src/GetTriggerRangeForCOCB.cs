/*
 * Computes a trigger price range from each returned message and passes it, together with the
 * percentage used, to CGeneral.oINestRespCB between GetTriggerRangeForCOStart and
 * GetTriggerRangeForCOEnd. sTransactionType must hold "B" or "S" before notify runs, because any
 * other value throws on the first message. Each raw price is divided by a multiplier and a power
 * of ten read from the same message. The range then extends above that price for "B" and below it
 * for "S".
 */
using System;
using System.Collections;
using System.Globalization;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class GetTriggerRangeForCOCB : RqCb
    {
        private string _sClassName = "GetTriggerRangeForCOCB";
        internal string sExchangeSeg = "";
        internal string sSymbol = "";
        /// <summary>
        /// This field selects the branch. "B" reads the price from tag 55000 and widens upward, and
        /// "S" reads tag 55250 and widens downward. The comparison is exact, so "b" throws "Invalid
        /// TransactionType".
        /// </summary>
        internal string sTransactionType = "";
        /// <summary>
        /// A percentage found in a message overwrites this field and stays there, so later messages
        /// and later replies that lack one reuse it. If the field is empty and no message supplies
        /// one, 3 is used.
        /// </summary>
        internal string sPercent = "";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            string sMessage = "";

            try
            {
                int iMultiplier = 1;
                int iDecimalPrecision = 2;
                double iPercent = 0;
                double iPrice = -1;
                double dTriggerPriceH = 0;
                double dTriggerPriceL = 0;
                string sMultiplier;
                
                if (oRq.OMgetRpCount() > 0)
                {
                    var oNM1 = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oNM1.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oNM1.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")//Success
                        {
                            CGeneral.oINestRespCB.GetTriggerRangeForCOStart();

                            var Msgs = oRq.OMgetRp(0).OMgetRpMsgs();

                            foreach (OMNM oNM2 in Msgs)
                            {
                                // One scratch string holds each tag read in the loop. A missing
                                // multiplier, or one of 0 or below, becomes 1, which keeps the
                                // divisor below from being zero.
                                sMultiplier = (oNM2.OMgetDataString(63176, 0) ?? "").Trim();
                                if (sMultiplier != "")
                                {
                                    if (!int.TryParse(sMultiplier, out iMultiplier))
                                        throw new Exception("Invalid Multiplier");
                                    if (iMultiplier <= 0)
                                        iMultiplier = 1;
                                }
                                else
                                    iMultiplier = 1;
                                // Decimal precision falls back to 2 when it is missing or
                                // negative, and a non-integer throws "Invalid DecimalPrecision".
                                sMultiplier = (oNM2.OMgetDataString(63050, 0) ?? "").Trim();
                                if (sMultiplier != "")
                                {
                                    if (!int.TryParse(sMultiplier, out iDecimalPrecision))
                                        throw new Exception("Invalid DecimalPrecision");
                                    if (iDecimalPrecision < 0)
                                        iDecimalPrecision = 2;
                                }
                                else
                                    iDecimalPrecision = 2;

                                sMultiplier = (oNM2.OMgetDataString(64630, 0) ?? "").Trim();
                                
                                if (sMultiplier != "")
                                    sPercent = sMultiplier;
                                if (sPercent != "")
                                {
                                    // The percentage is parsed in the invariant culture with
                                    // thousands separators allowed, so "2.5" gives 2.5.
                                    if (!double.TryParse(sPercent, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out iPercent))
                                        throw new Exception("Invalid TriggerPerc");
                                }
                                else
                                    iPercent = 3;

                                if (sTransactionType == "B")
                                {
                                    sMultiplier = (oNM2.OMgetDataString(55000, 0) ?? "").Trim();
                                    if (sMultiplier != "")
                                    {
                                        if (!double.TryParse(sMultiplier, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out iPrice))
                                            throw new Exception("Invalid Price");
                                    }
                                    else
                                        iPrice = 0;

                                    // Example: a raw "12345" with multiplier 1 and precision 2
                                    // gives 12345 / (1 × 100) = 123.45. With 3 percent the range
                                    // is 123.45 to 123.45 + 3.7035 = 127.1535.
                                    iPrice = iPrice / (iMultiplier * Math.Pow(10, iDecimalPrecision));
                                    dTriggerPriceL = iPrice;
                                    dTriggerPriceH = iPrice + ((iPrice * iPercent) / 100);
                                }
                                else if (sTransactionType == "S")
                                {
                                    sMultiplier = (oNM2.OMgetDataString(55250, 0) ?? "").Trim();
                                    if (sMultiplier != "")
                                    {
                                        if (!double.TryParse(sMultiplier, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out iPrice))
                                            throw new Exception("Invalid Price");
                                    }
                                    else
                                        iPrice = 0;

                                    iPrice = iPrice / (iMultiplier * Math.Pow(10, iDecimalPrecision));
                                    // For a sell the scaled price becomes the upper bound and the
                                    // lower bound is cut, so 123.45 at 3 percent gives 119.7465 to
                                    // 123.45.
                                    dTriggerPriceL = iPrice - ((iPrice * iPercent) / 100);
                                    dTriggerPriceH = iPrice;
                                }
                                else
                                    throw new Exception("Invalid TransactionType");

                                // Each message yields one range call, in order. The percentage
                                // sent is the one actually applied, including the default of 3.
                                CGeneral.oINestRespCB.SendTriggerRangeForCO(dTriggerPriceL, dTriggerPriceH, iPercent);
                            }

                            CGeneral.oINestRespCB.GetTriggerRangeForCOEnd();
                        }
                        else
                        {
                            // The codes are joined by pipes, trailing pipes are trimmed, and the
                            // result is thrown; for example "E1", "E2" gives "E1|E2".
                            for (int i = 0; i <= oNM1.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNM1.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Every error, including "Invalid TransactionType", is reported here once with
                // code 0, and End is not sent for that reply.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + e.Message);
            }
        }
    }
}
