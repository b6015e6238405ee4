using System;
using com.prideren.omne.om;

namespace com.prideren.omne.ose
{
	/*****************************************************************
	 + Class          :    WatchInfo
	 * Description    :    A watch: the (field id, value) pairs a pushed
	 *                     message must carry (null value = any value
	 *                     of the field), its callback and context
	 +*****************************************************************/
	public class WatchInfo : OMPrimal
	{
		private long      PRI_lId;
		private OMField[] PRI_aoSubscriptions;
		private WatchCb   PRI_oCb;
		private Object    PRI_oContext;

		internal WatchInfo(long lId, int[] aiFieldIds, String[] asValues, WatchCb oCb, Object oContext)
		{
			PRI_lId = lId;
			PRI_aoSubscriptions = new OMField[aiFieldIds.Length];
			for (int i = 0; i < aiFieldIds.Length; i++)
				PRI_aoSubscriptions[i] = new OMField(aiFieldIds[i], asValues == null || i >= asValues.Length ? null : asValues[i]);
			PRI_oCb = oCb;
			PRI_oContext = oContext;
		}

		public OMField[] getSubscriptions()
		{
			return (OMField[])PRI_aoSubscriptions.Clone();
		}

		internal long OMgetId()
		{
			return PRI_lId;
		}

		/*****************************************************************
		 + Function    :    OMmatches
		 * Description : True when the message carries every subscribed
		 *               field, with the subscribed value among its values
		 +*****************************************************************/
		internal bool OMmatches(OMNM oMsg)
		{
			foreach (OMField oSub in PRI_aoSubscriptions)
			{
				int iCount = oMsg.OMgetFieldCount(oSub.OMgetFieldId());
				bool bFound = iCount > 0 && oSub.OMgetDataString() == null;
				for (int i = 0; i < iCount && !bFound; i++)
					bFound = oMsg.OMgetDataString(oSub.OMgetFieldId(), i) == oSub.OMgetDataString();
				if (!bFound)
					return false;
			}
			return true;
		}

		internal OMNM OMgetFilter()
		{
			OMNM oFilter = new OMNM("watch");
			foreach (OMField oSub in PRI_aoSubscriptions)
				oFilter.OMaddData(oSub);
			return oFilter;
		}

		internal void OMnotify(OMNM oMsg, int iType)
		{
			PRI_oCb.notify(oMsg, iType, this, PRI_oContext);
		}
	}
}
