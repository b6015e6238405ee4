using System;
using System.Collections.Generic;

namespace com.prideren.omne.omnechannel
{
	/*****************************************************************
	 + Class          :    OmneChannel
	 * Description    :    The devices an engine connects to and its
	 *                     heartbeat interval (0 = no heartbeat)
	 +*****************************************************************/
	public class OmneChannel
	{
		private List<String> PRI_lstDevices = new List<String>();
		private long         PRI_lHeartbeatMs;

		public void addDevice(String sDevice)
		{
			lock (PRI_lstDevices)
			{
				if (!PRI_lstDevices.Contains(sDevice))
					PRI_lstDevices.Add(sDevice);
			}
		}

		public void removeDevice(String sDevice)
		{
			lock (PRI_lstDevices)
			{
				PRI_lstDevices.Remove(sDevice);
			}
		}

		public void enableHeartbeat(long lMillis)
		{
			PRI_lHeartbeatMs = lMillis;
		}

		internal long getHeartbeat()
		{
			return PRI_lHeartbeatMs;
		}

		internal String getDevice()
		{
			lock (PRI_lstDevices)
			{
				return PRI_lstDevices.Count > 0 ? PRI_lstDevices[0] : "";
			}
		}
	}
}
