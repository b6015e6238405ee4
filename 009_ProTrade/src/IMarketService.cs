using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IMarketService
    {
        void GetMarketMessage(string exchange, Action<ObservableCollection<ExchangeMessageModel>, int, string> responseCallback);
        void GetMarketStatus(string exchange, Action<ObservableCollection<MarketStatusModel>, int, string> responseCallback);
    }
}
