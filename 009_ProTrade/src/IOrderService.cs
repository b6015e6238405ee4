using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IOrderService
    {
        JArray GetOrderTypeForProduct(string ProductType , string retentionType, ScripModel model);
        void LoadRetentionType(string Exchange, Action<JArray, int, string> responseCallback);
        void CheckCrktPriceRange(JObject sendJson, Action<JObject, int, string> responseCallback);
        void ValidateSLMPrice(JObject sendJson, Action<JObject, int, string> responseCallback);
        void ValidateGTD(JObject sendJson, Action<JObject, int, string> responseCallback);
        void PlaceOreder(JObject sendJson, Action<JObject, int, string> responseCallback);
        void ModifyOrder(JObject sendJson, Action<JObject, int, string> responseCallback);
        void PlaceBracketOreder(JObject sendJson, Action<JObject, int, string> responseCallback);
        void GetOrderHistory(string orderId,Action<ObservableCollection<OrderHistoryModel>, int, string> responseCallback);
        void GetAllOrders(OrderFilterType filterType, FilterDataModel OrderFilter, Action<ObservableCollection<OrderModel>, int, string> responseCallback);
        ObservableCollection<OrderModel> FilterOrderBook(OrderFilterType filterType, FilterDataModel filterData = null);
        void GetCOPriceFlag(Action<bool, int, string> responseCallback);
        void LTPCoverPercentage(string Exchange, string Symbol, string Transectiotype,Action<JObject, int, string> responseCallback);
        void GetOrderConfirmation(string Exchange, string TradingSymbol, Action<JObject, int, string> responseCallback);
        void ExecuteExitOrder(JObject sendJson,string ptype, Action<JObject, int, string> responseCallback);
        void CancelOrder(JObject sendJson, Action<JObject, int, string> responseCallback);
        void CancelAllOrders(Action<int> CancelAllOrderResponse);
        void CancelBOOrder(JObject sendJson, Action<JObject, int, string> responseCallback);
    }
}
