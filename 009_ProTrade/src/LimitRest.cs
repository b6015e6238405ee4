using System;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Funds and margins of one segment (CASH, FO, CUR, COM); ALL gives the first segment the
    /// server lists.
    /// </summary>
    public class LimitRest : ILimitService
    {
        public void GetAllLimits(Utility.LimitType limitType, Action<LimitModel, int, string> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add(Keys.segment, limitType.ToString());
            NetworkManager.GetData(ServerUrl.Limits, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                JObject row = data is JArray rows ? rows.First as JObject : data as JObject;
                if (code == 1 && row == null)
                {
                    code = -1;
                    message = "No Data";
                }
                responseCallback(code == 1 ? row.ToObject<LimitModel>() : null, code, message);
            });
        }
    }
}
