using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IBulkBlockService
    {
        void GetBulkBlockDetails(string parameter, Action<ObservableCollection<BulkBlockModel>, int, string> responseCallBack);
    }
}
