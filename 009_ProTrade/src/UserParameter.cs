using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// The user's trading setup from the default-login reply: account, exchanges (exarr),
    /// products (prarr), order types (orarr), default market watch (dmw), web links and so on.
    /// </summary>
    public class UserParameter
    {
        private JObject parameters;

        public void SetUserParameter(JObject userData)
        {
            parameters = userData;
        }

        public void SetUserParameter(string key, string value)
        {
            if (parameters == null)
            {
                parameters = new JObject();
            }
            parameters[key] = value;
        }

        public JToken GetUserParameter(string key)
        {
            return parameters?[key];
        }

        public void ClearUserParameter()
        {
            parameters = null;
        }

        /// <summary>
        /// The account chosen in the session (set under Keys.AccountId), else the login reply's
        /// sAccountId.
        /// </summary>
        public string getAccountId()
        {
            JToken account = GetUserParameter(Keys.AccountId) ?? GetUserParameter("sAccountId");
            return account?.ToString();
        }

        public bool isExchangeAvailable(string exchange)
        {
            JArray exchanges = GetUserParameter(Keys.Exarr) as JArray;
            if (exchanges == null)
            {
                return false;
            }
            foreach (JToken item in exchanges)
            {
                if (item.ToString() == exchange)
                {
                    return true;
                }
            }
            return false;
        }

        public ObservableCollection<WebLinkModel> GetExternalLinks()
        {
            JArray links = GetUserParameter("Weblink") as JArray;
            return links == null ? new ObservableCollection<WebLinkModel>() : links.ToObject<ObservableCollection<WebLinkModel>>();
        }
    }
}
