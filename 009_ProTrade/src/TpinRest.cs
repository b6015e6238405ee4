/*
 * Sends trading-PIN requests to the server and turns each reply into a result for the caller.
 * GenerateOtp and ValidateOtp build a JSON body holding the logged-in user's id and pass it
 * through Crypto.prepareParameters with the session's sUserToken; ValidateTPin posts its body
 * without that step. Each request hands the reply to its matching Response method, which reads the
 * reply as a JObject and calls the caller's callback on the UI thread. The user id, account id and
 * token all come from RestClient.Instance, so a login session must exist before any call.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public class TpinRest : ITpinService
    {
        /// <summary>
        /// One Crypto is created per TpinRest and reused by both OTP requests.
        /// </summary>
        private Crypto Crypto;

        public TpinRest()
        {
            Crypto = new Crypto();
        }

        public void GenerateOtp(string SendType, Action<int, string> responseCallback)
        {
            JObject param = new JObject();
            param.Add("user", RestClient.Instance.LoginParameter.getUserId());
            param.Add("type", SendType);
            // The sUserToken is read fresh on every call, so the body is prepared with whatever
            // token the session holds at that moment.
            String parameters = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.GenerateTpin, parameters, (Object o) =>
            {
                GenerateOtpResponse(o, responseCallback);
            }); 
        }

        public void ValidateOtp(String Otp , Action<int, string> responseCallback)
        {
            JObject param = new JObject();
            param.Add("user", RestClient.Instance.LoginParameter.getUserId());
            param.Add("otp", Otp);
            String parameters = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.ValidateTpin, parameters, (Object o) =>
            {
                ValidateOtpResponse(o , responseCallback);
            });

        }

        public void GenerateOtpResponse(Object data, Action<int, string> responseCallback)
        {
            JObject jsonObj = (JObject)data;
            string strMessage = jsonObj["error_message"].ToString();
            // Only status 1 means the server answered the request; any other status passes
            // straight to the callback with error_message unchanged.
            int Code = Convert.ToInt32(jsonObj["status"].ToString());
            if (Code == 1)
            {
                string strStat = jsonObj["data"]["stat"].ToString();
                // For example, status 1 with stat "Ok" yields (1, "OK"), while status 1 with any
                // other stat yields (-1, emsg), so callers see failure as a non-1 code.
                if (strStat == "Ok")
                {
                    strMessage = "OK";
                }
                else
                {
                    strMessage = jsonObj["data"]["emsg"].ToString();
                    Code = -1;
                }


            }

            // The network callback may arrive off the main thread, so the result is posted there
            // to let the screen update directly.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(Code, strMessage);
            });
        }

        /// <summary>
        /// Maps the reply exactly as GenerateOtpResponse does: (1, "OK") on success, (-1, emsg) on
        /// a rejected code, otherwise the raw status and error_message.
        /// </summary>
        public void ValidateOtpResponse(Object data, Action<int, string> responseCallback)
        {
            JObject jsonObj = (JObject)data;
            string strMessage = jsonObj["error_message"].ToString();
            int Code = Convert.ToInt32(jsonObj["status"].ToString());
            if (Code == 1)
            {
                string strStat = jsonObj["data"]["stat"].ToString();
                if (strStat == "Ok")
                {
                    strMessage = "OK";
                }
                else
                {
                    strMessage = jsonObj["data"]["emsg"].ToString();
                    Code = -1;
                }


            }

            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(Code, strMessage);
            });
        }

        public void ValidateTPin (string tpin , Action<string> responseCallback)
        {
            JObject param = new JObject();
            param.Add("tpin", tpin);
            param.Add("accountid", RestClient.Instance.UserParameter.getAccountId());
            param.Add("userid", RestClient.Instance.LoginParameter.getUserId());
            // Unlike the OTP calls, this body is sent as plain JSON text to the SOAP endpoint
            // rather than through Crypto.prepareParameters.
            NetworkManager.PostPronorriVanAdminData(ServerUrl.SOAPURL, param.ToString(),true, (Object o) =>
            {
                ValidateTPinResponse(o , responseCallback);
            });
        }

        public void ValidateTPinResponse(Object data, Action<string> responseCallback)
        {
            JObject jsonObj = (JObject)data;
            string strMessage = jsonObj["error_message"].ToString();
            int Code = Convert.ToInt32(jsonObj["status"].ToString());
            // Every branch below overwrites this value, so "Error" is never what the callback
            // receives.
            string resp = "Error";
            if (Code == 1)
            {
                JObject dataObjChild = (JObject)jsonObj["data"];
                int responseCode = Utility.ParseInt(dataObjChild["code"].ToString()).Value;
                // Code 200 returns GenerateTpinResult from the nested data object, 510 returns the
                // server's message, and anything else falls back to error_message. The caller gets
                // only a string, so success and failure look alike by type.
                if (responseCode == 200)
                {
                    resp = jsonObj["data"]["data"]["GenerateTpinResult"].ToString();
                }
                else if (responseCode == 510)
                {
                    resp = dataObjChild["message"].ToString();
                }
                else
                {
                    resp = strMessage;
                }
            } else
            {
                resp = strMessage;
            }

            // Posted to the main thread for the same reason as the OTP replies.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                responseCallback(resp);
            });
        }

    }
}
