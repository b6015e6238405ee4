using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Reads the envelope that HttpClientRest hands to trading-server callbacks: {status,
    /// error_message, data}, where data is the server's object {stat, Emsg, ...} or an array of
    /// such rows. Gives 1 when the server said "Ok" (or "No Data", with no rows), -1 when it
    /// refused, and the envelope's own status (no internet, server issue) otherwise.
    /// </summary>
    internal static class RestReply
    {
        public static int Read(object reply, out JToken data, out string message)
        {
            JObject envelope = reply as JObject;
            data = null;
            message = envelope?["error_message"]?.ToString() ?? "";
            int status = envelope?["status"] != null ? (int)envelope["status"] : 0;
            if (status != 1)
            {
                return status;
            }
            data = envelope["data"];
            JObject first = data is JArray rows ? rows.First as JObject : data as JObject;
            if (first == null || (string)first["stat"] == "Ok")
            {
                message = "OK";
                return 1;
            }
            message = (first["Emsg"] ?? first["emsg"])?.ToString() ?? "";
            if (message == "No Data")
            {
                data = new JArray();
                return 1;
            }
            data = null;
            return -1;
        }

        /// <summary>
        /// The session token that encrypts every request after login.
        /// </summary>
        public static string Prepare(JObject request)
        {
            return new Crypto().prepareParameters(request.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
        }

        public static JObject UserRequest()
        {
            return new JObject
            {
                [Keys.UserID] = RestClient.Instance.LoginParameter.getUserId(),
                [Keys.AccountID] = RestClient.Instance.UserParameter.getAccountId()
            };
        }
    }
}
