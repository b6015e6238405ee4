#pragma warning disable 1591

namespace ProTrade {
    /// <summary>
    ///  Strongly Typed Localization Key References
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("los_StrongKeyGen", "0.0.1")]
    public static partial class Localization {
        
        public static string ACCOUNT_DETAILS {
            get {
                return ResourceManager.Get("ACCOUNT_DETAILS");
            }
        }
        
        public static string ACCOUNT_NAME_SELECTION_TITLE {
            get {
                return ResourceManager.Get("ACCOUNT_NAME_SELECTION_TITLE");
            }
        }
        
        public static string ACCOUNT_NUMBER {
            get {
                return ResourceManager.Get("ACCOUNT_NUMBER");
            }
        }
        
        public static string ACTIVITY_TITLE {
            get {
                return ResourceManager.Get("ACTIVITY_TITLE");
            }
        }
        
        public static string ACTIVITY_WATCHLIST_TITLE {
            get {
                return ResourceManager.Get("ACTIVITY_WATCH_LIST_TITLE");
            }
        }
        
        public static string ADD {
            get {
                return ResourceManager.Get("ADD");
            }
        }
        
        public static string ADD_ALL {
            get {
                return ResourceManager.Get("ADD_ALL");
            }
        }
        
        public static string ADD_ORDER {
            get {
                return ResourceManager.Get("ADD_ORDER");
            }
        }
        
        public static string ADDED_TO_DASHBOARD {
            get {
                return ResourceManager.Get("ADDED_TO_DASHBOARD");
            }
        }
        
        public static string ADDRESS {
            get {
                return ResourceManager.Get("ADDRESS");
            }
        }
        
        public static string ADDRESS_1 {
            get {
                return ResourceManager.Get("ADDRESS_1");
            }
        }
        
        public static string ADDRESS_2 {
            get {
                return ResourceManager.Get("ADDRESS_2");
            }
        }
        
        public static string ADDRESS_TYPE {
            get {
                return ResourceManager.Get("ADDRESS_TYPE");
            }
        }
        
        public static string AGENT_DETAILS_TITLE {
            get {
                return ResourceManager.Get("AGENT_DETAILS_TITLE");
            }
        }
        
        public static string AGREE {
            get {
                return ResourceManager.Get("AGREE");
            }
        }
        
        public static string AGREEMENT_TICKBOX {
            get {
                return ResourceManager.Get("AGREEMENT_TICKBOX");
            }
        }
        
        public static string AMEND {
            get {
                return ResourceManager.Get("AMEND");
            }
        }
        
        public static string AMEND_LOCAL {
            get {
                return ResourceManager.Get("AMEND_LOCAL");
            }
        }
        
        public static string AMEND_ORDER {
            get {
                return ResourceManager.Get("AMEND_ORDER");
            }
        }
        
        public static string AMENDED {
            get {
                return ResourceManager.Get("AMENDED");
            }
        }
        
        public static string AMENDMENT {
            get {
                return ResourceManager.Get("AMENDMENT");
            }
        }
        
        public static string AMENDMENT_SAVED_SUCCESSFULLY {
            get {
                return ResourceManager.Get("AMENDMENT_SAVED_SUCCESSFULLY");
            }
        }
        
        public static string AMENDMENTS {
            get {
                return ResourceManager.Get("AMENDMENTS");
            }
        }
        
        public static string AMOUNT {
            get {
                return ResourceManager.Get("AMOUNT");
            }
        }
        
        public static string AND {
            get {
                return ResourceManager.Get("AND");
            }
        }
        
        public static string APPLIED_AT {
            get {
                return ResourceManager.Get("APPLIED_AT");
            }
        }
        
        public static string APPLYMARGIN {
            get {
                return ResourceManager.Get("APPLYMARGIN");
            }
        }
        
        public static string APPROXIMATES {
            get {
                return ResourceManager.Get("APPROXIMATES");
            }
        }
        
        public static string ASK {
            get {
                return ResourceManager.Get("ASK");
            }
        }
        
        public static string ASK_SIZE {
            get {
                return ResourceManager.Get("ASK_SIZE");
            }
        }
        
        public static string ASSET_RISK {
            get {
                return ResourceManager.Get("ASSET_RISK");
            }
        }
        
        public static string ASSETS {
            get {
                return ResourceManager.Get("ASSETS");
            }
        }
        
        public static string AUTH_FACTOR_INFO_TEXT {
            get {
                return ResourceManager.Get("AUTH_FACTOR_INFO_TEXT");
            }
        }
        
        public static string AuthCode {
            get {
                return ResourceManager.Get("Auth_Code");
            }
        }
        
        public static string AUTHNUM {
            get {
                return ResourceManager.Get("AUTHNUM");
            }
        }
        
        public static string AUTHSTRING {
            get {
                return ResourceManager.Get("AUTHSTRING");
            }
        }
        
        public static string AVAILABLE {
            get {
                return ResourceManager.Get("AVAILABLE");
            }
        }
        
        public static string AVAILABLE_BALANCE {
            get {
                return ResourceManager.Get("AVAILABLE_BALANCE");
            }
        }
        
        public static string AVAILABLE_BALANCE_COLON {
            get {
                return ResourceManager.Get("AVAILABLE_BALANCE_COLON");
            }
        }
        
        public static string AVAILBUY {
            get {
                return ResourceManager.Get("AVAILBUY");
            }
        }
        
        public static string AVAILSELL {
            get {
                return ResourceManager.Get("AVAILSELL");
            }
        }
        
        public static string AVG_DECREASE {
            get {
                return ResourceManager.Get("AVG_DECREASE");
            }
        }
        
        public static string AVG_INCREASE {
            get {
                return ResourceManager.Get("AVG_INCREASE");
            }
        }
        
        public static string AVGCOST {
            get {
                return ResourceManager.Get("AVGCOST");
            }
        }
        
        public static string AVGPRICE {
            get {
                return ResourceManager.Get("AVGPRICE");
            }
        }
        
        public static string BID {
            get {
                return ResourceManager.Get("BID");
            }
        }
        
        public static string BID_SIZE {
            get {
                return ResourceManager.Get("BID_SIZE");
            }
        }
        
        public static string BLOCKED {
            get {
                return ResourceManager.Get("BLOCKED");
            }
        }
        
        public static string BUY {
            get {
                return ResourceManager.Get("BUY");
            }
        }
        
        public static string BUY_AGREEMENT_MSG {
            get {
                return ResourceManager.Get("BUY_AGREEMENT_MSG");
            }
        }
        
        public static string CALENDAR_MON_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_MON_TITLE");
            }
        }
        
        public static string CALENDAR_TUE_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_TUE_TITLE");
            }
        }
        
        public static string CALENDAR_WED_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_WED_TITLE");
            }
        }
        
        public static string CALENDAR_THU_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_THU_TITLE");
            }
        }
        
        public static string CALENDAR_FRI_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_FRI_TITLE");
            }
        }
        
        public static string CALENDAR_SAT_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_SAT_TITLE");
            }
        }
        
        public static string CALENDAR_SUN_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_SUN_TITLE");
            }
        }
        
        public static string CALENDAR_JAN_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_JAN_TITLE");
            }
        }
        
        public static string CALENDAR_FEB_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_FEB_TITLE");
            }
        }
        
        public static string CALENDAR_MAR_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_MAR_TITLE");
            }
        }
        
        public static string CALENDAR_APR_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_APR_TITLE");
            }
        }
        
        public static string CALENDAR_MAY_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_MAY_TITLE");
            }
        }
        
        public static string CALENDAR_JUN_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_JUN_TITLE");
            }
        }
        
        public static string CALENDAR_JUL_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_JUL_TITLE");
            }
        }
        
        public static string CALENDAR_AUG_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_AUG_TITLE");
            }
        }
        
        public static string CALENDAR_SEP_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_SEP_TITLE");
            }
        }
        
        public static string CALENDAR_OCT_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_OCT_TITLE");
            }
        }
        
        public static string CALENDAR_NOV_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_NOV_TITLE");
            }
        }
        
        public static string CALENDAR_DEC_TITLE {
            get {
                return ResourceManager.Get("CALENDAR_DEC_TITLE");
            }
        }
        
        public static string CANCEL {
            get {
                return ResourceManager.Get("CANCEL");
            }
        }
        
        public static string CANCELLED {
            get {
                return ResourceManager.Get("CANCELLED");
            }
        }
        
        public static string CANCELORDER {
            get {
                return ResourceManager.Get("CANCELORDER");
            }
        }
        
        public static string CANNOT_DELETE_ONLY_ACCOUNT {
            get {
                return ResourceManager.Get("CANNOT_DELETE_ONLY_ACCOUNT");
            }
        }
        
        public static string CASH {
            get {
                return ResourceManager.Get("CASH");
            }
        }
        
        public static string CHANGE_LANGUAGE {
            get {
                return ResourceManager.Get("CHANGE_LANGUAGE");
            }
        }
        
        public static string CHANGE_TRADE_PASSWORD {
            get {
                return ResourceManager.Get("CHANGE_TRADE_PASSWORD");
            }
        }
        
        public static string CHANGE_TRADE_PASSWORD_FAILURE {
            get {
                return ResourceManager.Get("CHANGE_TRADE_PASSWORD_FAILURE");
            }
        }
        
        public static string CHANGE_TRADE_PASSWORD_REQUIRED {
            get {
                return ResourceManager.Get("CHANGE_TRADE_PASSWORD_REQUIRED");
            }
        }
        
        public static string CHANGE_TRADE_PASSWORD_SUCCESS {
            get {
                return ResourceManager.Get("CHANGE_TRADE_PASSWORD_SUCCESS");
            }
        }
        
        public static string CHEQUE_RECEIPT {
            get {
                return ResourceManager.Get("CHEQUE_RECEIPT");
            }
        }
        
        public static string CHEQUE_RECEIPT_DATE {
            get {
                return ResourceManager.Get("CHEQUE_RECEIPT_DATE");
            }
        }
        
        public static string CHEQUE_RECEIPT_LIST {
            get {
                return ResourceManager.Get("CHEQUE_RECEIPT_LIST");
            }
        }
        
        public static string CHEQUE_RECEIPT_NUM {
            get {
                return ResourceManager.Get("CHEQUE_RECEIPT_NUM");
            }
        }
        
        public static string CHEQUE_RECEIPT_NUM_CAP {
            get {
                return ResourceManager.Get("CHEQUE_RECEIPT_NUM_CAP");
            }
        }
        
        public static string CITY {
            get {
                return ResourceManager.Get("CITY");
            }
        }
        
        public static string CLIENT_CASH {
            get {
                return ResourceManager.Get("CLIENT_CASH");
            }
        }
        
        public static string COL_CLOSE_PRICE {
            get {
                return ResourceManager.Get("COL_CLOSE_PRICE");
            }
        }
        
        public static string COL_CHANGE {
            get {
                return ResourceManager.Get("COL_CHANGE");
            }
        }
        
        public static string COL_CHANGE_P {
            get {
                return ResourceManager.Get("COL_CHANGE_P");
            }
        }
        
        public static string COL_HIGH {
            get {
                return ResourceManager.Get("COL_HIGH");
            }
        }
        
        public static string COL_LOW {
            get {
                return ResourceManager.Get("COL_LOW");
            }
        }
        
        public static string COL_NAME {
            get {
                return ResourceManager.Get("COL_NAME");
            }
        }
        
        public static string COL_OPEN {
            get {
                return ResourceManager.Get("COL_OPEN");
            }
        }
        
        public static string COL_PRICE {
            get {
                return ResourceManager.Get("COL_PRICE");
            }
        }
        
        public static string COL_SYMBOL {
            get {
                return ResourceManager.Get("COL_SYMBOL");
            }
        }
        
        public static string COL_VOLUME {
            get {
                return ResourceManager.Get("COL_VOLUME");
            }
        }
        
        public static string COL_VALUE {
            get {
                return ResourceManager.Get("COL_VALUE");
            }
        }
        
        public static string CONFIRMORDER {
            get {
                return ResourceManager.Get("CONFIRMORDER");
            }
        }
        
        public static string CONFIRMORDERTITLE {
            get {
                return ResourceManager.Get("CONFIRMORDERTITLE");
            }
        }
        
        public static string COUNTRY {
            get {
                return ResourceManager.Get("COUNTRY");
            }
        }
        
        public static string CREATE_ORDER {
            get {
                return ResourceManager.Get("CREATE_ORDER");
            }
        }
        
        public static string DASHBOARD {
            get {
                return ResourceManager.Get("DASHBOARD");
            }
        }
        
        public static string DATAUNAVAILABLE {
            get {
                return ResourceManager.Get("DATAUNAVAILABLE");
            }
        }
        
        public static string DATE {
            get {
                return ResourceManager.Get("DATE");
            }
        }
        
        public static string DATE_CREATED {
            get {
                return ResourceManager.Get("DATE_CREATED");
            }
        }
        
        public static string DAY_SELL_SHARE {
            get {
                return ResourceManager.Get("DAY_SELL_SHARE");
            }
        }
        
        public static string DAYOFEXP {
            get {
                return ResourceManager.Get("DAYOFEXP");
            }
        }
        
        public static string DELETE_ACCOUNT {
            get {
                return ResourceManager.Get("DELETE_ACCOUNT");
            }
        }
        
        public static string DELETE_ACCOUNT_CONFIRMATION {
            get {
                return ResourceManager.Get("DELETE_ACCOUNT_CONFIRMATION");
            }
        }
        
        public static string DEPOSIT_WITHDRAWAL_INFO {
            get {
                return ResourceManager.Get("DEPOSIT_WITHDRAWAL_INFO");
            }
        }
        
        public static string DETAILS {
            get {
                return ResourceManager.Get("DETAILS");
            }
        }
        
        public static string DETAILS_TITLE {
            get {
                return ResourceManager.Get("DETAILS_TITLE");
            }
        }
        
        public static string DOCUMENT_UPLOAD {
            get {
                return ResourceManager.Get("DOCUMENT_UPLOAD");
            }
        }
        
        public static string DONE {
            get {
                return ResourceManager.Get("DONE");
            }
        }
        
        public static string DURATION {
            get {
                return ResourceManager.Get("DURATION");
            }
        }
        
        public static string EMAIL_ADDRESS {
            get {
                return ResourceManager.Get("EMAIL_ADDRESS");
            }
        }
        
        public static string EMAILREQUIRED {
            get {
                return ResourceManager.Get("EMAILREQUIRED");
            }
        }
        
        public static string EMPLOYMENT_STATUS {
            get {
                return ResourceManager.Get("EMPLOYMENT_STATUS");
            }
        }
        
        public static string EQUITY_MARGIN {
            get {
                return ResourceManager.Get("EQUITY_MARGIN");
            }
        }
        
        public static string EXPERIENCE {
            get {
                return ResourceManager.Get("EXPERIENCE");
            }
        }
        
        public static string FAILED {
            get {
                return ResourceManager.Get("FAILED");
            }
        }
        
        public static string FAVORITES {
            get {
                return ResourceManager.Get("FAVORITES");
            }
        }
        
        public static string FEATURED {
            get {
                return ResourceManager.Get("FEATURED");
            }
        }
        
        public static string FILLED {
            get {
                return ResourceManager.Get("FILLED");
            }
        }
        
        public static string FILTERS {
            get {
                return ResourceManager.Get("FILTERS");
            }
        }
        
        public static string FLOOR_SHEET_TITLE {
            get {
                return ResourceManager.Get("FLOOR_SHEET_TITLE");
            }
        }
        
        public static string FLOOR_SHEET_WATCH_LIST_TITLE {
            get {
                return ResourceManager.Get("FLOOR_SHEET_WATCH_LIST_TITLE");
            }
        }
        
        public static string FREE_MARGIN {
            get {
                return ResourceManager.Get("free_margin");
            }
        }
        
        public static string FROM {
            get {
                return ResourceManager.Get("FROM");
            }
        }
        
        public static string GLOBAL_OVERVIEW {
            get {
                return ResourceManager.Get("GLOBAL_OVERVIEW");
            }
        }
        
        public static string GRAPH_TITLE {
            get {
                return ResourceManager.Get("GRAPH_TITLE");
            }
        }
        
        public static string GTCTITLE {
            get {
                return ResourceManager.Get("GTCTITLE");
            }
        }
        
        public static string HOLDING {
            get {
                return ResourceManager.Get("HOLDING");
            }
        }
        
        public static string HOLDING_VALUE {
            get {
                return ResourceManager.Get("HOLDING_VALUE");
            }
        }
        
        public static string HOLDINGS {
            get {
                return ResourceManager.Get("HOLDINGS");
            }
        }
        
        public static string HOME {
            get {
                return ResourceManager.Get("HOME");
            }
        }
        
        public static string HOME_COUNTRY {
            get {
                return ResourceManager.Get("HOME_COUNTRY");
            }
        }
        
        public static string HOME_MARKET_DETAILS {
            get {
                return ResourceManager.Get("HOME_MARKETDETAILS");
            }
        }
        
        public static string HOMETAB {
            get {
                return ResourceManager.Get("HOMETAB");
            }
        }
        
        public static string IGNORE {
            get {
                return ResourceManager.Get("IGNORE");
            }
        }
        
        public static string IN {
            get {
                return ResourceManager.Get("IN");
            }
        }
        
        public static string INSUFFICIENT_BALANCE {
            get {
                return ResourceManager.Get("INSUFFICIENT_BALANCE");
            }
        }
        
        public static string INSUFFICIENT_BALANCE_REMAINDER {
            get {
                return ResourceManager.Get("INSUFFICIENT_BALANCE_REMAINDER");
            }
        }
        
        public static string INSUFFICIENT_SHARES {
            get {
                return ResourceManager.Get("INSUFFICIENT_SHARES");
            }
        }
        
        public static string INVALID_LOGINID {
            get {
                return ResourceManager.Get("INVALID_LOGINID");
            }
        }
        
        public static string INVALID_TRADE_PASSWORD {
            get {
                return ResourceManager.Get("INVALID_TRADE_PASSWORD");
            }
        }
        
        public static string INVALID_TRADE_PASSWORD_FORMAT {
            get {
                return ResourceManager.Get("INVALID_TRADE_PASSWORD_FORMAT");
            }
        }
        
        public static string INVENTORY {
            get {
                return ResourceManager.Get("INVENTORY");
            }
        }
        
        public static string INVESTED {
            get {
                return ResourceManager.Get("INVESTED");
            }
        }
        
        public static string ISININO {
            get {
                return ResourceManager.Get("ISININO");
            }
        }
        
        public static string LANGUAGE_FK {
            get {
                return ResourceManager.Get("LANGUAGE_FK");
            }
        }
        
        public static string LANGUAGE_NP {
            get {
                return ResourceManager.Get("LANGUAGE_NP");
            }
        }
        
        public static string LANGUAGE_EN {
            get {
                return ResourceManager.Get("LANGUAGE_EN");
            }
        }
        
        public static string LANGUAGE_TITLE {
            get {
                return ResourceManager.Get("LANGUAGE_TITLE");
            }
        }
        
        public static string LAST_ACTIVITY {
            get {
                return ResourceManager.Get("LAST_ACTIVITY");
            }
        }
        
        public static string LATEST_PRICE {
            get {
                return ResourceManager.Get("LATEST_PRICE");
            }
        }
        
        public static string LIMIT {
            get {
                return ResourceManager.Get("LIMIT");
            }
        }
        
        public static string LIMITTITLE {
            get {
                return ResourceManager.Get("LIMITTITLE");
            }
        }
        
        public static string LOGIN_BUTTON_CONTINUE {
            get {
                return ResourceManager.Get("LOGIN_BUTTON_CONTINUE");
            }
        }
        
        public static string LOT_SIZE {
            get {
                return ResourceManager.Get("LOT_SIZE");
            }
        }
        
        public static string LTD {
            get {
                return ResourceManager.Get("LTD");
            }
        }
        
        public static string MAIN_LOGIN_TITLE {
            get {
                return ResourceManager.Get("MAIN_LOGIN_TITLE");
            }
        }
        
        public static string MAKE_DEPOSIT {
            get {
                return ResourceManager.Get("MAKE_DEPOSIT");
            }
        }
        
        public static string MAKE_WITHDRAW {
            get {
                return ResourceManager.Get("MAKE_WITHDRAW");
            }
        }
        
        public static string MANAGE_ACCOUNT {
            get {
                return ResourceManager.Get("MANAGE_ACCOUNT");
            }
        }
        
        public static string MARGIN_INFO {
            get {
                return ResourceManager.Get("MARGIN_INFO");
            }
        }
        
        public static string MARGIN_LOGIN_BUTTON {
            get {
                return ResourceManager.Get("MARGIN_LOGIN_BUTTON");
            }
        }
        
        public static string MARKET_OVERVIEW {
            get {
                return ResourceManager.Get("MARKET_OVERVIEW");
            }
        }
        
        public static string MARGIN_TIP_ACC_FUND_INFO {
            get {
                return ResourceManager.Get("MARGIN_TIP_ACC_FUND_INFO");
            }
        }
        
        public static string MARGIN_TIP_CHECK_ACCOUNT_APPLICABLE {
            get {
                return ResourceManager.Get("MARGIN_TIP_CHECK_ACCOUNT_APPLICABLE");
            }
        }
        
        public static string MARGIN_TIP_ONE_ACCOUNT_ONLY {
            get {
                return ResourceManager.Get("MARGIN_TIP_ONE_ACCOUNT_ONLY");
            }
        }
        
        public static string MIN_QTY {
            get {
                return ResourceManager.Get("MIN_QTY");
            }
        }
        
        public static string MORE {
            get {
                return ResourceManager.Get("MORE");
            }
        }
        
        public static string MULTIPLE_NPX_ACCOUNT_MESSAGE {
            get {
                return ResourceManager.Get("MULTIPLE_NPX_ACCOUNT_MESSAGE");
            }
        }
        
        public static string MY_ACCOUNT {
            get {
                return ResourceManager.Get("MY_ACCOUNT");
            }
        }
        
        public static string MY_PROFILE {
            get {
                return ResourceManager.Get("MY_PROFILE");
            }
        }
        
        public static string NEW_PIN {
            get {
                return ResourceManager.Get("NEW_PIN");
            }
        }
        
        public static string NO_ADDRESS {
            get {
                return ResourceManager.Get("NO_ADDRESS");
            }
        }
        
        public static string NO {
            get {
                return ResourceManager.Get("NO");
            }
        }
        
        public static string NO_FEATURED_TEXT {
            get {
                return ResourceManager.Get("NO_FEATURED_TEXT");
            }
        }
        
        public static string THERE_ARE_NO {
            get {
                return ResourceManager.Get("THERE_ARE_NO");
            }
        }
        
        public static string NO_DATA_AVAILABLE {
            get {
                return ResourceManager.Get("NO_DATA_AVAILABLE");
            }
        }
        
        public static string NPXPIN {
            get {
                return ResourceManager.Get("NPXPIN");
            }
        }
        
        public static string NPXUSERNAME {
            get {
                return ResourceManager.Get("NPXUSERNAME");
            }
        }
        
        public static string NUMBER_OF_ORDER_TEXT {
            get {
                return ResourceManager.Get("NUMBER_OF_ORDER_TEXT");
            }
        }
        
        public static string OCCUPATION {
            get {
                return ResourceManager.Get("OCCUPATION");
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.Get("OK");
            }
        }
        
        public static string OKAY_UPDATE_IT {
            get {
                return ResourceManager.Get("OKAY_UPDATE_IT");
            }
        }
        
        public static string ONE_OF_IMPORTANT_TEXT {
            get {
                return ResourceManager.Get("ONE_OF_IMPORTANT_TEXT");
            }
        }
        
        public static string OPEN_ORDERS {
            get {
                return ResourceManager.Get("OPEN_ORDER");
            }
        }
        
        public static string ORDER {
            get {
                return ResourceManager.Get("ORDER");
            }
        }
        
        public static string ORDER_BOOK {
            get {
                return ResourceManager.Get("ORDER_BOOK");
            }
        }
        
        public static string ORDER_UNSUCCESSFUL {
            get {
                return ResourceManager.Get("ORDER_UNSUCCESSFUL");
            }
        }
        
        public static string ORDER_VALUE {
            get {
                return ResourceManager.Get("ORDER_VALUE");
            }
        }
        
        public static string ORDERBOUGHT {
            get {
                return ResourceManager.Get("ORDERBOUGHT");
            }
        }
        
        public static string ORDERBUYCONFRIM {
            get {
                return ResourceManager.Get("ORDERBUYCONFRIM");
            }
        }
        
        public static string ORDERBUYTITLE {
            get {
                return ResourceManager.Get("ORDERBUYTITLE");
            }
        }
        
        public static string ORDERDETAIL {
            get {
                return ResourceManager.Get("ORDERDETAIL");
            }
        }
        
        public static string ORDERID {
            get {
                return ResourceManager.Get("ORDERID");
            }
        }
        
        public static string OVERVIEW_TITLE {
            get {
                return ResourceManager.Get("OVERVIEW_TITLE");
            }
        }
        
        public static string PAGE_NOT_AVAILABLE {
            get {
                return ResourceManager.Get("PAGE_NOT_AVAILABLE");
            }
        }
        
        public static string PARTIALLY {
            get {
                return ResourceManager.Get("PARTIALLY");
            }
        }
        
        public static string PASS_EQUALS_TO_PIN {
            get {
                return ResourceManager.Get("PASS_EQUALS_TO_PIN");
            }
        }
        
        public static string PASSWORD_ASTERISK {
            get {
                return ResourceManager.Get("PASSWORD_ASTERISK");
            }
        }
        
        public static string PASSWORD_NOT_MATCH {
            get {
                return ResourceManager.Get("PASSWORD_NOT_MATCH");
            }
        }
        
        public static string PASSWORD_TEXT {
            get {
                return ResourceManager.Get("PASSWORD_TEXT");
            }
        }
        
        public static string PENDING {
            get {
                return ResourceManager.Get("PENDING");
            }
        }
        
        public static string PERCENT {
            get {
                return ResourceManager.Get("PERCENT");
            }
        }
        
        public static string PERCENT_WEIGHT {
            get {
                return ResourceManager.Get("PERCENT_WEIGHT");
            }
        }
        
        public static string PIN {
            get {
                return ResourceManager.Get("PIN");
            }
        }
        
        public static string PIN_NOT_MATCH {
            get {
                return ResourceManager.Get("PIN_NOT_MATCH");
            }
        }
        
        public static string PIN_REQUIRED {
            get {
                return ResourceManager.Get("PIN_REQUIRED");
            }
        }
        
        public static string PIN_UNMATCHED {
            get {
                return ResourceManager.Get("PIN_UNMATCHED");
            }
        }
        
        public static string PLACEORDER {
            get {
                return ResourceManager.Get("PLACEORDER");
            }
        }
        
        public static string PORTFOLIO_GRAPH_TITLE {
            get {
                return ResourceManager.Get("PORTFOLIO_GRAPH_TITLE");
            }
        }
        
        public static string PORTFOLIO_MENU_TITLE {
            get {
                return ResourceManager.Get("PORTFOLIO_MENU_TITLE");
            }
        }
        
        public static string PORTFOLIO_TITLE {
            get {
                return ResourceManager.Get("PORTFOLIO_TITLE");
            }
        }
        
        public static string PORTFOLIOPAGE_TITLE {
            get {
                return ResourceManager.Get("PORTFOLIOPAGE_TITLE");
            }
        }
        
        public static string PREFERENCES {
            get {
                return ResourceManager.Get("PREFERENCES");
            }
        }
        
        public static string PRICE {
            get {
                return ResourceManager.Get("PRICE");
            }
        }
        
        public static string PRIVACY_POLICY {
            get {
                return ResourceManager.Get("PRIVACY_POLICY");
            }
        }
        
        public static string PROCEED {
            get {
                return ResourceManager.Get("PROCEED");
            }
        }
        
        public static string PROCESS {
            get {
                return ResourceManager.Get("PROCESS");
            }
        }
        
        public static string PRODUCT {
            get {
                return ResourceManager.Get("PRODUCT");
            }
        }
        
        public static string PROTRADE {
            get {
                return ResourceManager.Get("PROTRADE");
            }
        }
        
        public static string PUBLIC {
            get {
                return ResourceManager.Get("PUBLIC");
            }
        }
        
        public static string QTY {
            get {
                return ResourceManager.Get("QTY");
            }
        }
        
        public static string QTY_TITLE {
            get {
                return ResourceManager.Get("QTY_TITLE");
            }
        }
        
        public static string REALISED {
            get {
                return ResourceManager.Get("REALISED");
            }
        }
        
        public static string REALISED_BALANCE {
            get {
                return ResourceManager.Get("REALISED_BALANCE");
            }
        }
        
        public static string RECENT_SEARCH {
            get {
                return ResourceManager.Get("RECENT_SEARCH");
            }
        }
        
        public static string RECENT_SEARCH_TEXT {
            get {
                return ResourceManager.Get("RECENT_SEARCH_TEXT");
            }
        }
        
        public static string RECENTLY_VIEWED {
            get {
                return ResourceManager.Get("RECENTLY_VIEWED");
            }
        }
        
        public static string REFRESH {
            get {
                return ResourceManager.Get("REFRESH");
            }
        }
        
        public static string REJECTED {
            get {
                return ResourceManager.Get("REJECTED");
            }
        }
        
        public static string REMARKS {
            get {
                return ResourceManager.Get("REMARKS");
            }
        }
        
        public static string REPEAT_TEXT {
            get {
                return ResourceManager.Get("REPEAT_TEXT");
            }
        }
        
        public static string REPEAT_PIN {
            get {
                return ResourceManager.Get("REPEAT_PIN");
            }
        }
        
        public static string REPORT {
            get {
                return ResourceManager.Get("REPORT");
            }
        }
        
        public static string RESEND_CODE {
            get {
                return ResourceManager.Get("RESEND_CODE");
            }
        }
        
        public static string RESET {
            get {
                return ResourceManager.Get("RESET");
            }
        }
        
        public static string RESET_ALL {
            get {
                return ResourceManager.Get("RESET_ALL");
            }
        }
        
        public static string RESET_PIN {
            get {
                return ResourceManager.Get("RESET_PIN");
            }
        }
        
        public static string RESULT {
            get {
                return ResourceManager.Get("RESULT");
            }
        }
        
        public static string RETENTION {
            get {
                return ResourceManager.Get("RETENTION");
            }
        }
        
        public static string RETENTION_DURATION {
            get {
                return ResourceManager.Get("RETENTION_DURATION");
            }
        }
        
        public static string RETURN {
            get {
                return ResourceManager.Get("RETURN");
            }
        }
        
        public static string RETURN_HOME {
            get {
                return ResourceManager.Get("RETURN_HOME");
            }
        }
        
        public static string RETYPE_PIN {
            get {
                return ResourceManager.Get("RETYPE_PIN");
            }
        }
        
        public static string SEARCH {
            get {
                return ResourceManager.Get("SEARCH");
            }
        }
        
        public static string SEARCH_THIS {
            get {
                return ResourceManager.Get("SEARCH_THIS");
            }
        }
        
        public static string SEARCH_ERROR {
            get {
                return ResourceManager.Get("SEARCH_ERROR");
            }
        }
        
        public static string SELL {
            get {
                return ResourceManager.Get("SELL");
            }
        }
        
        public static string SELL_THROUGH_DEMAT {
            get {
                return ResourceManager.Get("SELL_THROUGH_DEMAT");
            }
        }
        
        public static string SELLTITLE {
            get {
                return ResourceManager.Get("SELLTITLE");
            }
        }
        
        public static string SERVICE_UNAVAILABLE {
            get {
                return ResourceManager.Get("SERVICE_UNAVAILABLE");
            }
        }
        
        public static string SETTING_TITLE {
            get {
                return ResourceManager.Get("SETTING_TITLE");
            }
        }
        
        public static string SETTLEMENT_AGREEMENT_MSG {
            get {
                return ResourceManager.Get("SETTLEMENT_AGREEMENT_MSG");
            }
        }
        
        public static string SHARE {
            get {
                return ResourceManager.Get("SHARE");
            }
        }
        
        public static string SHARE_SOLD {
            get {
                return ResourceManager.Get("SHARE_SOLD");
            }
        }
        
        public static string SHOW_ALL {
            get {
                return ResourceManager.Get("SHOW_ALL");
            }
        }
        
        public static string SHOW_MORE {
            get {
                return ResourceManager.Get("SHOW_MORE");
            }
        }
        
        public static string SIGN_UP {
            get {
                return ResourceManager.Get("SIGN_UP");
            }
        }
        
        public static string STO {
            get {
                return ResourceManager.Get("STO");
            }
        }
        
        public static string STOCK_HMG_NOT_AVAILABLE {
            get {
                return ResourceManager.Get("STOCK_HMG_NOT_AVAILABLE");
            }
        }
        
        public static string STOP_LIMIT {
            get {
                return ResourceManager.Get("STOP_LIMIT");
            }
        }
        
        public static string STOP_MARKET {
            get {
                return ResourceManager.Get("STOP_MARKET");
            }
        }
        
        public static string SUBMIT {
            get {
                return ResourceManager.Get("SUBMIT");
            }
        }
        
        public static string SWITCH_NPX_ACCOUNT_BUTTON {
            get {
                return ResourceManager.Get("SWITCH_NPX_ACCOUNT_BUTTON");
            }
        }
        
        public static string SYMBOL {
            get {
                return ResourceManager.Get("SYMBOL");
            }
        }
        
        public static string TOTAL {
            get {
                return ResourceManager.Get("TOTAL");
            }
        }
        
        public static string TOTAL_ORDERS {
            get {
                return ResourceManager.Get("TOTAL_ORDERS");
            }
        }
        
        public static string TOTAL_QTY {
            get {
                return ResourceManager.Get("TOTAL_QTY");
            }
        }
        
        public static string TOTAL_VALUE {
            get {
                return ResourceManager.Get("TOTAL_VALUE");
            }
        }
        
        public static string TOTAL_PERCENT {
            get {
                return ResourceManager.Get("TOTAL_PERCENT");
            }
        }
        
        public static string TOTAL_WEIGHT {
            get {
                return ResourceManager.Get("TOTAL_WEIGHT");
            }
        }
        
        public static string TOTAL_PERCENT_WEIGHT {
            get {
                return ResourceManager.Get("TOTAL_PERCENT_WEIGHT");
            }
        }
        
        public static string TRADE {
            get {
                return ResourceManager.Get("TRADE");
            }
        }
        
        public static string TRADING_TITLE {
            get {
                return ResourceManager.Get("TRADING_TITLE");
            }
        }
        
        public static string TRADING_TITLE_LOCAL {
            get {
                return ResourceManager.Get("TRADING_TITLE_LOCAL");
            }
        }
        
        public static string TRADINGSYMBOL {
            get {
                return ResourceManager.Get("TRADINGSYMBOL");
            }
        }
        
        public static string TRADE_ALREADY_ADDED {
            get {
                return ResourceManager.Get("TRADE_ALREADY_ADDED");
            }
        }
        
        public static string TRADE_GOD_DOWN {
            get {
                return ResourceManager.Get("TRADE_GOD_DOWN");
            }
        }
        
        public static string TRADE_HISTORY {
            get {
                return ResourceManager.Get("TRADE_HISTORY");
            }
        }
        
        public static string TRADE_HOLIDAY {
            get {
                return ResourceManager.Get("TRADE_HOLIDAY");
            }
        }
        
        public static string TRADE_PIN {
            get {
                return ResourceManager.Get("TRADE_PIN");
            }
        }
        
        public static string TRADE_SUSPEND {
            get {
                return ResourceManager.Get("TRADE_SUSPEND");
            }
        }
        
        public static string TRADING_PIN {
            get {
                return ResourceManager.Get("TRADING_PIN");
            }
        }
        
        public static string TRADING_PRO {
            get {
                return ResourceManager.Get("TRADING_PRO");
            }
        }
        
        public static string TRANSACTION_DETAILS {
            get {
                return ResourceManager.Get("TRANSACTION_DETAILS");
            }
        }
        
        public static string UNREALISED {
            get {
                return ResourceManager.Get("UNREALISED");
            }
        }
        
        public static string UNREALISED_P_AND_L {
            get {
                return ResourceManager.Get("UNREALISED_P_AND_L");
            }
        }
        
        public static string USER_BLOCKED_TRADING {
            get {
                return ResourceManager.Get("USER_BLOCKED_TRADING");
            }
        }
        
        public static string USERMODE {
            get {
                return ResourceManager.Get("USERMODE");
            }
        }
        
        public static string VIEW_ALL {
            get {
                return ResourceManager.Get("VIEW_ALL");
            }
        }
        
        public static string VOLUME {
            get {
                return ResourceManager.Get("VOLUME");
            }
        }
        
        public static string WAIT_10_SEC {
            get {
                return ResourceManager.Get("WAIT_10_SEC");
            }
        }
        
        public static string WEIGHT_ALLOCATION {
            get {
                return ResourceManager.Get("WEIGHT_ALLOCATION");
            }
        }
        
        public static string WELCOME_USER_FK {
            get {
                return ResourceManager.Get("WELCOME_USER_FK");
            }
        }
        
        public static string WELCOME_USER_NP {
            get {
                return ResourceManager.Get("WELCOME_USER_NP");
            }
        }
        
        public static string WELCOME_USER_EN {
            get {
                return ResourceManager.Get("WELCOME_USER_EN");
            }
        }
        
        public static string WEIGHTAGE_OVERVIEW {
            get {
                return ResourceManager.Get("WEIGHTAGE_OVERVIEW");
            }
        }
        
        public static string WITHDRAW_AMOUNT {
            get {
                return ResourceManager.Get("WITHDRAW_AMOUNT");
            }
        }
        
        public static string YES {
            get {
                return ResourceManager.Get("YES");
            }
        }
        
        public static string YESTERDAY_CLOSE {
            get {
                return ResourceManager.Get("YESTERDAY_CLOSE");
            }
        }
    }
}
#pragma warning restore 1591
