/*
 * Requests extended details for the logged-in user by queuing "om_get_user_peer_data" with
 * CGeneral.sLoginId under field 31003 and a GetExtendedUserDtlsCB to receive the reply. Before
 * login, or on any exception, it calls ErrorNotify instead of throwing.
 */
using System;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        public void GetExtendedUserDtls()
        {
            try
            {
                if (CGeneral.bLoginSuccess)
                {
                    GetExtendedUserDtlsCB oCB = new GetExtendedUserDtlsCB();
                    Object oEcho = new Object();
                    string sam = "om_get_user_peer_data";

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
                CGeneral.oINestRespCB.ErrorNotify(0, "[GetExtendedUserDtls]: " + ex.Message);
            }
        }
    }
}
