using System;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Login to the data server's own user accounts: the password step, then the security
    /// question it may ask, both on its login address. Replies come in the usual envelope.
    /// </summary>
    public class ThirdPartyRest : IThirdPartyService
    {
        private static readonly ThirdPartyRest instance = new ThirdPartyRest();

        public static IThirdPartyService GetInstance()
        {
            return instance;
        }

        public void DoThirdPartyLogin(string loginID, string password, Action<object> responseCallback)
        {
            JObject request = new JObject { ["username"] = loginID, ["password"] = password };
            PreLoginNetworkManager.GetData(ServerUrl.LOGIN_URL, request.ToString(), responseCallback);
        }

        public void DoThirdPartyQuestion(int queid, string answer, string platform, Action<object> responseCallback)
        {
            JObject request = new JObject { ["queid"] = queid, ["answer"] = answer, ["platform"] = platform };
            PreLoginNetworkManager.GetData(ServerUrl.LOGIN_URL, request.ToString(), responseCallback);
        }
    }
}
