using System;

namespace com.prideren.omne.om
{
	/*****************************************************************
	 + Class          :    OMPrimal
	 * Description    :    Common base of the objects of the library
	 +*****************************************************************/
	public class OMPrimal
	{
	}
}
