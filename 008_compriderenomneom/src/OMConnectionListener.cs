using System;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Interface      :    OMConnectionListener
	 * Description    :    Told of each change of an engine's connection
	 +*****************************************************************/
	public interface OMConnectionListener
	{
		void statusChange(OMConnectionEvent oEvent);
	}
}
