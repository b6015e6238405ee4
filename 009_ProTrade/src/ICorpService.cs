using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface ICorpService
    {
        void GetCorpAction(Action<ObservableCollection<CorporateModel>, int, string> responseCallback);
    }
}
