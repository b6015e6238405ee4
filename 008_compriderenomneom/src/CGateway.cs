using System;

namespace com.prideren.omne.matching
{
	/*****************************************************************
	 + Class          :    CGateway
	 * Description    :    Field ids of the gateway messages
	 +*****************************************************************/
	public static class CGateway
	{
		public enum CustomTags
		{
			AlertId         = 44212,
			Values          = 65067,
			Value           = 65068,
			TriggeredTime   = 65069,
			CreatedTime     = 65070,
			Email           = 50110,
			Cell            = 50111,
			Source          = 10999,
			NotifyType      = 44214,
			StartTime       = 65071,
			Periodicity     = 65072,
			EndTime         = 65073,
			Price           = 6,
			Open            = 19,
			High            = 12,
			Low             = 13,
			Volume          = 32,
			OpenInterest    = 64,
			VwapCloseRate   = 65074,
			VwapClose       = 65075,
			AssignedClients = 54001,
			WatchListName   = 65076,
			ListName        = 65077,
			LstIndex        = 65078
		}
	}
}
