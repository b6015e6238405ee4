/*
 * Stock data lookups for quotes, charts, market picture, security details, option chains and
 * several scrips at once, each delivered through a callback rather than a return value. Most calls
 * take a ScripModel or an exchange and symbol pair. The callback gets the result followed by an
 * int and a string.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    //esta es la interfaz donde estan los metodos para obtener informacion de las acciones
    public interface IStockDataService
    {
        void ChartData(string Exchange, string Symbol, string Interval, Utility.GraphType type, Action<JArray, int, string> responseCallback);
        void GetFullChartData(ScripModel scripModel, string days, Action<JObject, int, string> responseCallback);
        void ShowQuotes(ScripModel sm, bool forceGetQuote = false, Action<ScripModel, int, string> responseCallback = null);
        void ShowMarketPicture(string Exchange, string Symbol, Action<ScripMarketPictureModel, int, string> responseCallback);
        void SecurityInformation(ScripModel scriptModel, Action<ScripInformationModel, int, string> responseCallback);
        /// <summary>
        /// The callback gets two OptionModel collections before the int and string.
        /// </summary>
        void GetOptionChain(ScripModel sm, Action<ObservableCollection<OptionModel>, ObservableCollection<OptionModel>, int, string> responseCallback);
        void GetMultipleDataScrips(string Segment_Symbol,Action<ObservableCollection<ScripModel>, int, string> responseCallback);
    }

}
