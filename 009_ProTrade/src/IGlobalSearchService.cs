using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IGlobalSearchService
    {
        void IncreamentReqCount();
        void GetGlobalSearchData(int defaultSearchResultCount, string Keyword, string searchType, string isOpenFor, string spreadOrderType, string ExchangeToFetch, Action<ObservableCollection<StockSearchModel>, string> responseCallback, Dictionary<string, StockSearchModel> SelectedScripDict, IAllStockSearchCellListner searchCellListner = null, bool AddbtnFlag = false);
    }
}
