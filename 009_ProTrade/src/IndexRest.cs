using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Index values of an exchange. The rows fill the feed's shared index models, which are then
    /// subscribed, so the values keep moving with the feed.
    /// </summary>
    public class IndexRest : IIndexService
    {
        public void GetIndexDetail(string exchange, Action<ObservableCollection<IndexModel>, int, string> responseCallback)
        {
            JObject request = RestReply.UserRequest();
            request.Add(Keys.Exchange, exchange);
            NetworkManager.GetData(ServerUrl.IndexDetails, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                ObservableCollection<IndexModel> indices = new ObservableCollection<IndexModel>();
                if (code == 1 && data?["IndexDetails"] is JArray rows)
                {
                    foreach (JObject row in rows)
                    {
                        indices.Add(Fill(row));
                    }
                    RestClient.Instance.OmneFeeder.SubscribeIndexNow();
                }
                responseCallback?.Invoke(indices, code, message);
            });
        }

        /// <summary>
        /// Brings one index's previous close and values into its shared model, from which the
        /// feed then works out change and percentage change.
        /// </summary>
        public void GetIndexData(string indexName, string exchange, Action<IndexModel, int, string> responseCallback)
        {
            GetIndexDetail(exchange, (indices, code, message) =>
            {
                IndexModel found = null;
                foreach (IndexModel index in indices)
                {
                    if (index.Name == indexName)
                    {
                        found = index;
                    }
                }
                responseCallback?.Invoke(found, found == null && code == 1 ? -1 : code, message);
            });
        }

        private static IndexModel Fill(JObject row)
        {
            IndexModel index = RestClient.Instance.OmneFeeder.GetIndex(row["Token"].ToString(), row["ExchangeSegment"].ToString());
            index.Name = row["Name"]?.ToString();
            index.Exchange = row["Exchange"]?.ToString();
            index.IndxCloseValue = Utility.ParseDouble(row["IndxCloseValue"]?.ToString());
            index.IndexValue = Utility.ParseDouble(row["IndexValue"]?.ToString());
            index.Change = Utility.ParseDouble(row["Change"]?.ToString());
            index.PerCng = Utility.ParseDouble(row["PerCng"]?.ToString()).GetValueOrDefault();
            return index;
        }
    }
}
