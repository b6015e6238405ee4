using System;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Class          :    OMConnectionEvent
	 * Description    :    A change of connection state
	 +*****************************************************************/
	public class OMConnectionEvent : OMPrimal
	{
		public const int OM_CONNECTED    = 1;
		public const int OM_DISCONNECTED = 2;

		private int PRI_iType;

		public OMConnectionEvent(int iType)
		{
			PRI_iType = iType;
		}

		public int getType()
		{
			return PRI_iType;
		}
	}
}
