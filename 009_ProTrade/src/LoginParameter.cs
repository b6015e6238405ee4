using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// The session of the logged-in user: the login reply (sUserToken, UserSessionID, ...) and the
    /// login id.
    /// </summary>
    public class LoginParameter
    {
        private JObject parameters;
        private string userId;

        public bool IsLoggedIn
        {
            get { return parameters != null; }
        }

        public void SetLoginParameter(JObject loginData)
        {
            parameters = loginData;
        }

        /// <summary>
        /// Null when there is no session or the reply had no such field.
        /// </summary>
        public JToken GetLoginParameter(string key)
        {
            return parameters?[key];
        }

        public void ClearLoginParameter()
        {
            parameters = null;
        }

        public void setUserId(string userId)
        {
            this.userId = userId;
        }

        public string getUserId()
        {
            return userId;
        }
    }
}
