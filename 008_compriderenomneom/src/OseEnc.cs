using System;
using System.Collections.Generic;

namespace com.prideren.omne.ose
{
	/*****************************************************************
	 + Class          :    OseEnc
	 * Description    :    The encoding packages an engine announces
	 *                     to its peer
	 +*****************************************************************/
	public class OseEnc
	{
		private List<String> PRI_lstPackages = new List<String>();

		public void OMaddPackage(String sPackage)
		{
			lock (PRI_lstPackages)
			{
				if (!PRI_lstPackages.Contains(sPackage))
					PRI_lstPackages.Add(sPackage);
			}
		}

		internal String[] OMgetPackages()
		{
			lock (PRI_lstPackages)
			{
				return PRI_lstPackages.ToArray();
			}
		}
	}
}
