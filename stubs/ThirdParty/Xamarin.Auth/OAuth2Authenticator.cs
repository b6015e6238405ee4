// Stands in for Xamarin.Auth: the OAuth2 sign-in that the platform's web view drives, and the signed requests made after it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Auth
{
    public class Account
    {
        public Account(string username, IDictionary<string, string> properties = null)
        {
            Username = username;
            Properties = properties != null ? new Dictionary<string, string>(properties) : new Dictionary<string, string>();
        }

        public string Username { get; set; }

        public Dictionary<string, string> Properties { get; }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public bool IsAuthenticated => Account != null;

        public Account Account { get; }
    }

    public class OAuth2Authenticator
    {
        static readonly HttpClient http = new HttpClient();
        readonly string clientId;
        readonly string clientSecret;
        readonly string scope;
        readonly Uri authorizeUrl;
        readonly Uri redirectUrl;
        readonly Uri accessTokenUrl;
        readonly string state = Guid.NewGuid().ToString("N");

        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
            : this(clientId, null, scope, authorizeUrl, redirectUrl, null)
        {
        }

        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl)
        {
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            this.scope = scope;
            this.authorizeUrl = authorizeUrl;
            this.redirectUrl = redirectUrl;
            this.accessTokenUrl = accessTokenUrl;
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        // The page the platform's web view opens first.
        public Task<Uri> GetInitialUrlAsync()
        {
            string query = Query(new Dictionary<string, string>
            {
                ["client_id"] = clientId,
                ["redirect_uri"] = redirectUrl.AbsoluteUri,
                ["response_type"] = accessTokenUrl == null ? "token" : "code",
                ["scope"] = scope,
                ["state"] = state
            });
            return Task.FromResult(new Uri(authorizeUrl.AbsoluteUri + (authorizeUrl.Query.Length > 0 ? "&" : "?") + query));
        }

        // Called by the web view for each page it loads; the redirect page ends the sign-in.
        public async Task OnPageLoaded(Uri url)
        {
            if (!url.AbsoluteUri.StartsWith(redirectUrl.GetLeftPart(UriPartial.Path), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            var values = Parse(url.Query).Concat(Parse(url.Fragment)).GroupBy(pair => pair.Key).ToDictionary(group => group.Key, group => group.Last().Value);
            if (values.ContainsKey("error") || (values.TryGetValue("state", out string returned) && returned != state))
            {
                OnCancelled();
            }
            else if (values.ContainsKey("access_token"))
            {
                Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(new Account("", values)));
            }
            else if (values.TryGetValue("code", out string code) && accessTokenUrl != null)
            {
                var form = new Dictionary<string, string>
                {
                    ["grant_type"] = "authorization_code",
                    ["code"] = code,
                    ["redirect_uri"] = redirectUrl.AbsoluteUri,
                    ["client_id"] = clientId,
                    ["client_secret"] = clientSecret
                };
                var response = await http.PostAsync(accessTokenUrl, new FormUrlEncodedContent(form));
                string text = await response.Content.ReadAsStringAsync();
                var token = response.IsSuccessStatusCode ? JObject.Parse(text).Properties().ToDictionary(p => p.Name, p => p.Value.ToString()) : null;
                Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(token != null && token.ContainsKey("access_token") ? new Account("", token) : null));
            }
            else
            {
                OnCancelled();
            }
        }

        public void OnCancelled()
        {
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));
        }

        internal static string Query(IDictionary<string, string> values)
        {
            return string.Join("&", values.Where(pair => pair.Value != null).Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));
        }

        static IEnumerable<KeyValuePair<string, string>> Parse(string part)
        {
            return part.TrimStart('?', '#').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .Select(pair => new KeyValuePair<string, string>(Uri.UnescapeDataString(pair[0]), pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : ""));
        }
    }

    public class Response
    {
        readonly string text;

        internal Response(HttpStatusCode statusCode, string text)
        {
            StatusCode = statusCode;
            this.text = text;
        }

        public HttpStatusCode StatusCode { get; }

        public string GetResponseText()
        {
            return text;
        }
    }

    // A request carrying the account's access token as the access_token query parameter.
    public class OAuth2Request
    {
        static readonly HttpClient http = new HttpClient();
        readonly string method;
        readonly Uri url;
        readonly IDictionary<string, string> parameters;
        readonly Account account;

        public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account)
        {
            this.method = method;
            this.url = url;
            this.parameters = parameters ?? new Dictionary<string, string>();
            this.account = account;
        }

        public async Task<Response> GetResponseAsync()
        {
            var query = new Dictionary<string, string>();
            if (account != null && account.Properties.TryGetValue("access_token", out string token))
            {
                query["access_token"] = token;
            }
            bool get = string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase);
            if (get)
            {
                foreach (var pair in parameters)
                {
                    query[pair.Key] = pair.Value;
                }
            }
            string extra = OAuth2Authenticator.Query(query);
            var target = extra.Length == 0 ? url : new Uri(url.AbsoluteUri + (url.Query.Length > 0 ? "&" : "?") + extra);
            var request = new HttpRequestMessage(new HttpMethod(method), target);
            if (!get && parameters.Count > 0)
            {
                request.Content = new FormUrlEncodedContent(parameters);
            }
            using (var response = await http.SendAsync(request))
            {
                return new Response(response.StatusCode, await response.Content.ReadAsStringAsync());
            }
        }
    }
}
