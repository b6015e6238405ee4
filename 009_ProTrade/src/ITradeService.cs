/*
 * Trade book access: GetAllTrades fetches trades through a callback, PositionConvertion sends a
 * conversion for one trade, and FilterTradeBook returns a collection directly.
 */
using Newtonsoft.Json.Linq;
using ProTrade;
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    //interfaz que contiene los metodos que conectan tranzas con los clientes 
    public interface ITradeService
    {
        void GetAllTrades(FilterDataModel TradeFilters, Action<ObservableCollection<TradeModel>, int, string> responseCallback);
        void PositionConvertion(TradeModel Trade, string Pchange, Action<JObject, int, string> responseCallback);
        /// <summary>
        /// filterData may be omitted; it defaults to null.
        /// </summary>
        ObservableCollection<TradeModel> FilterTradeBook(FilterDataModel filterData = null);
    }
}
