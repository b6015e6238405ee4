/*
 * Sends HTTP requests for the app and reports every outcome by invoking a caller-supplied
 * callback, not through the returned task: the request methods' tasks complete with null, and
 * SyncPostRequest is the one wrapper that hands the callback's object back as a result. Each
 * request method builds a fresh HttpClient with its own headers and checks connectivity where it
 * does. It maps offline state, non-200 replies, timeouts and exceptions to small error JObjects,
 * and hands a successful body to one of three parsers that shape the callback object. Three reply
 * shapes result: the backend envelope {status, error_message, data}, the third-party shape with
 * status "ERROR" and code, and the ProNorriVan shape with status "FAILURE", code and message.
 * Each call overwrites the URL field, which GetResponseCallback reads; the static isSessionExpire
 * flag silences that parser for all instances, and a 510 reply triggers one anonymous login and
 * retry.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Xml;
using ModernHttpClient;
using Xamarin.Forms;
using System.Text.RegularExpressions;

namespace ProTrade
{
	/// <summary>
	/// A class that exposes method to make a REST request of various types.
	/// </summary>
	public class HttpClientRest
    {
		/// <summary>
		/// The URL.
		/// </summary>
		private string URL;

        /// <summary>
        /// No Internet Error Message
        /// </summary>
        public static int NoInternet = 520;

        /// <summary>
        /// Server Error Message
        /// </summary>
        public static int ServerIssue = 521;

        /// <summary>
        /// LOG Pattern
        /// </summary>
        private static string LOG_PATTERN = ".*\\((\\d+)\\) (.*)\\.";

        /// <summary>
        /// Utility Declaration variable
        /// </summary>
        public static string NoInternetMsg = "No Internet Available";

        #region Get Request

        /// <summary>
        /// Async GET Request callback request
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="methodName">Callback method</param>
        public async Task<JObject> GetRequest(string url, Action<object> methodName)
        {
            // The reply reaches the caller only through methodName. URL is stored on the instance
            // so that GetResponseCallback can tell whether this was the Login2FA call.
            this.URL = url;
            string responseString = null;
            JObject responseJSON = null;

            // When offline, no request is sent and the callback gets the backend envelope with
            // status 520 (NoInternet) and a null data field.
            if (!Utility.IsInternetAvailable())
            {
                JObject responseObj = new JObject();
                responseObj["status"] = NoInternet;
                responseObj["error_message"] = NoInternetMsg;
                responseObj["data"] = null;
                methodName(responseObj);
                return responseJSON;
            }

            using (var client = new HttpClient(new NativeMessageHandler()))
            {
                try
                {
                    // Headers go on the DefaultRequestHeaders of a client created for this call
                    // only, so they do not carry over to other requests.
                    client.DefaultRequestHeaders.Add("source", "Protrade");

                    // The request id is the local time down to the tenth of a microsecond: four
                    // year digits, two each for month, day, hour, minute and second, then seven
                    // fractional digits, giving a 21-character string.
                    var uniquereqid = DateTime.Now.ToString("yyyyMMddHHmmssfffffff");

                    client.DefaultRequestHeaders.Add("uniquereqid", uniquereqid);

                    // No status check is made and no timeout is set here. Any reply body,
                    // including an error page, goes to GetResponseCallback, and the client waits
                    // for HttpClient's default timeout of 100 seconds.
                    HttpResponseMessage response = await client.GetAsync(url);
                    responseString = await response.Content.ReadAsStringAsync();
                    GetResponseCallback(responseString, methodName);
                    return responseJSON;
                }
                catch (Exception e)
                {
                    // Failures, timeouts included, are reported, logged and passed to the callback
                    // as status 521 (ServerIssue).
                    DebugInfo.Report(e);
                    Log.print("Error communicating with the server: " + e.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = ServerIssue;
                    responseObj["error_message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                    responseObj["data"] = null;
                    methodName(responseObj);
                    return responseJSON;
                }
            }
        }

        #endregion

        #region Post Request

        /// <summary>
        /// Wraps PostRequest as an awaitable result. On every path that calls back, PostRequest
        /// invokes its callback before its task completes, so keyData is already set when the await
        /// returns. keyData stays null when GetResponseCallback withholds the callback, which
        /// happens on a "Session Expired" body or while isSessionExpire is set.
        /// </summary>
        public async Task<JObject> SyncPostRequest(string url, string postData)
        {
            JObject keyData = null;

            await PostRequest(url, postData, (obj) =>
            {
                keyData = (JObject)obj;
            });

            return keyData;
        }

        /// <summary>
        /// Posts a SOAP envelope as UTF-8 text/xml with the SOAPAction header. It sends neither the
        /// source nor the uniquereqid header and sets no timeout, so HttpClient's default applies.
        /// GetResponseCallback turns an XML reply into a JSON string: a body of
        /// &lt;a&gt;1&lt;/a&gt; arrives in data as the string {"a":"1"}, not as a parsed object.
        /// </summary>
        public async Task<JObject> PostSoapRequest(string url, string postdata, string action, Action<object> methodName)
        {
            this.URL = url;
            string responseString = null;
            JObject responseJSON = null;

            if (!Utility.IsInternetAvailable())
            {
                JObject responseObj = new JObject();
                responseObj["status"] = NoInternet;
                responseObj["error_message"] = NoInternetMsg;
                responseObj["data"] = null;
                methodName(responseObj);
                return responseJSON;
            }

            using (var client = new HttpClient(new NativeMessageHandler()))
            {
                HttpResponseMessage response = null;

                StringContent content = new StringContent(postdata, System.Text.Encoding.UTF8, "text/xml");
                try
                {
                    client.DefaultRequestHeaders.Add("SOAPAction", action);
                    response = await client.PostAsync(url, content);

                    // Any status other than 200 OK, including redirects and 204, is reported as
                    // status 521 (ServerIssue) with the server error text, and the body is never
                    // read.
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        JObject responseObj = new JObject();
                        responseObj["status"] = ServerIssue;
                        responseObj["error_message"] = L10n.Localize("ServerErrorMessage", AppResources.ServerErrorMessage);
                        responseObj["data"] = null;
                        methodName(responseObj);
                        return responseJSON;
                    }

                    responseString = await response.Content.ReadAsStringAsync();
                    GetResponseCallback(responseString, methodName);

                    return responseJSON;
                }
                catch (TaskCanceledException ex)
                {
                    // HttpClient signals its timeout as a TaskCanceledException, so this handler
                    // must stay ahead of the general catch. A timeout gets the SERVER_ERROR text
                    // while other failures get ErrorMessage, and both carry status 521.
                    Log.print("Requested time out " + ex.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = ServerIssue;
                    responseObj["error_message"] = L10n.Localize("SERVER_ERROR", AppResources.SERVER_ERROR);
                    responseObj["data"] = null;
                    methodName(responseObj);
                    return responseJSON;
                }
                catch (Exception e)
                {
                    // As in GetRequest, any other failure, such as a DNS or connection error,
                    // is also reported to the callback.
                    DebugInfo.Report(e);
                    Log.print("Error communicating with the server: " + e.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = ServerIssue;
                    responseObj["error_message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                    responseObj["data"] = null;
                    methodName(responseObj);
                    return responseJSON;
                }
            }

        }


        /// <summary>
        /// Post Request callback response
        /// </summary>
        /// <param name="url">URL</param>
        public async Task<JObject> PostRequest(string url, string postData, Action<object> methodName)
        {
            // Main form-encoded POST to the trading backend. Every outcome reaches methodName
            // unless GetResponseCallback withholds it: offline gives 520, and a non-200 reply, a
            // timeout or an exception gives 521. A 200 body is shaped by GetResponseCallback.
            this.URL = url;
            string responseString = null;
            JObject responseJSON = null;
            Log.print("Internet available " + Utility.IsInternetAvailable());
            if (!Utility.IsInternetAvailable())
            {
                JObject responseObj = new JObject();
                responseObj["status"] = NoInternet;
                responseObj["error_message"] = NoInternetMsg;
                responseObj["data"] = null;
                methodName(responseObj);
                return responseJSON;
            }

            using (var client = new HttpClient(new NativeMessageHandler()))
            {
                HttpResponseMessage response = null;

                // postData must already be form-encoded as key=value pairs joined by "&"; it is
                // sent as-is under that content type.
                StringContent content = new StringContent(postData, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
                try
                {
                    client.DefaultRequestHeaders.Add("source", "Protrade");

                    var uniquereqid = DateTime.Now.ToString("yyyyMMddHHmmssfffffff");

                    client.DefaultRequestHeaders.Add("uniquereqid", uniquereqid);

                    // The timeout must be set before the first request goes out, because
                    // HttpClient rejects changes after that. When it elapses, PostAsync throws the
                    // TaskCanceledException handled below.
                    client.Timeout = TimeSpan.FromSeconds(ServerUrl.REQUEST_TIMEOUT);

                    response = await client.PostAsync(url, content);

                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        JObject responseObj = new JObject();
                        responseObj["status"] = ServerIssue;
                        responseObj["error_message"] = L10n.Localize("ServerErrorMessage", AppResources.ServerErrorMessage);
                        responseObj["data"] = null;
                        methodName(responseObj);
                        return responseJSON;
                    }

                    responseString = await response.Content.ReadAsStringAsync();
                    GetResponseCallback(responseString, methodName);
                    return responseJSON;
                }
                catch (TaskCanceledException ex)
                {
                    Log.print("Requested time out " + ex.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = ServerIssue;
                    responseObj["error_message"] = L10n.Localize("SERVER_ERROR", AppResources.SERVER_ERROR);
                    responseObj["data"] = null;
                    methodName(responseObj);
                    return responseJSON;
                }
                catch (Exception e)
                {
                    DebugInfo.Report(e);
                    Log.print("Error communicating with the server: " + e.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = ServerIssue;
                    responseObj["error_message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                    responseObj["data"] = null;
                    methodName(responseObj);
                    return responseJSON;
                }
            }
        }
        #endregion



        #region Global Search Post Request
        /// <summary>
        /// Post Request callback response
        /// </summary>
        /// <param name="url">URL</param>
        public async Task<JObject> GlobalSearchPostRequest(string url, string postData, Action<object> methodName, bool loginRequest = false, bool isReLoginAlearyTried = false)
        {
            // Search request with a JSON body. No connectivity check is made, so an offline
            // failure surfaces through the exception handlers as status "ERROR" with code 521. It
            // uses the platform HttpClient handler rather than NativeMessageHandler, and
            // GetResponseCallbackThirdParty shapes its replies.
            this.URL = url;
            string responseString = null;
            JObject responseJSON = null;

            using (var client = new HttpClient())
            {
                // No bearer token is sent; the search service is reached with the ProNorriVan
                // api-key header only.
                client.DefaultRequestHeaders.Add("api-key", Constants.PROTRADE_PLUS_API_KEY);
                client.DefaultRequestHeaders.Add("x-compress", "true");

                HttpResponseMessage response = null;

                StringContent content = new StringContent(postData, System.Text.Encoding.UTF8, "application/json");
                try
                {
		            client.Timeout = TimeSpan.FromSeconds(ServerUrl.REQUEST_TIMEOUT);
                    response = await client.PostAsync(url, content);

                    // Status 510 is treated as an expired anonymous token. A fresh login runs only
                    // when this is not itself a login request and no retry has been made, so the
                    // exchange cannot loop. Any other non-200 code, or a second 510, becomes an
                    // "ERROR" reply with code 521.
                    int statusCode = (int)response.StatusCode;
                    if(statusCode != 200)
                    {

                        //token expiry
                        if(!loginRequest && !isReLoginAlearyTried && statusCode == 510)
                        {

                            // The retry happens inside the login callback, after this method has
                            // already returned, so methodName is called later from the retried
                            // request, sent again the same way with isReLoginAlearyTried set.
                            AnonymousLogin request = new AnonymousLogin();
                            request.Login(new Dictionary<string, object>(), (object o) =>
                            {
                                if (o != null) AnonymousLogin.token = o.ToString();
                                GlobalSearchPostRequest(url, postData, methodName, false, true);
                            });
                            return responseJSON;
                        }

                        JObject responseObj = new JObject();
                        responseObj["status"] = "ERROR";
                        responseObj["error_message"] = L10n.Localize("ServerErrorMessage", AppResources.ServerErrorMessage);
                        responseObj["code"] = ServerIssue;
                        methodName(responseObj);
                        return responseJSON;
                    }


                    responseString = await response.Content.ReadAsStringAsync();
                    // A 200 body goes to GetResponseCallbackThirdParty, which hands parsed JSON
                    // over directly rather than wrapping it in a data field.
                    GetResponseCallbackThirdParty(responseString, methodName);
                    return responseJSON;
                }
                catch (TaskCanceledException ex)
                {
                    Log.print("Requested time out " + ex.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = "ERROR";
                    responseObj["error_message"] = L10n.Localize("SERVER_ERROR", AppResources.SERVER_ERROR);
                    responseObj["code"] = ServerIssue;
                    methodName(responseObj);
                    return responseJSON;
                }
                catch (Exception e)
                {
                    Log.print("Error communicating with the server: " + e.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = "ERROR";
                    responseObj["error_message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                    responseObj["code"] = ServerIssue;
                    methodName(responseObj);
                    return responseJSON;
                }
            }
        }

        #endregion

        #region Get Response
        /// <summary>
        /// Gets the response callback.
        /// </summary>
        /// <param name="responseString">Response string.</param>
        /// <param name="methodName">Callback method.</param>
        internal static bool isSessionExpire = false;
        /// <summary>
        /// Shapes a backend reply into the envelope {status, error_message, data} and passes it to
        /// methodName. Status 1 means the body was received and handled, and 0 means parsing
        /// failed. data holds a JObject for "{", a JArray for "[", a JSON string converted from XML
        /// for "&lt;", or the raw text otherwise. Only the first character decides, so leading
        /// whitespace sends even valid JSON to the raw-text branch.
        /// </summary>
        private void GetResponseCallback(string responseString, Action<object> methodName)
        {
            // isSessionExpire is static, so once it is set this parser is silenced for every
            // instance: replies are dropped without any callback.
            if (isSessionExpire)
            {
                return;
            }

            JObject jsonResponse = new JObject();
            jsonResponse["status"] = 1;
            jsonResponse["error_message"] = "";
            bool responseSkip = false;
            try
            {


                // The expiry test runs first and matches the phrase anywhere in the body, so a
                // JSON or XML reply containing it is handled as an expiry and never parsed.
                // responseSkip is set, so the callback is not invoked for an expired session,
                // except for the Login2FA URL.
                if (responseString.Contains("Session Expired"))
                {
                    responseSkip = true;
                    LoginRest.PublicKey1Str = null;
                    LoginRest.PublicKey3Str = null;
                    // For the Login2FA URL, only the status changes to -1 and a retry is logged;
                    // Utility.SessionExpired is not called, and this -1 envelope is delivered to
                    // the callback.
                    if (URL.Equals(ServerUrl.Login2FA))
                    {
                        responseSkip = false;
                        jsonResponse["status"] = -1;
                        Log.print("Session exprie. Retry");
                    }
                    else
                    {
                        Utility.SessionExpired();
                    }

                }
                else if (responseString.StartsWith("{"))
                {
                    //Parse the received string to Json Object
                    JObject responsejson = JObject.Parse(responseString);
                    // The parsed object is nested under data rather than merged, so callers read
                    // its fields as reply["data"]["field"].
                    jsonResponse["data"] = responsejson;
                }
                else if (responseString.StartsWith("["))
                {
                    //Parse the received string to Json Object
                    JArray responsejson = JArray.Parse(responseString);
                    jsonResponse["data"] = responsejson;
                }
                else if (responseString.StartsWith("<")) //xml
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseString.ToString());
                    string responseXML = "";
                    try
                    {
                        // SerializeXmlNode produces JSON text, which is stored in data as a
                        // string, so callers must parse it again. If LoadXml itself fails, the
                        // outer catch handles it and status becomes 0.
                        responseXML = JsonConvert.SerializeXmlNode(doc);
                    }
                    catch (Exception)
                    {
                        // A conversion failure still leaves status at 1, with the localized
                        // INCORRECT_XML_RESPONSE text in data.
                        responseXML = L10n.Localize("INCORRECT_XML_RESPONSE", AppResources.INCORRECT_XML_RESPONSE);
                    }
                    jsonResponse["data"] = responseXML;
                }
                else
                {
                    jsonResponse["data"] = responseString;
                }
            }
            catch (Exception e)
            {
                // A malformed body ends up here. A reply of {"a": makes JObject.Parse throw, which
                // gives status 0, the ErrorMessage text and no data field at all.
                DebugInfo.Report(e);
                jsonResponse["status"] = 0;
                jsonResponse["error_message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                string message = e.Message.ToString();
                Log.print(message);
            }
            finally
            {
                Log.print("finally: -> jsonResponse-> " + jsonResponse);
            }
            // The callback runs outside the try, so an exception it throws propagates to the
            // handlers of the request method that called this parser.
            if (!responseSkip)
            {
                methodName(jsonResponse);
            }
        }
        #endregion

        #region Get Request Third Party

        /// <summary>
        /// Async GET Request callback request for third party helper
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="methodName">Callback method</param>
        public async Task<JObject> GetRequestThirdParty(string url, Action<object> methodName)
        {
            // Fetches with a one-second client timeout and no connectivity check. A reply of any
            // status is passed to GetResponseCallbackThirdParty. Every failure, timeouts included,
            // is only logged, and methodName is never called on those paths.
            this.URL = url;
            string responseString = null;
            JObject responseJSON = null;

            CancellationTokenSource cts = new CancellationTokenSource(2000);
            using (var client = new HttpClient(new NativeMessageHandler()))
            {
                try
                {
                    var nwTimeout = TimeSpan.FromSeconds(1);
                    client.Timeout = nwTimeout;
                    HttpResponseMessage response = await client.GetAsync(url);
                    responseString = await response.Content.ReadAsStringAsync();
                    GetResponseCallbackThirdParty(responseString, methodName);
                    return responseJSON;
                }
                catch (Exception e)
                {
                    Log.print("Error communicating with the server: " + e.Message);
                    return responseJSON;
                }
            }
        }

        #endregion

        #region Post Request For ThirdParty
        /// <summary>
        /// Post Request callback response
        /// </summary>
        /// <param name="url">URL</param>
        public async Task<JObject> PostRequestThirdParty(string url, string postData, Action<object> methodName, bool loginRequest = false, bool isReLoginAlearyTried = false)
        {
            this.URL = url;
            string responseString = null;
            JObject responseJSON = null;

            // Each call gets a new cookie container, so cookies set by one response are not sent
            // with later requests.
            CookieContainer cookies = new CookieContainer();

            NetworkCredential credential = new NetworkCredential("", "");
            Log.print("Internet available " + Utility.IsInternetAvailable());
            var clientHandler = new NativeMessageHandler();
            clientHandler.CookieContainer = cookies;
            clientHandler.Credentials = credential;
            using (var client = new HttpClient(clientHandler))
            {

                client.DefaultRequestHeaders.Add("HTTP_COMPRESS", "false");

                // Login requests carry the API_KEY header; all others carry the stored anonymous
                // token as a bearer token.
                if (loginRequest)
                {
                    client.DefaultRequestHeaders.Add("API_KEY", Constants.API_KEY);
                }
                else
                {
                    var token = AnonymousLogin.token;

                    if (!string.IsNullOrWhiteSpace(token))
                    {
                        Log.print("token : [hidden]");
                        client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                    }
                    else if (!isReLoginAlearyTried)
                    {
                        // With no token yet and no retry made, the request is not sent now. An
                        // anonymous login runs, and its callback resends this request through
                        // AnonymousLoginResponse with isReLoginAlearyTried set. If the retry still
                        // has no token, the request goes out without an Authorization header.
                        AnonymousLogin request = new AnonymousLogin();
                        request.Login(new Dictionary<string, object>(), (object o) =>
                        {
                            AnonymousLoginResponse(o, url, postData, methodName);
                        });
                        return responseJSON;
                    }
                }

                HttpResponseMessage response = null;

                // Unlike GlobalSearchPostRequest, this method labels the body form-encoded, while
                // its replies keep the third-party "ERROR" shape.
                StringContent content = new StringContent(postData, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
                try
                {
                    client.Timeout = TimeSpan.FromSeconds(ServerUrl.REQUEST_TIMEOUT);
                    response = await client.PostAsync(url, content);

                    // 510 handling is the same as in GlobalSearchPostRequest: each request gets at
                    // most one anonymous re-login and retry, because the retry runs with
                    // isReLoginAlearyTried set.
                    int statusCode = (int)response.StatusCode;
                    if(statusCode != 200)
                    {

                        //token expiry
                        if(!loginRequest && !isReLoginAlearyTried && statusCode == 510)
                        {

                            AnonymousLogin request = new AnonymousLogin();
                            request.Login(new Dictionary<string, object>(), (object o) =>
                            {
                                AnonymousLoginResponse(o, url, postData, methodName);
                            });
                            return responseJSON;
                        }

                        JObject responseObj = new JObject();
                        responseObj["status"] = "ERROR";
                        responseObj["error_message"] = L10n.Localize("ServerErrorMessage", AppResources.ServerErrorMessage);
                        responseObj["code"] = ServerIssue;
                        methodName(responseObj);
                        return responseJSON;
                    }

                    responseString = await response.Content.ReadAsStringAsync();
                    GetResponseCallbackThirdParty(responseString, methodName);
                    return responseJSON;
                }
                catch (TaskCanceledException ex)
                {
                    Log.print("Requested time out " + ex.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = "ERROR";
                    responseObj["error_message"] = L10n.Localize("SERVER_ERROR", AppResources.SERVER_ERROR);
                    responseObj["code"] = ServerIssue;
                    methodName(responseObj);
                    return responseJSON;
                }
                catch (Exception e)
                {
                    Log.print("Error communicating with the server: " + e.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = "ERROR";
                    responseObj["error_message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                    responseObj["code"] = ServerIssue;
                    methodName(responseObj);
                    return responseJSON;
                }
            }

        }

        /// <summary>
        /// Response Handling when login called
        /// </summary>
        /// <param name="token"></param>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        public void AnonymousLoginResponse(object token, string url, string postData, Action<object> responseCallback)
        {
            // Runs as the login callback. A null result leaves the previous token in place, and
            // the retry is then sent with whatever token is stored, or with none.
            if (token != null) AnonymousLogin.token = token.ToString();
            // The retry is not awaited, so this method returns before it finishes and its task is
            // discarded; its outcome reaches responseCallback. Passing true for
            // isReLoginAlearyTried caps the chain at one retry.
            PostRequestThirdParty(url, postData, responseCallback, false, true);
        }



        /// <summary>
        /// Gets the response callback.
        /// </summary>
        /// <param name="responseString">Response string.</param>
        /// <param name="methodName">Callback method.</param>
        private void GetResponseCallbackThirdParty(string responseString, Action<object> methodName)
        {
            // Third-party replies are passed on unwrapped as a JObject, a JArray or the raw
            // string, chosen by the first character. The callback calls sit inside the try, so an
            // exception thrown by the callback is also handled below as if parsing had failed.
            try
            {
                if (responseString.StartsWith("{"))
                {
                    //Parse the received string to Json Object
                    JObject jsonResponse = JObject.Parse(responseString);
                    methodName(jsonResponse);
                }
                else if (responseString.StartsWith("["))
                {
                    //Parse the received string to Json Object
                    JArray jsonResponse = JArray.Parse(responseString);
                    methodName(jsonResponse);
                }
                else
                {
                    methodName(responseString);
                }
                return;
            }
            catch (Exception e)
            {
                // Tries to recover an error code and text from the exception message with
                // LOG_PATTERN. The message needs digits in parentheses, one space, the text and a
                // final period. For example, "Request failed (401) Invalid Token." gives code 401
                // and error "Invalid Token".
                string message = e.Message.ToString();
                MatchCollection matches = Regex.Matches(message, LOG_PATTERN);

                JObject jsonResponse = new JObject();
                // Exactly one match is required. When the message does not fit, the callback
                // receives an empty JObject with no status field.
                if (matches.Count == 1)
                {
                    GroupCollection matchGroups = matches[0].Groups;

                    jsonResponse["code"] = uint.Parse((matchGroups[1]).ToString());
                    jsonResponse["status"] = "ERROR";

                    string responseMessage = matchGroups[2].ToString();
                    jsonResponse["error"] = responseMessage;

                    if (responseMessage.Equals("Invalid Token"))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                        });
                    }
                    // A "Token Expired" message ends the handling here: the callback is not
                    // called, and only the log records it.
                    if(responseMessage.Equals("Token Expired"))
                    {
                        Log.print("*********************\nToken Expired \n***********************");
                        return;
                    }
                }

                // Any other matched message, "Invalid Token" included, is delivered as {code,
                // status "ERROR", error}.
                methodName(jsonResponse);
            }
            finally
            {
                Log.print("finally: -> jsonResponse-> ");
            }

        }

        #endregion



        #region ProNorriVan
        /// <summary>
        /// Post Request callback response
        /// </summary>
        /// <param name="url">URL</param>
        public async void ProNorriVanPostRequest(string url, string postData, Action<object> methodName, bool loginRequest = false, bool isReLoginAlearyTried = false)
        {

            // Runs as async void, so callers can neither await it nor observe its exceptions.
            // Every outcome is delivered only through methodName in the ProNorriVan shape {status
            // "FAILURE", code, message}, and offline gives code 520.
            if (!Utility.IsInternetAvailable())
            {

                JObject responseObj = new JObject();
                responseObj["status"] = "FAILURE";
                responseObj["code"] = NoInternet;
                responseObj["message"] = NoInternetMsg;
                methodName(responseObj);
                return;

            }

            this.URL = url;
            string responseString = null;

            // No timeout is set, so HttpClient's default applies. A timeout is reported with the
            // ServerErrorMessage text, not with SERVER_ERROR as in the other POST methods.
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("api-key", Constants.PROTRADE_PLUS_API_KEY);
                client.DefaultRequestHeaders.Add("x-compress", "true");

                HttpResponseMessage response = null;

                StringContent content = new StringContent(postData, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
                try
                {
                    response = await client.PostAsync(url, content);

                    int statusCode = (int)response.StatusCode;
                    if(statusCode != 200)
                    {

                        //token expiry
                        if(!loginRequest && !isReLoginAlearyTried && statusCode == 510)
                        {

                            // A 510 retry is sent again through this method, so its reply keeps
                            // the ProNorriVan shape.
                            AnonymousLogin request = new AnonymousLogin();
                            request.Login(new Dictionary<string, object>(), (object o) =>
                            {
                                if (o != null) AnonymousLogin.token = o.ToString();
                                ProNorriVanPostRequest(url, postData, methodName, false, true);
                            });
                            return;
                        }

                        JObject responseObj = new JObject();
                        responseObj["status"] = "FAILURE";
                        responseObj["code"] = ServerIssue;
                        responseObj["message"] = L10n.Localize("ServerErrorMessage", AppResources.ServerErrorMessage);
                        methodName(responseObj);
                        return;
                    }

                    responseString = await response.Content.ReadAsStringAsync();
                    GetResponseCallbackProNorriVan(responseString, methodName);
                    return;
                }
                catch (TaskCanceledException ex)
                {
                    Log.print("Requested time out " + ex.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = "FAILURE";
                    responseObj["code"] = ServerIssue;
                    responseObj["message"] = L10n.Localize("ServerErrorMessage", AppResources.ServerErrorMessage);
                    methodName(responseObj);
                    return;
                }
                catch (Exception e)
                {
                    DebugInfo.Report(e);
                    Log.print("Error communicating with the server: " + e.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = "FAILURE";
                    responseObj["code"] = ServerIssue;
                    responseObj["message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                    methodName(responseObj);
                    return;
                }
            }
        }

        /// <summary>
        /// Parses a ProNorriVan reply by its first character into a JObject, a JArray or the raw
        /// string, and calls callBack exactly once, outside the try. A parse failure replaces the
        /// result with {status "FAILURE", code 521, message}. OrdinalIgnoreCase changes nothing for
        /// "{" or "[", so the check acts as a plain ordinal prefix test.
        /// </summary>
        private void GetResponseCallbackProNorriVan(string responseString, Action<object> callBack)
        {
            string jsonResponse = string.Empty;
            object dynamicJSONObj = null;
            try
            {
                if (responseString.StartsWith("{", StringComparison.OrdinalIgnoreCase))
                {
                    //Parse the received string to Json Object
                    dynamicJSONObj = JObject.Parse(responseString);
                }
                else if (responseString.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                {

                    //Parse the received string to Json Object
                    dynamicJSONObj = JArray.Parse(responseString);

                }
                else
                {
                    dynamicJSONObj = responseString;
                }
            }
            catch (Exception)
            {
                JObject responseObj = new JObject();
                responseObj["status"] = "FAILURE";
                responseObj["code"] = ServerIssue;
                responseObj["message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                dynamicJSONObj = responseObj;
            }
            finally
            {

                Log.print("finally: -> jsonResponse-> " + jsonResponse);
            }
            callBack(dynamicJSONObj);
        }

        #endregion


        #region ProNorriVan GET Request for Admin
        /// <summary>
        /// Async GET Request callback request
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="methodName">Callback method</param>
        public async Task<JObject> PronorriVanAdminGetDataRequest(string url, string postData, Action<object> methodName)
        {
            // Admin GET authenticated by the admin api-key header. As in GetRequest, no status
            // check is made, so any reply body goes through GetResponseCallback, and failures
            // reach the callback as status 521.
            this.URL = url;
            string responseString = null;
            JObject responseJSON = null;

            if (!Utility.IsInternetAvailable())
            {
                JObject responseObj = new JObject();
                responseObj["status"] = NoInternet;
                responseObj["error_message"] = NoInternetMsg;
                responseObj["data"] = null;
                methodName(responseObj);
                return responseJSON;
            }

            using (var client = new HttpClient(new NativeMessageHandler()))
            {
                try
                {
                    client.DefaultRequestHeaders.Add("api-key", Constants.PROTRADE_PLUS_ADMIN_API_KEY);

                    HttpResponseMessage response = await client.GetAsync(url);
                    responseString = await response.Content.ReadAsStringAsync();
                    GetResponseCallback(responseString, methodName);
                    return responseJSON;
                }
                catch (Exception e)
                {
                    DebugInfo.Report(e);
                    Log.print("Error communicating with the server: " + e.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = ServerIssue;
                    responseObj["error_message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                    responseObj["data"] = null;
                    methodName(responseObj);
                    return responseJSON;
                }
            }
        }

        /// <summary>
        /// Post Request callback response
        /// </summary>
        /// <param name="url">URL</param>
        public async Task<JObject> PronorriVanAdminPostDataRequest(string url, string postData, Action<object> methodName, bool IsAdminSecure = false)
        {
            // Admin POST with a JSON body. When IsAdminSecure is true, the stored admin access
            // token is also sent as x-access-token.
            this.URL = url;
            string responseString = null;
            JObject responseJSON = null;
            Log.print("Internet available " + Utility.IsInternetAvailable());
            if (!Utility.IsInternetAvailable())
            {
                JObject responseObj = new JObject();
                responseObj["status"] = NoInternet;
                responseObj["error_message"] = NoInternetMsg;
                responseObj["data"] = null;
                methodName(responseObj);
                return responseJSON;
            }

            using (var client = new HttpClient(new NativeMessageHandler()))
            {
                HttpResponseMessage response = null;

                StringContent content = new StringContent(postData, System.Text.Encoding.UTF8, "application/json");
                try
                {
                    client.DefaultRequestHeaders.Add("api-key", Constants.PROTRADE_PLUS_ADMIN_API_KEY);

                    if (IsAdminSecure)
                    {
                        client.DefaultRequestHeaders.Add("x-access-token", App.AdminAcccessToken);
                    }

                    response = await client.PostAsync(url, content);

                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        JObject responseObj = new JObject();
                        responseObj["status"] = ServerIssue;
                        responseObj["error_message"] = L10n.Localize("ServerErrorMessage", AppResources.ServerErrorMessage);
                        responseObj["data"] = null;
                        methodName(responseObj);
                        return responseJSON;
                    }

                    responseString = await response.Content.ReadAsStringAsync();
                    // A body mentioning "Token Expired" clears the stored admin token before the
                    // reply is shaped, so the next secure call does not reuse it. The reply itself
                    // is still delivered through GetResponseCallback.
                    if (IsAdminSecure)
                    {
                        if (responseString.Contains("Token Expired"))
                        {
                            App.AdminAcccessToken = "";
                        }
                    }
                    GetResponseCallback(responseString, methodName);
                    return responseJSON;
                }
                catch (Exception e)
                {
                    // This catch also covers timeouts, so unlike PostRequest a timeout here is
                    // reported with the ErrorMessage text rather than SERVER_ERROR.
                    Log.print("Error communicating with the server: " + e.Message);
                    JObject responseObj = new JObject();
                    responseObj["status"] = ServerIssue;
                    responseObj["error_message"] = L10n.Localize("ErrorMessage", AppResources.ErrorMessage);
                    responseObj["data"] = null;
                    methodName(responseObj);
                    return responseJSON;
                }
            }
        }

        #endregion


    }
}
