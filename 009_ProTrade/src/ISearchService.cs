using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface ISearchService
    {
        void EquityScripSearch(string Exchange, string SearchKey, string Group, Action<ObservableCollection<ScripModel>, int, string> responseCallback, Dictionary<string, ScripModel> SelectedScripDict);
        void EquityScripSearchForThemeTrading(BasketStockModel model, Action<ScripModel, int, string> responseCallback);
        void EquityScripSearchForTheme(PortfolioDetailModel model, Action<ScripModel, int, string> responseCallback);
        void EquityScripSearchForResearchDetail(ResearchModel model, Action<ScripModel, int, string> responseCallback);
        void EquityScripSearch(string symbol, string exchange, Action<ScripModel, int, string> responseCallback);
    }
}
