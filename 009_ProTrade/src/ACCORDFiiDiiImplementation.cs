/*
 * Implements IFiiDiiService with separate FiiDiiModel collections, fiList and diList, which the
 * constructor creates empty. GetFiiData and GetDiiData each take a callback carrying one
 * collection, a status int and a message string. Both methods and their response handlers,
 * Firesponse and DiResponse, have empty bodies, so neither callback is ever invoked and both lists
 * stay empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    class ACCORDFiiDiiImplementation : IFiiDiiService
    {
        ObservableCollection<FiiDiiModel> fiList;
        ObservableCollection<FiiDiiModel> diList;
        public ACCORDFiiDiiImplementation()
        {
            fiList = new ObservableCollection<FiiDiiModel>();
            diList = new ObservableCollection<FiiDiiModel>();
        }

        public void GetFiiData(Action<ObservableCollection<FiiDiiModel>, int, string> responseCallBack)
        {
        }

        void Firesponse(Object FiObj, Action<ObservableCollection<FiiDiiModel>, int, string> responseCallback)
        {
        }

        public void GetDiiData(Action<ObservableCollection<FiiDiiModel>, int, string> responseCallBack)
        {
        }

        void DiResponse(Object DiObj, Action<ObservableCollection<FiiDiiModel>, int, string> responseCallback)
        {
        }


    }
}
