using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    public interface IIndexService
    {
        void GetIndexDetail(string exchange, Action<ObservableCollection<IndexModel>, int, string> responseCallback);
        void GetIndexData(string indexName, string exchange, Action<IndexModel, int, string> responseCallback);
    }
}
