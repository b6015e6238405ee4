using System;
using System.Collections;
using com.prideren.omne.om;

namespace com.prideren.omne.ose
{
	/*****************************************************************
	 + Class          :    OMResponse
	 * Description    :    One reply to a request: the code message
	 *                     (status texts, empty when all went well) and
	 *                     the data messages (rows)
	 +*****************************************************************/
	public class OMResponse : OMPrimal
	{
		private OMNM      PRI_oRpCodeMsg;
		private ArrayList PRI_alRpMsgs;

		public OMResponse(OMNM oRpCodeMsg, ArrayList alRpMsgs)
		{
			PRI_oRpCodeMsg = oRpCodeMsg;
			PRI_alRpMsgs = alRpMsgs ?? new ArrayList();
		}

		public OMNM OMgetRpCodeMsg()
		{
			return PRI_oRpCodeMsg;
		}

		public ArrayList OMgetRpMsgs()
		{
			return PRI_alRpMsgs;
		}
	}
}
