/*
 * Holds an error code pair and a growing block of error text: the first code is set once at
 * creation and the last is overwritten by each append, as OMErrors.OMcreate and OMappend do.
 * Message reports the last code's description, while ToString returns the accumulated text.
 */
using System;
using System.Text;
namespace com.prideren.omne.om
{
	public class OMException : Exception
	{
		private StringBuilder PRI_sErrorText;
		private int           PRI_iLastError;
		private int           PRI_iFirstError;

        public override string Message
        {
            get
            {
                // Out-of-range codes map to the generic unspecified description.
                return OMErrors.OMgetErrorDesc(PRI_iLastError);
            }
        }


        public OMException()
		{
			PRI_iLastError = 0;
			PRI_iFirstError = 0;
			PRI_sErrorText = new StringBuilder();
		}

		/// <summary>
		/// Both codes start as iError, and the text starts as sStr.
		/// </summary>
		public OMException(int iError, String sStr)
		{
			PRI_iLastError = iError;
			PRI_iFirstError = iError;
			PRI_sErrorText = new StringBuilder(sStr);
		}

		public virtual void OMsetFirstError(int iError)
		{
			PRI_iFirstError = iError;
		}
		public virtual int OMgetFirstError()
		{
			return PRI_iFirstError;
		}
		public virtual void OMsetLastError(int iError)
		{
			PRI_iLastError = iError;
		}
		public virtual int OMgetLastError()
		{
			return PRI_iLastError;
		}
		public virtual String OMgetErrorText()
		{
			return PRI_sErrorText.ToString();
		}

		/// <summary>
		/// Text is appended without a separator, so callers supply their own line breaks.
		/// </summary>
		public virtual void OMaddErrorText(String sStr)
		{
			PRI_sErrorText.Append(sStr);
		}
		public override string ToString()
		{
			return OMgetErrorText();
		}
	}
}
