/*
 * Converts a request's reply into a stream of callbacks: GetAlertInfoStart, one SendAlertInfo per
 * reply message, then GetAlertInfoEnd. Each message's fields are read by tag and trimmed, with
 * null read as empty. Two labels are derived per message: an alert type from the numeric Source
 * field, and a notify label from how many NotifyType fields the message has. A non-empty first
 * MessageText instead throws the joined error text. Any exception, including an unparsable Source,
 * goes to ErrorNotify with code 0.
 */
using System;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using com.prideren.omne.matching;
using System.Collections;

namespace CSNestDotNet
{
    class GetAlertInfoCB : RqCb
    {
        string _sClassName="GetAlertInfoCB";

        #region RqCb Members

        public void notify(OMRequest oRq, OMNM oNM, object oContext)
        {
            string sMessage = "";
            try
            {
                // These locals are reused across loop passes. Each field-backed one is reassigned
                // every pass, and sAlertType and sAlertTriggerType are reset by their switches, so
                // nothing carries over from one message to the next.
                string sAlertId = "";
                string sDataType = "";
                string sValuesListed = "";
                string sUserId = "";
                string sAlertType = "";
                string sValueListed = "";
                string sTriggeredTime = "";
                string sAlertTriggerType = "";
                string sCreatedTime = "";
                string sEmail = "";
                string sCell = "";
                string sPriority = "";

                // First holds the parsed Source, then is reused for the NotifyType field count.
                int nTmp = 0;

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oRpNM;
                    oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();

                    if (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) > 0)
                    {
                        // Success is signalled by an empty first MessageText; only then are the
                        // data messages read.
                        if ((oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, 0) ?? "") == "")
                        {
                            // Start is sent before the loop, so the receiver sees Start then End
                            // even when there are no data messages. If a message throws mid-loop,
                            // End is never sent and ErrorNotify follows the rows already sent.
                            CGeneral.oINestRespCB.GetAlertInfoStart();

                            ArrayList rpMsgs = oRq.OMgetRp(0).OMgetRpMsgs();

                            foreach (OMNM oTmpNM in rpMsgs)
                            {
                                sAlertId = (oTmpNM.OMgetDataString((int)CGateway.CustomTags.AlertId, 0) ?? "").Trim();
                                sDataType = (oTmpNM.OMgetDataString((int)BaseEnums.Tags.ValueType, 0) ?? "").Trim();
                                sValuesListed = (oTmpNM.OMgetDataString((int)CGateway.CustomTags.Values, 0) ?? "").Trim();
                                sUserId = (oTmpNM.OMgetDataString((int)BaseEnums.Tags.ActiveUserProfile, 0) ?? "").Trim();
                                sValueListed = (oTmpNM.OMgetDataString((int)CGateway.CustomTags.Value, 0) ?? "").Trim();
                                sTriggeredTime = (oTmpNM.OMgetDataString((int)CGateway.CustomTags.TriggeredTime, 0) ?? "").Trim();
                                sCreatedTime = (oTmpNM.OMgetDataString((int)CGateway.CustomTags.CreatedTime, 0) ?? "").Trim();
                                sEmail = (oTmpNM.OMgetDataString((int)CGateway.CustomTags.Email, 0) ?? "").Trim();
                                sCell = (oTmpNM.OMgetDataString((int)CGateway.CustomTags.Cell, 0) ?? "").Trim();
                                sPriority = (oTmpNM.OMgetDataString((int)BaseEnums.Tags.Priority, 0) ?? "").Trim();

                                // A missing Source maps to 0, which falls to the default case and
                                // gives an empty alert type. Non-numeric text aborts the whole
                                // reply.
                                string sAlert = (oTmpNM.OMgetDataString((int)CGateway.CustomTags.Source, 0) ?? "").Trim();
                                if (sAlert == "")
                                {
                                    nTmp = 0;
                                }
                                else if (!int.TryParse(sAlert, out nTmp))
                                {
                                    throw new Exception("Invalid Source");
                                }

                                switch (nTmp)
                                {
                                    case 6:
                                        sAlertType = "SLTP";
                                        break;
                                    case 32:
                                        sAlertType = "TTVOLFD";
                                        break;
                                    case 44444:
                                        sAlertType = "TTVALFD";
                                        break;
                                    case 10802:
                                        sAlertType = "SVWAP";
                                        break;
                                    case 59375:
                                        sAlertType = "INDXALRT";
                                        break;

                                    case 10303:  //Alert type from order status
                                        // Compared exactly and case-sensitively, so a value such
                                        // as 'Cancelled' falls to the default and gives 'REJECT'.
                                        switch (sValueListed)
                                        {
                                            case "cancelled":
                                                sAlertType = "CANCEL";
                                                break;
                                            case "complete":
                                                sAlertType = "COMPLETE";
                                                break;
                                            case "modified":
                                                sAlertType = "MODIFY";
                                                break;
                                            default:
                                                sAlertType = "REJECT";
                                                break;
                                        }
                                        break;

                                    case 20001:
                                        // Any value other than exactly 'fill', including empty,
                                        // gives 'TRIGGER'.
                                        if (sValueListed == "fill")
                                        {
                                            sAlertType = "FILL";
                                        }
                                        else
                                        {
                                            sAlertType = "TRIGGER";
                                        }
                                        break;
                                    default:
                                        // Unlisted source numbers give an empty alert type rather
                                        // than an error.
                                        sAlertType = "";
                                        break;
                                }

                                sAlertTriggerType = "";
                                // The number of NotifyType occurrences, not their values, selects
                                // the label. Counts other than 3, 6 or 9 leave it empty.
                                nTmp = oTmpNM.OMgetFieldCount((int)CGateway.CustomTags.NotifyType);
                                switch (nTmp)
                                {
                                    case 3:
                                        // With a count of 3, email wins over cell: both present
                                        // gives 'EMAIL', and neither present gives 'TWS'.
                                        if (sEmail != "")
                                        {
                                            sAlertTriggerType = "EMAIL";
                                        }
                                        else if (sCell != "")
                                        {
                                            sAlertTriggerType = "SMS";
                                        }
                                        else
                                        {
                                            sAlertTriggerType = "TWS";
                                        }
                                        break;
                                    case 6:
                                        // With a count of 6 and an empty email, the result is
                                        // 'CELLTWS' even if cell is empty too, since only the
                                        // email test leads to 'EMAILTWS'.
                                        if (sEmail != "" && sCell != "")
                                        {
                                            sAlertTriggerType = "EMAILSMS";
                                        }
                                        else if (sEmail != "")
                                        {
                                            sAlertTriggerType = "EMAILTWS";
                                        }
                                        else
                                        {
                                            sAlertTriggerType = "CELLTWS";
                                        }
                                        break;
                                    case 9:
                                        // A count of 9 ignores the email and cell values.
                                        sAlertTriggerType = "EMAILCELLTWS";
                                        break;
                                }

                                // Arguments go out in this fixed order. sValuesListed carries the
                                // Values tag and sValueListed the Value tag, so swapping them
                                // changes what the receiver sees.
                                CGeneral.oINestRespCB.SendAlertInfo(
                                    sAlertId,
                                    sDataType,
                                    sValuesListed,
                                    sUserId,
                                    sAlertType,
                                    sValueListed,
                                    sTriggeredTime,
                                    sAlertTriggerType,
                                    sCreatedTime,
                                    sEmail,
                                    sCell,
                                    sPriority
                                    );
                            }
                            CGeneral.oINestRespCB.GetAlertInfoEnd();
                        }
                        else
                        {
                            sMessage = "";
                            for (int i = 0; i <= (oRpNM.OMgetFieldCount((int)BaseEnums.Tags.MessageText) - 1); i++)
                            {
                                sMessage = sMessage + oRpNM.OMgetDataString((int)BaseEnums.Tags.MessageText, i) + "|";
                            }
                            sMessage = sMessage.TrimEnd("|".ToCharArray());
                            // Thrown to the catch below, so the joined text reaches ErrorNotify
                            // with the class prefix, and neither Start nor End is sent.
                            throw new Exception(sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
        #endregion
    }
}
