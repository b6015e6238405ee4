using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IIndianMarketService
    {
        void GetIndianMarketData(Action<ObservableCollection<IndianMarketModel>, ObservableCollection<IndianMarketModel>, ObservableCollection<IndianMarketModel>, int, string> responseCallBack);
        void GetIndianEquitiesData(Action<ObservableCollection<IndianMarketModel>, int, string> responseCallBack);
    }
}
