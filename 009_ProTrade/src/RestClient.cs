namespace ProTrade
{
    /// <summary>
    /// The session's single entry point: login and user parameters, the streaming feed and one
    /// instance of each service, created on first use. Disconnect drops the session, so the next
    /// Instance starts a fresh one.
    /// </summary>
    public class RestClient
    {
        private static readonly object instanceLock = new object();
        private static RestClient instance;

        public static RestClient Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new RestClient();
                    }
                    return instance;
                }
            }
        }

        public LoginParameter LoginParameter { get; } = new LoginParameter();
        public UserParameter UserParameter { get; } = new UserParameter();
        public OmneFeeder OmneFeeder { get; } = new OmneFeeder();

        /// <summary>
        /// The same feed as OmneFeeder.
        /// </summary>
        public OmneFeeder ZenberixFeeder
        {
            get { return OmneFeeder; }
        }

        /// <summary>
        /// Cover-order switch of the order screens; PlaceOrderViewModel prices a cover order from
        /// the best bid/ask while it is on.
        /// </summary>
        public bool CoFlag { get; set; }

        public void Disconnect()
        {
            lock (instanceLock)
            {
                if (instance == this)
                {
                    instance = null;
                }
            }
        }

        private ILoginService loginService;
        private IOrderService orderService;
        private IStockDataService stockDataService;
        private IUserDetailService userDetailService;
        private IBackOfficeService backOfficeService;
        private IWatchListService watchListService;
        private IIndexService indexService;
        private IHoldingsService holdingService;
        private ISpreadOrderService spreadOrderService;
        private ISearchService searchService;
        private ITpinService tpinService;
        private IDPHoldingsService dpHoldingService;
        private IAdminUtilService adminUtilService;
        private IMarketService marketService;
        private ILimitService limitService;
        private IFundTransferService fundTransferService;
        private IExerciseService exerciseService;
        private ITradeService tradeService;
        private ITopNService topNService;
        private IPositionService positionService;
        private IOpenAccountServices openAccountServices;
        private IMyQueryService myQueryService;
        private IManageFundService manageFundService;
        private IMailBoxService mailBoxService;
        private IDeviceService deviceService;

        public ILoginService GetLoginService() { return loginService ?? (loginService = new LoginRest()); }
        public IOrderService GetOrderService() { return orderService ?? (orderService = new OrderRest()); }
        public IStockDataService GetStockDataService() { return stockDataService ?? (stockDataService = new StockDataRest()); }
        public IUserDetailService GetUserDetailService() { return userDetailService ?? (userDetailService = new UserDetailRest()); }
        public IBackOfficeService GetBackOfficeService() { return backOfficeService ?? (backOfficeService = new BackOfficeRest()); }
        public IWatchListService GetWatchListService() { return watchListService ?? (watchListService = new WatchListRest()); }
        public IIndexService GetIndexService() { return indexService ?? (indexService = new IndexRest()); }
        public IHoldingsService GetHoldingService() { return holdingService ?? (holdingService = new HoldingsRest()); }
        public ISpreadOrderService GetSpreadOrderService() { return spreadOrderService ?? (spreadOrderService = new SpreadOrderRest()); }
        public ISearchService GetSearchService() { return searchService ?? (searchService = new SearchRest()); }
        public ITpinService GetTpinService() { return tpinService ?? (tpinService = new TpinRest()); }
        public IDPHoldingsService GetDPHoldingService() { return dpHoldingService ?? (dpHoldingService = new DPHoldingRest()); }
        public IAdminUtilService GetAdminUtilService() { return adminUtilService ?? (adminUtilService = new AdminUtilRest()); }
        public IMarketService GetMarketService() { return marketService ?? (marketService = new MarketRest()); }
        public ILimitService GetLimitService() { return limitService ?? (limitService = new LimitRest()); }
        public IFundTransferService GetFundTransferService() { return fundTransferService ?? (fundTransferService = new FundTransferRest()); }
        public IExerciseService GetExerciseService() { return exerciseService ?? (exerciseService = new ExerciseRest()); }
        public ITradeService GetTradeService() { return tradeService ?? (tradeService = new TradeRest()); }
        public ITopNService GetTopNService() { return topNService ?? (topNService = new TopNRest()); }
        public IThemeTradeService GetThemeTradeService() { return ThemeTradeRest.GetInstance(); }
        public IPositionService GetPositionService() { return positionService ?? (positionService = new PositionRest()); }
        public IOpenAccountServices GetOpenAccountServices() { return openAccountServices ?? (openAccountServices = new OpenAccountRest()); }
        public IMyQueryService GetMyQueryService() { return myQueryService ?? (myQueryService = new MyQueryRest()); }
        public IManageFundService GetManageFundService() { return manageFundService ?? (manageFundService = new ManageFundRest()); }
        public IMailBoxService GetMailBoxService() { return mailBoxService ?? (mailBoxService = new MailBoxRest()); }
        public IDeviceService GetDeviceService() { return deviceService ?? (deviceService = new DeviceRest()); }
    }
}
