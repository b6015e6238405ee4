/*
 * Basket and portfolio operations: listing baskets and their stocks, buying, selling, adjusting
 * and rebalancing them, and comparing baskets and portfolios against benchmarks. Two members
 * return their lists directly; the rest return void and hand results to callbacks. Callback
 * parameter order is not uniform: some put the int and string first, others last, so check each
 * signature before writing a handler.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ProTrade
{
    //interfaz que contiene los metodos para conectar las basket y administrar las basket
    public interface IThemeTradeService
    {
        /// <summary>
        /// Returns a list of the same type that GetDataForCompare delivers through its callback.
        /// </summary>
        List<CompareBasketModel> GetCompareBasketArray();
        ObservableCollection<PortfolioBenchmarkModel> GetPortfolioBenchmarkModelList();
        void GetAllBasket(Action<int, String, ObservableCollection<BasketModel>> responseCallback);
        void GetBasketDetails(BasketModel basketModel, Action<int, String, BasketModel, ObservableCollection<BasketStockModel>> responseCallback);
        void GetBenchmarkData(string basketId, string type, string indexname, string creationtime, bool flag, Action<int, string, ObservableCollection<SplineAreaSeriesModel>> responseCallback);
        void GetCompareValues(Dictionary<string, object> dataDict, Action<ObservableCollection<BenchmarkModel>, int, string> responseCallback);
        void GetDataForCompare(Action<List<CompareBasketModel>, int, String> responseCallback);
        void SaveBasketPurchase(Dictionary<string, object> JsonData, Action<string, int, string> responseCallback);
        /// <summary>
        /// Identifies the sale only by instrument and transaction ids, and the callback gets just
        /// an int and a string, with no result object.
        /// </summary>
        void SaveBasketSell(string instrumentId, string transectionId, Action<int, string> responseCallback);
        void GetPortfolio(Action<ObservableCollection<PortfolioModel>, JObject, int, string> responseCallback);
        void GetPortfolioDetails(PortfolioModel portfolioModel, Action<PortfolioModel, ObservableCollection<PortfolioDetailModel>, JObject, JObject, int, string> responseCallback);
        void GetPortfolioCompareValues(string url, Action<ObservableCollection<PortfolioBenchmarkModel>, JObject, int, string> responseCallback);
        void AdjustBasket(string transactionId, string basketId, string ammount, Action<ObservableCollection<BasketStockModel>, double, int, string> responseCallback);
        void DoNotAdjustBasket(string transectionId, Action<int, string> responseCallback);
        void RebalanceBasketBuyAndSell(Dictionary<string, object> JsonData, Action<int, string> responseCallback);
    }
}
