using System;

namespace com.prideren.omne
{
	/*****************************************************************
	 + Class          :    OMNest
	 * Description    :    Request names, field ids and field values of
	 *                     the trading requests
	 +*****************************************************************/
	public static class OMNest
	{
		public const int F_EXCH_SEG                = 63001;
		public const int F_TOKEN                   = 10100;
		public const int F_OPERATION               = 65001;
		public const int F_NO_OF_MSGS              = 65002;
		public const int F_OPERATION_TYPE          = 65003;
		public const int F_CLIENT_ACCOUNT_ID       = 54001;
		public const int F_LOCAL_ID                = 31003;
		public const int F_RECORD_TYPE             = 65004;
		public const int F_PRODUCT_TYPE            = 64030;
		public const int F_ORDER_DURATION          = 12005;
		public const int F_CP_TYPE                 = 54056;
		public const int F_ORDER_TYPE              = 12008;
		public const int F_BUY_SELL                = 12003;
		public const int F_QUANTITY                = 12004;
		public const int F_PRICE                   = 10306;
		public const int F_DISCLOSED_QUANTITY      = 54289;
		public const int F_MARKET_PROTECTION_PRICE = 63746;
		public const int F_LOGIN_SOURCE            = 64756;
		public const int F_RECVD_LOGIN_SOURCE      = 65005;
		public const int F_TRADING_SYMBOL          = 63100;
		public const int F_REMARKS                 = 61103;
		public const int F_WAREHOUSE_LOC           = 65006;
		public const int F_GUI_ORDER_ID            = 54158;
		public const int F_GUI_ORG_ORDER_ID        = 64005;
		public const int F_PCODE                   = 65007;
		public const int F_BASKET_ID               = 65008;
		public const int F_WAVE_ID                 = 65009;
		public const int F_LINE_ID                 = 65010;
		public const int F_STRATEGY_ID             = 65011;
		public const int F_STRATEGY_TRG_SEQ_NO     = 64776;
		public const int F_VENDOR_CODE             = 65012;
		public const int F_END_TIME                = 49248;
		public const int F_ORDER_CATEGORY          = 65013;
		public const int CTCL_CUSTOM_DETAILS       = 63212;
		public const int F_ORDER_CLASSIFICATION    = 65014;
		public const int F_CLIENT_UNIQUE_KEY       = 65015;
		public const int F_PROCEED                 = 65016;
		public const int F_TRIGGER_PRICE           = 49247;
		public const int F_LTP_APP_AT_TRL          = 64010;
		public const int F_TICK_UP_SQOFF           = 10031;
		public const int F_TICK_DWN_SQOFF          = 10032;
		public const int F_TRAIL_SLTICKS           = 64768;
		public const int F_FLAG                    = 65017;
		public const int F_ORDER_NUMBER            = 64001;
		public const int F_BIDQTY                  = 64501;
		public const int F_BIDPRICE                = 64505;

		public const String ROTH_FETCH_RECORDS_RQ               = "roth_fetch_records";
		public const String OP_ROTH_EXCHANGE_MSGS               = "exchange_msgs";
		public const String GET_CLNT_DEALER_POSN_RQ             = "om_get_clnt_dealer_positions";
		public const String GET_DAY_CUF_POSN_RQ                 = "om_get_day_cf_positions";
		public const String PUT_ORDER_RQ                        = "om_put_order";
		public const String CRITERIA_PUT_ORDER_RQ               = "oc_put_order";
		public const String MODIFY_ORDER_RQ                     = "om_modify_order";
		public const String CRITERIA_MODIFY_ORDER_RQ            = "oc_modify_order";
		public const String MODIFY_SPREAD_ORDER_RQ              = "om_modify_spread_order";
		public const String CRITERIA_MODIFY_SPREAD_ORDER_RQ     = "oc_modify_spread_order";
		public const String CANCEL_ORDER_RQ                     = "om_cancel_order";
		public const String CRITERIA_CANCEL_ORDER_RQ            = "oc_cancel_order";
		public const String GET_ORDER_HISTORY_RQ                = "om_get_order_history";
		public const String GET_FILLS_RQ                        = "om_get_fills";
		public const String STORE_AFTER_MRKT_ORDERS_RQ          = "om_store_after_mrkt_orders";
		public const String CRITERIA_STORE_AFTER_MRKT_ORDERS_RQ = "oc_store_after_mrkt_orders";
		public const String ACCT_USER_PROFILE_RQ                = "om_get_acct_user_profile";
		public const String NEST_EXCH_CM                        = "nse_cm";
		public const String NEST_EXCH_FO                        = "nse_fo";
		public const String NEST_EXCH_CUR                       = "cde_fo";
		public const String NEST_EXCH_COM                       = "nse_com";
		public const String NEST_EXCH_ANY                       = "any";
		public const String NEST_ANSWER_OK                      = "OK";
		public const String NEST_ANSWER_YES                     = "Y";
		public const String NEST_ORDER_TYPE_SP                  = "SP";
		public const String NEST_ORDER_TYPE_SL                  = "SL";
		public const String NEST_ORDER_TYPE_SLM                 = "SL-M";
		public const String NEST_PRODUCT_CO                     = "CO";
		public const String NEST_PRODUCT_BO                     = "BO";
	}
}
