/*
 * User account data: profile, log messages, news and recommendations, lot weight settings, and
 * session and access tokens, mostly delivered through callbacks.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace ProTrade
{
    // interfaz que maneja la informacion del cliente que esta usando la aplicacion con los servicios
    public interface IUserDetailService
    {
        Hashtable GetLotWeightMap();
        /// <summary>
        /// A one-parameter lambda binds to this overload and a three-parameter lambda binds to the
        /// ProfileModel overload below.
        /// </summary>
        void GetUserProfile(Action<object> responseCallback);
        void GetUserLogMessage(Action<JObject, int, string> responseCallback);
        void GetUserNewsAndRecommandation(Action<ObservableCollection<MessageModel>, int, string> responseCallback);
        /// <summary>
        /// Unlike the other calls, the callback comes first and the force flag follows it.
        /// </summary>
        void GetLotWeight(Action<JObject, int, string> responseCallback, bool force = false);
        void SetLotWeight(string lotweight, Action<string, int, string> responseCallback);
        void GetOMSessionToken(Action<string, int, string> responseCallback);
        void GetAccessToken(Action<string, int, string> responseCallback);
        bool IsInLot(string Exchange);
        void GetUserProfile(Action<ProfileModel, int, string> responseCallback);
    }


}
