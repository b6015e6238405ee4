/*
 * Fetches query records and user details, and submits user details as a JObject, with every result
 * delivered through a callback instead of a return value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade

{
    public interface IMyQueryService
    {
        void GetMyQuery(System.Action<System.Collections.ObjectModel.ObservableCollection<MyQueryModel>, int, string> myQueryResponseCallback);

        void GetUserDetails(System.Action<List<string>> response);

        void SendUserDetails(JObject UserDetail, System.Action<string, int> responseCallback);




    }
}
