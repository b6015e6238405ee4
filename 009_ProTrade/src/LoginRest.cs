/*
 * Runs the client side of a three-key handshake, then sends login-related requests. GetInitialKey
 * fetches server key 1 and a server-instance count. sendKey2ToGetKey3 sends this client's key 2,
 * prepared under key 1, and the reply yields key 3, which later pre-login requests are prepared
 * with. Keys 1 and 3 are static, so all instances share them once any instance finishes the
 * handshake. Pre-login methods start the handshake themselves when key 3 is empty and replay their
 * request through InitKeyResponse. Post-login calls instead prepare their payload with the
 * session's sUserToken, and every reply reaches the caller through a callback rather than a return
 * value.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Utilities.Encoders;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// Implements both BouncyCastle's passphrase callback and the app's login service. Each
    /// instance owns its Crypto helper and tomcatNum, while the handshake keys are class-wide.
    /// </summary>
    public class LoginRest : IPasswordFinder, ILoginService
    {
        /// <summary>
        /// Server-instance count from the initial-key reply. It is handed to Crypto and appended to
        /// the jsessionid value set on NetworkManager.
        /// </summary>
        public string tomcatNum;
        private static Mutex mutex = new Mutex();

        /// <summary>
        /// Created in the constructor, so it is set for the instance's whole life. It supplies the
        /// client's key 2 and decrypts the key 3 that comes back.
        /// </summary>
        private Crypto Crypto;
        private const int RsaKeySize = 2048;

        /// <summary>
        /// Holds server key 1 as decoded text, not the Base64 it arrives as. Null or empty means no
        /// initial-key reply has succeeded yet; SSO requests are prepared against it.
        /// </summary>
        public static string PublicKey1Str = null;

        /// <summary>
        /// Key from the last handshake step; null or empty is the signal every pre-login method
        /// checks before starting GetInitialKey. It stays null when either handshake step returns a
        /// status other than 1.
        /// </summary>
        public static string PublicKey3Str = null;




        public LoginRest()
        {
            Crypto = new Crypto();
        }
       

        /// <summary>
        /// Answers BouncyCastle's PEM reader when it asks for a passphrase. It returns the same
        /// fixed text as a new char array on every call.
        /// </summary>
        public char[] GetPassword()
        {
            var pwd = ("p@ssw0rd");
            return pwd.ToCharArray();
        }


        /// <summary>
        /// Starts the handshake. The callback receives either the failing initial-key reply or,
        /// after the second step, the key-3 reply, whether or not that reply succeeded.
        /// </summary>
        public void GetInitialKey(Action<object> initResponseCallback)
        {
            NetworkManager.GetData(ServerUrl.GetInitialKey, o => { GetInitialKeyResponse(o, initResponseCallback); });
        }

        private string GetInitialKeyResponse(object data, Action<object> initResponseCallback)
        {
            JObject jsonObj = (JObject) data;
            // Only status 1 continues the handshake; any other value, e.g. 0, leaves both keys
            // unchanged.
            if (Convert.ToInt32(jsonObj["status"].ToString()) == 1)
            {
                PublicKey1Str = jsonObj["data"]["publicKey"].ToString();
                tomcatNum=jsonObj["data"]["tomcatCount"].ToString();
                // The instance count is given to Crypto before the next step prepares its payload.
                Crypto.setTomcatName(tomcatNum);
                // The publicKey field arrives Base64-encoded; decoding it to bytes and reading
                // them back as UTF-8 leaves the key text itself in PublicKey1Str.
                var encodedBytes = Base64.Decode(PublicKey1Str);
                PublicKey1Str = Encoding.UTF8.GetString(encodedBytes, 0, encodedBytes.Length);
                sendKey2ToGetKey3(initResponseCallback);
            }
            else
            {
                // The failure reply goes back unchanged and sendKey2ToGetKey3 is not attempted.
                initResponseCallback.Invoke(jsonObj);
            }

            return "";
        }

        private string sendKey2ToGetKey3(Action<object> initResponseCallback)
        {
            Log.print(" sendKey2ToGetKey3 ");
            Log.print(" PublicKey1Str " + PublicKey1Str);
            // The client's own key 2 is the payload and server key 1 is the key it is prepared
            // with.
            string jsonParameters = Crypto.prepareParameters(Crypto.GetPublicKey2Str(), PublicKey1Str);
            // The session value is Base64 of the literal MOBILE, then a dot, then the instance
            // count; with tomcatNum "2" it ends in ".2". It is set on NetworkManager before this
            // request is sent.
            Byte[] bytes = Encoding.UTF8.GetBytes("MOBILE");
            string parameter = System.Convert.ToBase64String(bytes);
            NetworkManager.QueryParameter = "jsessionid=" + parameter + "." + tomcatNum;
            NetworkManager.GetData(ServerUrl.GetPreAuthenticationKey, jsonParameters,
                o => { sendKey2ToGetKey3Response(o,
                    initResponseCallback); });
            return "";
        }

        private void sendKey2ToGetKey3Response(object data, Action<object> initResponseCallback)
        {
            Log.print(" sendKey2ToGetKey3Response ");
            JObject jsonObj = (JObject) data;
            if (Convert.ToInt32(jsonObj["status"].ToString()) == 1)
            {
                // publicKey3 arrives encrypted and is decrypted by this instance's Crypto, the
                // same one that supplied key 2.
                string encReq = jsonObj["data"]["publicKey3"].ToString();
                PublicKey3Str = Crypto.Decrypt(encReq);
                Log.print("PublicKey3Str received");
            }

            // Called on success and failure alike; InitKeyResponse tells them apart by checking
            // PublicKey3Str, not by reading this reply.
            initResponseCallback.Invoke(jsonObj);
        }

        /// <summary>
        /// Pattern shared by the pre-login calls: with no key 3, the handshake runs first and
        /// InitKeyResponse replays this url and payload. Otherwise the JSON is prepared with key 3
        /// and posted at once, and the raw reply goes to the callback.
        /// </summary>
        public void LoginMode(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.LoginMode, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.LoginMode, encryStr, responseCallback);
        }

        public void UnblockFlag(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.UnblockFlag, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.UnblockFlag, encryStr, responseCallback);
        }

        /// <summary>
        /// Same key-3 pattern, posting to the Login2FA endpoint.
        /// </summary>
        public void DoLogin(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.Login2FA, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.Login2FA, encryStr, responseCallback);
        }

        public void PasswordAuthentication(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.ValidPwd, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.ValidPwd, encryStr, responseCallback);
        }

        /// <summary>
        /// Same key-3 pattern, but when key 3 is already set the reply is routed through EncResp,
        /// so the callback sees decrypted data on success.
        /// </summary>
        public void QuestionAuthentication(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.ValidAns, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.ValidAns, encryStr, o => { EncResp(o, responseCallback); });
        }

        /// <summary>
        /// Same key-3 pattern; the callback gets the reply exactly as the server sent it.
        /// </summary>
        public void SetImages(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.SetImages, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.SetImages, encryStr, responseCallback);
        }

        public void SaveImages(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.SaveImages, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.SaveImages, encryStr, responseCallback);
        }

        public void DisplayQuestions(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.DisplayQuestions, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.DisplayQuestions, encryStr, responseCallback);
        }

        public void SaveAnswers(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.SaveAns, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.SaveAns, encryStr, responseCallback);
        }

        /// <summary>
        /// Same key-3 pattern; jsonObj is sent as given, with no fields added.
        /// </summary>
        public void ForgotPassword(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.ForgotPassword, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.ForgotPassword, encryStr, responseCallback);
        }

        public void UnblockUser(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.UnblockUser, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.UnblockUser, encryStr, responseCallback);
        }

        /// <summary>
        /// Continuation after the handshake. If key 3 is now set, the held request is prepared and
        /// sent to url, and its reply goes to the caller. Otherwise the handshake reply itself,
        /// e.g. a status 0 initial-key reply, is passed through so the caller sees the failure.
        /// </summary>
        public void InitKeyResponse(object response, string url, JObject jsonData, Action<object> responseCallback)
        {
            if (PublicKey3Str != null && !PublicKey3Str.Equals(""))
            {
                Log.print("Byepass the event");
                string encryStr = Crypto.prepareParameters(jsonData.ToString(), PublicKey3Str);
                NetworkManager.GetData(url, encryStr, responseCallback);
                return;
            }

            responseCallback.Invoke(response);
        }



        /// <summary>
        /// Post-login calls like this one skip the handshake and prepare the payload with the
        /// sUserToken held in LoginParameter, so a login must have stored that token first.
        /// </summary>
        public void DefaultLogin(JObject jsonObj, Action<object> responseCallback)
        {
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(),
                RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.DefaultLogin, encryStr, responseCallback);
        }

        /// <summary>
        /// Prepared with the session token like the other post-login calls, so it must run while
        /// sUserToken is still stored.
        /// </summary>
        public void Logout(JObject jsonObj, Action<object> responseCallback)
        {
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(),
                RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.Logout, encryStr, responseCallback);
        }

        public void ChangePassword(JObject jsonObj, Action<object> responseCallback)
        {
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(),
                RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ChangePwd, encryStr, responseCallback);
        }

        public void GetLotWeight(JObject jsonObj, Action<object> responseCallback)
        {
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(),
                RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.GetLotWeight, encryStr, responseCallback);
        }

        public void SetLotWeight(JObject jsonObj, Action<object> responseCallback)
        {
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(),
                RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SetLotWeight, encryStr, responseCallback);
        }

        /// <summary>
        /// Sends no payload and uses no key, so it does not depend on the handshake.
        /// </summary>
        public void GetSEBI(Action<object> responseCallback)
        {
            NetworkManager.GetData(ServerUrl.SebiDispIndex, responseCallback);
        }

        /// <summary>
        /// Prepared with sUserToken, so device registration depends on a completed login.
        /// </summary>
        public void FCMRegistration(JObject jsonObj, Action<object> responseCallback)
        {
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(),
                RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.FCMURL, encryStr, responseCallback);
        }




        /// <summary>
        /// On status 1, data.jEncResp is decrypted, parsed as JSON and written back over data. For
        /// example, {status:1,data:{jEncResp:...}} becomes {status:1,data:{...decrypted fields}},
        /// and the envelope keeps its other fields.
        /// </summary>
        private void EncResp(object data, Action<object> responseCallback)
        {
            JObject jsonObj = (JObject) data;
            if (Convert.ToInt32(jsonObj["status"].ToString()) == 1)
            {
                try
                {
                    string decryStr = Crypto.Decrypt(jsonObj["data"]["jEncResp"].ToString());
                    jsonObj["data"] = JObject.Parse(decryStr);
                }
                catch (Exception e)
                {
                    Log.print(e.Message);
                }

                responseCallback.Invoke(jsonObj);
            }
            else
            {
                // The ?. covers a missing error_message, which then logs just the prefix before
                // the caller still receives the reply.
                Log.print("Error message " + (jsonObj["error_message"])?.ToString());
                responseCallback.Invoke(jsonObj);
            }
        }




        /// <summary>
        /// Fetches only key 1 and the instance count, without the key-2/key-3 exchange, since SSO
        /// requests use key 1 alone.
        /// </summary>
        public void SSOGetInitialKey(Action<object> initResponseCallback)
        {
            NetworkManager.GetData(ServerUrl.GetInitialKey,
                o => { SSOGetInitialKeyResponse(o, initResponseCallback); });
        }

        /// <summary>
        /// Stores key 1 the same way GetInitialKeyResponse does but sets no jsessionid value. The
        /// callback gets the raw reply on both branches.
        /// </summary>
        private void SSOGetInitialKeyResponse(object data, Action<object> initResponseCallback)
        {
            JObject jsonObj = (JObject) data;
            if (Convert.ToInt32(jsonObj["status"].ToString()) == 1)
            {
                PublicKey1Str = jsonObj["data"]["publicKey"].ToString();
                tomcatNum = jsonObj["data"]["tomcatCount"].ToString();
                Crypto.setTomcatName(tomcatNum);
                var encodedBytes = Base64.Decode(PublicKey1Str);
                PublicKey1Str = Encoding.UTF8.GetString(encodedBytes, 0, encodedBytes.Length);
                initResponseCallback.Invoke(data);
            }
            else
            {
                initResponseCallback.Invoke(data);
            }
        }

        /// <summary>
        /// Checks key 1 rather than key 3 and prepares with prepareParametersNoEncryption. A
        /// missing key triggers SSOGetInitialKey and a replay via InitKeyResponseForNoEnc.
        /// </summary>
        public void SSOLoginVerify(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey1Str == null || PublicKey1Str.Equals(""))
            {
                SSOGetInitialKey(o => { InitKeyResponseForNoEnc(o, ServerUrl.SSO_VERIFY, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParametersNoEncryption(jsonObj.ToString(), PublicKey1Str);
            NetworkManager.GetData(ServerUrl.SSO_VERIFY, encryStr, responseCallback);
        }

        /// <summary>
        /// Key-1 counterpart of InitKeyResponse: it replays the request if key 1 is now set, or
        /// else forwards the initial-key reply.
        /// </summary>
        public void InitKeyResponseForNoEnc(object response, string url, JObject jsonData,
            Action<object> responseCallback)
        {
            if (PublicKey1Str != null && !PublicKey1Str.Equals(""))
            {
                string encryStr = Crypto.prepareParametersNoEncryption(jsonData.ToString(), PublicKey1Str);
                NetworkManager.GetData(url, encryStr, responseCallback);
                return;
            }

            responseCallback.Invoke(response);
        }



        /**************Open An Account*************************/

        public void OpenAnAccount(JObject UserDetailDict, Action<object> responseCallback)
        {
            // Goes through PreLoginNetworkManager with the plain JSON text; no key is involved and
            // no handshake is started.
            PreLoginNetworkManager.GetData(ClientConstants.OpenAnAccount, UserDetailDict.ToString(), responseCallback);
        }

        /// <summary>
        /// Uses PublicKey3Str as it stands, with no handshake fallback, so GetInitialKey must have
        /// completed first.
        /// </summary>
        public void SendOTP(string uid, Action<object> responseCallback)
        {
            JObject b = new JObject();
            b.Add("uid", uid);
            string encryStr = Crypto.prepareParameters(b.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.SendOTP, encryStr, responseCallback);
        }

        public void VerifyOTP(string uid, string otp, Action<object> responseCallback)
        {
            JObject jsonObj = new JObject();
            jsonObj.Add("uid", uid);
            jsonObj.Add("Pwd", otp);
            jsonObj.Add("Source", "MOB");
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            // The reply passes through EncResp, so the callback receives decrypted data on status
            // 1.
            NetworkManager.GetData(ServerUrl.VerifyOTP, encryStr, o => { EncResp(o, responseCallback); });
        }

        public void Login(string uid, string pwd, Action<object> responseCallback)
        {
            // The GUID from the platform service is what is sent under the imei key.
            var imei = DependencyService.Get<IDeviceVersion>().GetGUID();
            JObject b = new JObject();
            b.Add("uid", uid);
            b.Add("pwd", pwd);
            b.Add("imei", imei);
            b.Add("Source", "MOB");
            b.Add("apkVersion", DependencyService.Get<IDeviceVersion>().VersionName);

            // Device.OS splits only two ways, so any non-Android platform is reported as ios.
            if (Device.OS == TargetPlatform.Android)
            {
                b.Add("loginDevice", "android");
            }
            else
            {
                b.Add("loginDevice", "ios");
            }

            string encryStr = Crypto.prepareParameters(b.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.Login, encryStr, responseCallback);
        }

        /// <summary>
        /// Like SendOTP, it relies on key 3 already being set; the account id is passed through
        /// unchanged as aAccountID.
        /// </summary>
        public void NormalLogin(string uid, string AccountID, Action<object> responseCallback)
        {
            JObject jsonObj = new JObject();
            jsonObj.Add("uid", uid);
            jsonObj.Add("aAccountID", AccountID);
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.NormalLogin, encryStr, responseCallback);
        }

        /// <summary>
        /// Prepared with sUserToken rather than key 3, so it needs the token stored by a login.
        /// </summary>
        public void ChangeUidFirstLogin(string uid, string ConfirmUid, string ConfirmNewUid,
            Action<object> responseCallback)
        {
            JObject jsonObj = new JObject();
            jsonObj.Add("uid", uid);
            jsonObj.Add("new_uid", ConfirmUid);
            jsonObj.Add("confirm_new_uid", ConfirmNewUid);
            string encryStr = Crypto.prepareParameters(jsonObj.ToString(),
                RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ChangeUIdFirstLogin, encryStr, responseCallback);
        }

        public void GetDeviceIMEI(JObject jsonObj, Action<object> responseCallback)
        {
            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.GetIMEI, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.GetIMEI, encryStr, responseCallback);
        }



        /// <summary>
        /// The PAN-or-DOB value is lower-cased, so ABCDE1234F is sent as abcde1234f. apkVersion
        /// comes from Constants rather than from the device service that Login uses.
        /// </summary>
        public void QuickLogin(string uid, string password, string PANOrDOB, Action<object> responseCallback)
        {
            JObject jsonObj = new JObject();
            jsonObj.Add("uid", uid);
            jsonObj.Add("pwd", password);
            jsonObj.Add("panOrdob", PANOrDOB.ToLower());
            jsonObj.Add("apkVersion", Constants.AppDisplayVersion);
            var imei = DependencyService.Get<IDeviceVersion>().GetGUID();
            jsonObj.Add("imei", imei);
            jsonObj.Add("Source", "MOB");

            // Three-way platform choice: anything that is neither iOS nor Android is reported as
            // windows.
            if (Device.RuntimePlatform == Device.iOS)
            {
                jsonObj.Add("loginDevice", "ios");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                jsonObj.Add("loginDevice", "android");
            }
            else
            {
                jsonObj.Add("loginDevice", "windows");
            }

            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.QuickLogin, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.QuickLogin, encryStr, responseCallback);
        }

        /// <summary>
        /// mode must equal "CELL" exactly to send a mobile number; any other value, e.g. "EMAIL" or
        /// "cell", sends emailorcell as emailid. A null mode throws before any request is made.
        /// </summary>
        public void ForgotUsername(string mode, string pan, string emailorcell, Action<object> responseCallback)
        {
            JObject jsonObj = new JObject();
            if (mode.Equals("CELL"))
            {
                jsonObj.Add("mobilenumber", emailorcell);
            }
            else
            {
                jsonObj.Add("emailid", emailorcell);
            }

            // The PAN is lower-cased, and mode is sent unchanged alongside it.
            jsonObj.Add("panno", pan.ToLower());
            jsonObj.Add("mode", mode);

            if (PublicKey3Str == null || PublicKey3Str.Equals(""))
            {
                GetInitialKey(o => { InitKeyResponse(o, ServerUrl.ForgotUsername, jsonObj, responseCallback); });
                return;
            }

            string encryStr = Crypto.prepareParameters(jsonObj.ToString(), PublicKey3Str);
            NetworkManager.GetData(ServerUrl.ForgotUsername, encryStr, responseCallback);
        }

        /// <summary>
        /// Asks for the accounts of the logged-in user id, prepared with sUserToken.
        /// ProcessAccountType turns the reply into the three-argument callback.
        /// </summary>
        public void AccountType(Action<ObservableCollection<LoginAccountModel>, int, string> responseCallback)
        {
            JObject b = new JObject();
            b.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            string encryStr = Crypto.prepareParameters(b.ToString(),
                RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ACCOUNT_TYPE, encryStr, o => { ProcessAccountType(o, responseCallback); });
        }



        /// <summary>
        /// Status 1 with an empty error_message gives a list, status 1 and "OK". Status 1 with a
        /// message gives null, -1 and data.emsg. Any other status gives null, that status and
        /// error_message unchanged.
        /// </summary>
        public void ProcessAccountType(object data,
            Action<ObservableCollection<LoginAccountModel>, int, string> responseCallback)
        {
            // Suffix table: an account id ending in digit n, from 1 to 4, is displayed as entry
            // n-1.
            string[] accountListArray = new string[] {"NREPIS", "NRENONPIS", "NROPIS", "NRONONPIS"};

            ObservableCollection<LoginAccountModel> list = null;
            JObject jsonObj = (JObject) data;
            string errorMessage = jsonObj["error_message"].ToString();
            int status = Convert.ToInt32(jsonObj["status"].ToString());
            if (status == 1)
            {
                if (errorMessage.Equals(""))
                {
                    list = new ObservableCollection<LoginAccountModel>();
                    JArray array = (JArray) jsonObj["data"];
                    foreach (JObject activity in array)
                    {
                        LoginAccountModel model = new LoginAccountModel();
                        model.AccountId = activity["AccountId"].ToString();
                        model.AccountType = activity["AccountType"].ToString();
                        // The account whose id equals the user id itself is left out of the list.
                        if (!RestClient.Instance.LoginParameter.getUserId().Equals(model.AccountId))
                        {
                            // For user id U123 and account U1233, the last digit 3 matches at i=3,
                            // so the display id becomes NROPIS. An id ending in 0 or 5 to 9
                            // matches nothing and is dropped.
                            for (int i = 1; i <= accountListArray.Length; i++)
                            {
                                if (model.AccountId.EndsWith(i.ToString(), StringComparison.CurrentCulture))
                                {
                                    model.DisplayAccountId = accountListArray[i - 1];
                                    list.Add(model);
                                    break;
                                }
                            }
                        }
                    }

                    // The first kept account is preselected and saved as the user's AccountId.
                    // With none kept, nothing is saved and the empty list is still returned.
                    if (list.Count > 0)
                    {
                        list[0].IsSelected = true;
                        RestClient.Instance.UserParameter.SetUserParameter(Keys.AccountId, list[0].AccountId);
                    }

                    // On success, callers get "OK" in place of the empty server message.
                    errorMessage = "OK";
                }
                else
                {
                    errorMessage = (jsonObj["data"]["emsg"]).ToString();
                    status = -1;
                }
            }

            responseCallback.Invoke(list, status, errorMessage);
        }
    }
}
