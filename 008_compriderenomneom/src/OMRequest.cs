using System;
using System.Collections.Generic;
using com.prideren.omne.ose;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Class          :    OMRequest
	 * Description    :    A named request: its message, and the replies
	 *                     received for it so far
	 +*****************************************************************/
	public class OMRequest : OMPrimal
	{
		private OMNM             PRI_oRqMsg;
		private List<OMResponse> PRI_lstRps;

		public OMRequest(String sRqName) : this(new OMNM(sRqName))
		{
		}

		public OMRequest(OMNM oRqMsg)
		{
			PRI_oRqMsg = oRqMsg;
			PRI_lstRps = new List<OMResponse>();
		}

		public OMNM OMgetRqMsg()
		{
			return PRI_oRqMsg;
		}

		public int OMgetRpCount()
		{
			return PRI_lstRps.Count;
		}

		public OMResponse OMgetRp(int iIndex)
		{
			if (iIndex < 0 || iIndex >= PRI_lstRps.Count)
				throw OMErrors.OMcreate(7, PRI_oRqMsg.OMgetName(), "OMgetRp");
			return PRI_lstRps[iIndex];
		}

		internal void OMaddRp(OMResponse oRp)
		{
			PRI_lstRps.Add(oRp);
		}
	}
}
