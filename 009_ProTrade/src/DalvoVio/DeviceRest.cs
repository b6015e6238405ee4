/*
 * Reads and registers the user's trusted devices on the trading server. Each request body is
 * encrypted by Crypto.prepareParameters with the session's sUserToken and sent through
 * NetworkManager.GetData, and the reply is handed to a response method or straight back to the
 * caller. The responses report success only when "status" is 1 and data.stat is "Ok". Any other
 * outcome is reported with status -1 and "error".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace DalvoVio
{
    public class DeviceRest: IDeviceService
    {
        Crypto Crypto;
        public static JObject DeviceData;
        public DeviceRest()
        {
            Crypto = new Crypto();
        }

        /// <summary>
        /// Sends only the logged-in user id, as {"user": id}, and delivers the parsed device list
        /// asynchronously through responseCallback.
        /// </summary>
        public void GetDeviceIMEI(Action<ObservableCollection<DeviceModel>, int, string> responseCallback)
        {
            JObject sendJson = new JObject();
            sendJson.Add("user", RestClient.Instance.LoginParameter.getUserId());

            string prepareRequest = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.GetIMEI, prepareRequest, (o) =>
            {
                GetIMEIResponse(o, responseCallback);

            });
        }

        /// <summary>
        /// Each imeiDevice entry is a JSON string, not an object, so it is cast to string and
        /// parsed again. For example, the entry "{\"device\":\"Phone A\",\"imei\":\"x1\"}" yields
        /// DeviceName "Phone A" and Guid "x1". On failure the callback still gets an empty
        /// collection, never null.
        /// </summary>
        private void GetIMEIResponse(object response, Action<ObservableCollection<DeviceModel>, int, string> responseCallback)
        {
            var jsonData = (JObject)(response);
            int status = Convert.ToInt32(jsonData["status"].ToString());
            ObservableCollection<DeviceModel> lib = new ObservableCollection<DeviceModel>();
            if (status == 1)
            {
                JObject data = jsonData["data"] as JObject;
                IDictionary<string, JToken> dd = data;
                if (dd != null && dd.ContainsKey("stat") && data["stat"].ToString().Equals("Ok"))
                {
                    JArray list = (JArray)data["imeiDevice"];
                    foreach (string item in list)
                    {
                        var temp = JObject.Parse(item);
                        DeviceModel devices = new DeviceModel();
                        devices.DeviceName = temp["device"].ToString();
                        devices.Guid = temp["imei"].ToString();
                        lib.Add(devices);
                    }
                    responseCallback.Invoke(lib, status, "success");
                }
                else
                {
                    // Collapses every failure to -1, whatever status the server sent, so callers
                    // only need to test for 1.
                    status = -1;
                    responseCallback.Invoke(lib, status, "error");
                }
            }
            else
            {
                status = -1;
                responseCallback.Invoke(lib, status, "error");
            }
        }

        /// <summary>
        /// Unlike the overload below, the caller supplies the whole request body, and this overload
        /// interprets the reply into status and message.
        /// </summary>
        public void SetDeviceIMEI(JObject sendJson, Action<object, int, string> responseCallback)
        {
            string prepareRequest = Crypto.prepareParameters(sendJson.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SetIMEI, prepareRequest, (o) =>
            {
                SImeiResponse(o, responseCallback);

            });
        }

        /// <summary>
        /// A server status other than 1, for example 0, is passed on as -1; the raw reply goes to
        /// the callback in every case.
        /// </summary>
        void SImeiResponse(object response, Action<object, int, string> responseCallback)
        {
            var jsonData = (JObject)(response);
            int status = Convert.ToInt32(jsonData["status"].ToString());
            if (status == 1)
            {
                JObject data = jsonData["data"] as JObject;
                if (data?["stat"]?.ToString() == "Ok")
                {
                    responseCallback.Invoke(jsonData, status, "success");
                }
                else
                {
                    status = -1;
                    responseCallback.Invoke(jsonData, status, "error");
                }
            }
            else
            {
                status = -1;
                responseCallback?.Invoke(jsonData, status, "error");
            }
        }
        /// <summary>
        /// Passes the raw server reply straight to responseCallback, so the caller must check
        /// status and stat itself.
        /// </summary>
        public void SetDeviceIMEI(JObject jsonObj, Action<object> responseCallback)
        {
            string prepareRequest = Crypto.prepareParameters(jsonObj.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SetIMEI, prepareRequest, responseCallback);
        }
    }
}
