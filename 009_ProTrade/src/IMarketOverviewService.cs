using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IMarketOverviewService
    {
        void GetMarketOverviewData(string exchangeSegment, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback);
        void GetIndexConstituentData(string parameter, string exchangeSegment, Action<ObservableCollection<MarketOverviewModel>, int, string> responseCallback);
    }
}
