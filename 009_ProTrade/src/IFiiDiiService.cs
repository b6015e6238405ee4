using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IFiiDiiService
    {
        void GetFiiData(Action<ObservableCollection<FiiDiiModel>, int, string> responseCallBack);
        void GetDiiData(Action<ObservableCollection<FiiDiiModel>, int, string> responseCallBack);
    }
}
