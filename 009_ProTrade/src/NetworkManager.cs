using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Sends each kind of backend request through a fresh HttpClientRest: trading calls (GetData),
    /// data-server calls (GetDataThirdParty), content-server calls (ProNorriVanPostRequest and its
    /// DalvoVioPlus name), admin calls, global search and back-office SOAP reports. The data and
    /// content calls report RequestStatus.NoNetwork without sending when the device is offline.
    /// </summary>
    public static class NetworkManager
    {
        /// <summary>
        /// Session routing parameter ("jsessionid=..."), appended to every trading-server URL.
        /// </summary>
        public static string QueryParameter { get; set; }

        private static string WithQueryParameter(string url)
        {
            if (string.IsNullOrEmpty(QueryParameter))
            {
                return url;
            }
            return url + (url.Contains("?") ? "&" : "?") + QueryParameter;
        }

        public static void GetData(string url, string postData, Action<object> responseCallback)
        {
            new HttpClientRest().PostRequest(WithQueryParameter(url), postData, responseCallback);
        }

        /// <summary>
        /// A request without a payload.
        /// </summary>
        public static void GetData(string url, Action<object> responseCallback)
        {
            new HttpClientRest().GetRequest(WithQueryParameter(url), responseCallback);
        }

        public static RequestStatus GetDataThirdParty(string url, string postData, Action<object> responseCallback, bool loginRequest = false)
        {
            if (!Utility.IsInternetAvailable())
            {
                return RequestStatus.NoNetwork;
            }
            new HttpClientRest().PostRequestThirdParty(url, postData ?? "", responseCallback, loginRequest);
            return RequestStatus.Requested;
        }

        public static RequestStatus GetDataThirdParty(string url, Dictionary<string, object> parameters, Action<object> responseCallback, bool loginRequest = false)
        {
            return GetDataThirdParty(url, FormEncode(parameters), responseCallback, loginRequest);
        }

        /// <summary>
        /// The path values are appended to the URL in order, each after a '/'.
        /// </summary>
        public static RequestStatus GetDataThirdParty(string url, string[] pathValues, string postData, Action<object> responseCallback, bool loginRequest = false)
        {
            string fullUrl = url.TrimEnd('/') + "/" + string.Join("/", pathValues.Select(Uri.EscapeDataString));
            return GetDataThirdParty(fullUrl, postData, responseCallback, loginRequest);
        }

        public static RequestStatus ProNorriVanPostRequest(string url, string postData, Action<object> responseCallback)
        {
            if (!Utility.IsInternetAvailable())
            {
                return RequestStatus.NoNetwork;
            }
            new HttpClientRest().ProNorriVanPostRequest(url, postData ?? "", responseCallback);
            return RequestStatus.Requested;
        }

        public static RequestStatus ProNorriVanPostRequest(string url, Dictionary<string, object> parameters, Action<object> responseCallback)
        {
            return ProNorriVanPostRequest(url, FormEncode(parameters), responseCallback);
        }

        public static RequestStatus DalvoVioPlusPostRequest(string url, Dictionary<string, object> parameters, Action<object> responseCallback)
        {
            return ProNorriVanPostRequest(url, parameters, responseCallback);
        }

        public static void PostPronorriVanAdminData(string url, string postData, Action<object> responseCallback)
        {
            PostPronorriVanAdminData(url, postData, false, responseCallback);
        }

        public static void PostPronorriVanAdminData(string url, string postData, bool isAdminSecure, Action<object> responseCallback)
        {
            // A secured call without an admin access token (none yet, or dropped when it expired) gets one first.
            if (isAdminSecure && string.IsNullOrEmpty(App.AdminAcccessToken))
            {
                RestClient.Instance.GetUserDetailService().GetAccessToken((token, code, message) => new HttpClientRest().PronorriVanAdminPostDataRequest(url, postData, responseCallback, true));
                return;
            }
            new HttpClientRest().PronorriVanAdminPostDataRequest(url, postData, responseCallback, isAdminSecure);
        }

        public static void PostDalvovioPlusAdminData(string url, string postData, Action<object> responseCallback)
        {
            PostPronorriVanAdminData(url, postData, false, responseCallback);
        }

        public static void PostDalvovioPlusAdminData(string url, string postData, bool isAdminSecure, Action<object> responseCallback)
        {
            PostPronorriVanAdminData(url, postData, isAdminSecure, responseCallback);
        }

        public static void GetDalvovioPlusAdminData(string url, string postData, Action<object> responseCallback)
        {
            new HttpClientRest().PronorriVanAdminGetDataRequest(url, postData, responseCallback);
        }

        public static void GetGlobalSearchData(string url, string postData, Action<object> responseCallback)
        {
            new HttpClientRest().GlobalSearchPostRequest(url, postData, responseCallback);
        }

        /// <summary>
        /// Posts a ready SOAP envelope; the service URL ends in "?wsdl=" and takes the user id.
        /// </summary>
        public static void GetBackOfficeReport(string url, string userId, string soapEnvelope, string soapAction, Action<object> responseCallback)
        {
            new HttpClientRest().PostSoapRequest(url + Uri.EscapeDataString(userId ?? ""), soapEnvelope, soapAction, responseCallback);
        }

        /// <summary>
        /// key=value pairs joined by '&amp;'; values that are not plain text go as JSON.
        /// </summary>
        private static string FormEncode(Dictionary<string, object> parameters)
        {
            if (parameters == null)
            {
                return "";
            }
            return string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(FormValue(p.Value))));
        }

        private static string FormValue(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is string || value.GetType().IsPrimitive || value is decimal)
            {
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (value is JValue jValue)
            {
                return Convert.ToString(jValue.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value is JToken token ? token.ToString(Formatting.None) : JsonConvert.SerializeObject(value);
        }
    }

    /// <summary>
    /// Requests made before login: the pre-login market data (GET) and the account request.
    /// </summary>
    public static class PreLoginNetworkManager
    {
        public static void GetRequestData(string url, Action<object> responseCallback)
        {
            new HttpClientRest().GetRequest(url, responseCallback);
        }

        public static void GetData(string url, string postData, Action<object> responseCallback)
        {
            new HttpClientRest().PostRequest(url, postData, responseCallback);
        }
    }
}
