/*
 * Implements IBulkBlockService by holding a BulkBlockModel collection that the constructor creates
 * empty. GetBulkBlockDetails and the private Response both have empty bodies, so the
 * responseCallBack passed in is never invoked and the list stays empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ProTrade
{
    public class ACCORDBBImplementation : IBulkBlockService
    {
        ObservableCollection<BulkBlockModel> ListValue;

        public ACCORDBBImplementation()
        {
            ListValue = new ObservableCollection<BulkBlockModel>();
        }

        public void GetBulkBlockDetails(string parameter,
                                        Action<ObservableCollection<BulkBlockModel>, int, string> responseCallBack)
        {
        }

        private void Response(object data,
                              Action<ObservableCollection<BulkBlockModel>, int, string> responseCallBack)
        {

        }
    }
}
