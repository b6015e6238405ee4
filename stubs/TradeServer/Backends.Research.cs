// Stands in for ProTrade's news and research data: the content server's news, developments and statements, the data connector's news, instrument search, screeners, peers, reports, quotes and country lists, and the data server's news filters, topics and report files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed partial class Backends
    {
        private const string Stamp = "yyyy-MM-dd HH:mm:ss";
        private const int PageSize = 10;
        private readonly DateTime started = DateTime.Now;
        private List<string> dataWatchlist;
        private List<JObject> filters;

        private void AddResearch()
        {
            dataWatchlist = st.Seed["dataWatchlist"].Select(i => (string)i).ToList();
            filters = st.Seed["newsFilters"].Select(f => (JObject)f.DeepClone()).ToList();
            content["api/trkd/chart/stockchart"] = StockChart;
            content["api/trkd/news/getnewspapernews"] = c => R(Success(new JArray(Items("news").OrderByDescending(NewsTime).Select(n => new JObject
            {
                ["title"] = n["headline"], ["datetime"] = NewsTime(n).ToString(Stamp, CultureInfo.InvariantCulture), ["source"] = n["source"],
                ["url"] = c.C.Request.Scheme + "://" + c.C.Request.Host + "/pronorrivan/story/" + n["id"]
            }))));
            content["api/trkd/news/newsstory"] = c => Story((string)c.Req["storyid"]) is JObject n
                ? R(new JObject { ["status"] = "SUCCESS", ["code"] = 200, ["headline"] = n["headline"], ["update_time"] = n["update_time"], ["data"] = n })
                : R(new JObject { ["status"] = "FAILURE", ["code"] = 404, ["message"] = "No story " + c.Req["storyid"] });
            content["api/trkd/news/getnewsbystock"] = c => OfScrip(c, "exchange", s => Headlines(Items("news").Where(n => n["symbols"].Any(x => (string)x == s.Symbol)), "-1", "-1"));
            content["api/trkd/significantdevelopments/getsignificantdata"] = c => OfScrip(c, "exchange_seg", s => Success(new JArray(Items("developments").Where(d => (string)d["symbol"] == s.Symbol)
                .OrderByDescending(d => (double)d["days"]).Select(d => new JObject
                {
                    ["headline"] = d["headline"], ["significance"] = d["significance"], ["description"] = d["description"], ["company_name"] = s.Name,
                    ["country"] = (string)Instrument(s.Symbol)?["country"] ?? "", ["date"] = started.AddDays((double)d["days"]).ToString(Stamp, CultureInfo.InvariantCulture)
                }))));
            content["api/trkd/fundamental/getfinancialstatementsdata"] = c => OfScrip(c, "exchange", s => Instrument(s.Symbol) is JObject i ? Financials(i)
                : new JObject { ["status"] = "FAILURE", ["code"] = 404, ["message"] = "No statements for " + s.Symbol });

            trkd["news/getgeneralnews"] = c => R(Headlines(Items("news"), c.Arg(0), c.Arg(1)));
            trkd["news/trkdgetwatchlistnews"] = c => R(Headlines(Items("news").Where(n => n["symbols"].Any(x => Watched((string)x))), c.Arg(0), c.Arg(1)));
            trkd["user/searchinstruments"] = trkd["MapStockSearch/searchinstruments"] = c => R(new JArray(Items("instruments")
                .Where(i => c.Arg(0).Length > 0 && Wanted(c.Arg(3), i) && (Of(i).Name + " " + Of(i).Symbol + " " + i["ric"]).IndexOf(c.Arg(0), StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(i => new JObject { ["id"] = i["id"], ["company_name"] = Of(i).Name, ["symbol"] = Of(i).Symbol, ["ric"] = i["ric"], ["exchange_segment"] = Of(i).Seg, ["country"] = i["country"] })));
            trkd["StockSearch/stocksearch"] = trkd["MapStockSearch/stocksearch"] = Screener;
            trkd["watchlist/trkdcreatewatchlistwithbulkdata"] = AddToWatchlist;
            trkd["fundamental/getratioreportofspecificinstrument"] = c => c.Arg(0).Split(',').Select(Instrument).Where(i => i != null).Select(Ratios).ToList() is List<JObject> rows && rows.Count > 0
                ? R(Success(new JArray(rows))) : R(Fail(404, "No instruments " + c.Arg(0)));
            trkd["researchreport/showreports"] = c => Reports(Items("reports"), c.Arg(0), c.Arg(1));
            trkd["researchreport/showreportsforwatchlist"] = c => Reports(Items("reports").Where(r => Watched((string)r["symbol"])), c.Arg(0), c.Arg(1));
            trkd["researchreport/showreportsforstock"] = c => Instrument(c.Arg(0)) is JObject i
                ? Reports(Items("reports").Where(r => (string)r["symbol"] == Of(i).Symbol), c.Arg(1), c.Arg(2)) : R(Fail(404, "No instrument " + c.Arg(0)));
            trkd["file/getstockquotebyric"] = QuoteByRic;
            trkd["data/country.json"] = c => R(new JArray(new[] { new JObject { ["code"] = "all", ["name"] = "All" } }.Concat(Items("countries").Select(x => new JObject { ["code"] = x["code"], ["name"] = x["name"] }))));
            trkd["data/country_currency_map.json"] = c => R(new JObject(Items("countries").Select(x => new JProperty((string)x["code"], x["culture"]))));

            dataServer["userfilter/getfilter"] = c => R(Success(new JArray(filters)));
            dataServer["userfilter/addfilter"] = c => SaveFilter(c.Req, null);
            dataServer["userfilter/editfilter"] = c => filters.FirstOrDefault(f => (string)f["id"] == (string)c.Req["id"]) is JObject old ? SaveFilter(c.Req, old) : R(Fail(404, "No filter " + c.Req["id"]));
            dataServer["userfilter/deletefilter"] = c => filters.RemoveAll(f => (string)f["id"] == c.Arg(0)) > 0 ? R(Success(new JObject { ["id"] = c.Arg(0) })) : R(Fail(404, "No filter " + c.Arg(0)));
            dataServer["news/searchnewsbyfilter"] = c => R(Headlines(Items("news").Where(n => Matches(n, RawBody(c))), c.Arg(0), c.Arg(1)));
            dataServer["news/getalltopics"] = c => R(Success(st.Seed["newsTopics"].DeepClone()));
            dataServer["researchreport/searchreports"] = c => Reports(Items("reports").Where(r => (r["heading"] + " " + Of(Instrument((string)r["symbol"])).Name + " " + r["symbol"])
                .IndexOf(c.Arg(0), StringComparison.OrdinalIgnoreCase) >= 0), c.Arg(1), c.Arg(2));
        }

        /// <summary>
        /// The search's terms in order, each a topic code or free text found in the headline or
        /// story; a term's AND / OR / NOT joins it to what the terms before it matched.
        /// </summary>
        private static bool Matches(JObject news, string terms)
        {
            bool? matched = null;
            foreach (JToken term in terms.TrimStart().StartsWith("[") ? JArray.Parse(terms) : new JArray())
            {
                string text = (string)term["text"] ?? "", code = (string)(term["newsTopicField"] as JObject)?["Code"];
                bool hit = code != null && !(bool)term["isFreeText"] ? news["topics"].Any(t => (string)t == code)
                    : (news["headline"] + " " + news["story"]).IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
                string join = (string)term["selectedPosition"];
                matched = matched == null ? hit : join == "OR" ? matched.Value || hit : matched.Value && (join == "NOT" ? !hit : hit);
            }
            return matched ?? false;
        }

        /// <summary>
        /// The request body as sent (the data server's search takes a JSON array, not fields).
        /// </summary>
        private static string RawBody(Call c)
        {
            c.C.Request.Body.Position = 0;
            using (MemoryStream copy = new MemoryStream())
            {
                c.C.Request.Body.CopyToAsync(copy).Wait();
                return Encoding.UTF8.GetString(copy.ToArray());
            }
        }

        private IEnumerable<JObject> Items(string name)
        {
            return st.Seed[name].Cast<JObject>();
        }

        private DateTime NewsTime(JObject n)
        {
            return started.AddMinutes((double)n["minutes"]);
        }

        private JObject Story(string id)
        {
            JObject n = Items("news").FirstOrDefault(x => (string)x["id"] == id);
            return n == null ? null : new JObject
            {
                ["story_id"] = n["id"], ["headline"] = n["headline"], ["source"] = n["source"], ["story"] = n["story"], ["urn"] = "urn:newsml:" + n["id"],
                ["update_time"] = NewsTime(n).ToString(Stamp, CultureInfo.InvariantCulture)
            };
        }

        private async Task Story(HttpContext c, string id)
        {
            string html;
            lock (st.Sync)
            {
                JObject n = Story(id);
                html = n == null ? null : "<html><body><h3>" + WebUtility.HtmlEncode((string)n["headline"]) + "</h3><p>" + WebUtility.HtmlEncode((string)n["update_time"]) + "</p>"
                    + string.Concat(((string)n["story"]).Split("    ").Select(p => "<p>" + WebUtility.HtmlEncode(p) + "</p>")) + "</body></html>";
            }
            c.Response.StatusCode = html == null ? 404 : 200;
            c.Response.ContentType = "text/html";
            await c.Response.WriteAsync(html ?? "<html><body><p>No such story.</p></body></html>");
        }

        /// <summary>
        /// Items newest first, newer than the first cursor and older than the second, where "-1"
        /// leaves that side open; one page at a time.
        /// </summary>
        private static IEnumerable<JObject> Page(IEnumerable<JObject> items, Func<JObject, DateTime> time, string newer, string older)
        {
            Func<string, DateTime?> at = s => DateTime.TryParseExact(s, Stamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t) ? t : (DateTime?)null;
            DateTime? after = at(newer), before = at(older);
            return items.Where(i => (after == null || time(i) > after) && (before == null || time(i) < before)).OrderByDescending(time).Take(PageSize);
        }

        private JObject Headlines(IEnumerable<JObject> news, string newer, string older)
        {
            return Success(new JObject { ["headlines"] = new JArray(Page(news, NewsTime, newer, older).Select(n => { JObject s = Story((string)n["id"]); s.Remove("story"); return s; })) });
        }

        private Reply OfScrip(Call c, string exchange, Func<Scrip, JObject> answer)
        {
            Scrip s = st.Find((string)c.Req[exchange] ?? "", (string)c.Req["ScripToken"] ?? "");
            return s == null ? R(new JObject { ["status"] = "FAILURE", ["code"] = 404, ["message"] = "Unknown scrip" }) : R(answer(s));
        }

        /// <summary>
        /// An instrument of the data connector by its id, RIC or symbol.
        /// </summary>
        private JObject Instrument(string key)
        {
            return Items("instruments").FirstOrDefault(i => (string)i["id"] == key || string.Equals((string)i["ric"], key, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Of(i).Symbol, key, StringComparison.OrdinalIgnoreCase));
        }

        private Scrip Of(JObject instrument)
        {
            return st.Find((string)instrument["exch"], (string)instrument["token"]);
        }

        private bool Watched(string symbol)
        {
            return dataWatchlist.Select(Instrument).Any(i => i != null && Of(i).Symbol == symbol);
        }

        private static bool Wanted(string country, JObject instrument)
        {
            return country.Length == 0 || country.Equals("all", StringComparison.OrdinalIgnoreCase) || country.Equals((string)instrument["country"], StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The instrument's ratios at its last price, under the column names screeners filter on.
        /// </summary>
        private JObject Ratios(JObject i)
        {
            Scrip s = Of(i);
            double ltp = s.Ltp, eps = (double)i["eps"], book = (double)i["book"];
            return new JObject
            {
                ["id"] = i["id"], ["company_name"] = s.Name, ["symbol"] = s.Symbol, ["ric"] = i["ric"], ["exchange_segment"] = s.Seg, ["country"] = i["country"], ["sector"] = i["sector"],
                ["last_price"] = ltp, ["net_change"] = Math.Round(s.Change, 2), ["percent_change"] = s.PerChange, ["volume"] = s.Volume, ["eps"] = eps,
                ["pe"] = Math.Round(ltp / eps, 2), ["pb"] = Math.Round(ltp / book, 2), ["roe"] = Math.Round(eps / book * 100, 2),
                ["dividend_yield"] = Math.Round((double)i["dividend"] / ltp * 100, 2), ["market_cap"] = Math.Round(ltp * (double)i["shares"])
            };
        }

        /// <summary>
        /// The instrument's ratios and the fields of the screener's field list.
        /// </summary>
        private JObject Screened(JObject i)
        {
            JObject r = Ratios(i);
            foreach (var f in ScannerFields)
            {
                r[f.Field] = f.Value(Of(i));
            }
            return r;
        }

        /// <summary>
        /// The stock screener: instruments of the country whose name holds the keyword and whose
        /// ratios meet the where clause, narrowed to the top or bottom of one column when asked,
        /// with the asked columns.
        /// </summary>
        private Reply Screener(Call c)
        {
            Func<JObject, bool> where;
            try
            {
                where = Condition.Parse((string)c.Req["where"] ?? "");
            }
            catch (FormatException e)
            {
                return R(Fail(400, e.Message));
            }
            string keyword = (string)c.Req["keywordSearch"] ?? "", aggregate = ((string)c.Req["aggregate"] ?? "").ToLowerInvariant(), column = (string)c.Req["aggregate_col"] ?? "";
            List<JObject> rows = Items("instruments").Where(i => Wanted((string)c.Req["country"] ?? "", i)).Select(Screened)
                .Where(r => ((string)r["company_name"] + " " + r["symbol"]).IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0).Where(where).ToList();
            if ((aggregate == "max" || aggregate == "min") && rows.Count > 0 && rows[0][column] != null)
            {
                double best = aggregate == "max" ? rows.Max(r => (double)r[column]) : rows.Min(r => (double)r[column]);
                rows = rows.Where(r => (double)r[column] == best).ToList();
            }
            IEnumerable<string> columns = ((string)c.Req["column"] ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0);
            return R(Success(new JArray(rows.Select(r => new JObject(new[] { "id", "company_name", "exchange_segment" }.Concat(columns).Distinct().Where(x => r[x] != null).Select(x => new JProperty(x, r[x])))))));
        }

        /// <summary>
        /// A screener's where clause: comparisons of columns, numbers and quoted text joined by
        /// &amp;&amp; and || with brackets; an empty clause lets every row through.
        /// </summary>
        private sealed class Condition
        {
            private readonly List<string> t;
            private int at;

            private Condition(string text)
            {
                t = Regex.Matches(text.Replace("%26", "&"), @"\(|\)|&&|\|\||[<>!=]=?|'[^']*'|[^\s()<>=!&|']+").Select(m => m.Value).ToList();
            }

            public static Func<JObject, bool> Parse(string text)
            {
                Condition p = new Condition(text);
                if (p.t.Count == 0)
                {
                    return r => true;
                }
                Func<JObject, bool> e = p.Either();
                if (p.at < p.t.Count)
                {
                    throw new FormatException("Unexpected " + p.t[p.at] + " in the condition");
                }
                return e;
            }

            private bool Next(string token)
            {
                bool found = at < t.Count && t[at] == token;
                at += found ? 1 : 0;
                return found;
            }

            private string Take()
            {
                if (at >= t.Count)
                {
                    throw new FormatException("The condition ends too soon");
                }
                return t[at++];
            }

            private Func<JObject, bool> Either()
            {
                Func<JObject, bool> left = Both();
                while (Next("||"))
                {
                    Func<JObject, bool> a = left, b = Both();
                    left = r => a(r) || b(r);
                }
                return left;
            }

            private Func<JObject, bool> Both()
            {
                Func<JObject, bool> left = Term();
                while (Next("&&"))
                {
                    Func<JObject, bool> a = left, b = Term();
                    left = r => a(r) && b(r);
                }
                return left;
            }

            private Func<JObject, bool> Term()
            {
                if (Next("("))
                {
                    Func<JObject, bool> inner = Either();
                    if (!Next(")"))
                    {
                        throw new FormatException("A bracket is not closed");
                    }
                    return inner;
                }
                string a = Take(), op = Take(), b = Take();
                if (!Regex.IsMatch(op, "^([<>]=?|[=!]=|=)$"))
                {
                    throw new FormatException("Unknown comparison " + op);
                }
                return r => Compare(Value(r, a), op, Value(r, b));
            }

            private static string Value(JObject row, string token)
            {
                return token.StartsWith("'") ? token.Trim('\'') : row[token] != null ? row[token].ToString() : token;
            }

            private static bool Compare(string a, string op, string b)
            {
                bool numbers = double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double x) & double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out double y);
                int order = numbers ? x.CompareTo(y) : string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
                switch (op)
                {
                    case ">": return order > 0;
                    case ">=": return order >= 0;
                    case "<": return order < 0;
                    case "<=": return order <= 0;
                    case "!=": return order != 0;
                    default: return order == 0;
                }
            }
        }

        private Reply AddToWatchlist(Call c)
        {
            List<string> known = ((string)c.Req["instruments"] ?? "").Split(',').Select(Instrument).Where(i => i != null).Select(i => (string)i["id"]).ToList();
            if (known.Count == 0)
            {
                return R(Fail(400, "No known instruments to add"));
            }
            dataWatchlist = dataWatchlist.Union(known).ToList();
            return R(Success(new JObject { ["watchlist_name"] = c.Req["watchlist_name"], ["instruments"] = new JArray(dataWatchlist) }));
        }

        private Reply QuoteByRic(Call c)
        {
            JObject i = Instrument(c.Arg(0));
            if (i == null)
            {
                JObject missing = Fail(404, "No quote for " + c.Arg(0));
                missing["data"] = "";
                return R(missing);
            }
            Scrip s = Of(i);
            double dividend = (double)i["dividend"];
            return R(Success(new JObject
            {
                ["id"] = i["id"], ["instrument_id"] = i["id"], ["company_name"] = s.Name, ["country"] = i["country"], ["update_time"] = s.LastTrade.ToString(Stamp, CultureInfo.InvariantCulture),
                ["last_price"] = s.Ltp, ["open_price"] = s.Open, ["high_price"] = s.High, ["low_price"] = s.Low, ["close_price"] = s.Close, ["netChange"] = Math.Round(s.Change, 2),
                ["perChange"] = s.PerChange, ["bid"] = s.Bid(0), ["ask"] = s.Ask(0), ["bidSize"] = s.Size(0, true), ["askSize"] = s.Size(0, false), ["volume"] = s.Volume,
                ["turnover"] = s.Turnover / 100.0, ["yield"] = Math.Round(dividend / s.Ltp * 100, 2), ["dividend"] = dividend, ["earnings"] = i["eps"],
                ["peRatio"] = Math.Round(s.Ltp / (double)i["eps"], 2), ["yearHigh"] = s.YearHigh, ["yearLow"] = s.YearLow, ["highestClose"] = s.Candles(1440, 365).Max(b => b.Close)
            }));
        }

        private Reply Reports(IEnumerable<JObject> reports, string newer, string older)
        {
            List<JObject> page = Page(reports, r => started.AddHours((double)r["hours"]), newer, older).Select(r =>
            {
                JObject i = Instrument((string)r["symbol"]);
                return new JObject
                {
                    ["id"] = r["id"], ["document_id"] = "D" + r["id"], ["document_name"] = r["symbol"] + "_" + r["id"] + ".pdf", ["heading"] = r["heading"], ["company_name"] = Of(i).Name,
                    ["ric"] = i["ric"], ["arrivalDate"] = started.AddHours((double)r["hours"]).ToString(Stamp, CultureInfo.InvariantCulture)
                };
            }).ToList();
            JObject reply = Success(new JArray(page));
            reply["least_update_time"] = page.Count > 0 ? page.Last()["arrivalDate"] : older;
            return R(reply);
        }

        /// <summary>
        /// A report's file, opened by the web view with the access token in the path; its figures
        /// are the instrument's at the time of asking.
        /// </summary>
        private async Task ReportFile(HttpContext c, string path)
        {
            string[] p = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string text = null;
            lock (st.Sync)
            {
                if (p.Length != 5 || !string.Equals(p[0] + "/" + p[1], "researchreport/downloadfile", StringComparison.OrdinalIgnoreCase) || !Live(p[4]))
                {
                    c.Response.StatusCode = p.Length == 5 ? 401 : 404;
                    return;
                }
                JObject r = Items("reports").FirstOrDefault(x => "D" + x["id"] == p[2] && x["symbol"] + "_" + x["id"] + ".pdf" == p[3]);
                if (r != null)
                {
                    JObject ratios = Ratios(Instrument((string)r["symbol"]));
                    text = r["heading"] + "\n" + ratios["company_name"] + " (" + ratios["ric"] + ")\nPrice " + ratios["last_price"] + ", P/E " + ratios["pe"] + ", P/B " + ratios["pb"]
                        + ", dividend yield " + ratios["dividend_yield"] + "%";
                }
            }
            await WritePdf(c, text);
        }

        private Reply SaveFilter(JObject req, JObject old)
        {
            string name = ((string)req["name"] ?? "").Trim();
            if (name.Length == 0 || filters.Any(f => f != old && string.Equals((string)f["name"], name, StringComparison.OrdinalIgnoreCase)))
            {
                return R(Fail(400, "Give the filter a name no other filter has"));
            }
            JObject saved = (JObject)req.DeepClone();
            saved["name"] = name;
            saved["id"] = old != null ? old["id"] : filters.Select(f => (int)f["id"]).DefaultIfEmpty(0).Max() + 1;
            if (old != null)
            {
                filters[filters.IndexOf(old)] = saved;
            }
            else
            {
                filters.Add(saved);
            }
            return R(Success(saved));
        }

        /// <summary>
        /// Income, balance sheet and cash flow over six years and six quarters, grown back from the
        /// instrument's latest revenue, margin, book value and share count.
        /// </summary>
        private static JObject Financials(JObject i)
        {
            double revenue = (double)i["revenue"], margin = (double)i["margin"] / 100, shares = (double)i["shares"], equity = (double)i["book"] * shares;
            DateTime yearEnd = new DateTime(DateTime.Today.Month > 3 ? DateTime.Today.Year : DateTime.Today.Year - 1, 3, 31);
            DateTime quarterEnd = new DateTime(DateTime.Today.Year, DateTime.Today.Month - (DateTime.Today.Month - 1) % 3, 1).AddDays(-1);
            Func<bool, (string, double[], double[], DateTime[])> periods = annual =>
            {
                int[] k = Enumerable.Range(0, 6).ToArray();
                return (annual ? "12 Months" : "3 Months", k.Select(n => revenue / (annual ? 1 : 4) / Math.Pow(annual ? 1.08 : 1.02, n)).ToArray(),
                    k.Select(n => equity / Math.Pow(annual ? 1.08 : 1.02, n)).ToArray(), k.Select(n => annual ? yearEnd.AddYears(-n) : quarterEnd.AddDays(1).AddMonths(-3 * n).AddDays(-1)).ToArray());
            };
            Func<string, (string, Func<double, double, double>)[], JObject> statement = (source, lines) => new JObject(new[] { true, false }.Select(annual =>
            {
                (string length, double[] rev, double[] eq, DateTime[] ends) = periods(annual);
                IEnumerable<JArray> rows = new[]
                {
                    new JArray(new JValue("Fiscal Period")) { ends.Select(e => (annual ? "FY" : "Q" + ((e.Month + 8) % 12 / 3 + 1) + " FY") + (e.Month > 3 ? e.Year + 1 : e.Year)) },
                    new JArray(new JValue("Period End Date")) { ends.Select(e => e.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)) },
                    new JArray(new JValue("Reporting Currency")) { ends.Select(e => "INR") },
                    new JArray(new JValue("Period Length")) { ends.Select(e => length) },
                    new JArray(new JValue("Source")) { ends.Select(e => source) }
                }.Concat(lines.Select(l => new JArray(new JValue(l.Item1)) { rev.Select((r, n) => F(l.Item2(r, eq[n]))) }));
                return new JProperty(annual ? "Annual" : "Interim", new JArray(rows));
            }));
            return Success(new JObject
            {
                ["INC"] = statement("Income Statement", new (string, Func<double, double, double>)[]
                {
                    ("Total Revenue", (r, e) => r), ("Operating Income", (r, e) => r * (margin + 0.06)), ("Net Income", (r, e) => r * margin), ("Diluted EPS", (r, e) => r * margin / shares)
                }),
                ["BAL"] = statement("Balance Sheet", new (string, Func<double, double, double>)[]
                {
                    ("Total Assets", (r, e) => e * 2.5), ("Total Liabilities", (r, e) => e * 1.5), ("Total Equity", (r, e) => e)
                }),
                ["CAS"] = statement("Cash Flow", new (string, Func<double, double, double>)[]
                {
                    ("Cash from Operating Activities", (r, e) => r * margin * 1.2), ("Capital Expenditures", (r, e) => -r * 0.05), ("Free Cash Flow", (r, e) => r * (margin * 1.2 - 0.05))
                })
            });
        }
    }
}
