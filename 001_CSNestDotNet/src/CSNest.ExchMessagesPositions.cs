/*
 * Builds and queues two request types: a fetch of exchange messages for a segment, and a positions
 * query. Each method checks the shared login flag, fills a request message with field/value pairs,
 * and hands it to COmne.oInterDDEngine.addRq with a new callback object, then logs the message
 * name. Results come back later through that callback. Any exception, including the not-logged-in
 * case, is reported through CGeneral.oINestRespCB.ErrorNotify with code 0 and the method name as a
 * prefix, instead of being thrown to the caller.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        public void GetExchMessages(String sExchSeg, String sNoOfMsgs)
        {
            try
            {
                // Without a successful login no request is built; the exception thrown below goes
                // to the catch and is reported, not propagated.
                if (CGeneral.bLoginSuccess)
                {
                    GetExchMessagesCB cb = new GetExchMessagesCB();
                    object oEcho = new object();

                    #region "Request Details"
                    String sMessageName = OMNest.ROTH_FETCH_RECORDS_RQ;
                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMessageName);
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());
                    nmObject.OMaddData(OMNest.F_OPERATION, OMNest.OP_ROTH_EXCHANGE_MSGS);
                    // Field 20008 carries the exchange segment; the message count is passed on as
                    // the caller's string, unchanged.
                    nmObject.OMaddData(20008, sExchSeg);
                    nmObject.OMaddData(OMNest.F_NO_OF_MSGS, sNoOfMsgs);
                    #endregion

                    COmne.oInterDDEngine.addRq(nmObject, cb, oEcho);
                    CGeneral.PushLog("Request sent: " + sMessageName);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {

                CGeneral.oINestRespCB.ErrorNotify(0, "[GetExchMessages]: " + ex.Message);
            }
        }

        public void GetPositions(String sAccount, String sExchSeg, String sSymbol, String sProduct, object oEcho)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    // The client-overview setting, compared exactly with "Y", picks both the
                    // message name here and the fields added below, so the two must change
                    // together.
                    String sMsgName = (CGeneral.sClientOverview == "Y") ? OMNest.GET_CLNT_DEALER_POSN_RQ : OMNest.GET_DAY_CUF_POSN_RQ;
                    object objEcho = new object();
                    GetPositionsCB cb = new GetPositionsCB();

                    #region "Request Details"

                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMsgName);
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());

                    if (CGeneral.sClientOverview == "Y")
                    {
                        nmObject.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                        // An empty account leaves the field out instead of sending an empty value;
                        // null is not equal to "" and would be added.
                        if (sAccount != "") nmObject.OMaddData(OMNest.F_CLIENT_ACCOUNT_ID, sAccount);
                    }
                    else
                    {
                        nmObject.OMaddData(OMNest.F_LOCAL_ID, CGeneral.sLoginId);
                        // Non-overview requests put the client-account field number itself, as
                        // text, in the record-type field.
                        nmObject.OMaddData(OMNest.F_RECORD_TYPE, OMNest.F_CLIENT_ACCOUNT_ID.ToString().Trim());
                    }

                    // Each filter is added only when it is non-empty, so "" means no restriction
                    // on that field.
                    if (sExchSeg != "") nmObject.OMaddData(OMNest.F_EXCH_SEG, sExchSeg);
                    if (sSymbol != "") nmObject.OMaddData(OMNest.F_TOKEN, sSymbol);
                    if (sProduct != "") nmObject.OMaddData(OMNest.F_PRODUCT_TYPE, sProduct);

                    // The caller's echo travels on the callback object, while addRq is given a
                    // separate new object.
                    cb.PERST_oEcho = oEcho;

                    #endregion
                    COmne.oInterDDEngine.addRq(nmObject, cb, objEcho);
                    CGeneral.PushLog("Request sent: " + sMsgName);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetPositions]: " + ex.Message);
            }
        }
    }
}
