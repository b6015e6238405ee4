using System;
using System.Collections;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// The logged-in user's account details, log messages, news, lot/weight settings and the
    /// tokens that open the broker's web pages and the admin server. Lot/weight settings are
    /// fetched once a session and kept.
    /// </summary>
    public class UserDetailRest : IUserDetailService
    {
        private readonly Hashtable lotWeightMap = new Hashtable();
        private JObject lotWeightData;

        public Hashtable GetLotWeightMap()
        {
            return lotWeightMap;
        }

        /// <summary>
        /// True when the exchange's quantities are entered in lots ("L") rather than units.
        /// </summary>
        public bool IsInLot(string Exchange)
        {
            return Exchange != null && "L".Equals(lotWeightMap[Exchange]);
        }

        /// <summary>
        /// Hands on the whole reply envelope; the account details are its data.
        /// </summary>
        public void GetUserProfile(Action<object> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add("acctId", RestClient.Instance.UserParameter.getAccountId());
            NetworkManager.GetData(ServerUrl.UserAccount, RestReply.Prepare(request), responseCallback);
        }

        public void GetUserProfile(Action<ProfileModel, int, string> responseCallback)
        {
            GetUserProfile((object o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                responseCallback(code == 1 && data is JObject profile ? profile.ToObject<ProfileModel>() : null, code, message);
            });
        }

        public void GetUserLogMessage(Action<JObject, int, string> responseCallback)
        {
            NetworkManager.GetData(ServerUrl.UserLogs, RestReply.Prepare(RestReply.UserRequest()), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                responseCallback(data as JObject, code, message);
            });
        }

        public void GetUserNewsAndRecommandation(Action<ObservableCollection<MessageModel>, int, string> responseCallback)
        {
            NetworkManager.GetData(ServerUrl.UserNews, RestReply.Prepare(RestReply.UserRequest()), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                ObservableCollection<MessageModel> news = new ObservableCollection<MessageModel>();
                if (code == 1 && data?["news"] is JArray items)
                {
                    foreach (JObject item in items)
                    {
                        news.Add(item.ToObject<MessageModel>());
                    }
                }
                responseCallback(news, code, message);
            });
        }

        /// <summary>
        /// The settings come from the server on the first call of a session or when forced, and
        /// from memory otherwise; the callback gets the data with its "LtWt" map.
        /// </summary>
        public void GetLotWeight(Action<JObject, int, string> responseCallback, bool force = false)
        {
            if (lotWeightData != null && !force)
            {
                responseCallback(lotWeightData, 1, "OK");
                return;
            }
            NetworkManager.GetData(ServerUrl.GetLotWeight, RestReply.Prepare(RestReply.UserRequest()), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                if (code == 1 && data?["LtWt"] is JObject map)
                {
                    Remember(map);
                    lotWeightData = (JObject)data;
                }
                responseCallback(data as JObject, code, message);
            });
        }

        /// <summary>
        /// lotweight lists "exchange:L" or "exchange:W" entries joined by '|'.
        /// </summary>
        public void SetLotWeight(string lotweight, Action<string, int, string> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add("LtWt", lotweight);
            NetworkManager.GetData(ServerUrl.SetLotWeight, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                if (code == 1 && data?["LtWt"] is JObject map)
                {
                    Remember(map);
                    lotWeightData = (JObject)data;
                }
                responseCallback(data?["Result"]?.ToString(), code, message);
            });
        }

        private void Remember(JObject map)
        {
            lotWeightMap.Clear();
            foreach (JProperty entry in map.Properties())
            {
                lotWeightMap[entry.Name] = entry.Value.ToString();
            }
        }

        /// <summary>
        /// A one-time token of the trading session for the broker's web pages.
        /// </summary>
        public void GetOMSessionToken(Action<string, int, string> responseCallback)
        {
            NetworkManager.GetData(ServerUrl.GetOMSessionToken, RestReply.Prepare(RestReply.UserRequest()), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                responseCallback(data?["sessionToken"]?.ToString(), code, message);
            });
        }

        /// <summary>
        /// The admin server's access token, kept in App.AdminAcccessToken for its secured calls.
        /// </summary>
        public void GetAccessToken(Action<string, int, string> responseCallback)
        {
            JObject request = new JObject { ["userid"] = RestClient.Instance.LoginParameter.getUserId() };
            NetworkManager.PostPronorriVanAdminData(ServerUrl.GetAccessToken, request.ToString(), (o) =>
            {
                JObject envelope = (JObject)o;
                string token = envelope["data"]?["data"]?["token"]?.ToString();
                int code = token != null ? 1 : -1;
                if (token != null)
                {
                    App.AdminAcccessToken = token;
                }
                responseCallback?.Invoke(token, code, envelope["error_message"]?.ToString() ?? "");
            });
        }
    }
}
