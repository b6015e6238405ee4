/*
 * Watchlist management: reading named, index and holding watchlists, adding or removing one or
 * many scrips, setting the default list, saving a rearranged order and sorting. Two getters return
 * the current lists directly, and GetIndexWatchlistNames returns names directly; everything else
 * reports through callbacks. ProcessSorting is overloaded: one form takes only the sort kind and
 * reports an int and a string. The other takes a list and hands a ScripModel collection back.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ProTrade
{
    public interface IWatchListService
    {
        ObservableCollection<ScripModel> getWatchListArray();
        ObservableCollection<ScripModel> getMainWatchListArray();

        void GetWatchListNames(Action<WatchListName, int, String> responseCallback);
        void GetCachedWatchListNames(Action<WatchListName, int, string> responseCallback);
        /// <summary>
        /// The callback gets the stocks and a WatchListBean together, the same shape used by
        /// GetIndexWatchlistData and GetHoldingWatchData.
        /// </summary>
        void GetWatchListStocks(string WatchListName, Action<ObservableCollection<ScripModel>, WatchListBean, int, string> responseCallback);//emiter to view with data
        void SaveWatchlistRearrangedOrder(string WatchListName, ObservableCollection<ScripModel> scripModelList, Action<int, String> responseCallback);
        void SetDefaultMarketWatch(string WatchListName, Action<int, String> responseCallback);
        void DeleteMarketWatch(string WatchListName, Action<WatchListName, int, string> responseCallback);
        void AddScripToMarketWatch(string WatchListName, ScripModel scripModel, Action<ScripModel, int, string> responseCallback);
        void DeleteScripFromMarketWatch(string WatchListName, ScripModel scripModel, Action<ScripModel, int, string> responseCallback);
        void AddMultiScripToMarketWatch(string WatchListName, List<ScripModel> scripModelList, Action<List<ScripModel>, int, string> responseCallback);
        void DeleteMultiScripFromMarketWatch(string WatchListName, List<ScripModel> scripModelList, Action<List<ScripModel>, int, string> responseCallback);
        void ProcessSorting(SortWatchlistEnum sortWatchlistEnum, Action<int, string> responseCallback);
        void GetIndexWatchlistData(int index, Action<ObservableCollection<ScripModel>, WatchListBean, int, string> responseCallback);
        string[] GetIndexWatchlistNames();
        void GetHoldingWatchData(Action<ObservableCollection<ScripModel>, WatchListBean, int, string> responseCallback);

        void ProcessSorting(ObservableCollection<ScripModel> watchList, SortWatchlistEnum sortWatchlistEnum, Action<ObservableCollection<ScripModel>> responseCallback);
    }
    /// <summary>
    /// Sort choices for ProcessSorting; DefaultMarketWatch sits among the sort keys but names no
    /// ascending or descending direction.
    /// </summary>
    public enum SortWatchlistEnum
    {
        SymbolNameAscendingOrder,
        SymbolNameDecendingOrder,
        PercentAscending,
        PercentDecending,
        DefaultMarketWatch,
        NetChangeAscending,
        NetChangeDecending

    }
}
