using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Gets the bearer token of the data server for a user who has not logged in. Login hands the
    /// callback the token from the reply's data.token field, or null when the reply has none.
    /// </summary>
    public class AnonymousLogin
    {
        public static string token;

        public void Login(Dictionary<string, object> parameters, Action<object> responseCallback)
        {
            RequestStatus status = NetworkManager.GetDataThirdParty(ServerUrl.ANONYMOUS_LOGIN, parameters, (o) =>
            {
                JObject reply = o as JObject;
                responseCallback(reply?["data"]?["token"]?.ToString());
            }, true);
            if (status == RequestStatus.NoNetwork)
            {
                responseCallback(null);
            }
        }
    }
}
