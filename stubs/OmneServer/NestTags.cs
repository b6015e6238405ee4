// Stand-in for the trading server that CSNest talks to: the field ids CSNest sends under CGeneral.NestTags3 (internal to 001, so repeated here).
namespace OmneServer
{
    public static class NestTags
    {
        public const int LOGIN_ID = 31003;
        public const int EXCH_SEG = 63001;
        public const int ACCOUNT_ID = 54001;
        public const int APP_NUMBER = 64820;
        public const int NEST_ORDER_NUMBER = 64001;
        public const int ISIN_NO = 63032;
        public const int ORDER_SEARCH_ISIN_NO = 63032;
        public const int ORDER_TYPE = 63059;
        public const int TRANS_TYPE = 12003;
        public const int QUANTITY = 12004;
        public const int PRICE = 10306;
        public const int MW_INFO = 65079;
        public const int MW_NAME_DISPLAY = 65080;
        public const int SCRIPT_UPDATE_TIME = 65092;
        public const int NEST_T_INDEX_NAME = 65093;
    }
}
