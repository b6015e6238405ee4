using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IPreLoginService
    {
        void GetIndicesData(string exchange, Action<ObservableCollection<PLScripModel>,int, string> responseCallback);
        void GetMostActiveValue(string exchange, Action<ObservableCollection<PLScripModel>, int, string> responseCallback);
        void GetMostActiveVolume(string exchange, Action<ObservableCollection<PLScripModel>, int, string> responseCallback);
        void GetPreNews(Action<ObservableCollection<PreLoginNewsModel>, int, string> responseCallback);
        void GetPreWatchListData(string text,Action<ObservableCollection<PLScripModel>, int, string> responseCallback);
        void GetTopGainer(string exchange, Action<ObservableCollection<PLScripModel>, int, string> responseCallback);
        void GetTopIndexData(Action<ObservableCollection<IndexModel>, int, string> responseCallback);
        void GetTopLosers(string exchange, Action<ObservableCollection<PLScripModel>, int, string> responseCallback);
        void SaveGuestData(JObject data, Action<object> responseCallback);
        void ScripSearch(string symbols, Action<ObservableCollection<StockSearchModel>, int, string> responseCallback);
        void IncreamentReqCount();
    }
}
