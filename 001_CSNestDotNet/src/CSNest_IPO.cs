/*
 * Handles replies to the ASBA bank list query and to the IPO order cancel request, forwarding
 * their rows to CGeneral.oINestRespCB. Both callbacks check the first reply's code message the
 * same way: a null or empty first MNM_RP_TEXT value means success, any other text is joined with
 * "|" and thrown to ErrorNotify, and a reply with no response text field produces no notification.
 * Only the bank list is wrapped in Start and End calls.
 */
using System;
using System.Collections;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    #region [get_nse_ipo_asba_banks]
    //Callback
    internal class GetNseIpoAsbaBanksCB : RqCb
    {
        private String _sClassName = "GetNseIpoAsbaBanksCB";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            String sErrMsgText = "";

            try
            {
                string sSymbol;
                int iRowCount;
                string sBankName;

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oOMNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oOMNM.OMgetFieldCount(OMField.MNM_RP_TEXT) > 0)
                    {
                        if ((oOMNM.OMgetDataString(OMField.MNM_RP_TEXT, 0) ?? "") == "")
                        {
                            CGeneral.oINestRespCB.GetNseIpoAsbaBanksStart();

                            ArrayList arRps = oRq.OMgetRp(0).OMgetRpMsgs();
                            foreach (OMNM omRp in arRps)
                            {
                                // The symbol for the row is read from the MNM_OP_TYP field.
                                sSymbol = (omRp.OMgetDataString(OMField.MNM_OP_TYP, 0) ?? "").Trim();

                                // Each reply message holds one symbol and a list of bank names;
                                // one Resp call is made per name, so three names give three calls
                                // repeating the same symbol, and a row with no names gives none.
                                iRowCount = omRp.OMgetFieldCount(OMField.MNM_BANK_NAME);
                                for (int i = 0; i < iRowCount; i++)
                                {
                                    sBankName = (omRp.OMgetDataString(OMField.MNM_BANK_NAME, i) ?? "").Trim();

                                    CGeneral.oINestRespCB.GetNseIpoAsbaBanksResp(sSymbol, sBankName);
                                }
                            }

                            // Skipped if an exception occurs while rows are being forwarded;
                            // ErrorNotify follows instead.
                            CGeneral.oINestRespCB.GetNseIpoAsbaBanksEnd();
                        }
                        else
                        {
                            sErrMsgText = "";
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
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + Exc.Message);
            };
        }

    }
    #endregion

    #region [ipo_cancel_order]
    //Callback
    internal class IpoCancelOrderCB : RqCb
    {
        private String _sClassName = "IpoCancelOrderCB";

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            String sErrMsgText = "";

            try
            {
                string sNestOrderNo;
                string sExchCd;
                string sMessage;

                if (oRq.OMgetRpCount() > 0)
                {
                    OMNM oOMNM = oRq.OMgetRp(0).OMgetRpCodeMsg();
                    if (oOMNM.OMgetFieldCount(OMField.MNM_RP_TEXT) > 0)
                    {
                        if ((oOMNM.OMgetDataString(OMField.MNM_RP_TEXT, 0) ?? "") == "")
                        {
                            // No Start or End wrapper: each reply message yields exactly one
                            // IpoCancelOrderResp, and an empty reply list yields no call.
                            ArrayList arRps = oRq.OMgetRp(0).OMgetRpMsgs();
                            foreach (OMNM omRp in arRps)
                            {
                                // The order number passed on is taken from MNM_NEST_REQ_ID.
                                sNestOrderNo = (omRp.OMgetDataString(OMField.MNM_NEST_REQ_ID, 0) ?? "").Trim();
                                sExchCd = (omRp.OMgetDataString(OMField.MNM_EXCH, 0) ?? "").Trim();
                                sMessage = (omRp.OMgetDataString(OMField.MNM_RP_MESSAGE, 0) ?? "").Trim();

                                CGeneral.oINestRespCB.IpoCancelOrderResp(sNestOrderNo, sExchCd, sMessage);
                            }
                        }
                        else
                        {
                            sErrMsgText = "";
                            for (int i = 0; i <= oOMNM.OMgetFieldCount(OMField.MNM_RP_TEXT) - 1; i++)
                            {
                                sErrMsgText = sErrMsgText + oOMNM.OMgetDataString(OMField.MNM_RP_TEXT, i) + "|";
                            }
                            // Error texts are joined as in the other callbacks, e.g. "E1" and "E2"
                            // become "E1|E2".
                            sErrMsgText = sErrMsgText.TrimEnd("|".ToCharArray());

                            throw new Exception(sErrMsgText);
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                // Reported with the "[IpoCancelOrderCB_notify]: " prefix and code 0.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + Exc.Message);
            };
        }

    }
    #endregion
}
