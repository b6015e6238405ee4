using System;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Class          :    OMNEVerse
	 * Description    :    The named context (admin socket name) that
	 *                     an engine runs in
	 +*****************************************************************/
	public class OMNEVerse : OMPrimal
	{
		private String PRI_sName;

		public OMNEVerse(String sName)
		{
			PRI_sName = sName ?? "";
		}

		public String OMgetName()
		{
			return PRI_sName;
		}
	}
}
