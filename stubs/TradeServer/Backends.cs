// Stands in for ProTrade's other backends: content server, data connector, data server, admin server, SSO pages, brokerage calculator, back-office SOAP service, pre-login feeds and charts data server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed partial class Backends
    {
        private sealed class Call
        {
            public HttpContext C;
            public JObject Req;
            public string[] Args;

            public string Arg(int i) => i < Args.Length ? Args[i] : "";
        }

        private readonly Store st;
        private readonly Dictionary<string, DateTime> tokens = new Dictionary<string, DateTime>();
        private readonly List<JObject> registrations = new List<JObject>(), queries = new List<JObject>();
        private readonly Dictionary<string, Func<Call, Reply>> content = Table(), trkd = Table(), dataServer = Table(), charts = Table();

        public Backends(Store store)
        {
            st = store;
            content["api/noquoteapi/market/getallindicesdataNQ"] = Indices;
            content["api/noquoteapi/market/getindicestodayconstituentsNQ"] = Constituents;
            content["api/content/search/symbol"] = c => R(Search(c.Req));
            content["api/trkd/dashboard/getdashboard"] = c => R(Dashboard());
            trkd["api/auth/getAccessToken"] = c => R(new JObject { ["status"] = "SUCCESS", ["code"] = 200, ["data"] = new JObject { ["token"] = NewToken(), ["expiresIn"] = (int)st.Seed["tokenSeconds"] } });
            trkd["api/market/getGlobalMarket"] = c => R(Success(Markets("globalMarkets")));
            trkd["api/market/getIndianMarket"] = c => R(Success(Markets("indianMarkets")));
            trkd["api/market/getIndianEquities"] = c => R(Success(new JArray(st.Scrips.Where(s => !s.Derivative && s.Exch == "NSE").Select(s => Row(s.Name, s.Ltp, s.Change)))));
            trkd["api/market/getFiiDii/fii"] = c => R(Success(FiiDii(true)));
            trkd["api/market/getFiiDii/dii"] = c => R(Success(FiiDii(false)));
            charts["report/getindicatorsforprotrade"] = Indicators;
            AddResearch();
            AddThemes();
            AddScanners();
        }

        public void Map(WebApplication app)
        {
            app.MapPost("/pronorrivan/{**path}", (HttpContext c, string path) => Answer(c, () => Routed(c, path, content, ContentKey)));
            app.MapGet("/pronorrivan/story/{id}", (HttpContext c, string id) => Story(c, id));
            app.MapMethods("/TRKDConnect/{**path}", new[] { "GET", "POST" }, (HttpContext c, string path) => Answer(c, () => Routed(c, path, trkd, Bearer)));
            app.MapPost("/finspotdataserver/{**path}", (HttpContext c, string path) => Answer(c, () => Routed(c, path, dataServer, Bearer)));
            app.MapGet("/finspotdataserver/{**path}", (HttpContext c, string path) => ReportFile(c, path));
            app.MapMethods("/content/webserver/api/content/{**path}", new[] { "GET", "POST" }, (HttpContext c, string path) => Answer(c, () => Admin(c, path)));
            app.MapGet("/trade/sso/{page}", (HttpContext c, string page) => Sso(c, page));
            app.MapGet("/PaymentGateway_BRK/Main/BrokerageCalculation.jsp", (Func<HttpContext, Task>)Brokerage);
            app.MapPost("/ReportsApi/Service1.svc", (Func<HttpContext, Task>)Soap);
            app.MapGet("/ReportsApi/Download/{file}", (HttpContext c, string file) => Pdf(c, file));
            app.MapGet("/Stock/{action}", (HttpContext c, string action) => Answer(c, () => Accord(c, action)));
            app.MapGet("/News/GetNewsSection", (Func<HttpContext, Task>)(c => Answer(c, () => Accord(c, "GetNewsSection"))));
            app.MapPost("/dataserver/{**path}", (HttpContext c, string path) => Answer(c, () => Routed(c, path.Split(';')[0], charts, x => null)));
        }

        private sealed class Reply
        {
            public int Code = 200;
            public JToken Body;
        }

        private static Reply R(JToken body, int code = 200)
        {
            return new Reply { Body = body, Code = code };
        }

        private static Dictionary<string, Func<Call, Reply>> Table()
        {
            return new Dictionary<string, Func<Call, Reply>>(StringComparer.OrdinalIgnoreCase);
        }

        private async Task Answer(HttpContext c, Func<Task<Reply>> run)
        {
            Reply reply = await run();
            c.Response.StatusCode = reply.Code;
            c.Response.ContentType = "application/json";
            await c.Response.WriteAsync(reply.Body.ToString(Formatting.None));
        }

        /// <summary>
        /// Runs the handler whose path is the longest leading part of the request path; the rest of
        /// the path (empty parts, from doubled slashes, dropped) are its arguments. The gate answers
        /// first when it refuses the caller.
        /// </summary>
        private async Task<Reply> Routed(HttpContext c, string path, Dictionary<string, Func<Call, Reply>> table, Func<HttpContext, Reply> gate)
        {
            JObject req = await Body(c);
            string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            lock (st.Sync)
            {
                for (int n = parts.Length; n > 0; n--)
                {
                    if (table.TryGetValue(string.Join("/", parts, 0, n), out Func<Call, Reply> run))
                    {
                        return gate(c) ?? run(new Call { C = c, Req = req, Args = parts.Skip(n).ToArray() });
                    }
                }
                return gate(c) ?? R(Fail(404, "Unknown " + path), 404);
            }
        }

        private Reply ContentKey(HttpContext c)
        {
            return c.Request.Headers["api-key"] == Key("content") ? null : R(new JObject { ["status"] = "FAILURE", ["code"] = 401, ["message"] = "Invalid api key" }, 401);
        }

        /// <summary>
        /// The data connector and data server take the token that the connector's access-token call
        /// hands out, as a bearer token; that call itself takes the API key, and the connector's
        /// static data files take nothing.
        /// </summary>
        private Reply Bearer(HttpContext c)
        {
            if (Regex.IsMatch(c.Request.Path.Value, "/data/[^/]+\\.json$"))
            {
                return null;
            }
            if (c.Request.Path.Value.EndsWith("api/auth/getAccessToken", StringComparison.OrdinalIgnoreCase))
            {
                return c.Request.Headers["API_KEY"] == Key("trkd") ? null : R(Fail(401, "Invalid api key"), 401);
            }
            return Live(((string)c.Request.Headers["Authorization"] ?? "").Replace("Bearer ", "")) ? null : R(Fail(510, "Token expired"), 510);
        }

        private string NewToken()
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = DateTime.UtcNow.AddSeconds((double)st.Seed["tokenSeconds"]);
            return token;
        }

        private bool Live(string token)
        {
            return tokens.TryGetValue(token ?? "", out DateTime until) && DateTime.UtcNow <= until;
        }

        private static JObject Fail(int code, string message)
        {
            return new JObject { ["status"] = "ERROR", ["code"] = code, ["error"] = message, ["message"] = message };
        }

        /// <summary>
        /// A JSON body, whatever content type it came under, or else form fields.
        /// </summary>
        private static async Task<JObject> Body(HttpContext c)
        {
            string text = await new StreamReader(c.Request.Body).ReadToEndAsync();
            if (text.TrimStart().StartsWith("{"))
            {
                return JObject.Parse(text);
            }
            return new JObject(QueryHelpers.ParseQuery(text).Select(f => new JProperty(f.Key, f.Value.ToString())));
        }

        private string Key(string name)
        {
            return (string)st.Seed["apiKeys"][name];
        }

        private static string F(double value)
        {
            return value.ToString("F2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A value that drifts through the day around its close, the same for everyone asking.
        /// </summary>
        private static double Drift(string name, double close)
        {
            int minute = (int)DateTime.Now.TimeOfDay.TotalMinutes;
            return Math.Round(close * (1 + Math.Sin(minute / 37.0 + name.Sum(ch => ch)) / 100), 2);
        }

        private Reply Indices(Call c)
        {
            return R(new JObject
            {
                ["status"] = "SUCCESS", ["code"] = 200,
                ["data"] = new JObject(st.Indices.Where(i => Wanted((string)c.Req["exchange_segment"], i.Seg)).Select(i => new JProperty(i.Name, new JObject
                {
                    ["omtkn"] = i.Name, ["exseg"] = i.Seg, ["tsym"] = i.Name, ["advance"] = i.Members.Count(m => m.Ltp > m.Close).ToString(),
                    ["decline"] = i.Members.Count(m => m.Ltp < m.Close).ToString(), ["neutral"] = i.Members.Count(m => m.Ltp == m.Close).ToString()
                })))
            });
        }

        private Reply Constituents(Call c)
        {
            MarketIndex index = st.FindIndex((string)c.Req["index_name"]);
            return index == null ? R(new JObject { ["status"] = "FAILURE", ["code"] = 404, ["message"] = "Index not found" })
                : R(new JObject { ["status"] = "SUCCESS", ["code"] = 200, ["data"] = new JArray(index.Members.Select(m => new JObject { ["omtkn"] = m.Token, ["exseg"] = m.Seg, ["tsym"] = m.Tsym })) });
        }

        private JObject Dashboard()
        {
            return new JObject
            {
                ["status"] = "SUCCESS", ["code"] = 200,
                ["data"] = new JArray(st.Seed["messages"].Select(m => new JObject { ["headline"] = (string)m["text"], ["exchange"] = (string)m["exch"], ["time"] = DateTime.Now.AddMinutes((double)m["time"]).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) }))
            };
        }

        private static bool Wanted(string given, string segment)
        {
            return string.IsNullOrEmpty(given) || given.Split(',', '|').Contains(segment);
        }

        /// <summary>
        /// The symbol search in its Elasticsearch form: hits among the allowed segments whose
        /// symbol, trading symbol or name holds the keyword, narrowed by the search type.
        /// </summary>
        private JObject Search(JObject req)
        {
            string keyword = ((string)req["keyword"] ?? "").Trim(), type = (string)req["searchType"] ?? "ALL";
            List<string> allowed = (req["allowedExchange"] as JArray ?? new JArray()).Select(e => (string)e).ToList();
            List<Scrip> found = keyword.Length == 0 ? new List<Scrip>() : st.Scrips.Where(s => (allowed.Count == 0 || allowed.Contains(s.Seg))
                && (type.StartsWith("ALL") || (type == "EQUITY" && !s.Derivative) || (type == "DERIVATIVE" && s.Derivative) || (type == "EXERCISE" && s.Derivative))
                && (s.Symbol.StartsWith(keyword, StringComparison.OrdinalIgnoreCase) || s.Tsym.StartsWith(keyword, StringComparison.OrdinalIgnoreCase) || s.Name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            return new JObject
            {
                ["_shards"] = new JObject { ["total"] = 1, ["successful"] = 1, ["failed"] = 0 },
                ["hits"] = new JObject
                {
                    ["total"] = found.Count,
                    ["hits"] = new JArray(found.Select(s => new JObject
                    {
                        ["_source"] = new JObject
                        {
                            ["company_name"] = s.Name, ["symbol"] = s.Tsym, ["symbol_description"] = s.Name, ["scrip_token"] = s.Token, ["exchange_segment"] = s.Seg,
                            ["option_type"] = s.Opt, ["series"] = s.Series, ["strike_price"] = ((long)(s.Strike * (s.Seg == "cde_fo" ? 10000 : 100))).ToString(),
                            ["expiry_date"] = s.Expiry == null ? "-" : new DateTimeOffset(s.Expiry.Value).ToUnixTimeSeconds().ToString()
                        }
                    }))
                }
            };
        }

        private static JObject Success(JToken data)
        {
            return new JObject { ["status"] = "SUCCESS", ["code"] = 200, ["data"] = data, ["message"] = "" };
        }

        private static JObject Row(string name, double price, double change)
        {
            return new JObject
            {
                ["name"] = name, ["date"] = DateTime.Now.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture), ["time"] = DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture),
                ["last_price"] = F(price), ["net_change"] = F(change)
            };
        }

        private JObject Markets(string key)
        {
            return new JObject(((JObject)st.Seed[key]).Properties().Select(p => new JProperty(p.Name, Rows((JArray)p.Value))));
        }

        private static JArray Rows(JArray seed)
        {
            return new JArray(seed.Select(m =>
            {
                double close = (double)m["close"], price = Drift((string)m["name"], close);
                JObject row = Row((string)m["name"], price, price - close);
                if (m["region"] != null)
                {
                    row["region"] = m["region"];
                }
                return row;
            }));
        }

        /// <summary>
        /// Ten trading days of institutional flows, each day's figures fixed by its date.
        /// </summary>
        private static JArray FiiDii(bool foreign)
        {
            JArray rows = new JArray();
            for (DateTime day = DateTime.Today.AddDays(-1); rows.Count < 10; day = day.AddDays(-1))
            {
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                {
                    continue;
                }
                Random r = new Random(day.DayOfYear * (foreign ? 7 : 13) + day.Year);
                double eqBuy = 8000 + r.Next(0, 6000), eqSell = 8000 + r.Next(0, 6000), debtBuy = 1000 + r.Next(0, 2000), debtSell = 1000 + r.Next(0, 2000);
                rows.Add(new JObject
                {
                    ["date"] = day.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture), ["EQGrossPurchase"] = F(eqBuy), ["EQGrossSales"] = F(eqSell), ["EQNetPurchaseSales"] = F(eqBuy - eqSell),
                    ["DebtGrossPurchase"] = F(debtBuy), ["DebtGrossSales"] = F(debtSell), ["DebtNetPurchaseSales"] = F(debtBuy - debtSell)
                });
            }
            return rows;
        }

        private async Task<Reply> Admin(HttpContext c, string path)
        {
            if (c.Request.Headers["api-key"] != Key("admin"))
            {
                return R(new JObject { ["status"] = "FAILURE", ["code"] = 401, ["message"] = "Invalid api key" }, 401);
            }
            JObject req = await Body(c);
            lock (st.Sync)
            {
                if (path == "authentication/getaccesstoken")
                {
                    return R(new JObject { ["status"] = "SUCCESS", ["code"] = 200, ["data"] = new JObject { ["token"] = NewToken() } });
                }
                bool secure = path.StartsWith("tradequeries") || path.StartsWith("mailbox") || path.StartsWith("tpingeneration");
                if (secure && !Live(c.Request.Headers["x-access-token"]))
                {
                    return R(new JObject { ["status"] = "FAILURE", ["code"] = 401, ["message"] = "Invalid or expired access token" });
                }
                User u = st.Users.Values.FirstOrDefault(x => string.Equals(x.Uid, (string)req["userid"], StringComparison.OrdinalIgnoreCase));
                switch (path)
                {
                    case "maintenance/getmaintenance":
                        return R(new JObject { ["status"] = "SUCCESS", ["data"] = st.Seed["maintenance"].DeepClone() });
                    case "activitymaintenance/getactivitymaintenance":
                        return R(new JObject
                        {
                            ["status"] = "SUCCESS",
                            ["data"] = new JArray(new[] { (string)req["segment"], (string)req["targetSegment"] }.Select(s => (string)st.Seed["activityMaintenance"][req["activityType"] + ":" + s])
                                .Select(m => new JObject { ["status"] = m == null ? "0" : "1", ["message"] = m ?? "" }))
                        });
                    case "tradequeries/gettradequeries":
                        return R(new JObject { ["code"] = 200, ["data"] = st.Seed["queries"].DeepClone() });
                    case "tradequeries/sendtradequeries":
                        if (u == null || string.IsNullOrWhiteSpace((string)req["query"] ?? (string)req["message"] ?? (string)req["sub_query_type"]))
                        {
                            return R(new JObject { ["code"] = 400, ["data"] = "Please describe your query" });
                        }
                        JObject ticket = new JObject(req) { ["ticket"] = "Q" + (queries.Count + 1001) };
                        queries.Add(ticket);
                        st.Mail(u, "Query " + ticket["ticket"], "Your query has been registered");
                        return R(new JObject { ["code"] = 200, ["data"] = "Your query has been registered, ticket " + ticket["ticket"] });
                    case "mailbox/getmailbox":
                        DateTime from = Day((string)req["start_date"], DateTime.MinValue), to = Day((string)req["end_date"], DateTime.MaxValue.AddDays(-1)).AddDays(1);
                        return R(new JObject
                        {
                            ["code"] = 200,
                            ["data"] = new JArray(st.Outbox.Where(m => u != null && (string)m["uid"] == u.Uid && (DateTime)m["time"] >= from && (DateTime)m["time"] < to)
                                .Select(m => new JObject { ["message"] = m["subject"] + ": " + m["body"], ["updatedAt"] = ((DateTime)m["time"]).ToString("yyyy-MM-dd HH:mm:ss.fff zzz", CultureInfo.InvariantCulture).Remove(26, 1) }))
                        });
                    case "tpingeneration/tpingeneration":
                        string tpin = (string)req["tpin"] ?? "";
                        bool valid = u != null && u.Accounts.Contains((string)req["accountid"]) && Regex.IsMatch(tpin, "^[0-9]{4}$");
                        return R(new JObject
                        {
                            ["code"] = valid ? 200 : 510, ["message"] = valid ? "OK" : "TPIN must be 4 digits for your own account",
                            ["data"] = new JObject { ["GenerateTpinResult"] = valid ? "1" : "" }
                        });
                    case "category/getcategory/product_type":
                        return R(st.Seed["productTypes"].DeepClone());
                    case "newuser/insertnewuser":
                        string mobile = (string)req["mobile"] ?? (string)req["mobileNo"] ?? "", email = (string)req["email"] ?? "";
                        if (!Regex.IsMatch(mobile, "^[0-9]{10}$") || !email.Contains("@") || registrations.Any(x => (string)x["email"] == email))
                        {
                            return R(new JObject { ["status"] = "FAILURE", ["code"] = 400, ["message"] = "Enter a 10 digit mobile number and a new e-mail address" });
                        }
                        registrations.Add(req);
                        return R(new JObject { ["status"] = "SUCCESS", ["code"] = 200, ["message"] = "Thank you, our team will contact you" });
                    default:
                        return R(new JObject { ["status"] = "FAILURE", ["code"] = 404, ["message"] = "Unknown " + path }, 404);
                }
            }
        }

        private static DateTime Day(string text, DateTime otherwise)
        {
            return DateTime.TryParseExact(text ?? "", new[] { "yyyy-MM-dd", "dd-MM-yyyy", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day) ? day : otherwise;
        }

        /// <summary>
        /// The single-sign-on pages: the page shows the session user's figures.
        /// </summary>
        private Task Sso(HttpContext c, string page)
        {
            return WebPage(c, u => new KeyValuePair<string, IEnumerable<string>>(
                new Dictionary<string, string> { ["ssodp"] = "DP holdings", ["ssobp"] = "Buying power", ["ssoft"] = "Fund transfer", ["ssofw"] = "Fund withdrawal", ["ssoln"] = "Lien", ["ssoul"] = "Unlien", ["ssoisft"] = "Inter-segment transfer" }
                    .TryGetValue(page, out string t) ? t : null,
                page == "ssodp" ? u.Holdings.Select(h => h.Isin + ": " + (h.Qty - h.Used - h.Blocked) + " free, " + h.Blocked + " blocked")
                    : ((JObject)st.Seed["limitSegments"]).Properties().Select(p => p.Name + ": " + F(st.Available(u, p.Name)) + " available")));
        }

        /// <summary>
        /// The brokerage calculator: the charges on the order in the query string (at the last
        /// price for market orders), intraday products at a capped rate, delivery at its own.
        /// </summary>
        private Task Brokerage(HttpContext c)
        {
            Func<string, string> q = name => (string)c.Request.Query[name] ?? "";
            return WebPage(c, u =>
            {
                Scrip s = st.Find(q("exch"), q("tkn"));
                double.TryParse(q("qty"), NumberStyles.Float, CultureInfo.InvariantCulture, out double qty);
                double.TryParse(q("pt") == "MKT" || q("pt") == "SL-M" ? q("ltp") : q("price"), NumberStyles.Float, CultureInfo.InvariantCulture, out double price);
                if (s == null || qty <= 0 || price <= 0)
                {
                    return new KeyValuePair<string, IEnumerable<string>>("Brokerage", new[] { "Give a scrip, quantity and price" });
                }
                JObject rate = (JObject)st.Seed["brokerage"];
                bool delivery = q("prdcode") == "CNC", buy = q("type") == "B";
                double value = qty * price, fee = delivery ? value * (double)rate["deliveryPercent"] / 100 : Math.Min((double)rate["max"], value * (double)rate["intradayPercent"] / 100);
                double stt = delivery || !buy ? value * (double)rate[delivery ? "sttDeliveryPercent" : "sttIntradayPercent"] / 100 : 0, exchange = value * (double)rate["exchangePercent"] / 100;
                double gst = (fee + exchange) * (double)rate["gstPercent"] / 100, stamp = buy ? value * (double)rate["stampPercent"] / 100 : 0;
                return new KeyValuePair<string, IEnumerable<string>>("Brokerage for " + (buy ? "buying " : "selling ") + qty + " " + s.Tsym + " at " + s.P(price), new[]
                {
                    "Turnover: " + F(value), "Brokerage: " + F(fee), "STT: " + F(stt), "Exchange charges: " + F(exchange), "GST: " + F(gst), "Stamp duty: " + F(stamp),
                    "Total charges: " + F(fee + stt + exchange + gst + stamp)
                });
            });
        }

        /// <summary>
        /// A web page for the live session that the OM session token and user in the query string
        /// name, titled and listed by the view (no title: no such page).
        /// </summary>
        private async Task WebPage(HttpContext c, Func<User, KeyValuePair<string, IEnumerable<string>>> view)
        {
            string body;
            lock (st.Sync)
            {
                Session s = st.Sessions.Values.FirstOrDefault(x => x.OmToken != null && x.OmToken == c.Request.Query["token"] && string.Equals(x.User.Uid, c.Request.Query["sLoginId"], StringComparison.OrdinalIgnoreCase));
                KeyValuePair<string, IEnumerable<string>> page = s == null ? default : view(s.User);
                c.Response.StatusCode = s == null ? 401 : page.Key == null ? 404 : 200;
                body = s == null ? "<html><body><p>Session expired, please log in again.</p></body></html>"
                    : "<html><body><h3>" + WebUtility.HtmlEncode(page.Key ?? "No such page") + " - " + WebUtility.HtmlEncode(s.User.Uid) + "</h3><ul>"
                        + string.Concat(page.Value.Select(l => "<li>" + WebUtility.HtmlEncode(l) + "</li>")) + "</ul></body></html>";
            }
            c.Response.ContentType = "text/html";
            await c.Response.WriteAsync(body);
        }

        /// <summary>
        /// The back-office reports as SOAP 1.1: the SOAPAction names the report, the body the
        /// service credentials and client; the result is "header~[rows]" built from the client's
        /// trades, positions, holdings and fund movements.
        /// </summary>
        private async Task Soap(HttpContext c)
        {
            string xml = await new StreamReader(c.Request.Body).ReadToEndAsync();
            string action = ((string)c.Request.Headers["SOAPAction"] ?? "").Trim('"');
            string method = action.Substring(action.LastIndexOf('/') + 1);
            Func<string, string> field = name => WebUtility.HtmlDecode(Regex.Match(xml, "<(?:\\w+:)?" + name + "(?:\\s[^>]*)?>([^<]*)<").Groups[1].Value);
            string result;
            lock (st.Sync)
            {
                JObject service = (JObject)st.Seed["boService"];
                User u = st.Users.Values.FirstOrDefault(x => x.Accounts.Any(a => string.Equals(a, field("tcClientcode"), StringComparison.OrdinalIgnoreCase)) || string.Equals(x.Uid, field("tcClientcode"), StringComparison.OrdinalIgnoreCase));
                if (field("tcUserid") != (string)service["user"] || field("tcUserpsw") != (string)service["password"])
                {
                    result = "Invalid service credentials";
                }
                else if (u == null)
                {
                    result = "No client " + field("tcClientcode");
                }
                else
                {
                    result = Report(method, u, Day(field("tcStartdate"), DateTime.MinValue), Day(field("tcEnddate"), DateTime.MaxValue.AddDays(-1)).AddDays(1));
                }
            }
            c.Response.ContentType = "text/xml";
            await c.Response.WriteAsync("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + method + "Response xmlns=\"http://tempuri.org/\"><"
                + method + "Result>" + WebUtility.HtmlEncode(result) + "</" + method + "Result></" + method + "Response></s:Body></s:Envelope>");
        }

        /// <summary>
        /// One report over the client's records between the dates (positions are today's, so they
        /// count only when the range holds today).
        /// </summary>
        private string Report(string method, User u, DateTime from, DateTime to)
        {
            List<Fill> fills = st.Fills.Where(f => f.O.Uid == u.Uid && f.Time >= from && f.Time < to).ToList();
            List<Position> positions = st.Positions.Where(p => p.Uid == u.Uid && DateTime.Now >= from && DateTime.Now < to).ToList();
            Func<DateTime, string> day = d => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            IEnumerable<JObject> rows;
            switch (method)
            {
                case "getFinancialstmt":
                    double balance = u.Funds["CASH"];
                    rows = u.FundTxns.Where(t => t["txnAmt"] != null && (DateTime)t["time"] >= from && (DateTime)t["time"] < to).Select(t =>
                    {
                        double amount = double.Parse((string)t["txnAmt"], CultureInfo.InvariantCulture) * ((string)t["kind"] == "FW" ? -1 : 1);
                        balance += amount;
                        return new JObject
                        {
                            ["DDTOFTRAN"] = day((DateTime)t["time"]), ["CVOUCHER"] = t["merRefNo"], ["CDESCRIPT"] = t["comments"], ["CEXCHANGE"] = t["segment"], ["CBANKCODE"] = u.Bank,
                            ["CCHEQUE"] = t["bankRefNo"], ["NDAMOUNT"] = F(amount < 0 ? -amount : 0), ["NCAMOUNT"] = F(amount > 0 ? amount : 0), ["NRUNNINGBALANCE"] = F(balance)
                        };
                    }).ToList();
                    break;
                case "getTranstatement":
                    rows = fills.Select(f => new JObject
                    {
                        ["CBOOKTYPE"] = "N", ["CEXCHCODE"] = f.O.S.Exch, ["COPERATION"] = f.O.Side == "B" ? "BUY" : "SELL", ["CPRODUCTDESCRIPTION"] = f.O.Product, ["CSCRIPCODE"] = f.O.S.Token,
                        ["CSCRIPNAME"] = f.O.S.Name, ["DDTOFTRAN"] = day(f.Time), ["NAMOUNT"] = F(f.Qty * f.Price), ["NFINALRATE"] = F(f.Price), ["NMARKETRATE"] = F(f.Price),
                        ["NQUANTITY"] = f.Qty.ToString(), ["NVALLAN"] = "0", ["STERMINAL"] = f.O.Source, ["CORDERNUMBER"] = f.O.Id, ["CORDERTIME"] = day(f.O.Placed),
                        ["CTRADENUMBER"] = f.Id, ["CTRADETIME"] = day(f.Time), ["CCTCLTERMINALID"] = "0"
                    });
                    break;
                case "getCapitalgainstmt":
                case "getProfitandloss":
                case "getGlobalDeriExp":
                    rows = positions.Where(p => method == "getGlobalDeriExp" ? p.S.Derivative : p.SellQty > 0).Select(p => new JObject
                    {
                        ["CSCRIPCODE"] = p.S.Token, ["CSCRIPNAME"] = p.S.Name, ["DBUYDATE"] = day(DateTime.Today), ["DSELLDATE"] = day(DateTime.Today), ["DEXPIRYDATE"] = p.S.ExpiryText,
                        ["NBUYQUANTITY"] = p.BuyQty.ToString(), ["NSELLQUANTITY"] = p.SellQty.ToString(), ["NSTOCKQUANTITY"] = p.Net.ToString(), ["NBUYNETRATE"] = F(p.BuyAvg),
                        ["NSELLNETRATE"] = F(p.SellAvg), ["NBOUGHTAMT"] = F(p.BuyAmt), ["NSALESAMT"] = F(p.SellAmt), ["NSHORTPRLO"] = F(p.Realised), ["NLONGPRLO"] = "0.00",
                        ["NPROFITLOSS"] = F(p.Realised), ["NPROLOSS"] = F(p.Realised + p.Unrealised), ["COPTIONTYPE"] = p.S.Opt, ["NSTRIKEPRICE"] = F(p.S.Strike), ["NMARKET"] = F(p.S.Ltp),
                        ["NMARKVALUE"] = F(p.Net * p.S.Ltp), ["NNETAVERAGE"] = F(p.Net > 0 ? p.NetBuyAvg : p.NetSellAvg), ["NNETQTY"] = p.Net.ToString(), ["NNETVALUE"] = F(p.SellAmt - p.BuyAmt),
                        ["NPURCHAVG"] = F(p.BuyAvg), ["NPURCHQTY"] = p.BuyQty.ToString(), ["NPURCHVALUE"] = F(p.BuyAmt), ["NSALESAVG"] = F(p.SellAvg), ["NSALESQTY"] = p.SellQty.ToString(), ["NSALESVALUE"] = F(p.SellAmt)
                    });
                    break;
                case "getDematDetails":
                    rows = u.Holdings.Select((h, i) => new JObject
                    {
                        ["NSERIAL"] = (i + 1).ToString(), ["CISINCODE"] = h.Isin, ["CSCRIPCODE"] = h.Scrips.First().Token, ["CSCRIPNAME"] = h.Scrips.First().Name, ["CEXCHCODE"] = h.Scrips.First().Exch,
                        ["CDPID"] = u.Dp, ["CDPCODE"] = u.Dp.Substring(0, 8), ["NRECQTY"] = h.Qty.ToString(), ["NGIVQTY"] = h.Used.ToString(), ["NDEMATTYPE"] = "1", ["CBOOKTYPE"] = "N",
                        ["DTRANSFERDATE"] = day(DateTime.Today), ["NSETTLEMENTNUMBER"] = DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture), ["CTRANSFERFLAG"] = "Y", ["CGIVDEPOSITORY"] = "CDSL"
                    });
                    break;
                case "getGetBillDetails":
                    rows = fills.Select(f => new JObject
                    {
                        ["CEXCHCODE"] = f.O.S.Exch, ["CBOOKTYPE"] = "N", ["CSCRIPCODE"] = f.O.S.Token, ["CSCRIPNAME"] = f.O.S.Name, ["DCREDITDATE"] = day(f.Time.Date.AddDays(1)),
                        ["NSETTLEMENT"] = f.Time.ToString("yyyyMMdd", CultureInfo.InvariantCulture), ["NCRQUANTITY"] = f.O.Side == "S" ? f.Qty.ToString() : "0", ["NCRAMOUNT"] = F(f.O.Side == "S" ? f.Qty * f.Price : 0),
                        ["NCRRATE"] = F(f.O.Side == "S" ? f.Price : 0), ["NDRQUANTITY"] = f.O.Side == "B" ? f.Qty.ToString() : "0", ["NDRAMOUNT"] = F(f.O.Side == "B" ? f.Qty * f.Price : 0)
                    });
                    break;
                case "getDigitalcontractnote":
                    List<string> notes = fills.Select(f => f.Time.Date).Distinct().Select(d => "contracts\\" + u.Uid + "_" + d.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".pdf").ToList();
                    return notes.Count == 0 ? "No Data" : "CONTRACT NOTES~" + string.Join(",", notes);
                case "getForm10Db":
                    rows = fills.Select(f => f.Time.Date).Distinct().Select(d => new JObject { ["pdf_lik"] = "form10db\\" + u.Uid + "_" + d.ToString("yyyy", CultureInfo.InvariantCulture) + ".pdf" }).GroupBy(r => (string)r["pdf_lik"]).Select(g => g.First());
                    break;
                default:
                    return "Unknown report " + method;
            }
            JArray array = new JArray(rows);
            return method.Substring(3).ToUpperInvariant() + "~" + array.ToString(Formatting.None);
        }

        private async Task Pdf(HttpContext c, string file)
        {
            Match m = Regex.Match(file, "^(\\w+)_(\\d{4,8})\\.pdf$");
            string text;
            lock (st.Sync)
            {
                List<Fill> fills = m.Success ? st.Fills.Where(f => f.O.Uid == m.Groups[1].Value && f.Time.ToString(m.Groups[2].Length == 8 ? "yyyyMMdd" : "yyyy", CultureInfo.InvariantCulture) == m.Groups[2].Value).ToList() : new List<Fill>();
                text = fills.Count == 0 ? null : string.Join("\n", fills.Select(f => f.Id + " " + (f.O.Side == "B" ? "BUY " : "SELL ") + f.Qty + " " + f.O.S.Tsym + " @ " + f.O.S.P(f.Price)));
            }
            await WritePdf(c, text);
        }

        /// <summary>
        /// A one-page PDF with the text's lines, or 404 when there is no text.
        /// </summary>
        private static async Task WritePdf(HttpContext c, string text)
        {
            if (text == null)
            {
                c.Response.StatusCode = 404;
                return;
            }
            string stream = "BT /F1 10 Tf 40 800 Td (" + text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\n", ") Tj T* (") + ") Tj ET";
            c.Response.ContentType = "application/pdf";
            await c.Response.WriteAsync("%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Contents 4 0 R>>endobj\n4 0 obj<</Length "
                + stream.Length + ">>stream\n" + stream + "\nendstream endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n");
        }

        /// <summary>
        /// The pre-login feeds: live indices, advance/decline of an index, stock feeds, the top
        /// indices and the news section, checked against the token in the query string.
        /// </summary>
        private static JObject AccordTable(IEnumerable<JObject> rows)
        {
            return new JObject { ["Table"] = new JArray(rows) };
        }

        private async Task<Reply> Accord(HttpContext c, string action)
        {
            if (c.Request.Query["token"] != Key("accord"))
            {
                return R(new JObject { ["Status"] = "FAILURE", ["Message"] = "Invalid token" }, 401);
            }
            string exch = (string)c.Request.Query["Exchg"] ?? (string)c.Request.Query["Exch"] ?? "";
            lock (st.Sync)
            {
                IEnumerable<MarketIndex> indices = st.Indices.Where(i => i.Seg == st.Segment(exch));
                switch (action)
                {
                    case "GetLiveIndices":
                        return R(AccordTable(indices.Select(i => new JObject
                        {
                            ["INDEX_NAME"] = i.Name, ["SYMBOL"] = i.Name, ["PRICE"] = Math.Round(i.Value, 2), ["CHANGE"] = i.Change, ["PER_CHANGE"] = i.PerChange, ["PREV_CLOSE"] = i.Close
                        })));
                    case "BSENSEPrice":
                        return R(AccordTable(indices.Take(1).Select(i => new JObject
                        {
                            ["SYMBOL"] = i.Name.Split(' ')[0].ToUpperInvariant(), ["PRICE"] = F(i.Value), ["ChangePer"] = F(i.Change), ["PER_CHANGE"] = F(i.PerChange)
                        })));
                    case "GetAdvanceDeclineDetails":
                        return R(AccordTable((indices.FirstOrDefault()?.Members ?? new List<Scrip>()).Select(s => new JObject
                        {
                            ["SYMBOL"] = s.Symbol, ["SCRIPCODE"] = s.Token, ["CLOSE_PRICE"] = s.Ltp, ["PREVCLOSE"] = s.Close, ["PERCHG"] = s.PerChange, ["VOLUME"] = s.Volume
                        })));
                    case "GetStocksFeeds":
                        MarketIndex index = exch == "NIFTIFIFTY" ? st.FindIndex("Nifty 50") : null;
                        IEnumerable<Scrip> scrips = index != null ? index.Members : st.Scrips.Where(s => s.Exch == exch && !s.Derivative);
                        return R(AccordTable(scrips.Select(s =>
                        {
                            bool nse = s.Exch == "NSE";
                            return new JObject
                            {
                                [nse ? "stk_exchng" : "STK_EXCHANGE"] = s.Exch, [nse ? "symbol" : "SYMBOL"] = s.Symbol, [nse ? "volume" : "Volume"] = s.Volume.ToString(),
                                [nse ? "netchg" : "NETCHG"] = Math.Round(s.Change, 2), ["CLOSE_PRICE"] = s.Ltp, ["PERCHG"] = s.PerChange, ["SCRIPCODE"] = s.Token, ["S_NAME"] = s.Name,
                                ["OPEN_PRICE"] = s.Open, ["HIGH_PRICE"] = s.High, ["LOW_PRICE"] = s.Low, ["PREVCLOSE"] = s.Close
                            };
                        })));
                    case "GetNewsSection":
                        int size = int.TryParse(c.Request.Query["PageSize"], out int n) ? n : 30;
                        return R(AccordTable(st.Seed["messages"].Take(size).Select(m =>
                        {
                            string at = DateTime.Now.AddMinutes((double)m["time"]).ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
                            return new JObject { ["Heading"] = (string)m["text"], ["Caption"] = (string)m["exch"] + " update", ["Details"] = "", ["Newsdate"] = at, ["NewsTime"] = at };
                        })));
                    default:
                        return R(new JObject { ["Status"] = "FAILURE", ["Message"] = "Unknown feed " + action }, 404);
                }
            }
        }
    }
}
