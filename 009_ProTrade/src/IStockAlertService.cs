/*
 * Declares the stock alert operations; every method returns nothing and hands its outcome to a
 * callback instead. The callbacks share one shape: a result followed by an int and a string. The
 * result is a collection of models for lookups and a plain string for the create, modify and
 * cancel calls.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    //interface que contiene los metodos para conectar a las stock alert
    public interface IStockAlertService
    {
        /// <summary>
        /// Takes its request as a JArray, while the create and modify calls take a JObject.
        /// </summary>
        void GetAlertIndex(JArray dataArray, Action<ObservableCollection<IndexModel>, int, string> responseCallback);
        void CreateSecTradeAlert(JObject sendJson, Action<String, int, String> responseCallback);
        void GetOpenOrders(string exchange, Action<ObservableCollection<OpenOrderModel>, int, string> responseCallback);
        void CreateOrderTradeAlert(JObject sendJson, Action<string, int, string> responseCallback);
        void CreateScripSearchAlert(JObject sendJson, Action<ObservableCollection<ScripListBean>, int, string> responseCallback);
        void GetAlertHistory(Action<ObservableCollection<AlertHistoryModel>, int, string> responseCallback);
        void ModifyPerTradeAlert(JObject sendJson, Action<String, int, String> responseCallback);
        void ModifySecTradeAlert(JObject sendJson, Action<String, int, String> responseCallback);
        void CancelAlert(string alertId, Action<String, int, String> responseCallback);
    }
}
