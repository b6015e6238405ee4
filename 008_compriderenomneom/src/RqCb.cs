using System;
using com.prideren.omne.om;

namespace com.prideren.omne.ose
{
	/*****************************************************************
	 + Interface      :    RqCb
	 * Description    :    Called for each reply to a request; oRq holds
	 *                     the replies received so far, oNM the code
	 *                     message of the newest one
	 +*****************************************************************/
	public interface RqCb
	{
		void notify(OMRequest oRq, OMNM oNM, Object oContext);
	}
}
