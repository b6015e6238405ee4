using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface ISpreadOrderService
    {
        void GetSpreadOrders(OrderFilterType filterType, Action<ObservableCollection<SpreadOrderModel>, int, string> responseCallback);
        ObservableCollection<SpreadOrderModel> FilterOrderBook(OrderFilterType filterType);
        void GetSpreadOrderHistory(SpreadOrderModel som, Action<ObservableCollection<SpreadOrderHistoryModel>, int, string> responseCallback);
        bool IsExchangeSupportSpreadOrder(string Exchange);
    }
}
