using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Class          :    OMNM
	 * Description    :    A named message: the request name or message
	 *                     type, and for each field id the ordered list
	 *                     of its values. Field ids keep the order in
	 *                     which they were first added.
	 +*****************************************************************/
	public class OMNM : OMPrimal
	{
		private String                         PRI_sName;
		private List<int>                      PRI_lstFieldIds;
		private Dictionary<int, List<OMField>> PRI_dctFields;

		public OMNM()
		{
			PRI_sName = "";
			PRI_lstFieldIds = new List<int>();
			PRI_dctFields = new Dictionary<int, List<OMField>>();
		}

		public OMNM(String sName) : this()
		{
			PRI_sName = sName ?? "";
		}

		/*****************************************************************
		 + Function    :    OMNM
		 * Description : A copy of the given message, name and fields
		 +*****************************************************************/
		public OMNM(OMNM oNm) : this(oNm.PRI_sName)
		{
			foreach (int iFieldId in oNm.PRI_lstFieldIds)
			{
				foreach (OMField oField in oNm.PRI_dctFields[iFieldId])
					OMaddData(oField);
			}
		}

		public String OMgetName()
		{
			return PRI_sName;
		}

		public void OMsetName(String sName)
		{
			PRI_sName = sName ?? "";
		}

		public void OMaddData(int iFieldId, String sData)
		{
			OMaddData(new OMField(iFieldId, sData));
		}

		public void OMaddData(int iFieldId, byte[] abData)
		{
			OMaddData(new OMField(iFieldId, abData));
		}

		public void OMaddData(OMField oField)
		{
			List<OMField> lstValues;
			if (!PRI_dctFields.TryGetValue(oField.OMgetFieldId(), out lstValues))
			{
				lstValues = new List<OMField>();
				PRI_dctFields[oField.OMgetFieldId()] = lstValues;
				PRI_lstFieldIds.Add(oField.OMgetFieldId());
			}
			lstValues.Add(oField);
		}

		public int OMgetFieldCount(int iFieldId)
		{
			List<OMField> lstValues;
			return PRI_dctFields.TryGetValue(iFieldId, out lstValues) ? lstValues.Count : 0;
		}

		/*****************************************************************
		 + Function    :    OMgetData
		 * Description : The iIndex-th value of the field, null if absent
		 +*****************************************************************/
		public OMField OMgetData(int iFieldId, int iIndex)
		{
			List<OMField> lstValues;
			if (!PRI_dctFields.TryGetValue(iFieldId, out lstValues) || iIndex < 0 || iIndex >= lstValues.Count)
				return null;
			return lstValues[iIndex];
		}

		public OMField OMgetDataItem(int iFieldId, int iIndex)
		{
			return OMgetData(iFieldId, iIndex);
		}

		public String OMgetDataString(int iFieldId, int iIndex)
		{
			OMField oField = OMgetData(iFieldId, iIndex);
			return oField == null ? null : oField.OMgetDataString();
		}

		public void OMreplaceData(int iFieldId, int iIndex, OMField oField)
		{
			if (OMgetData(iFieldId, iIndex) == null)
				throw OMErrors.OMcreate(7, this, "OMreplaceData");
			if (oField.OMgetFieldId() != iFieldId)
				oField = oField.OMisBytes() ? new OMField(iFieldId, oField.OMgetData()) : new OMField(iFieldId, oField.OMgetDataString());
			PRI_dctFields[iFieldId][iIndex] = oField;
		}

		public void OMdeleteField(int iFieldId)
		{
			if (PRI_dctFields.Remove(iFieldId))
				PRI_lstFieldIds.Remove(iFieldId);
		}

		/*****************************************************************
		 + Function    :    OMgetFieldList
		 * Description : The field ids present, in the order first added
		 +*****************************************************************/
		public IList OMgetFieldList()
		{
			return new ArrayList(PRI_lstFieldIds);
		}

		public void OMdump(StringBuilder oBuf)
		{
			oBuf.Append("[" + PRI_sName + "]");
			foreach (int iFieldId in PRI_lstFieldIds)
			{
				foreach (OMField oField in PRI_dctFields[iFieldId])
					oBuf.Append(" " + oField);
			}
			oBuf.Append("\n");
		}

		public override String ToString()
		{
			StringBuilder oBuf = new StringBuilder();
			OMdump(oBuf);
			return oBuf.ToString();
		}
	}
}
