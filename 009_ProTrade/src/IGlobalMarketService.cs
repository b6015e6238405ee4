using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IGlobalMarketService
    {
        void GetGlobalMarketData(Action<ObservableCollection<IndexMarketModel>, ObservableCollection<GlobalMarketModel>, ObservableCollection<GlobalMarketModel>,int, string> responseCallBack);
    }
}
