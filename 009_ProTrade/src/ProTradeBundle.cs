using System.Collections.Generic;

namespace ProTrade
{
    /// <summary>
    /// Named values handed from a page to a command.
    /// </summary>
    public class ProTradeBundle
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutData(string key, object value)
        {
            values[key] = value;
        }

        public object GetData(string key)
        {
            return values.TryGetValue(key, out object value) ? value : null;
        }

        public string GetString(string key)
        {
            return GetData(key)?.ToString();
        }
    }
}
