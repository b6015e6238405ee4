/*
 * Implements IGlobalMarketService, whose one callback delivers three collections at once: an
 * IndexMarketModel list and two GlobalMarketModel lists, followed by a status int and a message
 * string. The constructor creates IndexlistData, ComoditylistData and CurrencylistData empty, and
 * leaves indexCachedData unassigned. GetGlobalMarketData, the private Response and IndexModelData
 * all have empty bodies, so the callback is never invoked and every collection stays empty.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public class ACCORDGMImplementation : IGlobalMarketService
    {
        ObservableCollection<IndexMarketModel> IndexlistData;
        JObject indexCachedData;
        ObservableCollection<GlobalMarketModel> ComoditylistData;
        ObservableCollection<GlobalMarketModel> CurrencylistData;

        public ACCORDGMImplementation()
        {
            IndexlistData = new ObservableCollection<IndexMarketModel>();
            ComoditylistData = new ObservableCollection<GlobalMarketModel>();
            CurrencylistData = new ObservableCollection<GlobalMarketModel>();
        }

        public void GetGlobalMarketData(Action<ObservableCollection<IndexMarketModel>,
                                        ObservableCollection<GlobalMarketModel>,
                                        ObservableCollection<GlobalMarketModel>,
                                        int, string> responseCallBack)
        {
        }

        private void Response(object obj,
                              Action<ObservableCollection<IndexMarketModel>,
                              ObservableCollection<GlobalMarketModel>,
                              ObservableCollection<GlobalMarketModel>,
                              int, string> responseCallBack)
        {
        }

        void IndexModelData()
        {

        }
    }
}
