using Newtonsoft.Json.Linq;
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
        void ModifySpreadOrder(SpreadOrderModel som, string Qty, string Price, Action<JObject, int, string> responseCallback);
        void CancelSpreadOrder(string NestOrderNo, string RequestId, Action<JObject, int, string> responseCallback);
    }
}
