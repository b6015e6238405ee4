/*
 * Handles the reply to an accounts request. When the first RP_CODE value of reply 0 is empty, it
 * makes one GetAllAccounts call per reply message, placed between GetAccountsStart and
 * GetAccountsEnd on CGeneral.oINestRespCB. Otherwise the RP_CODE values become an exception
 * message. Every failure, including that one, ends in a single ErrorNotify call with code 0 and
 * the class tag. Nothing is reported when there is no reply or when reply 0 has no RP_CODE field.
 */
using System;

using com.prideren.omne;
using om = com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    class GetAccountsCB : RqCb
    {
        private string _sClassName = "GetAccountsCB";

        public void notify(om.OMRequest oRq, om.OMNM oNM, object oContext)
        {
            string sMsg = "";
            try
            {
                string sAcctNo = "";
                string sAcctType = "";
                string sAcctName = "";
                string sAcctMem = "";

                // Only reply 0 is inspected; any further replies are ignored.
                if (oRq.OMgetRpCount() > 0)
                {
                    om.OMNM oRpNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oRpNM.OMgetFieldCount(FIELDS.RP_CODE) > 0)
                    {
                        if ((oRpNM.OMgetDataString(FIELDS.RP_CODE, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetAccountsStart();
                            System.Collections.ArrayList oRpMsgs = (System.Collections.ArrayList)oRq.OMgetRp(0).OMgetRpMsgs();
                            // If an exception is thrown inside this loop, GetAccountsEnd is
                            // skipped. The consumer then sees a Start without a matching End,
                            // followed by ErrorNotify.
                            for (int ictr = 0; ictr < oRpMsgs.Count; ictr++)
                            {
                                om.OMNM oRpMsgNM = (om.OMNM)oRpMsgs[ictr];
                                // Values are passed untrimmed, with null mapped to empty. The
                                // order of these reads does not matter; only the GetAllAccounts
                                // argument order does: sAcctNo, sAcctType, sAcctMem, sAcctName.
                                sAcctNo = oRpMsgNM.OMgetDataString(54001, 0) ?? "";
                                sAcctMem = oRpMsgNM.OMgetDataString(54003, 0) ?? "";
                                sAcctType = oRpMsgNM.OMgetDataString(54002, 0) ?? "";
                                sAcctName = oRpMsgNM.OMgetDataString(12014, 0) ?? "";

                                CGeneral.oINestRespCB.GetAllAccounts(sAcctNo, sAcctType, sAcctMem, sAcctName);
                            }
                            CGeneral.oINestRespCB.GetAccountsEnd();
                        }
                        else
                        {
                            sMsg = "";
                            for (int ictr = 0; ictr <= oRpNM.OMgetFieldCount(FIELDS.RP_CODE) - 1; ictr++)
                            {
                                sMsg = sMsg + oRpNM.OMgetDataString(FIELDS.RP_CODE, ictr) + "|";
                            }
                            // TrimEnd strips every trailing '|'. For example, codes "E1","" build
                            // "E1||", which becomes "E1". A null code concatenates as an empty
                            // string.
                            sMsg = sMsg.TrimEnd("|".ToCharArray());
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
