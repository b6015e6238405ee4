/*
 * Two connection listeners pass each connection status change on to CGeneral.oINestRespCB. They
 * use channel code 1 for the interactive engine and 2 for the broadcast engine, matching the
 * listeners attached in StartEngines. A request callback logs how many replies its request holds.
 */
using System;
using com.prideren.omne.om;
using com.prideren.omne.ose;
using com.prideren.omne.omnechannel;

namespace CSNestDotNet
{
    class InterDDCnnListener : com.prideren.omne.om.OMConnectionListener
    {
        private string _sClassName = "InterDDCnnListener";

        public InterDDCnnListener() { }

        public void statusChange(OMConnectionEvent oEvent)
        {
            try
            {
                // With no callback registered, the status change is dropped silently.
                if (CGeneral.oINestRespCB != null)
                {
                    CGeneral.oINestRespCB.ConnectionStatus(1, (short)oEvent.getType());
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown to whatever invoked statusChange, with the class name
                // prefixed.
                throw new Exception("[" + _sClassName + "_statusChange]: " + ex.Message);
            }
        }
    }

    class BcastDDCnnListener : com.prideren.omne.om.OMConnectionListener
    {
        private string _sClassName = "BcastDDCnnListener";

        public BcastDDCnnListener() { }

        public void statusChange(OMConnectionEvent oEvent)
        {
            try
            {
                if (CGeneral.oINestRespCB != null)
                {
                    CGeneral.oINestRespCB.ConnectionStatus(2, (short)oEvent.getType());
                }
            }
            catch (Exception ex)
            {
                throw new Exception("[" + _sClassName + "_statusChange]: " + ex.Message);
            }
        }
    }


    class NLMUnregCB : com.prideren.omne.ose.RqCb
    {
        private string _sClassName = "NLMUnregCB";

        public NLMUnregCB() { }

        public void notify(OMRequest oRq, OMNM oNM, Object oContext)
        {
            try
            {
                int nRps = oRq.OMgetRpCount();

                CGeneral.PushLog("Hit " + _sClassName + "_notify:" + Environment.NewLine + 
                    "   nRps: " + nRps.ToString().Trim() );
            }
            catch (Exception ex)
            {
                // Errors are reported through ErrorNotify with code 0 rather than rethrown.
                CGeneral.oINestRespCB.ErrorNotify(0, "[" + _sClassName + "_notify]: " + ex.Message);
            }
        }
    }
}
