// Stands in for the broker's trading REST server (MobileTradeApi/rest/...): opens the Crypto-prepared form posts and answers from the Store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProTrade;

namespace TradeServer
{
    public sealed partial class TradeApi
    {
        private enum Auth { None, Key1, Pre, Session, Any }

        private sealed class Call
        {
            public JObject Req = new JObject();
            public string Raw;
            public Handshake H;
            public Session S;
            public User U;
        }

        private readonly Store st;
        private readonly Dictionary<string, KeyValuePair<Auth, Func<Call, JToken>>> table = new Dictionary<string, KeyValuePair<Auth, Func<Call, JToken>>>(StringComparer.OrdinalIgnoreCase);

        public TradeApi(Store store)
        {
            st = store;
            AddLogin();
            AddMarket();
            AddOrders();
            AddFunds();
        }

        private void Add(Auth auth, Func<Call, JToken> run, params string[] paths)
        {
            foreach (string path in paths)
            {
                table[path] = new KeyValuePair<Auth, Func<Call, JToken>>(auth, run);
            }
        }

        public async Task Handle(HttpContext ctx, string path)
        {
            string body = "";
            if (HttpMethods.IsPost(ctx.Request.Method))
            {
                using (StreamReader reader = new StreamReader(ctx.Request.Body))
                {
                    body = await reader.ReadToEndAsync();
                }
            }
            JToken reply;
            lock (st.Sync)
            {
                reply = Dispatch(path.Split(';')[0], body);
            }
            if (reply == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentType = "application/json";
            await ctx.Response.WriteAsync(reply.ToString(Formatting.None));
        }

        private JToken Dispatch(string path, string body)
        {
            KeyValuePair<Auth, Func<Call, JToken>> entry;
            if (!table.TryGetValue(path, out entry))
            {
                return null;
            }
            Call c = new Call();
            string jKey = body.Length > 0 ? Crypto.Field(body, "jKey") : null;
            if (jKey != null)
            {
                Session s;
                Handshake h;
                if (st.Sessions.TryGetValue(jKey, out s))
                {
                    if (DateTime.UtcNow - s.LastSeen > st.SessionTimeout)
                    {
                        st.Sessions.Remove(jKey);
                        return Expired();
                    }
                    s.LastSeen = DateTime.UtcNow;
                    c.S = s;
                    c.U = s.User;
                    c.Req = JObject.Parse(st.Crypto.Decrypt(body, s.Token));
                }
                else if (st.Handshakes.TryGetValue(jKey, out h))
                {
                    c.H = h;
                    c.Req = JObject.Parse(st.Crypto.Decrypt(body, h.Key3));
                }
                else if (jKey == Crypto.KeyId(st.Key1))
                {
                    c.Req = JObject.Parse(Crypto.Field(body, "jData"));
                }
                else if (jKey.Length > 64)
                {
                    c.Raw = st.Crypto.Decrypt(body);
                }
                else
                {
                    return Expired();
                }
            }
            bool allowed = entry.Key == Auth.None || (entry.Key == Auth.Key1 && c.Raw != null) || (entry.Key == Auth.Pre && c.H != null)
                || (entry.Key == Auth.Session && c.S != null) || (entry.Key == Auth.Any && (c.S != null || c.H != null));
            return allowed ? entry.Value(c) : Expired();
        }

        private static JObject Expired()
        {
            return No("Session Expired");
        }

        private static JObject Ok(JObject fields = null)
        {
            JObject o = new JObject { ["stat"] = "Ok" };
            if (fields != null)
            {
                o.Merge(fields);
            }
            return o;
        }

        private static JObject No(string message)
        {
            return new JObject { ["stat"] = "Not_Ok", ["Emsg"] = message, ["emsg"] = message };
        }

        private static JArray Rows(IEnumerable<JObject> rows)
        {
            JArray array = new JArray(rows.Select(r => Ok(r)));
            return array.Count > 0 ? array : new JArray(No("No Data"));
        }

        /// <summary>
        /// Reads a request field by any of its names, ignoring case; "" when absent.
        /// </summary>
        private static string Str(JObject o, params string[] names)
        {
            foreach (string name in names)
            {
                JToken t = o.GetValue(name, StringComparison.OrdinalIgnoreCase);
                if (t != null && t.Type != JTokenType.Null)
                {
                    return t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
                }
            }
            return "";
        }

        private static double Num(JObject o, params string[] names)
        {
            double value;
            return double.TryParse(Str(o, names), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static string Random(int digits)
        {
            return string.Concat(Enumerable.Range(0, digits).Select(i => RandomNumberGenerator.GetInt32(10).ToString(CultureInfo.InvariantCulture)));
        }

        private static string Hex(int bytes)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
        }

        private static string Now(string format)
        {
            return DateTime.Now.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
