using System;
using com.prideren.omne.om;

namespace com.prideren.omne.ose
{
	/*****************************************************************
	 + Interface      :    WatchCb
	 * Description    :    Called for each pushed message that matches
	 *                     the watch
	 +*****************************************************************/
	public interface WatchCb
	{
		void notify(OMNM oNM, int iType, WatchInfo oWatch, Object oContext);
	}
}
