using System;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Class          :    OMErrors
	 * class          :    OMErrors
	 * Description    :    This object stores all the error codes and
	 *                     their descriptions
	 +*****************************************************************/
	public class OMErrors
	{
		private static String[] PRI_asApiErrors =
		{
			"no error", "os error", "tbl error", "mnm error", "misc error",
			"<>", "bad input", "no data", "already exists", "in use",
			"in progress", "no handle", "output inhibited", "permission error",
			"unknown request", "<>", "<>", "ignored", "<>", "<>", "<>", "<>",
			"<>", "minor error", "environment error", "<>", "<>", "<>", "<>",
			"<>", "<>", "state error"
		};

		private static String[] PRI_asIntErrors =
		{
			"io error", "authentication error", "security error",
			"create error", "message too big", "address parse error",
			"bad response error", "synchronization error", "runtime error",
			"internal error", "unspecified error"
		};


        /*****************************************************************
         + Function    :    OMcreate
         * Description : Creates an OMException with the given
         *               error code and text
         +*****************************************************************/
        public static OMException OMcreate(
            int    iError, 
            Object oObject, 
            String sMethod)
		{
			OMException oEx = new OMException();

			oEx.OMsetFirstError( iError );
			return OMappend(oEx, iError, oObject, sMethod);
		}

        /*****************************************************************
		 + Function    :    OMappend
		 * Description : Add an error code and error text to an existing
		 *               OMException
		 +*****************************************************************/
		public static OMException OMappend(
            OMException oEx, 
            int         iError, 
            Object      oObject, 
            String      sMethod)
		{
			oEx.OMsetLastError(iError);
			oEx.OMaddErrorText("\nRaised in : " + oObject);
			oEx.OMaddErrorText("\nMethod    : " + sMethod);
			oEx.OMaddErrorText("\nError     : " + OMgetErrorDesc(iError));
			return oEx;
		}

        /*****************************************************************
		 + Function    :    OMgetErrorDesc
		 * Description : Get the description against the error code passed
		 +*****************************************************************/
		public static String OMgetErrorDesc(int iError)
		{
			if (iError < 0)
				return PRI_asIntErrors[10];
			else if (iError < 32)
				return PRI_asApiErrors[iError];
			else if ((iError > 1000) && (iError <= 1011))
				return PRI_asIntErrors[(iError - 1000) - 1];

			return PRI_asIntErrors[10];
		}
	}
}
