/*
 * Holds the backend addresses the app calls, as static read-only strings. Each one joins a root
 * address to a fixed path. The roots come from Setting, which uses an environment variable when it
 * is non-empty and a built-in address otherwise. All values are computed by the type's static
 * initializer the first time any ServerUrl member is touched, in the order the fields appear, so a
 * root must be declared above every field that reads it. After that, none of the strings can be
 * reassigned for the life of the process.
 */
using System;

namespace ProTrade
{
    /// <summary>
    /// Has no instance state: every member is static and read-only. The first access to any field
    /// runs all initializers top to bottom. An exception thrown during that run surfaces as a
    /// TypeInitializationException on that access and on later ones.
    /// </summary>
    public class ServerUrl
    {
        /// <summary>
        /// A backend root: the environment variable when it is set, else the built-in address.
        /// </summary>
        private static String Setting(String name, String defaultValue)
        {
            // GetEnvironmentVariable returns null when the variable is not defined for the
            // process. The value is read once, during type initialization, so changing the
            // variable after ServerUrl is first used has no effect on any address here.
            String value = Environment.GetEnvironmentVariable(name);
            // IsNullOrEmpty treats an unset variable and an empty one alike, so an empty
            // PROTRADE_TRADE_URL still yields the built-in root. A set value is returned as is,
            // with no slash added or trimmed. Because the SERVER_NAME suffixes below have no
            // leading slash, a value ending in MobileTradeApi without a slash would turn Login
            // into MobileTradeApirest/Login.
            return String.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>
        /// Private root, so callers only ever see the full addresses built from it. It must stay
        /// above its users, because C# runs static initializers in textual order. A field placed
        /// above it would read null, and null + "rest/Login" gives just "rest/Login", since string
        /// concatenation treats null as empty.
        /// </summary>
        private static readonly String SERVER_NAME = Setting("PROTRADE_TRADE_URL", "https://trade.broker.example/MobileTradeApi/");
		/// <summary>
		/// Public content root, unlike SERVER_NAME. It is declared before CORPORATE_ACTIONS and the
		/// later content addresses, which append api/... paths to it.
		/// </summary>
		public static readonly String PronorriVanServerURL = Setting("PROTRADE_CONTENT_URL", "https://news.vendor.example/pronorrivan/");
		/// <summary>
		/// With PROTRADE_CONTENT_URL unset, this is the built-in content root followed by
		/// api/trkd/corporateactions/corpaction. With the variable set, the same path follows the
		/// variable's value instead.
		/// </summary>
		public static readonly String CORPORATE_ACTIONS = PronorriVanServerURL + "api/trkd/corporateactions/corpaction";
		/// <summary>
		/// Not built from any root or variable, so it stays the same whatever the environment
		/// holds. It is typed as a string, while REQUEST_TIMEOUT on the next line is a fixed int.
		/// </summary>
		public static readonly String SESSIONTIMEOUT = "43200";
        public static readonly int REQUEST_TIMEOUT = 30;
        /// <summary>
        /// The SERVER_NAME fields from here on add paths starting with rest/; the socket stream
        /// entry is the only one that starts otherwise. Changing PROTRADE_TRADE_URL therefore moves
        /// all of them together. Field names and paths often differ, for example PlaceOreder
        /// produces rest/PlaceOrder, so look an endpoint up by its path rather than its field name.
        /// </summary>
        public static readonly String GetInitialKey = SERVER_NAME + "rest/GetInitialKey";
        public static readonly String GetPreAuthenticationKey = SERVER_NAME + "rest/GetPreAuthenticationKey";
        public static readonly String Login2FA = SERVER_NAME + "rest/Login2FA";

        public static readonly String ValidPwd = SERVER_NAME + "rest/ValidPwd";
        public static readonly String ValidAns = SERVER_NAME + "rest/ValidAns";
        public static readonly String QuickLogin = SERVER_NAME + "rest/quickLogin";


        public static readonly String MWList = SERVER_NAME + "rest/MWList";
        public static readonly String MarketWatch = SERVER_NAME + "rest/MarketWatch";
        public static readonly String DefaultLogin = SERVER_NAME + "rest/DefaultLogin";

        public static readonly String OrderBook = SERVER_NAME + "rest/OrderBook";
        public static readonly String OrderHistory = SERVER_NAME + "rest/OrderHistory";
		
		public static readonly String Limits = SERVER_NAME + "rest/Limits";

        //WebSocket Connection
        public static readonly String WebSocket = SERVER_NAME + "socket/stream";

		/// <summary>
		/// Produces exactly the same string as SebiDispIndex further down, since both join
		/// SERVER_NAME with rest/SebiDispIndex. They stay equal only while both suffixes are edited
		/// together.
		/// </summary>
		public static readonly String Sebi = SERVER_NAME + "rest/SebiDispIndex";

        public static readonly String PositionBook = SERVER_NAME + "rest/PositionBook";

        public static readonly String TradeBook = SERVER_NAME + "rest/TradeBook";

        public static readonly String ChartData = SERVER_NAME + "rest/GetChartData";

        public static readonly String LoadRetentionType = SERVER_NAME + "rest/LoadRetentionType";

        public static readonly String CheckCrktPriceRange = SERVER_NAME + "rest/checkCrktPriceRange";

        public static readonly String ValidateSLMPrice = SERVER_NAME + "rest/validateSLMPrice";
        public static readonly String ValidateGTD = SERVER_NAME + "rest/ValidateGTD";

        /// <summary>
        /// The field is named PlaceOreder, but the address it holds ends in rest/PlaceOrder.
        /// Callers refer to it by the field name as written.
        /// </summary>
        public static readonly String PlaceOreder = SERVER_NAME + "rest/PlaceOrder";

		public static readonly String ShowQuote = SERVER_NAME + "rest/ShowQuote";

        public static readonly String TopKeys = SERVER_NAME + "rest/Topkeys";

        public static readonly String TopN = SERVER_NAME + "rest/Topn";

        /// <summary>
        /// Same address as GroupCash below, since both append rest/LoadGroupCash to SERVER_NAME.
        /// They stay interchangeable only while neither suffix changes.
        /// </summary>
        public static readonly String LoadEquityGroup = SERVER_NAME + "rest/LoadGroupCash";

        public static readonly String EquityScripSearch = SERVER_NAME + "rest/Scripsearch";

        public static readonly String LoadingInstrument = SERVER_NAME + "rest/LoadInstrument";

        public static readonly String LoadingSymbolName = SERVER_NAME + "rest/LoadScrips";

        public static readonly String LoadingExpiryDate = SERVER_NAME + "rest/LoadDate";

        public static readonly String LoadingOptionType = SERVER_NAME + "rest/LoadOption";

        public static readonly String LoadingStrikePrice = SERVER_NAME + "rest/LoadStrikePrice";

        public static readonly String LoadingScripInformation = SERVER_NAME + "rest/LoadLotSize";

        public static readonly String AddScripToMarketWatch = SERVER_NAME + "rest/AddScripsToMW";

        public static readonly String SortMarketwatchScrips = SERVER_NAME + "rest/SortMarketwatchScrips";

        public static readonly String DeleteScripFromMarketWatch = SERVER_NAME + "rest/DeleteMWScrips";

        public static readonly String AddMultiScripToMarketWatch = SERVER_NAME + "rest/AddMultiScripsToMW";

        public static readonly String DeleteMultiScripFromMarketWatch = SERVER_NAME + "rest/DeleteMultiMWScrips";

        public static readonly String DeleteMarketWatch = SERVER_NAME + "rest/DeleteMW";

        public static readonly String SetDefaultMarketWatch = SERVER_NAME + "rest/SetDefaultMarketWatch";

        /// <summary>
        /// Paths under rest/user/ are still joined directly to SERVER_NAME, so they follow
        /// PROTRADE_TRADE_URL like the flat rest/Name paths around them.
        /// </summary>
        public static readonly String UserAccount = SERVER_NAME + "rest/user/account/details";

        public static readonly String UserNews = SERVER_NAME + "rest/user/news";

		public static readonly String UserLogs = SERVER_NAME + "rest/Userlogsmessage";

        public static readonly String IndexExchange = SERVER_NAME + "rest/IndexExchanges";

        public static readonly String IndexDetails = SERVER_NAME + "rest/IndexDetails";

        public static readonly String Holding = SERVER_NAME + "rest/Holding";
		
		public static readonly String MultipleDataScrips = SERVER_NAME + "rest/broker/mw/scrips";

        public static readonly String SqureOfHoldings = SERVER_NAME + "rest/SqrOffHolding";

        public static readonly String SqureOfCollateral = SERVER_NAME + "rest/SqrOffColletral";

        public static readonly String LoginMode = SERVER_NAME + "rest/LoginMode";

        public static readonly String UnblockFlag = SERVER_NAME + "rest/UnblockFlag";

		public static readonly String ExecuteExitOrder = SERVER_NAME + "rest/ExecuteExitOrder";

        public static readonly String CancelOrder = SERVER_NAME + "rest/CancelOrder";
        public static readonly String ModifyOrder = SERVER_NAME + "rest/ModifyOrder";

		public static readonly String Logout = SERVER_NAME + "rest/Logout";

        public static readonly String AlertIndex = SERVER_NAME + "rest/AlertIndex";

        public static readonly String SecTradeAlert = SERVER_NAME + "rest/SecTradeAlert";

        public static readonly String OpenOrders = SERVER_NAME + "rest/Openorders";

        public static readonly String PerTradeAlert = SERVER_NAME + "rest/PresonalTradeAlert";

        public static readonly String GroupCash = SERVER_NAME + "rest/LoadGroupCash";

        public static readonly String ScriptSearchAlert = SERVER_NAME + "rest/ScripsearchAlerts";

        public static readonly String AlertHistory = SERVER_NAME + "rest/AlertHistory";

        public static readonly String ModifySecTradeAlert = SERVER_NAME + "rest/ModifySecAlert";

        public static readonly String ModifyPerTradeAlert = SERVER_NAME + "rest/ModifyPersonalAlrt";

        public static readonly String CancelAlert = SERVER_NAME + "rest/CancelAlert";

        public static readonly String ChangePwd = SERVER_NAME + "rest/Changepwd";


        public static readonly String SetImages = SERVER_NAME + "rest/SetImage";

        public static readonly String SaveImages = SERVER_NAME + "rest/SaveImages";

        public static readonly String DisplayQuestions = SERVER_NAME + "rest/Displayquestions";

        public static readonly String SaveAns = SERVER_NAME + "rest/SaveAns";


        public static readonly String ForgotPassword = SERVER_NAME + "rest/ForgotPassword";

        public static readonly String UnblockUser = SERVER_NAME + "rest/UnblockUser";

        public static readonly String ForgotUsername = SERVER_NAME + "rest/ForgotLoginId";

        public static readonly String SecurityInformation = SERVER_NAME + "rest/SecurityInfo";

        public static readonly String MarketStatus = SERVER_NAME + "rest/MarketStatus";

		public static readonly String ExchangeMessage = SERVER_NAME + "rest/ExchangeMessage";

		public static readonly String ShowMarketPicture = SERVER_NAME + "rest/ShowMrktPicture";

        public static readonly String GetLotWeight = SERVER_NAME + "rest/GetLotWeight";

        public static readonly String SetLotWeight = SERVER_NAME + "rest/SetLotWeight";

		public static readonly String LTPCoverPercentage = SERVER_NAME + "rest/LTPCoverpercentage";

        public static readonly String SebiDispIndex = SERVER_NAME + "rest/SebiDispIndex";

        public static readonly String PositionConvertion = SERVER_NAME + "rest/PositionConvertion";

        public static readonly String SquareOffPosition = SERVER_NAME + "rest/SquareOffPosition";

        public static readonly String PartialPositionConvertion = SERVER_NAME + "rest/PartialPositionconvertion";

        /// <summary>
        /// Bracket and spread order endpoints use nested paths such as rest/user/bo/... and
        /// rest/user/spread/... instead of the flat rest/Name form. They share SERVER_NAME with the
        /// plain order endpoints such as PlaceOreder and CancelOrder.
        /// </summary>
        public static readonly String PlaceBracketOrder = SERVER_NAME + "rest/user/bo/placeorder";

        public static readonly String ExitBracketOrder = SERVER_NAME + "rest/user/bo/exitorder";

		public static readonly String GetOMSessionToken = SERVER_NAME + "rest/GetOMSessionToken";

        public static readonly String GetCOPriceFlag = SERVER_NAME + "rest/GetCOPriceFlag";

        public static readonly String PlaceSpreadOrder = SERVER_NAME + "rest/user/spread/place";

        public static readonly String GetSpreadOrders = SERVER_NAME + "rest/user/spread/orders";

        public static readonly String GetSpreadOrderHistory = SERVER_NAME + "rest/user/spread/orderhistory";

        public static readonly String ModifySpreadOrder = SERVER_NAME + "rest/user/spread/modify";

        public static readonly String CancelSpreadOrder = SERVER_NAME + "rest/user/spread/cancel";

        public static readonly String FCMURL = SERVER_NAME + "rest/user/gcmkey/publish";

        public static readonly String SSO_VERIFY = SERVER_NAME + "rest/thirdparty/sso/verify";

        public static readonly String GetResearchCalls = SERVER_NAME + "rest/researchCall";

        public static readonly String OrderConfirmation = SERVER_NAME + "rest/Orders/ConfirmMsg";
		
		public static readonly String GetIMEI = SERVER_NAME + "rest/login/imei/get";
		
        public static readonly String SetIMEI = SERVER_NAME + "rest/login/imei/set";

        /// <summary>
        /// GenerateTpin and ValidateTpin map to rest/otp/get and rest/otp/validate. SendOTP and
        /// VerifyOTP further down use rest/SendOnMailOTP and rest/ValidOTP. These are four separate
        /// paths on the same root.
        /// </summary>
        public static readonly String GenerateTpin = SERVER_NAME + "rest/otp/get";

        public static readonly String ValidateTpin = SERVER_NAME + "rest/otp/validate";
        public static readonly String VTDOrderConfirmation = SERVER_NAME + "rest/PlaceGTDOrder";

        /// <summary>
        /// The holdings actions differ only in their last segment (get, block, release) under
        /// rest/DPHoldings/.
        /// </summary>
        public static readonly String GETDPHOLDINGS = SERVER_NAME + "rest/DPHoldings/get";
        public static readonly String BLOCKDPHOLDINGS = SERVER_NAME + "rest/DPHoldings/block";
        public static readonly String RELEASEDPHOLDINGS = SERVER_NAME + "rest/DPHoldings/release";

        public static readonly String ACCOUNT_TYPE = SERVER_NAME + "rest/account/type";

        public static readonly String SendOTP = SERVER_NAME + "rest/SendOnMailOTP";

        public static readonly String VerifyOTP = SERVER_NAME + "rest/ValidOTP";

        /// <summary>
        /// Login, NormalLogin, DefaultLogin, QuickLogin and Login2FA are distinct paths on the same
        /// root. Nothing here picks between them; each is just an address.
        /// </summary>
        public static readonly String Login = SERVER_NAME + "rest/Login";

        public static readonly String NormalLogin = SERVER_NAME + "rest/NormalLogin";

        public static readonly String ChangeUIdFirstLogin = SERVER_NAME + "rest/ChangeUIdFirstLogin";

        public static readonly String PlaceExerciseOrder = SERVER_NAME + "rest/PlaceDelExOrder";
        public static readonly String CancelExerciseOrder = SERVER_NAME + "rest/CancelDelExOrder";
        public static readonly String ModifyExerciseOrder = SERVER_NAME + "rest/ModifyDelExOrder";
        public static readonly String ExerciseOrderBook = SERVER_NAME + "rest/DelOrExBook";
        /// <summary>
        /// string and String name the same System.String type, so the mixed spelling across these
        /// fields makes no difference to their values.
        /// </summary>
        public static readonly string WarehouseLocation = SERVER_NAME + "rest/Warehouse/display";
        public static readonly String OptionChain = SERVER_NAME + "rest/OptionChain";
		
		public static readonly String UID = "YOUR_USER_ID";
		public static readonly String Password = "YOUR_PASSWORD";




        /**
         **Pre Login Server
         **/

        public static readonly String TRKDServerURL = Setting("PROTRADE_DATA_URL", "https://news.vendor.example/TRKDConnect/");
		
		
		/// <summary>
		/// Independent root read from PROTRADE_DATASERVER_URL. It is declared before
		/// GET_RESEARCH_DATA and the user-filter fields that append to it, which the textual
		/// initialization order requires.
		/// </summary>
		public static readonly string DUMMYServerURL = Setting("PROTRADE_DATASERVER_URL", "https://news.vendor.example/finspotdataserver/");

        /// <summary>
        /// The suffixes joined to TRKDServerURL are written both with a leading slash
        /// (/theme/myportfolio) and without one (basketimage, api/theme/...). Concatenation adds
        /// nothing, so each result keeps exactly the separators its two parts carry.
        /// </summary>
        public static readonly String ThemeTradeImageFolder = TRKDServerURL + "basketimage";
        /// <summary>
        /// Basket addresses use two roots. Listing, detail and benchmark come from
        /// PronorriVanServerURL; image, portfolio, compare, buy, sell, adjust and rebalance come
        /// from TRKDServerURL. Each root variable moves only its own subset.
        /// </summary>
        public static readonly String GetAllBasket = PronorriVanServerURL + "api/content/basket/getallbasket";
        public static readonly String GetBasketDeatil = PronorriVanServerURL + "api/noquoteapi/nqbasketdetail/getbasketdetailNQ"; 
		public static readonly String GetPortfolio = TRKDServerURL + "/theme/myportfolio";
		public static readonly String GetPortfolioDetail = TRKDServerURL + "/theme/vieworsellbasket";
        public static readonly String GetBasketBenchmarkData = PronorriVanServerURL + "api/content/basketdetail/getbenchmark";

        public static readonly String GetDataForCompare = TRKDServerURL + "api/theme/getDataForCompairTheme";
		public static readonly String GetCompareValues = TRKDServerURL + "api/theme/compairTheme";
		public static readonly String BuyBasket = TRKDServerURL + "/theme/buybasket";
        public static readonly String SellBasket = TRKDServerURL + "/theme/sellbasket";
        public static readonly String AdjustBasket = TRKDServerURL + "/theme/adjustbasket";
		/// <summary>
		/// Ends in a slash, unlike its neighbours, so anything appended to it forms a new path
		/// segment.
		/// </summary>
		public static readonly String DoNotAdjustBasket = TRKDServerURL + "/theme/noalert/";
        public static readonly String BasketRelabance = TRKDServerURL + "/rest/rebalance";

		
		/// <summary>
		/// Independent root from PROTRADE_GLOBAL_DATASERVER_URL. It must stay above
		/// REPORTS_FILE_URL and REPORTS_SEARCH_URL, which read it during the same static
		/// initialization.
		/// </summary>
		public static readonly string GLOBAL_SERVER_URL = Setting("PROTRADE_GLOBAL_DATASERVER_URL", "http://203.0.113.10:8888/finspotdataserver/");
		/// <summary>
		/// Unrelated to ChartData above. This field is built on TRKDServerURL and ends in a slash,
		/// while ChartData joins SERVER_NAME with rest/GetChartData.
		/// </summary>
		public static readonly string GetChartData = TRKDServerURL + "report/getindicatorsforprotrade/";
        
        
        public static readonly string IndexData = TRKDServerURL + "index/getIndexOverview";
        public static readonly string PreWatchList = PronorriVanServerURL + "api/trkd/market/getdashmarkettoday";
        
        
        public static readonly string PreWatchListSearchStock = TRKDServerURL + "api/prelogin/searchSymbols";
        public static readonly string StockSpecificScanner = PronorriVanServerURL + "api/noquoteapi/screeners/technicalscannersNQ";
        public static readonly string StockMaster = TRKDServerURL + "search/getstock/";
        /// <summary>
        /// Built on DUMMYServerURL, so it follows PROTRADE_DATASERVER_URL rather than the TRKD or
        /// content roots its neighbours use.
        /// </summary>
        public static readonly string GET_RESEARCH_DATA = DUMMYServerURL + "recommendation/showrecommendations";
        public static readonly string GET_DASHBOARD_NEWS_RECOMMENDATION = PronorriVanServerURL + "api/trkd/dashboard/getdashboard";
        public static readonly string GET_FULLCHART_DATA = PronorriVanServerURL + "api/trkd/chart/stockchart";
		/// <summary>
		/// ANONYMOUS_LOGIN and LOGIN_URL both sit on TRKDServerURL. They are separate from the
		/// trading Login address, which uses SERVER_NAME.
		/// </summary>
		public static readonly string ANONYMOUS_LOGIN = TRKDServerURL + "api/auth/getAccessToken";
		public static readonly string LOGIN_URL = TRKDServerURL + "/user/login";
		public static readonly string NEWS_URL = TRKDServerURL + "/news/getgeneralnews";
		public static readonly string NEWS_URL_WATCHLIST = TRKDServerURL + "/news/trkdgetwatchlistnews";
		/// <summary>
		/// News by stock and story detail use PronorriVanServerURL, while general and watchlist
		/// news above use TRKDServerURL.
		/// </summary>
		public static readonly string INST_NEWS_URL = PronorriVanServerURL + "api/trkd/news/getnewsbystock";
		public static readonly string NEWS_DETAIL_URL = PronorriVanServerURL + "api/trkd/news/newsstory";
		
		public static readonly string REPORTS_URL = TRKDServerURL + "/researchreport/showreports";
		/// <summary>
		/// REPORTS_URL lists reports from TRKDServerURL, but file download and search use
		/// GLOBAL_SERVER_URL. The two can point at different hosts when their variables differ.
		/// </summary>
		public static readonly string REPORTS_FILE_URL = GLOBAL_SERVER_URL + "/researchreport/downloadfile";
		public static readonly string GET_ONE_INS_DATA = TRKDServerURL + "/watchlist/trkdgetoneinsdata";
		public static readonly string REPORTS_SEARCH_URL = GLOBAL_SERVER_URL + "/researchreport/searchreports/";

        // USER FILTER
        public static readonly string ADD_FILTER = DUMMYServerURL + "/userfilter/addfilter";
        /// <summary>
        /// Every user-filter and topic address in this group, ADD_FILTER included, sits on
        /// DUMMYServerURL and adds a path that starts with a slash.
        /// </summary>
        public static readonly string DELETE_FILTER = DUMMYServerURL + "/userfilter/deletefilter";
        public static readonly string EDIT_FILTER = DUMMYServerURL + "/userfilter/editfilter";
        public static readonly string GET_FILTERS = DUMMYServerURL + "/userfilter/getfilter";
        public static readonly string SEARCH_NEWS_BY_FILTER = DUMMYServerURL + "/news/searchnewsbyfilter";
        public static readonly string GET_ALL_TOPICS = DUMMYServerURL + "/news/getalltopics";
        
        
		/// <summary>
		/// Instrument search exists twice. These fields use /user/searchinstruments and
		/// /StockSearch/stocksearch on TRKDServerURL. SEARCH_INSTRUMENT_URL_PROTRADE and
		/// STOCKSEARCH_URL_PROTRADE below use /MapStockSearch on the same root.
		/// </summary>
		public static readonly string SEARCH_INSTRUMENT_URL = TRKDServerURL + "/user/searchinstruments";
		public static readonly string ADD_INSTRUMENT_IN_WATCHLIST_URL = TRKDServerURL + "/watchlist/addinstrumentinwatchlist";
		public static readonly string TRKD_GET_WATCHLIST = TRKDServerURL + "/watchlist/trkdgetwatchlist";
		public static readonly string DELETE_INSTRUMENT_URL = TRKDServerURL + "/watchlist/trkddeleteinstrumentinwatchlist/";
		public static readonly string STOCKSEARCH_URL = TRKDServerURL + "/StockSearch/stocksearch";
		public static readonly string STOCKSEARCH_CONFIG_JSON = TRKDServerURL + "/scanner/getsearchlist";
        public static readonly string RESET_EMAIL = TRKDServerURL + "/user/resendemail";
        public static readonly string FORGOT_PASSWORD = TRKDServerURL + "/user/forgotpassword";
		public static readonly string PEERS_URL = TRKDServerURL + "/fundamental/getratioreportswithpeers";
		public static readonly string ADD_BULK_INSTRUMENTS_URL = TRKDServerURL + "/watchlist/trkdcreatewatchlistwithbulkdata";
		public static readonly string STOCK_COMPARE_URL = TRKDServerURL + "/fundamental/getratioreportofspecificinstrument";
		public static readonly string INST_COMP_RATIO_REPORT_URL = TRKDServerURL + "/fundamental/getratioreports";
		public static readonly string TRKD_GET_CHART = TRKDServerURL + "/file/getchart/";
		/// <summary>
		/// Financial statements and company data come from PronorriVanServerURL, although the ratio
		/// and peer reports around them use TRKDServerURL.
		/// </summary>
		public static readonly string INST_COMP_FIN_STAT_REPORT_URL = PronorriVanServerURL + "api/trkd/fundamental/getfinancialstatementsdata";
		public static readonly string INST_COMP_BS_DETAIL_URL = PronorriVanServerURL + "api/trkd/market/getcompanydata";
        public static readonly string CHANGE_PASSWORD_URL = TRKDServerURL + "/user/changepassword";
        public static readonly string GRAPH_DATA_URL = TRKDServerURL + "/report/getindicators";
		public static readonly string SIGNIFICANT_DEVELOPMENT_FOR_STOCK = PronorriVanServerURL + "api/trkd/significantdevelopments/getsignificantdata";
		public static readonly string SIGNIFICANT_DEVELOPMENT_FOR_WATCHLIST = TRKDServerURL + "/significantdevelopments/getsignificantdevelopmentsbywatchlist";
		public static readonly string REPORTS_FOR_STOCK = TRKDServerURL + "/researchreport/showreportsforstock";
		public static readonly string REPORTS_FOR_WATCHLIST = TRKDServerURL + "/researchreport/showreportsforwatchlist";

		public static readonly string GET_OFFICER_DIRECTOR = TRKDServerURL + "/industry/getofficersanddirectors/";
		public static readonly string GET_OFFICER_DIRECTOR_RELATED_PEOPLE = TRKDServerURL + "/industry/getrelatedpeople/";
		public static readonly string GET_SEARCH_DATA = TRKDServerURL + "/industry/personsearch/";
		public static readonly string GET_RELATIONSHIP_PATH = TRKDServerURL + "/industry/getrelationshippath/";
		public static readonly string GET_GLOBAL_MARKET_DATA = TRKDServerURL + "api/market/getGlobalMarket";
		/// <summary>
		/// These two address .json files under TRKDServerURL rather than api paths.
		/// </summary>
		public static readonly string GET_COUNTRY_CURRENCY_DATA = TRKDServerURL + "/data/country_currency_map.json";
		public static readonly string GET_COUNTRY_DATA = TRKDServerURL + "/data/country.json";
		public static readonly string GET_INSTRUMENT_ID = TRKDServerURL + "/file/getinstrumentid";
		public static readonly string GET_STOCKQUOTE_BY_RIC = TRKDServerURL + "/file/getstockquotebyric/";

		/// <summary>
		/// Exchange and regulatory business news sit on TRKDServerURL, while GET_BUSINESS_NEWS
		/// between them uses PronorriVanServerURL's newspaper-news path.
		/// </summary>
		public static readonly string GET_BUSINESS_NEWS_EXCHANGE = TRKDServerURL + "/news/getbusinessnews/exchange";
        public static readonly string GET_BUSINESS_NEWS = PronorriVanServerURL + "api/trkd/news/getnewspapernews";
		public static readonly string GET_BUSINESS_NEWS_REGULATORY = TRKDServerURL + "/news/getbusinessnews/regulatory";

		public static readonly string CIRCULAR_URL = TRKDServerURL + "/circular/getAllCircular1/";
		public static readonly string GET_INDIAN_MARKET_DATA = TRKDServerURL + "api/market/getIndianMarket";
		public static readonly string GET_INDIAN_EQUITIES_DATA = TRKDServerURL + "api/market/getIndianEquities";

		/// <summary>
		/// GET_BULKBLOCK_DATA ends in a slash. GET_FII and GET_DII carry their last segment in the
		/// literal and differ only in that segment (fii, dii).
		/// </summary>
		public static readonly string GET_BULKBLOCK_DATA = TRKDServerURL + "api/market/getBulkBlockDeals/";
		public static readonly string GET_FII = TRKDServerURL + "api/market/getFiiDii/fii";
		public static readonly string GET_DII = TRKDServerURL + "api/market/getFiiDii/dii";
		public static readonly string SEARCH_INSTRUMENT_URL_PROTRADE = TRKDServerURL + "/MapStockSearch/searchinstruments";
		public static readonly string STOCKSEARCH_URL_PROTRADE = TRKDServerURL + "/MapStockSearch/stocksearch";
        /// <summary>
        /// Scanner and screener addresses all use PronorriVanServerURL, but under different
        /// prefixes: api/content for user scanners, api/noquoteapi for screener data, and api/trkd
        /// for dropdown mapping.
        /// </summary>
        public static readonly string INDEX_CONSTITUENT = PronorriVanServerURL + "api/noquoteapi/market/getindicestodayconstituentsNQ";
		public static readonly string GET_USER_SCANNER = PronorriVanServerURL + "api/content/scanner/getuserscanner";
		public static readonly string CREATE_USER_SCANNER = PronorriVanServerURL + "api/content/scanner/createuserscanner";
		public static readonly string DELETE_USER_SCANNER = PronorriVanServerURL + "api/content/scanner/deleteuserscanner";
		public static readonly string GET_CUSTOM_SCREENERS = PronorriVanServerURL + "api/noquoteapi/screeners/getcustomscreenersNQ";
		public static readonly string GET_SCANNER_DATA = PronorriVanServerURL + "api/noquoteapi/screeners/getscreenersNQ";
		public static readonly string GET_DROPDOWN_DATA = PronorriVanServerURL + "api/trkd/screeners/getdropdownmapping";
		public static readonly string AddAccountURL = "";
        public static readonly string MarketMovers = PronorriVanServerURL + "api/trkd/market/getmarketmovers";
        public static readonly string StockDetail = PronorriVanServerURL + "api/trkd/quotes/stockquotesdata";
        public static readonly string TopIndexData = PronorriVanServerURL + "api/trkd/market/trending";
        public static readonly string IndicesData = PronorriVanServerURL + "api/noquoteapi/market/getallindicesdataNQ";

        public static readonly string SaveGuestData = "";
        public static readonly string ElasticSearchUrl = PronorriVanServerURL + "api/content/search/symbol";
		
		/// <summary>
		/// These fund allocation endpoints use SERVER_NAME even though they sit among content and
		/// data addresses. Position in the file only matters relative to the root being read.
		/// </summary>
		public static readonly String FundAmmountDetail = SERVER_NAME + "rest/fundAllocation/amount/get";
		public static readonly String FundAddOrModify = SERVER_NAME + "rest/fundAllocation/addormodify";
		public static readonly String FundHoldList = SERVER_NAME + "rest/fundAllocation/list";
		public static readonly String FundDeleteHold = SERVER_NAME + "rest/fundAllocation/delete";
		
		/// <summary>
		/// Private roots for the Prelogin feed fields. They are declared just before the fields
		/// that read them, and only those fields use them.
		/// </summary>
		private static readonly string AccordNewsURL = Setting("PROTRADE_ACCORD_NEWS_URL", "http://news.accordwebservices.com/");
		private static readonly string AccordStockURL = Setting("PROTRADE_ACCORD_STOCK_URL", "http://stock.accordwebservices.com/");
		  /// <summary>
		  /// Each Prelogin address carries its complete query string. Paging is fixed in the
		  /// literal: PageNo=1 with PageSize=30 here, Pagesize=10 for indices and 100 for
		  /// constituents. Changing a page means editing the string, and any parameter added at run
		  /// time must start with &amp; because ? is already present.
		  /// </summary>
		  public static readonly string PreloginAccordNews = AccordNewsURL + "News/GetNewsSection?Top=&PageNo=1&PageSize=30&SecId=4&SubSecId=38&NewsID=&FromDate=&ToDate=&Fincode=&token=YOUR_ACCORD_TOKEN";
		  /// <summary>
		  /// The BSE and NSE pairs below differ only in the exchange value. The root, paging and
		  /// sort parameters are identical within each pair.
		  /// </summary>
		  public static readonly string PreloginAccordBSEIndices = AccordStockURL + "Stock/GetLiveIndices?Exchg=BSE&Top=&PageNo=1&Pagesize=10&SortExpression=&SortDirection=&token=YOUR_ACCORD_TOKEN";
          public static readonly string PreloginAccordNSEIndices = AccordStockURL + "Stock/GetLiveIndices?Exchg=NSE&Top=&PageNo=1&Pagesize=10&SortExpression=&SortDirection=&token=YOUR_ACCORD_TOKEN";
		  public static readonly string PreloginAccordNSEConstituents = AccordStockURL + "Stock/GetAdvanceDeclineDetails?Exchg=NSE&Group=&IndexCode=123&PageNo=1&Pagesize=100&SortExpression=&SortDirection=&token=YOUR_ACCORD_TOKEN";
		  public static readonly string PreloginAccordBSEConstituents = AccordStockURL + "Stock/GetAdvanceDeclineDetails?Exchg=BSE&Group=&IndexCode=123&PageNo=1&Pagesize=100&SortExpression=&SortDirection=&token=YOUR_ACCORD_TOKEN";
		  public static readonly string PreloginAccordPreWatchlist = AccordStockURL + "Stock/GetStocksFeeds?Exch=NIFTIFIFTY&token=YOUR_ACCORD_TOKEN";
		  public static readonly string PreloginAccordPreSearchNSE = AccordStockURL + "Stock/GetStocksFeeds?Exch=NSE&token=YOUR_ACCORD_TOKEN";
		  public static readonly string PreloginAccordPreSearchBSE = AccordStockURL + "Stock/GetStocksFeeds?Exch=BSE&token=YOUR_ACCORD_TOKEN";
		  public static readonly string PreloginAccordTopIndexDataNSE = AccordStockURL + "Stock/BSENSEPrice?Exchg=NSE&token=YOUR_ACCORD_TOKEN";
		  public static readonly string PreloginAccordTopIndexDataBSE = AccordStockURL + "Stock/BSENSEPrice?Exchg=BSE&token=YOUR_ACCORD_TOKEN";
		
		/// <summary>
		/// Transfer, withdraw, lien and balance endpoints end in /get on SERVER_NAME.
		/// SegmentWiseFundTransfer instead uses the fundAllocation path shared with
		/// FundAmmountDetail.
		/// </summary>
		public static readonly string FundTransfer = SERVER_NAME + "rest/FundTransfer/get";
		public static readonly string FundWithdraw = SERVER_NAME + "rest/FundWithdraw/get";
		public static readonly string FundLien = SERVER_NAME + "rest/FundLien/get";
		public static readonly string FundUnlien = SERVER_NAME + "rest/FundUnlien/get";
		public static readonly string FundValidatePayment = SERVER_NAME + "rest/ValidatePaymentType/get";
		public static readonly string FundDeleteLien = SERVER_NAME + "rest/FundDeleteLien/get";
		public static readonly string FundBalance = SERVER_NAME + "rest/FundBalance/get";
		public static readonly string SegmentWiseFundTransfer = SERVER_NAME + "rest/fundAllocation/SegmentWiseFundTransfer";

		public static readonly string MaxPayout = SERVER_NAME + "rest/user/Payout/maxamount";


        /// <summary>
        /// Read whole from its own variable, with its query tail (?wsdl= by default) included.
        /// BACKOFFICEDOWNLOADURL comes from a separate variable, so the service and the download
        /// location can be set independently.
        /// </summary>
        public static readonly string BACKOFFICEURL = Setting("PROTRADE_BACKOFFICE_URL", "https://reports.backoffice.example/ReportsApi/Service1.svc?wsdl=");
        public static readonly string BACKOFFICEDOWNLOADURL = Setting("PROTRADE_BACKOFFICE_DOWNLOAD_URL", "https://boreports.tradehost.example/ReportsApi/Download/");
        /// <summary>
        /// The action strings below are fixed literals, not built from any root or read from the
        /// environment. They share one prefix and differ only in the final operation name, so
        /// changing BACKOFFICEURL leaves them unchanged.
        /// </summary>
        public static readonly string FINSTATEMENTACTION = "http://tempuri.org/IService1/getFinancialstmt";
        public static readonly string DIGICONTRACTACTION = "http://tempuri.org/IService1/getDigitalcontractnote";
        public static readonly string GLOBALTRANSACTION = "http://tempuri.org/IService1/getTranstatement";
        public static readonly string CAPITALGAINACTION = "http://tempuri.org/IService1/getCapitalgainstmt";
        public static readonly string GLOBALDELIVACTION = "http://tempuri.org/IService1/getGlobalDeriExp";
        public static readonly string DEMATDETAILACTION = "http://tempuri.org/IService1/getDematDetails";
        public static readonly string PNLACTION = "http://tempuri.org/IService1/getProfitandloss";
        public static readonly string BILLDETAILACTION = "http://tempuri.org/IService1/getGetBillDetails";
        public static readonly string FORM10ACTION = "http://tempuri.org/IService1/getForm10Db";

        /// <summary>
        /// Private root behind the SSO fields. Each field below appends a short path with no
        /// leading slash, so a value for PROTRADE_SSO_URL needs its trailing slash, as Setting's
        /// note explains.
        /// </summary>
        private static readonly String PronorriVanSSOURL = Setting("PROTRADE_SSO_URL", "http://203.0.113.11:8888/trade/sso/");
        public static readonly String WebDPHoldingsURL = PronorriVanSSOURL + "ssodp";
        public static readonly String WebBuyingURL = PronorriVanSSOURL + "ssobp";
        public static readonly String SSO_FundInterSegment = PronorriVanSSOURL + "ssoisft";
        public static readonly String SSO_FundWithdraw = PronorriVanSSOURL + "ssofw";
        public static readonly String SSO_FundLien = PronorriVanSSOURL + "ssoln";
        public static readonly String SSO_FundUnLien = PronorriVanSSOURL + "ssoul";
        public static readonly String SSO_FundTransfer = PronorriVanSSOURL + "ssoft";

        /// <summary>
        /// Private admin root. Every field from Open_Account_Product_Type through GetAccessToken
        /// joins a path to it, so PROTRADE_ADMIN_URL moves them together.
        /// </summary>
        private static readonly String ProNorriVanAdminURL = Setting("PROTRADE_ADMIN_URL", "http://203.0.113.11:8888/content/webserver/api/content/");
        public static readonly string Open_Account_Product_Type = ProNorriVanAdminURL + "category/getcategory/product_type";
		public static readonly string OpenAccountPRONorriVan = ProNorriVanAdminURL + "newuser/insertnewuser";
		
        public static readonly string UnderMaintenance_URL = ProNorriVanAdminURL + "maintenance/getmaintenance";
        public static readonly string GetMyQuery = ProNorriVanAdminURL + "tradequeries/gettradequeries";
        public static readonly string SendMyQuery = ProNorriVanAdminURL + "tradequeries/sendtradequeries";
        public static readonly string SOAPURL = ProNorriVanAdminURL + "tpingeneration/tpingeneration";
        public static readonly string SegmentLevelUnderMaintenanceURL = ProNorriVanAdminURL + "activitymaintenance/getactivitymaintenance";
        public static readonly string MailUrl = ProNorriVanAdminURL + "mailbox/getmailbox";
        public static readonly string GetAccessToken = ProNorriVanAdminURL + "authentication/getaccesstoken";
		
		/// <summary>
		/// Read as a complete address, not as a root. Its built-in value ends in ?, and a value
		/// from PROTRADE_BROKERAGE_URL replaces it entirely, including that ?.
		/// </summary>
		public static readonly string BrokerageInfoUrl = Setting("PROTRADE_BROKERAGE_URL", "https://trade.broker.example/PaymentGateway_BRK/Main/BrokerageCalculation.jsp?");
		/// <summary>
		/// No field in this class is built from ChartServerURL; it is exposed as the bare root.
		/// </summary>
		public static readonly string ChartServerURL = Setting("PROTRADE_CHARTS_URL", "http://charts.example/dataserver/");
    }
}
