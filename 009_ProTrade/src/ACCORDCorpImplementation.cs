/*
 * Implements ICorpService with a CorporateList that the constructor creates empty. GetCorpAction
 * and Response have empty bodies, so a caller's responseCallback is never called and the list
 * stays empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    class ACCORDCorpImplementation : ICorpService
    {
        ObservableCollection<CorporateModel> CorporateList;


        public ACCORDCorpImplementation()
        {
            CorporateList = new ObservableCollection<CorporateModel>();
        }

        public void GetCorpAction(Action<ObservableCollection<CorporateModel>, int, string> responseCallback)
        {
        }

        void Response(Object corpObj, Action<ObservableCollection<CorporateModel>, int, string> responseCallback)
        {
        }


    }
}
