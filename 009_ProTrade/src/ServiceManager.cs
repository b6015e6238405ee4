namespace ProTrade
{
    /// <summary>
    /// Hands out the market-data services of the provider that UIConstants names for each
    /// (set at start-up); a provider with no implementation here gives null.
    /// </summary>
    public class ServiceManager
    {
        private static readonly ServiceManager instance = new ServiceManager();

        public static ServiceManager GetInstance()
        {
            return instance;
        }

        public IMarketOverviewService GetMarketOverviewService()
        {
            switch (UIConstants.MarketOverviewAPI)
            {
                case UIConstants.RestType.TRKDMarketOverview: return new TRKDMOImplementation();
                case UIConstants.RestType.ACCORDMarketOverview: return new ACCORDMOImplementation();
                default: return null;
            }
        }

        public IIndianMarketService GetIndianMarketService()
        {
            switch (UIConstants.IndianMarketAPI)
            {
                case UIConstants.RestType.TRKDIndianMarket: return new TRKDIMImplementation();
                case UIConstants.RestType.ACCORDIndianMarket: return new ACCORDIMImplementation();
                default: return null;
            }
        }

        public IGlobalMarketService GetGlobalMarketService()
        {
            switch (UIConstants.GlobalMarketAPI)
            {
                case UIConstants.RestType.TRKDGlobalMarket: return new TRKDGMImplementation();
                case UIConstants.RestType.ACCORDGlobalMarket: return new ACCORDGMImplementation();
                default: return null;
            }
        }

        /// <summary>
        /// Bulk and block deals come only from the ACCORD implementation.
        /// </summary>
        public IBulkBlockService GetBulkBlockService()
        {
            switch (UIConstants.BBAPI)
            {
                case UIConstants.RestType.TRKDBB:
                case UIConstants.RestType.ACCORDBB: return new ACCORDBBImplementation();
                default: return null;
            }
        }
    }
}
