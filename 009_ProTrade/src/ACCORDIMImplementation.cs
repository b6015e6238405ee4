/*
 * Implements IIndianMarketService with four IndianMarketModel collections, all created empty in
 * the constructor. Two entry points exist. GetIndianMarketData's callback carries three
 * collections plus a status int and a message string, while GetIndianEquitiesData's carries a
 * single collection. Every method here, including the private Response and EquitiesResponse
 * handlers, has an empty body, so no callback is ever invoked and all four lists stay empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    public class ACCORDIMImplementation : IIndianMarketService
    {
        ObservableCollection<IndianMarketModel> IndianGovtSecurityListData;

        ObservableCollection<IndianMarketModel> GovtSecurityListData;
        ObservableCollection<IndianMarketModel> MacroIndicatorsListData;
        ObservableCollection<IndianMarketModel> IndiaEquitiesListData;

        public ACCORDIMImplementation()
        {
            // IndianGovtSecurityListData and GovtSecurityListData are separate instances, although
            // both are created the same way.
            IndianGovtSecurityListData
= new ObservableCollection<IndianMarketModel>();

            GovtSecurityListData = new ObservableCollection<IndianMarketModel>();
            MacroIndicatorsListData = new ObservableCollection<IndianMarketModel>();
            IndiaEquitiesListData = new ObservableCollection<IndianMarketModel>();
        }

        public void GetIndianMarketData(Action<ObservableCollection<IndianMarketModel>,
                                       ObservableCollection<IndianMarketModel>,
                                        ObservableCollection<IndianMarketModel>,
                                        int, string> responseCallBack)
        {
        }

        private void Response(object obj,
                             Action<ObservableCollection<IndianMarketModel>,
                             ObservableCollection<IndianMarketModel>,
                              ObservableCollection<IndianMarketModel>,
                              int, string> responseCallBack)
        {
        }

        /// <summary>
        /// Unlike GetIndianMarketData, this callback receives only one collection along with the
        /// status int and message string.
        /// </summary>
        public void GetIndianEquitiesData(Action<ObservableCollection<IndianMarketModel>, int, string> responseCallBack)
        {
        }
        void EquitiesResponse(Object obj, Action<ObservableCollection<IndianMarketModel>, int, string> responseCallBack)
        {
        }
    }
}
