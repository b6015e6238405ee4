using System;
using System.Collections.Generic;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Class          :    OMMisc
	 * Description    :    Process-wide settings (MML_* names) and
	 *                     time formatting
	 +*****************************************************************/
	public static class OMMisc
	{
		private static Dictionary<String, String> PRI_dctEnv = new Dictionary<String, String>();

		public static void OMsetEnv(String sName, String sValue)
		{
			lock (PRI_dctEnv)
			{
				PRI_dctEnv[sName] = sValue;
			}
		}

		/*****************************************************************
		 + Function    :    OMgetEnv
		 * Description : The value set by OMsetEnv; when none or empty,
		 *               the process environment variable of that name
		 +*****************************************************************/
		public static String OMgetEnv(String sName)
		{
			String sValue;
			lock (PRI_dctEnv)
			{
				PRI_dctEnv.TryGetValue(sName, out sValue);
			}
			if (String.IsNullOrEmpty(sValue))
				sValue = Environment.GetEnvironmentVariable(sName);
			return sValue;
		}

		/*****************************************************************
		 + Function    :    OMgetFmtTime
		 * Description : Formats a time; format 9 is the full date and
		 *               time to the millisecond
		 +*****************************************************************/
		public static String OMgetFmtTime(DateTime oTime, int iFormat)
		{
			if (iFormat != 9)
				throw OMErrors.OMcreate(6, "OMMisc", "OMgetFmtTime");
			return oTime.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
