/*
 * Forwards each user-profile message from a successful reply as one 37-argument SendUserProfile
 * call, placed between GetUserProfileStart and GetUserProfileEnd. Each argument is the first
 * occurrence of a fixed field id, trimmed, with null turned into an empty string, so a missing
 * field arrives as "". Success means reply 0's first RP_CODE value is null or empty. Otherwise the
 * codes are joined with '|' into an exception that, like any other failure, is reported once
 * through ErrorNotify with code 0.
 */
using System;

using com.prideren.omne;
using om = com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class GetUserProfileCB : RqCb
    {
        private string _sClassName = "GetUserProfileCB";

        public void notify(om.OMRequest oRq, om.OMNM oNM, object oContext)
        {
            string sMsg = "";
            try
            {
                // Sized for slots 0 to 36. Adding a profile value means growing this array, adding
                // a slot assignment and extending the SendUserProfile call together. The array is
                // reused across messages, but every slot is overwritten each time, so no value
                // carries over from one message to the next.
                string[] sUPStr = new string[37];
                if (oRq.OMgetRpCount() > 0)
                {
                    om.OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetUserProfileStart();
                            System.Collections.ArrayList oRpMsgs = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();
                            for (int ictr = 0; ictr < oRpMsgs.Count; ictr++)
                            {
                                om.OMNM oRpMsgNM = (om.OMNM)oRpMsgs[ictr];
                                // The slot index, not the field id, decides which SendUserProfile
                                // parameter a value lands in. The ids are not in numeric order
                                // (64958 comes before 64957, and 64963 before 64962), so
                                // reordering these lines by id would shift values into other
                                // parameters.
                                sUPStr[0] = (oRpMsgNM.OMgetDataString(50110, 0) ?? "").Trim();
                                sUPStr[1] = (oRpMsgNM.OMgetDataString(50111, 0) ?? "").Trim();
                                // Field 54001 is also the id that GetAccountsCB reads into
                                // sAcctNo.
                                sUPStr[2] = (oRpMsgNM.OMgetDataString(54001, 0) ?? "").Trim();
                                sUPStr[3] = (oRpMsgNM.OMgetDataString(64911, 0) ?? "").Trim();
                                sUPStr[4] = (oRpMsgNM.OMgetDataString(64953, 0) ?? "").Trim();
                                sUPStr[5] = (oRpMsgNM.OMgetDataString(64969, 0) ?? "").Trim();
                                sUPStr[6] = (oRpMsgNM.OMgetDataString(64956, 0) ?? "").Trim();
                                sUPStr[7] = (oRpMsgNM.OMgetDataString(64958, 0) ?? "").Trim();
                                sUPStr[8] = (oRpMsgNM.OMgetDataString(64957, 0) ?? "").Trim();
                                sUPStr[9] = (oRpMsgNM.OMgetDataString(64961, 0) ?? "").Trim();
                                sUPStr[10] = (oRpMsgNM.OMgetDataString(64963, 0) ?? "").Trim();
                                sUPStr[11] = (oRpMsgNM.OMgetDataString(64962, 0) ?? "").Trim();
                                sUPStr[12] = (oRpMsgNM.OMgetDataString(64979, 0) ?? "").Trim();
                                sUPStr[13] = (oRpMsgNM.OMgetDataString(64981, 0) ?? "").Trim();
                                sUPStr[14] = (oRpMsgNM.OMgetDataString(64980, 0) ?? "").Trim();
                                // Slots 15 to 17 read 64990, 64992 and then 64991, again out of
                                // numeric order.
                                sUPStr[15] = (oRpMsgNM.OMgetDataString(64990, 0) ?? "").Trim();
                                sUPStr[16] = (oRpMsgNM.OMgetDataString(64992, 0) ?? "").Trim();
                                sUPStr[17] = (oRpMsgNM.OMgetDataString(64991, 0) ?? "").Trim();
                                sUPStr[18] = (oRpMsgNM.OMgetDataString(64995, 0) ?? "").Trim();
                                sUPStr[19] = (oRpMsgNM.OMgetDataString(64997, 0) ?? "").Trim();
                                sUPStr[20] = (oRpMsgNM.OMgetDataString(64996, 0) ?? "").Trim();
                                sUPStr[21] = (oRpMsgNM.OMgetDataString(64966, 0) ?? "").Trim();
                                sUPStr[22] = (oRpMsgNM.OMgetDataString(64973, 0) ?? "").Trim();
                                sUPStr[23] = (oRpMsgNM.OMgetDataString(64974, 0) ?? "").Trim();
                                // Field 64056 is the id that GetUserPeerDataCB and
                                // GetUserDetailsCB store as the broker.
                                sUPStr[24] = (oRpMsgNM.OMgetDataString(64056, 0) ?? "").Trim();
                                sUPStr[25] = (oRpMsgNM.OMgetDataString(64916, 0) ?? "").Trim();
                                // Slots 26 to 36 read the consecutive ids 61607 to 61617, one
                                // each, in ascending order.
                                sUPStr[26] = (oRpMsgNM.OMgetDataString(61607, 0) ?? "").Trim();
                                sUPStr[27] = (oRpMsgNM.OMgetDataString(61608, 0) ?? "").Trim();
                                sUPStr[28] = (oRpMsgNM.OMgetDataString(61609, 0) ?? "").Trim();
                                sUPStr[29] = (oRpMsgNM.OMgetDataString(61610, 0) ?? "").Trim();
                                sUPStr[30] = (oRpMsgNM.OMgetDataString(61611, 0) ?? "").Trim();
                                sUPStr[31] = (oRpMsgNM.OMgetDataString(61612, 0) ?? "").Trim();
                                sUPStr[32] = (oRpMsgNM.OMgetDataString(61613, 0) ?? "").Trim();
                                sUPStr[33] = (oRpMsgNM.OMgetDataString(61614, 0) ?? "").Trim();
                                sUPStr[34] = (oRpMsgNM.OMgetDataString(61615, 0) ?? "").Trim();
                                sUPStr[35] = (oRpMsgNM.OMgetDataString(61616, 0) ?? "").Trim();
                                sUPStr[36] = (oRpMsgNM.OMgetDataString(61617, 0) ?? "").Trim();
                                // Arguments are passed strictly by slot index 0 through 36, so the
                                // nth parameter receives slot n.
                                CGeneral.oINestRespCB.SendUserProfile(sUPStr[0], sUPStr[1], sUPStr[2], sUPStr[3], sUPStr[4], sUPStr[5],
                                                                   sUPStr[6], sUPStr[7], sUPStr[8], sUPStr[9], sUPStr[10], sUPStr[11],
                                                                   sUPStr[12], sUPStr[13], sUPStr[14], sUPStr[15], sUPStr[16], sUPStr[17],
                                                                   sUPStr[18], sUPStr[19], sUPStr[20], sUPStr[21], sUPStr[22], sUPStr[23],
                                                                   sUPStr[24], sUPStr[25], sUPStr[26], sUPStr[27], sUPStr[28], sUPStr[29],
                                                                   sUPStr[30], sUPStr[31], sUPStr[32], sUPStr[33], sUPStr[34], sUPStr[35],
                                                                   sUPStr[36]);
                            }
                            // Not reached if anything in the loop throws; the consumer then gets
                            // ErrorNotify without an End.
                            CGeneral.oINestRespCB.GetUserProfileEnd();
                        }
                        else
                        {
                            sMsg = "";
                            for (int ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                            {
                                sMsg = sMsg + oRpNM.OMgetDataString(FIELDS.RP_CODE, ictr) + "|";
                            }
                            sMsg = sMsg.TrimEnd("|".ToCharArray());
                            // Thrown to reach the catch, which adds the class tag.
                            // GetUserProfileStart is not called on this path either.
                            throw new System.Exception(sMsg);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
