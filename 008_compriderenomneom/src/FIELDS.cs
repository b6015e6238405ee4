using System;

namespace com.prideren.omne
{
	/*****************************************************************
	 + Class          :    FIELDS
	 * Description    :    Field ids of the session requests
	 +*****************************************************************/
	public static class FIELDS
	{
		public const int RP_CODE                     = 32766;
		public const int REG_SECRET_QUES             = 65018;
		public const int ACCOUNT                     = 31003;
		public const int PASSWORD_RESET              = 65019;
		public const int NUMBER                      = 65020;
		public const int TIME_12_HOUR                = 65021;
		public const int USER_TYPE                   = 54036;
		public const int RESET_TRANSMISSION_PASSWORD = 65022;
		public const int ECA_ACK_COMPLIANT           = 65023;
		public const int LOGIN_NAME                  = 30001;
		public const int LOGIN_CODE                  = 30006;
		public const int IP_ADDRESS                  = 31406;
		public const int APPLC_NAME                  = 63220;
		public const int APPLC_VERSION               = 31803;
		public const int PROD_CODE                   = 65024;
		public const int DISPLAY_32_BIT              = 65025;
		public const int MESSAGE_TEXT                = 20008;
		public const int CLASS_DATA                  = 65026;
	}
}
