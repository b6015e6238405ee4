/*
 * Loads product types and submits account-opening details as a JObject, with results returned
 * through callbacks.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
  public interface IOpenAccountServices
    {
        void ProductType(Action<ObservableCollection<ProductTypeModel>,int,string> responseCallback);

        void PronorriVanOpenAccount(JObject UserDetailDict, Action<object> responseCallback);
    }
}
