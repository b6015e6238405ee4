/*
 * Sends an account user profile request for one account id through the inter DD engine after
 * checking the login flag, and reports any failure through ErrorNotify.
 */
using System;
using com.prideren.omne;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        public void GetUserProfile(String sAccountId)
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    GetUserProfileCB cb = new GetUserProfileCB();
                    object oEcho = new object();

                    #region "Request Details"
                    const String sMessageNameUserProfile = OMNest.ACCT_USER_PROFILE_RQ;

                    //Create a Request object
                    OMRequest requestObject = new OMRequest(sMessageNameUserProfile);
                    OMNM nmObject = new OMNM(requestObject.OMgetRqMsg());

                    // Only the account id is sent, as given and with no emptiness test. Unlike the
                    // order requests, no F_LOCAL_ID field is added.
                    nmObject.OMaddData(OMNest.F_CLIENT_ACCOUNT_ID, sAccountId);
                    #endregion

                    COmne.oInterDDEngine.addRq(nmObject, cb, oEcho);
                    CGeneral.PushLog("Request sent: " + sMessageNameUserProfile);
                }
                else { throw new Exception("Not yet logged in."); }
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetUserProfile]: " + ex.Message);
            }
        }
    }
}
