/*
 * Streams the rows of a list reply to the shared handler CGeneral.oINestRespCB as a Start/rows/End
 * sequence. When response 0's first RP_CODE is null or empty, OfsListStart is called first. Each
 * response message is then read field by field into 32 strings and sent as one OfsListResp call,
 * and OfsListEnd follows after the last row. A non-empty first code skips the sequence entirely
 * and sends the pipe-joined codes to ErrorNotify through a throw. Because the sequence lives
 * inside the try, an exception partway through leaves the handler without OfsListEnd.
 */
using System;
using System.Collections;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal class OfsListCB : RqCb
    {
        /// <summary>
        /// Tags error reports as "[OfsListCB_notify]: ...".
        /// </summary>
        private string _sClassName = "OfsListCB";

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            // Used only on the failure path to hold the joined RP_CODE values.
            string sMessage = "";
            try
            {
                // Each row variable starts as "" and is overwritten on every loop pass, so no
                // value carries over from one response message to the next. A null field becomes
                // "" before Trim, and a whitespace-only value also ends up as "".
                string sScripName = "";
                string sStatus = "";
                string sOrderSeries = "";
                string sOrderTransCode = "";
                string sScripShortName = "";
                // Filled from field 13041 and passed as the sixth argument of OfsListResp.
                string sSymbolPerfix = "";
                // Together with the next two variables, this comes from field 107 at value indices
                // 0, 1 and 2, so one multi-valued field supplies three consecutive arguments.
                string sOrderExchange = "";
                string sOrderExpiryDayStr = "";
                string sOrderExpiryDay = "";
                // This and the next variable read field 55 at indices 0 and 1, in that order.
                string sOrderExpiryDate = "";
                string sOrderExpiryMonthYear = "";
                string sMatchedHQty = "";
                string sMatchedHPrice = "";
                // Read from field 10303 and passed in position 14, directly before sOrderNo.
                string sMatchClientCode = "";
                string sOrderNo = "";
                string sOrderMaxShowQty = "";
                string sOrderScripCode = "";
                // Taken from field 3, which is separate from sOrderNo's field 13004.
                string sOrderID = "";
                string sOrderSegment = "";
                // sUCC and sAppOrderID come from fields 40001 and 40002 respectively.
                string sUCC = "";
                string sAppOrderID = "";
                string sOrderBookType = "";
                string sOrderType = "";
                string sOrderSendDt = "";
                string sOrderPrice = "";
                string sOrderStatus = "";
                string sOrderTriggerPrice = "";
                string sOrderValidity = "";
                string sOrderQty = "";
                string sOrderValidityDt = "";
                string sOpenClose = "";
                // Taken from field 63059 and passed as the last argument.
                string sStopLossTriggerPrice = "";

                // If the reply has no responses, the handler receives nothing: no Start, no End
                // and no error.
                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oNMErrors = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    // A code message without RP_CODE entries also ends the call with no callbacks.
                    if (oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        // Only the first code decides, so codes "", "E7" are still treated as
                        // success and rows are sent.
                        if (((oNMErrors.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")) // Success
                        {
                            // Sent before any row is read. With an empty message list the handler
                            // gets OfsListStart immediately followed by OfsListEnd.
                            CGeneral.oINestRespCB.OfsListStart();

                            ArrayList aRps = oRq.OMgetRp(0).OMgetRpMsgs(); // Response Messages
                            // Rows are sent in list order, one OfsListResp per response message.
                            for (int ic = 0; ic < aRps.Count; ic++)
                            {
                                // Each element is cast to OMNM. Any other type raises
                                // InvalidCastException, which cuts the sequence short before
                                // OfsListEnd.
                                OMNM aRpMsg = (OMNM)aRps[ic];

                                // Scrip Name
                                sScripName = ((aRpMsg.OMgetDataString(49166, 0) == (null)) ? "" : aRpMsg.OMgetDataString(49166, 0)).Trim();

                                // Status
                                sStatus = ((aRpMsg.OMgetDataString(64926, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64926, 0)).Trim();

                                // Order Series
                                sOrderSeries = ((aRpMsg.OMgetDataString(63032, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63032, 0)).Trim();

                                // Order Transaction Code
                                sOrderTransCode = ((aRpMsg.OMgetDataString(63017, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63017, 0)).Trim();

                                // Scrip Short Name
                                sScripShortName = ((aRpMsg.OMgetDataString(10116, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10116, 0)).Trim();

                                // Option Type
                                sSymbolPerfix = ((aRpMsg.OMgetDataString(13041, 0) == (null)) ? "" : aRpMsg.OMgetDataString(13041, 0)).Trim();

                                // Order Exchange                                
                                sOrderExchange = ((aRpMsg.OMgetDataString(107, 0) == (null)) ? "" : aRpMsg.OMgetDataString(107, 0)).Trim();

                                // Order Expiry Day                                
                                sOrderExpiryDayStr = ((aRpMsg.OMgetDataString(107, 1) == (null)) ? "" : aRpMsg.OMgetDataString(107, 1)).Trim();

                                // Order Expiry Day                                
                                sOrderExpiryDay = ((aRpMsg.OMgetDataString(107, 2) == (null)) ? "" : aRpMsg.OMgetDataString(107, 2)).Trim();

                                // Order Expiry Date                                
                                sOrderExpiryDate = ((aRpMsg.OMgetDataString(55, 0) == (null)) ? "" : aRpMsg.OMgetDataString(55, 0)).Trim();

                                // Order Expiry Month And Year                                
                                sOrderExpiryMonthYear = ((aRpMsg.OMgetDataString(55, 1) == (null)) ? "" : aRpMsg.OMgetDataString(55, 1)).Trim();

                                //  Order Fill Quantity                                
                                sMatchedHQty = ((aRpMsg.OMgetDataString(30024, 0) == (null)) ? "" : aRpMsg.OMgetDataString(30024, 0)).Trim();

                                // Order Fill Price                                
                                sMatchedHPrice = ((aRpMsg.OMgetDataString(10027, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10027, 0)).Trim();

                                // Client Code                                
                                sMatchClientCode = ((aRpMsg.OMgetDataString(10303, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10303, 0)).Trim();

                                // Order No                                
                                sOrderNo = ((aRpMsg.OMgetDataString(13004, 0) == (null)) ? "" : aRpMsg.OMgetDataString(13004, 0)).Trim();

                                // Order Max Show Quantity                                
                                sOrderMaxShowQty = ((aRpMsg.OMgetDataString(10046, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10046, 0)).Trim();

                                // Order Scrip Code                                
                                sOrderScripCode = ((aRpMsg.OMgetDataString(10100, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10100, 0)).Trim();

                                // Order ID                                
                                sOrderID = ((aRpMsg.OMgetDataString(3, 0) == (null)) ? "" : aRpMsg.OMgetDataString(3, 0)).Trim();

                                // Order Segment                                
                                sOrderSegment = ((aRpMsg.OMgetDataString(10610, 0) == (null)) ? "" : aRpMsg.OMgetDataString(10610, 0)).Trim();

                                // UCC Code                                
                                sUCC = ((aRpMsg.OMgetDataString(40001, 0) == (null)) ? "" : aRpMsg.OMgetDataString(40001, 0)).Trim();

                                // App Order ID                                
                                sAppOrderID = ((aRpMsg.OMgetDataString(40002, 0) == (null)) ? "" : aRpMsg.OMgetDataString(40002, 0)).Trim();

                                // Order Book Type                                
                                sOrderBookType = ((aRpMsg.OMgetDataString(67, 0) == (null)) ? "" : aRpMsg.OMgetDataString(67, 0)).Trim();

                                // Order Type                                
                                sOrderType = ((aRpMsg.OMgetDataString(54009, 0) == (null)) ? "" : aRpMsg.OMgetDataString(54009, 0)).Trim();

                                // Order Send Date                                
                                sOrderSendDt = ((aRpMsg.OMgetDataString(64211, 0) == (null)) ? "" : aRpMsg.OMgetDataString(64211, 0)).Trim();

                                // Order Price                                
                                sOrderPrice = ((aRpMsg.OMgetDataString(66, 0) == (null)) ? "" : aRpMsg.OMgetDataString(66, 0)).Trim();

                                // Order Status                                
                                sOrderStatus = ((aRpMsg.OMgetDataString(12019, 0) == (null)) ? "" : aRpMsg.OMgetDataString(12019, 0)).Trim();

                                // Order Trigger Price                                
                                sOrderTriggerPrice = ((aRpMsg.OMgetDataString(12020, 0) == (null)) ? "" : aRpMsg.OMgetDataString(12020, 0)).Trim();

                                // Order Validity                                
                                sOrderValidity = ((aRpMsg.OMgetDataString(30021, 0) == (null)) ? "" : aRpMsg.OMgetDataString(30021, 0)).Trim();

                                // Order Quantity                                
                                sOrderQty = ((aRpMsg.OMgetDataString(30021, 0) == (null)) ? "" : aRpMsg.OMgetDataString(30021, 0)).Trim();

                                // Order Validity Date                                
                                sOrderValidityDt = ((aRpMsg.OMgetDataString(63005, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63005, 0)).Trim();

                                // Open/Close                                
                                sOpenClose = ((aRpMsg.OMgetDataString(63030, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63030, 0)).Trim();

                                // Sl_Trigger_Price                                
                                sStopLossTriggerPrice = ((aRpMsg.OMgetDataString(63059, 0) == (null)) ? "" : aRpMsg.OMgetDataString(63059, 0)).Trim();

                                // Positional call with 32 strings. Swapping two arguments still
                                // compiles, so the order here must match OfsListResp's parameter
                                // list.
                                CGeneral.oINestRespCB.OfsListResp(
                                        sScripName, sStatus, sOrderSeries, sOrderTransCode, sScripShortName,
                                        sSymbolPerfix, sOrderExchange, sOrderExpiryDayStr, sOrderExpiryDay,
                                        sOrderExpiryDate, sOrderExpiryMonthYear, sMatchedHQty, sMatchedHPrice,
                                        sMatchClientCode, sOrderNo, sOrderMaxShowQty, sOrderScripCode, sOrderID,
                                        sOrderSegment, sUCC, sAppOrderID, sOrderBookType, sOrderType, sOrderSendDt,
                                        sOrderPrice, sOrderStatus, sOrderTriggerPrice, sOrderValidity, sOrderQty,
                                        sOrderValidityDt, sOpenClose, sStopLossTriggerPrice);
                            }

                            // Reached only if every row was read and sent without an exception. A
                            // failure mid-list leaves the handler with Start, some rows, and then
                            // an ErrorNotify instead of End.
                            CGeneral.oINestRespCB.OfsListEnd();
                        }
                        else
                        {
                            // The failure path never calls OfsListStart or OfsListEnd.
                            sMessage = "";
                            // Example: codes "L1","L2" produce "L1|L2|", and the trim below makes
                            // it "L1|L2".
                            for (int i = 0; i <= oNMErrors.OMgetFieldCount(FIELDS.RP_CODE) - 1; i++)
                            {
                                sMessage = sMessage + oNMErrors.OMgetDataString(FIELDS.RP_CODE, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // The thrown text reaches ErrorNotify as "[OfsListCB_notify]: L1|L2".
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handles both the deliberate throw and any library or cast exception, so errors
                // always leave notify through ErrorNotify.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
