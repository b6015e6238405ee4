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
		public const int MNM_EXCH_SEG           = 63001;
		public const int MNM_SYM                = 10100;
		public const int MNM_SOURCE             = 10999;
		public const int MNM_TRGT_ID            = 64017;
		public const int MNM_NEST_REQ_TYP       = 53064;
		public const int MNM_TRADENEST_REQ_TYPE = 54228;
		public const int MNM_ALERT_ID           = 44212;
		public const int MNM_VALIDITY           = 63422;
		public const int MNM_ALERT_INT_TYP      = 44214;
		public const int MNM_LOGIN_ID           = 31003;
		public const int MNM_ALERT_EMAIL        = 50110;
		public const int MNM_ALERT_CEL          = 50111;
		public const int MNM_NEST_ORD_NO        = 64001;
		public const int MNM_RP_TEXT            = 32766;
		public const int MNM_SECUR_ID           = 65027;
		public const int MNM_BO_EDIS_FLAG       = 65028;
		public const int MNM_OP_TYP             = 65029;
		public const int MNM_BANK_NAME          = 64911;
		public const int MNM_NEST_REQ_ID        = 65030;
		public const int MNM_EXCH               = 65031;
		public const int MNM_RP_MESSAGE         = 20008;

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
