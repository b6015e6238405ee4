using System;

namespace com.prideren.omne.matching
{
	/*****************************************************************
	 + Class          :    BaseEnums
	 * Description    :    Field ids of the matching messages
	 +*****************************************************************/
	public static class BaseEnums
	{
		public enum Tags
		{
			MessageText       = 32766,
			ValueType         = 65060,
			ActiveUserProfile = 31003,
			Priority          = 65061,
			KbqId             = 53005,
			Description       = 65018,
			ScripCode         = 10100,
			ExchangeCode      = 63001,
			MessageTypeId     = 65063,
			Account           = 54001,
			AlertName         = 54211,
			ProcessId         = 65064,
			PageName          = 65065,
			ActiveTraderID    = 65066
		}
	}
}
