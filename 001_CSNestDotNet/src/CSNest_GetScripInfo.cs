/*
 * Queues scrip-information requests for one instrument or for several. Each instrument is an
 * exchange-segment and token pair sent under fields 63001 and 10100. Inputs are trimmed and empty
 * values are rejected before any message is built. The caller's echo object is stored on the
 * callback as Perst_oEcho, and a separate new object is given to the engine as its echo. Every
 * error, including not being logged in, goes to ErrorNotify.
 */
using System;
using com.prideren.omne.om;

namespace CSNestDotNet
{
    public partial class CSNest
    {
        public void GetScripInfo(string sExchSeg, string sToken, object oEcho)
		{
			try
			{
                if (CGeneral.bLoginSuccess)
				{
					sExchSeg = sExchSeg.Trim();
					if (sExchSeg == "")
					{
						throw new Exception("Invalid ExchSeg");
					}
					sToken = sToken.Trim();
					if (sToken == "")
					{
						throw new Exception("Invalid Token");
					}

					GetScripInfoCB oCB = new GetScripInfoCB();
					Object oEchoInst = new Object();
					string sam = "om_get_scrip_info";

					OMNM om = new OMNM(new OMRequest(sam).OMgetRqMsg());
					om.OMaddData(63001, sExchSeg);
					om.OMaddData(10100, sToken);


					// The caller's echo rides on the callback object, not through the engine, so
					// the callback can hand it back with the reply.
					oCB.Perst_oEcho = oEcho;
					COmne.oInterDDEngine.addRq(om, oCB, oEchoInst);
					CGeneral.PushLog("Request sent: " + sam);
				}
				else
					throw new Exception("Not yet logged in.");
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetScripInfo]: " + ex.Message);
			}
		}

        public void GetMultiScripInfo(string sPipeSepExchSegs, string sPipeSepTokens, object oEcho)
		{
			try
			{
                if (CGeneral.bLoginSuccess)
				{
					sPipeSepExchSegs = sPipeSepExchSegs.Trim();
					if (sPipeSepExchSegs == "")
					{
						throw new Exception("Invalid PipeSepExchSegs.");
					}
					// Empty pieces are discarded, so "nse_cm||nse_fo" yields two entries; the
					// length check below compares these cleaned counts.
					var arrExchSeg = sPipeSepExchSegs.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					if (arrExchSeg.Length == 0)
					{
						throw new Exception("Invalid PipeSepExchSegs.");
					}

					sPipeSepTokens = sPipeSepTokens.Trim();
					if (sPipeSepTokens == "")
					{
						throw new Exception("Invalid PipeSepTokens.");
					}
					var arrTokens = sPipeSepTokens.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					if (arrTokens.Length == 0)
					{
						throw new Exception("Invalid PipeSepTokens.");
					}

					// Segments and tokens are paired by position, so both lists must have the same
					// number of non-empty entries, e.g. "a|b" with "1" is rejected.
					if (arrExchSeg.Length != arrTokens.Length)
					{
						throw new Exception("Mimatch in number of elements in PipeSepExchSegs and PipeSepTokens.");
					}

					GetMultiScripInfoCB oCB = new GetMultiScripInfoCB();
					oCB.Perst_oEcho = oEcho;
					Object oEchoInst = new Object();
					string sam = "om_get_multi_scrip_info";

					OMNM om = new OMNM(new OMRequest(sam).OMgetRqMsg());
					int iCount = arrExchSeg.Length;
					// Each pair is appended in order as a repeated 63001/10100 field pair; each
					// element is trimmed again because only the whole strings were trimmed above.
					for (int i = 0; i < iCount; ++i)
					{
						om.OMaddData(63001, arrExchSeg[i].Trim());
						om.OMaddData(10100, arrTokens[i].Trim());
					}

					COmne.oInterDDEngine.addRq(om, oCB, oEchoInst);
					CGeneral.PushLog("Request sent: " + sam);
				}
				else
					throw new Exception("Not yet logged in.");
			}
			catch (Exception ex)
			{
				CGeneral.oINestRespCB.ErrorNotify(0, "[GetMultiScripInfo]: " + ex.Message);
			}
        }
    }
}
