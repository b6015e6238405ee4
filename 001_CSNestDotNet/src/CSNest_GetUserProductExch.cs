/*
 * Requests the logged-in user's product and exchange details by queuing
 * "om_get_user_product_exch_details" with CGeneral.sLoginId under field 31003. The reply goes to a
 * GetUserProductExchCB, and failures or a missing login go to ErrorNotify.
 */
using System;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        public void GetUserProductExch()
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    GetUserProductExchCB oCB = new GetUserProductExchCB();
                    Object oEcho = new Object();
                    string sam = "om_get_user_product_exch_details";

                    OMNM om = new OMNM(new OMRequest(sam).OMgetRqMsg());
                    om.OMaddData(31003, CGeneral.sLoginId);

                    COmne.oInterDDEngine.addRq(om, oCB, oEcho);
                    CGeneral.PushLog("Request sent: " + sam);
                }
                else
                    throw new Exception("Not yet logged in.");
            }
            catch (Exception ex)
            {
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetUserProductExch]: " + ex.Message);
            }
        }
    }
}
