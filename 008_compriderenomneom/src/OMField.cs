using System;
using System.Text;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Class          :    OMField
	 * Description    :    One value of a message: the field id and its
	 *                     data, either a string or raw bytes; a null
	 *                     string stands for "any value" in a watch
	 +*****************************************************************/
	public class OMField : OMPrimal
	{
		private int    PRI_iFieldId;
		private String PRI_sData;
		private byte[] PRI_abData;

		public OMField(int iFieldId, String sData)
		{
			PRI_iFieldId = iFieldId;
			PRI_sData = sData;
		}

		public OMField(int iFieldId, byte[] abData)
		{
			PRI_iFieldId = iFieldId;
			PRI_abData = abData ?? new byte[0];
		}

		public int OMgetFieldId()
		{
			return PRI_iFieldId;
		}

		public bool OMisBytes()
		{
			return PRI_abData != null;
		}

		public String OMgetDataString()
		{
			if (PRI_abData != null)
				return Encoding.UTF8.GetString(PRI_abData);
			return PRI_sData;
		}

		public byte[] OMgetData()
		{
			if (PRI_abData != null)
				return PRI_abData;
			return PRI_sData == null ? null : Encoding.UTF8.GetBytes(PRI_sData);
		}

		public override bool Equals(object oObj)
		{
			OMField oOther = oObj as OMField;
			if (oOther == null || oOther.PRI_iFieldId != PRI_iFieldId || oOther.OMisBytes() != OMisBytes())
				return false;
			if (PRI_abData == null)
				return PRI_sData == oOther.PRI_sData;
			if (PRI_abData.Length != oOther.PRI_abData.Length)
				return false;
			for (int i = 0; i < PRI_abData.Length; i++)
			{
				if (PRI_abData[i] != oOther.PRI_abData[i])
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return PRI_iFieldId ^ (PRI_sData == null ? 0 : PRI_sData.GetHashCode());
		}

		public override String ToString()
		{
			if (PRI_abData != null)
				return PRI_iFieldId + "=<" + PRI_abData.Length + " bytes>";
			return PRI_iFieldId + "=" + (PRI_sData == null ? "*" : "'" + PRI_sData + "'");
		}
	}
}
