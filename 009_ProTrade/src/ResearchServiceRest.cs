using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// The broker's research calls, grouped by category ("equity", "derivative", ...). The
    /// callback's message is "SUCCESS" when the calls were read.
    /// </summary>
    public class ResearchServiceRest : IResearchService
    {
        private static readonly ResearchServiceRest instance = new ResearchServiceRest();

        public static IResearchService GetInstance()
        {
            return instance;
        }

        public void GetResearchDetails(Action<Dictionary<string, ObservableCollection<ResearchModel>>, int, string> responseCallback)
        {
            NetworkManager.GetData(ServerUrl.GetResearchCalls, RestReply.Prepare(RestReply.UserRequest()), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                Dictionary<string, ObservableCollection<ResearchModel>> calls = new Dictionary<string, ObservableCollection<ResearchModel>>();
                if (code == 1)
                {
                    foreach (JObject call in (data?["researchCalls"] as JArray) ?? new JArray())
                    {
                        string category = call["category"]?.ToString() ?? "";
                        if (!calls.ContainsKey(category))
                        {
                            calls.Add(category, new ObservableCollection<ResearchModel>());
                        }
                        calls[category].Add(call.ToObject<ResearchModel>());
                    }
                    message = "SUCCESS";
                }
                responseCallback(calls, code, message);
            });
        }
    }
}
