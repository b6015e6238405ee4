/*
 * Holds process-wide state in static fields: the response callback, login details, subscription
 * maps, the field-id tables for market depth, lists of codes and tag numbers. Other classes read
 * these fields directly; GetScripDetailsCB, for one, takes its depth field ids and its callback
 * from here. PushLog forwards messages to the callback only while internal notification is
 * switched on. LoggingOut resets the login and subscription state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using com.prideren.omne.om;
using com.prideren.omne.ose;

namespace CSNestDotNet
{
    internal static class CGeneral
    {
        /// <summary>
        /// Every result and error from GetScripDetailsCB.notify goes through this callback, the
        /// error path included, so it must be assigned before any response arrives.
        /// </summary>
        public static INestResp oINestRespCB;
        internal static List<string> lstProductTypes;
        internal static List<string> lstClientsAsgn;
        /// <summary>
        /// LoggingOut sets this to null rather than only emptying it, so any code that uses it
        /// after a logout must handle null or build a new one.
        /// </summary>
        internal static Dictionary<String, List<short>> dctSubscribe;
        internal static List<string> lstSubscribeIndex;

        /// <summary>
        /// Resolves the local host name and returns the first address in the list as text. It may
        /// be IPv4 or IPv6 depending on resolver order, and an empty address list makes GetValue(0)
        /// throw.
        /// </summary>
        internal static string getHostIP()
        {
            return Dns.GetHostEntry(Dns.GetHostName()).AddressList.GetValue(0).ToString();
        }

        /// <summary>
        /// Reports the message as an error with code -1, kept apart from the 0 that
        /// GetScripDetailsCB uses. It sends only when bNotifyInternal is true and a callback is
        /// set; otherwise the message is dropped.
        /// </summary>
        internal static void PushLog(string sLogMessage)
        {
            if (bNotifyInternal && oINestRespCB != null)
            {
                oINestRespCB.ErrorNotify(-1, sLogMessage);
            }
        }

        /// <summary>
        /// Clears the login id and success flag, empties and nulls both subscription structures,
        /// clears the two message flags, and then removes all watches. lstProductTypes and
        /// lstClientsAsgn are left unchanged.
        /// </summary>
        internal static void LoggingOut()
        {
            try
            {
                sLoginId = "";
                bLoginSuccess = false;

                if (dctSubscribe != null)
                {
                    dctSubscribe.Clear();
                    dctSubscribe = null;
                }

                if (lstSubscribeIndex != null)
                {
                    lstSubscribeIndex.Clear();
                    lstSubscribeIndex = null;
                }

                bSubsMsgAdmin = false;
                bSubsMsgExch = false;

                // Watch removal runs last, inside its own try. Any error there is swallowed, so
                // the caller sees the logout succeed once the fields above have been reset.
                try
                {
                    COmne.oBcastDDEngine.removeAllWatches();
                    COmne.oInterDDEngine.removeAllWatches();
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
                // Any other failure is rethrown as a plain Exception that carries only the
                // message, prefixed with "[CGeneral_PreLogoutClear]: ".
                throw new Exception("[" + _sClassName + "_PreLogoutClear]: " + ex.Message );
            }
        }

        #region Variables...
        private static string _sClassName = "CGeneral";

        internal static string sExePath = "";
        /// <summary>
        /// Public so the host can turn PushLog on; PushLog stays silent while this is false.
        /// </summary>
        public static bool bNotifyInternal = false;

        internal static String sLoginId = "";
        internal static String sUserType = "";
        internal static String sBroker = "";
        internal static String sBranchId = "";
        internal static String sClientOverview = "";
        internal static bool bLoginSuccess = false;
        internal static String sAddPrdCode = "";
        internal static String sCTCLPro = "";
        internal static String sCTCLCli = "";
        /// <summary>
        /// Holds the same values as eSubscribeMode. Each value is a distinct power of two, so they
        /// can be OR-ed into one mask without ambiguity, e.g. 1|4 = 5.
        /// </summary>
        internal static List<short> siSubscribeFlags = new List<short> { 1, 2, 4 };
        /// <summary>
        /// Each of the six SQ tables holds 20 field ids. GetScripDetailsCB reads position n of
        /// every table into slot n of its arrays, so position n across the tables forms one book
        /// level, and their order and length must stay in step.
        /// </summary>
        internal static int[] aiSQSellPriceIds = new int[] { 55250, 55251, 55252, 55253, 55254, 55255, 55256, 55257, 55258, 55259, 55260, 55261, 55262, 55263, 55264, 55265, 55266, 55267, 55268, 55269 };
        internal static int[] aiSQBuyPriceIds = new int[] { 55000, 55001, 55002, 55003, 55004, 55005, 55006, 55007, 55008, 55009, 55010, 55011, 55012, 55013, 55014, 55015, 55016, 55017, 55018, 55019 };
        internal static int[] aiSQSellSizeIds = new int[] { 55750, 55751, 55752, 55753, 55754, 55755, 55756, 55757, 55758, 55759, 55760, 55761, 55762, 55763, 55764, 55765, 55766, 55767, 55768, 55769 };
        internal static int[] aiSQBuySizeIds = new int[] { 55500, 55501, 55502, 55503, 55504, 55505, 55506, 55507, 55508, 55509, 55510, 55511, 55512, 55513, 55514, 55515, 55516, 55517, 55518, 55519 };
        internal static int[] aiSQSellQuanIds = new int[] { 56250, 56251, 56252, 56253, 56254, 56255, 56256, 56257, 56258, 56259, 56260, 56261, 56262, 56263, 56264, 56265, 56266, 56267, 56268, 56269 };
        internal static int[] aiSQBuyQuanIds = new int[] { 56000, 56001, 56002, 56003, 56004, 56005, 56006, 56007, 56008, 56009, 56010, 56011, 56012, 56013, 56014, 56015, 56016, 56017, 56018, 56019 };
        /// <summary>
        /// Auction counterparts with five ids each, read into five-slot arrays in the same way.
        /// </summary>
        internal static int[] aiAuctSQSellPriceIds = new int[] { 55450, 55451, 55452, 55453, 55454 };
        internal static int[] aiAuctSQBuyPriceIds = new int[] { 55200, 55201, 55202, 55203, 55204 };
        internal static int[] aiAuctSQSellSizeIds = new int[] { 55950, 55951, 55952, 55953, 55954 };
        internal static int[] aiAuctSQBuySizeIds = new int[] { 55700, 55701, 55702, 55703, 55704 };
        internal static int[] aiAuctSQSellQuanIds = new int[] { 55955, 55956, 55957, 55958, 55959 };
        internal static int[] aiAuctSQBuyQuanIds = new int[] { 55710, 55711, 55712, 55713, 55714 };
        internal static bool bSubsMsgAdmin = false;
        internal static bool bSubsMsgExch = false;
        internal static List<string> lstOrderTypes = new List<string> { "MKT", "L", "SL", "SP", "2L", "3L", "SL-M", "AU" };
        /// <summary>
        /// Maps a lowercase segment code to an {exchange, segment} pair, e.g. "nse_fo" gives
        /// {"NSE","FO"}. The default comparer is case-sensitive, so "NSE_FO" finds nothing, and
        /// "any" maps to {"any","any"}.
        /// </summary>
        internal static Dictionary<String, String[]> dctExchSegs = new Dictionary<string, string[]> { { "bcs_fo", new string[]{"BSE","CUR"}}, { "bse_cm", new string[]{"BSE","CASH"}}, { "bse_fo", new string[]{"BSE","FO"}}, { "bse_mf", new string[]{"BSE","MF"}}, { "cde_fo", new string[]{"CDS","CUR"}}, { "dgx_fo", new string[]{"DGCX","COM"}}, { "mcx_cm", new string[]{"MCXSX","CASH"}}, { "mcx_cmfo", new string[]{"MCXSX","FO"}}, { "mcx_fo", new string[]{"MCX","COM"}}, { "mcx_sx", new string[]{"MCXSX","CUR"}}, { "ncx_fo", new string[]{"NCX","COM"}}, { "nmc_fo", new string[]{"NMCE","COM"}}, { "nse_cm", new string[]{"NSE","CASH"}}, { "nse_fo", new string[]{"NSE","FO"}}, { "nse_mf", new string[]{"MFSS","MF"}}, { "sgx_fo", new string[]{"SGX","FO"}}, { "use_fo", new string[]{"USE","CUR"}}, { "nse_com", new string[]{"NSE","COM"}}, { "bse_com", new string[]{"BSE","COM"}}, { "any", new string[]{"any","any"}} };
        internal static List<string> lstOrderDurations = new List<string> { "DAY", "IOC", "GTD", "GTC", "EOS" };
        internal static List<string> lstTransTypes = new List<string> { "B", "S" };
        internal const string STR_EMPTY = "";
        internal const string STR_ZERO = "0";
        internal enum eSubscribeMode : short { OBSMode_Snap = 1, OBSMode_OrdrBk = 2, OBSMode_DepthTwenty = 4 }
        /// <summary>
        /// Tag numbers by name. ISIN_NO and ORDER_SEARCH_ISIN_NO share 63032, and APPNO and
        /// APP_NUMBER share 64820, so casting a number back to this enum cannot tell those names
        /// apart.
        /// </summary>
        internal enum NestTags3
        {
            LOGIN_ID = 31003,
            MW_INFO = 65079,
            MW_NAME_DISPLAY = 65080,
            EXCH_SEG = 63001,
            ACCOUNT_ID = 54001,
            SOURCE_ISIN_NO = 65081,
            ISIN_NO = 63032,
            ORDER_TYPE = 63059,
            BLOCK_COLLAT_FLAG = 65082,
            DISCL_QTY = 54289,
            TRIGGER_PRICE = 49247,
            GTDDATE = 49248,
            SOURCE_PLACE = 65083,
            BRANCH = 64053,
            CTCL = 63212,
            ACCOUNT_NAME = 12014,
            ACCOUNT_CATEGORY = 65084,
            TRANS_TYPE = 12003,
            QUANTITY = 12004,
            PRICE = 10306,
            BID_LOT = 65085,
            MULT_QTY = 65086,
            PAN_NO = 64916,
            CUST_FIRM = 54056,
            PCODE = 65007,
            OFS_ORD_TYPE = 65088,
            PAYGATE_FLAG = 65089,
            OFS_MIN_BID_AMT = 65090,
            NEST_ORDER_NUMBER = 64001,
            APPNO = 64820,
            ORDER_SEARCH_ISIN_NO = 63032,
            APP_NUMBER = 64820,
            FROM_DATE = 49148,
            TO_DATE = 65091,
            SCRIPT_UPDATE_TIME = 65092,
            SYMBOL = 10100,
            NEST_T_INDEX_NAME = 65093
        }
        #endregion
    }
}
