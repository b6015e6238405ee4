/*
 * Forwards index data for subscribed exchanges. notify reads the exchange and drops the message
 * unless CGeneral.lstSubscribeIndex contains it. It then reads the product id, the week text and
 * seven integer values, and passes them to CGeneral.oINestRespCB.GetIndexData. Blank values become
 * -1, and a non-blank value that is not an integer aborts the message and is reported through
 * ErrorNotify.
 */
using System;
using System.Linq;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    /// <summary>
    /// Holds no per-message state; each call works only from its own message.
    /// </summary>
    class SubscribeIndexWatch : WatchCb
    {

        #region Class Constants and Variables

        /// <summary>
        /// Class name
        /// </summary>
        private string _sClassName = "SubscribeIndexWatch";


        #endregion


        #region WatchCB methods

        /// <summary>
        /// Results go out only through callbacks. Exceptions from parsing or from GetIndexData are
        /// caught and reported, never rethrown.
        /// </summary>
        public void notify(OMNM oNM, int iType, WatchInfo oWatch, Object oContext)
        {
            try
            {
                string sExchange = "";
                string sWeek = "";
                string sProductId = "";
                int iValue = -1;
                int iLow = -1;
                int iHigh = -1;
                int iOpen = -1;
                int iClose = -1;
                int iYearlyHigh = -1;
                int iYearlyLow = -1;

                sExchange = (oNM.OMgetDataString(63001, 0) ?? "").Trim();

                // The check uses the trimmed exchange string exactly, so spelling and case must
                // match the list entries. An unsubscribed exchange returns silently, before any
                // other field is read.
                if (!CGeneral.lstSubscribeIndex.Contains(sExchange))
                    return;

                sProductId = (oNM.OMgetDataString(53000, 0) ?? "").Trim();

                sWeek = (oNM.OMgetDataString(63080, 0) ?? "").Trim();


                // markValue is reused for all seven values. Each block sets it to -1 for blank
                // input or to the parsed integer, then copies it out, so no value carries into the
                // next. Parsing follows the current culture and allows no decimals: "18250" gives
                // 18250, while "18250.45" throws "Invalid Value".
                string sTemp = (oNM.OMgetDataString(59375, 0) ?? "").Trim();
                int markValue;
                if (sTemp == "")
                {
                    markValue = -1;
                }
                else
                {
                    if (!Int32.TryParse(sTemp, out markValue))
                    {
                        throw new System.Exception("Invalid Value");
                    }
                }

                iValue = markValue;

                // -1 marks a missing value for every figure, so a field that actually holds "-1"
                // looks the same to GetIndexData as a blank one.
                sTemp = (oNM.OMgetDataString(59377, 0) ?? "").Trim();
                if (sTemp == "")
                {
                    markValue = -1;
                }
                else
                {
                    if (!Int32.TryParse(sTemp, out markValue))
                    {
                        throw new System.Exception("Invalid LowValue");
                    }
                }

                iLow = markValue;

                sTemp = (oNM.OMgetDataString(59376, 0) ?? "").Trim();
                if (sTemp == "")
                {
                    markValue = -1;
                }
                else
                {
                    if (!Int32.TryParse(sTemp, out markValue))
                    {
                        throw new System.Exception("Invalid HighValue");
                    }
                }

                iHigh = markValue;

                sTemp = (oNM.OMgetDataString(59378, 0) ?? "").Trim();
                if (sTemp == "")
                {
                    markValue = -1;
                }
                else
                {
                    if (!Int32.TryParse(sTemp, out markValue))
                    {
                        throw new System.Exception("Invalid OpenValue");
                    }
                }

                iOpen = markValue;

                sTemp = (oNM.OMgetDataString(59379, 0) ?? "").Trim();
                if (sTemp == "")
                {
                    markValue = -1;
                }
                else
                {
                    if (!Int32.TryParse(sTemp, out markValue))
                    {
                        throw new System.Exception("Invalid CloseValue");
                    }
                }

                iClose = markValue;

                sTemp = (oNM.OMgetDataString(59380, 0) ?? "").Trim();
                if (sTemp == "")
                {
                    markValue = -1;
                }
                else
                {
                    if (!Int32.TryParse(sTemp, out markValue))
                    {
                        throw new System.Exception("Invalid YearlyHigh");
                    }
                }

                iYearlyHigh = markValue;

                sTemp = (oNM.OMgetDataString(59381, 0) ?? "").Trim();
                if (sTemp == "")
                {
                    markValue = -1;
                }
                else
                {
                    if (!Int32.TryParse(sTemp, out markValue))
                    {
                        throw new System.Exception("Invalid YearlyLow");
                    }
                }

                iYearlyLow = markValue;

                // Reached only when all seven values are valid. The integers go in the order
                // value, low, high, open, close, yearly high, yearly low.
                CGeneral.oINestRespCB.GetIndexData(sExchange, sProductId, sWeek, iValue, iLow, iHigh, iOpen,
                                                    iClose, iYearlyHigh, iYearlyLow);
            }
            catch (System.Exception E)
            {
                // Reports with code 0 and the prefix "[SubscribeIndexWatch_notify]: "; no index
                // data is sent for that message.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + this._sClassName + "_notify]: " + E.Message);
            }
        }
        #endregion
    }
}
