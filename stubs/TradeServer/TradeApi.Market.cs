// Stands in for the broker's trading server: scrip search and contract loading, quotes, charts, indices, market information and watchlists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed partial class TradeApi
    {
        private const int MaxWatchlists = 10, MaxWatchlistScrips = 50;

        private void AddMarket()
        {
            Add(Auth.Session, Search, "Scripsearch");
            Add(Auth.Session, c => Distinct(c, "Loadinst", s => s.Inst), "LoadInstrument");
            Add(Auth.Session, c => Distinct(c, "Loadscrips", s => s.Symbol), "LoadScrips");
            Add(Auth.Session, c => Distinct(c, "LoadExp", s => s.ExpiryText), "LoadDate");
            Add(Auth.Session, c => Distinct(c, "Loadopt", s => s.Opt), "LoadOption");
            Add(Auth.Session, c => Distinct(c, "StrikePrice", s => s.P(s.Strike)), "LoadStrikePrice");
            Add(Auth.Session, c => Distinct(c, "Groupcash", s => s.Series), "LoadGroupCash");
            Add(Auth.Session, LotSize, "LoadLotSize");
            Add(Auth.Session, OptionChain, "OptionChain");
            Add(Auth.Session, c => Quoted(c, s => Ok(s.Quote())), "ShowQuote");
            Add(Auth.Session, c => Quoted(c, s => { JObject o = Ok(s.Quote()); o.Merge(s.Depth()); o.Remove("name"); return o; }), "ShowMrktPicture");
            Add(Auth.Session, c => Quoted(c, Security), "SecurityInfo");
            Add(Auth.Session, c => Quoted(c, s => Chart(s, Str(c.Req, "Interval", "interval"), Str(c.Req, "days", "type"))), "GetChartData");
            Add(Auth.Session, MultipleScrips, "broker/mw/scrips");
            Add(Auth.Session, c => Ok(new JObject { ["IndexExchanges"] = new JArray(st.Indices.Select(i => Exchange(i.Seg)).Distinct()) }), "IndexExchanges");
            Add(Auth.Session, c => Ok(new JObject { ["IndexDetails"] = new JArray(IndicesOf(new[] { Str(c.Req, "Exchange", "exch") }).Select(i => i.Row())) }), "IndexDetails");
            Add(Auth.Session, c => Ok(new JObject { ["IndexDetail"] = new JArray(IndicesOf(JArray.Parse(Str(c.Req, "exarry") is string a && a.StartsWith("[") ? a : "[]").Select(e => (string)e)).Select(i => i.Row())) }), "AlertIndex");
            Add(Auth.Session, c => Ok(new JObject { ["TopKeys"] = st.Seed["topKeys"].DeepClone() }), "Topkeys");
            Add(Auth.Session, TopN, "Topn");
            Add(Auth.Session, ExchangeMessages, "ExchangeMessage");
            Add(Auth.Session, c => Ok(new JObject { ["Marketstaus"] = new JArray(st.MarketStatus.Where(m => Matches(m.Key, Str(c.Req, "Exchange"))).Select(m => new JObject { ["Exchange"] = m.Key, ["MarketMode"] = (string)st.Seed["markets"][m.Key][0], ["MktStatus"] = m.Value })) }), "MarketStatus");
            Add(Auth.Session, ResearchCalls, "researchCall");
            Add(Auth.Session, c => Ok(new JObject { ["news"] = new JArray(Messages(c.U.Exchanges).Select(m => new JObject { ["title"] = (string)m["text"], ["exchange"] = (string)m["exch"], ["time"] = Time(m).ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture) })) }), "user/news");

            Add(Auth.Session, c => Ok(new JObject { ["values"] = new JArray(c.U.Watchlists.Select(w => w.Key)) }), "MWList");
            Add(Auth.Session, MarketWatch, "MarketWatch");
            Add(Auth.Session, c => Watch(c, false, false), "AddScripsToMW");
            Add(Auth.Session, c => Watch(c, true, false), "AddMultiScripsToMW");
            Add(Auth.Session, c => Watch(c, false, true), "DeleteMWScrips");
            Add(Auth.Session, c => Watch(c, true, true), "DeleteMultiMWScrips");
            Add(Auth.Session, DeleteWatchlist, "DeleteMW");
            Add(Auth.Session, SetDefaultWatchlist, "SetDefaultMarketWatch");
            Add(Auth.Session, SortWatchlist, "SortMarketwatchScrips");
        }

        /// <summary>
        /// The broker's calls on scrips of the user's exchanges: each priced at its scrip's close,
        /// target and stop loss at the seeded percentages from there, and the return still expected
        /// from the last price to the target. Asked for a kind of call (the dashboard's tile), each
        /// comes as a row of subject and description.
        /// </summary>
        private JToken ResearchCalls(Call c)
        {
            JArray calls = new JArray();
            List<JObject> tile = new List<JObject>();
            foreach (JToken r in st.Seed["researchCalls"])
            {
                Scrip s = st.Find((string)r["exch"], (string)r["token"]);
                if (s == null || !c.U.Exchanges.Contains(s.Exch))
                {
                    continue;
                }
                int sign = (string)r["side"] == "SELL" ? -1 : 1;
                double target = s.Round(s.Close * (1 + sign * (double)r["target"] / 100));
                calls.Add(new JObject
                {
                    ["category"] = r["category"], ["symbol"] = s.Tsym, ["transaction_type"] = r["side"], ["price"] = s.Close, ["target_price"] = target,
                    ["stoploss"] = s.Round(s.Close * (1 - sign * (double)r["stoploss"] / 100)), ["expected_result_per"] = Math.Round(sign * (target - s.Ltp) / s.Ltp * 100, 2),
                    ["target_date"] = DateTime.Today.AddDays((double)r["days"]).AddHours(15.5).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                });
                JObject call = (JObject)calls.Last;
                tile.Add(new JObject
                {
                    ["subject"] = r["side"] + " " + s.Tsym + " @ " + s.P(s.Close),
                    ["description"] = "Target " + s.P((double)call["target_price"]) + ", stop loss " + s.P((double)call["stoploss"]) + ", by "
                        + DateTime.Today.AddDays((double)r["days"]).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)
                });
            }
            return Str(c.Req, "type").Length > 0 ? Rows(tile) : Ok(new JObject { ["researchCalls"] = calls });
        }

        private static bool Matches(string exch, string wanted)
        {
            return wanted.Length == 0 || string.Equals(exch, wanted, StringComparison.OrdinalIgnoreCase);
        }

        private string Exchange(string segment)
        {
            JProperty p = ((JObject)st.Seed["segments"]).Properties().FirstOrDefault(x => (string)x.Value == segment);
            return p != null ? p.Name : segment;
        }

        private IEnumerable<MarketIndex> IndicesOf(IEnumerable<string> exchanges)
        {
            List<string> wanted = exchanges.Where(e => e.Length > 0).ToList();
            return st.Indices.Where(i => wanted.Count == 0 || wanted.Any(e => string.Equals(e, i.Seg, StringComparison.OrdinalIgnoreCase) || string.Equals(e, Exchange(i.Seg), StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// The scrips of the request's exchange narrowed by whichever contract fields it carries.
        /// </summary>
        private IEnumerable<Scrip> Contracts(JObject req)
        {
            string exch = Str(req, "Exchange"), inst = Str(req, "InstrumentName"), symbol = Str(req, "SymbolName"), expiry = Str(req, "Expirydate", "ExpiryDate");
            string opt = Str(req, "OptionType"), strike = Str(req, "StrikePrice");
            return st.Scrips.Where(s => (string.Equals(s.Exch, exch, StringComparison.OrdinalIgnoreCase) || s.Seg == exch)
                && (inst.Length == 0 || s.Inst == inst) && (symbol.Length == 0 || string.Equals(s.Symbol, symbol, StringComparison.OrdinalIgnoreCase))
                && (expiry.Length == 0 || string.Equals(s.ExpiryText, expiry, StringComparison.OrdinalIgnoreCase)) && (opt.Length == 0 || s.Opt == opt)
                && (strike.Length == 0 || Math.Abs(s.Strike - Num(req, "StrikePrice")) < 0.001));
        }

        private JToken Distinct(Call c, string field, Func<Scrip, string> value)
        {
            List<Scrip> found = Contracts(c.Req).Where(s => field != "Groupcash" || !s.Derivative).OrderBy(s => s.Expiry).ThenBy(s => s.Strike).ToList();
            return found.Count == 0 ? No("No Data") : Ok(new JObject { [field] = new JArray(found.Select(value).Distinct()) });
        }

        private JToken LotSize(Call c)
        {
            Scrip s = Contracts(c.Req).FirstOrDefault();
            if (s == null)
            {
                return No("No Data");
            }
            return Ok(new JObject
            {
                ["token"] = s.Token, ["strikePrice"] = s.P(s.Strike), ["decimalPrecision"] = s.Decimals.ToString(), ["expiryDate"] = s.ExpiryText,
                ["tradingSymbol"] = s.Tsym, ["bodlotqty"] = s.Lot.ToString(), ["multiplier"] = "1", ["tickSize"] = s.Tick.ToString(), ["CombinedSymbol"] = "NA"
            });
        }

        private JToken OptionChain(Call c)
        {
            JObject req = new JObject { ["Exchange"] = Str(c.Req, "Exchange"), ["SymbolName"] = Str(c.Req, "SymbolName"), ["Expirydate"] = Str(c.Req, "Expirydate", "ExpiryDate") };
            List<Scrip> options = Contracts(req).Where(s => s.Opt == "CE" || s.Opt == "PE").ToList();
            return options.Count == 0 ? No("No Data") : Ok(new JObject
            {
                ["OptionChain"] = new JArray(options.GroupBy(s => s.Strike).OrderBy(g => g.Key).Select(g => new JObject
                {
                    ["strikePrice"] = g.First().P(g.Key),
                    ["CE"] = g.FirstOrDefault(s => s.Opt == "CE")?.Quote(),
                    ["PE"] = g.FirstOrDefault(s => s.Opt == "PE")?.Quote()
                }))
            });
        }

        private JToken Search(Call c)
        {
            string exch = Str(c.Req, "Exchange"), text = Str(c.Req, "SearchFor").Trim(), group = Str(c.Req, "Group");
            if (text.Length == 0)
            {
                return new JArray(No("Please enter a symbol"));
            }
            IEnumerable<Scrip> found = st.Scrips.Where(s => (exch.Length == 0 || string.Equals(s.Exch, exch, StringComparison.OrdinalIgnoreCase) || s.Seg == exch)
                && (group.Length == 0 || group == "ALL" || s.Series == group || s.Inst == group)
                && (string.Equals(s.Tsym, text, StringComparison.OrdinalIgnoreCase) || s.Symbol.StartsWith(text, StringComparison.OrdinalIgnoreCase)
                    || s.Tsym.StartsWith(text, StringComparison.OrdinalIgnoreCase) || s.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
                .OrderBy(s => string.Equals(s.Tsym, text, StringComparison.OrdinalIgnoreCase) ? 0 : 1).ThenBy(s => s.Tsym);
            return Rows(found.Select(s => { JObject o = s.Quote(); o["Exchange"] = s.Seg; return o; }));
        }

        private JToken Quoted(Call c, Func<Scrip, JToken> answer)
        {
            Scrip s = st.Find(Str(c.Req, "Exchange", "exch", "sExchange"), Str(c.Req, "Token", "Symbol", "TokenNo", "sToken", "Tsym"));
            return s == null ? No("Invalid scrip") : answer(s);
        }

        private JToken Security(Scrip s)
        {
            return Ok(new JObject
            {
                ["Exchange"] = s.Exch, ["ExchSeg"] = s.Seg, ["Token"] = s.Token, ["TradSym"] = s.Tsym, ["companyname"] = s.Name, ["isin"] = s.Isin ?? "NA",
                ["Instrument"] = s.Inst, ["Series"] = s.Series, ["expdate"] = s.ExpiryText, ["strikeprice"] = s.P(s.Strike), ["optiontype"] = s.Opt,
                ["bodlot"] = s.Lot.ToString(), ["tcksize"] = s.Tick.ToString(), ["decimalPrecision"] = s.Decimals.ToString(), ["multiplier"] = "1",
                ["ucl"] = s.P(s.Upper), ["lcl"] = s.P(s.Lower), ["yh"] = s.P(s.YearHigh), ["yl"] = s.P(s.YearLow), ["close"] = s.P(s.Close),
                ["faceValue"] = s.Derivative ? "NA" : "10", ["maxQty"] = (s.Lot * 10000).ToString(), ["marketStatus"] = st.MarketStatus[s.Exch], ["Freeze"] = s.Freeze.ToString()
            });
        }

        /// <summary>
        /// Candles of the given minutes ("D" for days) ending at the last price; each earlier close
        /// steps back along a walk seeded by the token, so a scrip always draws the same history.
        /// </summary>
        private static JToken Chart(Scrip s, string interval, string days)
        {
            int minutes = interval == "D" || interval.Length == 0 ? 1440 : Math.Max(1, int.TryParse(interval, out int m) ? m : 1);
            int count = Math.Min(200, Math.Max(10, int.TryParse(days, out int d) && d > 0 ? d * (1440 / minutes > 375 ? 375 / Math.Min(375, minutes) : 1) : 60));
            IEnumerable<JObject> candles = s.Candles(minutes, count).Select(b => new JObject
            {
                ["time"] = b.Time.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture), ["open"] = s.P(b.Open), ["close"] = s.P(b.Close),
                ["high"] = s.P(b.High), ["low"] = s.P(b.Low), ["volume"] = b.Volume.ToString()
            });
            return Ok(new JObject { ["Exchange"] = s.Exch, ["Token"] = s.Token, ["Interval"] = minutes == 1440 ? "D" : minutes.ToString(), ["values"] = new JArray(candles) });
        }

        private JToken MultipleScrips(Call c)
        {
            List<Scrip> found = Str(c.Req, "scrips", "Segment_Symbol", "scripList").Split(',', '&').Select(p => p.Split('|')).Where(p => p.Length == 2)
                .Select(p => st.Find(p[0], p[1])).Where(s => s != null).ToList();
            return found.Count == 0 ? No("No Data") : Ok(new JObject { ["values"] = new JArray(found.Select(s => s.Quote())) });
        }

        /// <summary>
        /// Gainers and losers of a basket ("EXCH_OPEN_MARKET" is that exchange's equities, else an
        /// index's members), ranked by the category's change: from the previous close or from the
        /// day's open.
        /// </summary>
        private JToken TopN(Call c)
        {
            string basket = Str(c.Req, "Basket");
            MarketIndex index = st.FindIndex(basket);
            List<Scrip> pool = index != null ? index.Members : st.Scrips.Where(s => basket == s.Exch + "_OPEN_MARKET" && !s.Derivative).ToList();
            if (pool.Count == 0)
            {
                return No("No Data");
            }
            Func<Scrip, double> change = Str(c.Req, "Category") == "%CHANGE_OPEN" ? s => s.Open == 0 ? 0 : (s.Ltp - s.Open) / s.Open : (Func<Scrip, double>)(s => s.PerChange);
            return Ok(new JObject
            {
                ["TopScrip"] = new JArray(pool.OrderByDescending(change).Take(10).Select(s => s.Quote())),
                ["BotScrip"] = new JArray(pool.OrderBy(change).Take(10).Select(s => s.Quote()))
            });
        }

        private IEnumerable<JObject> Messages(IEnumerable<string> exchanges)
        {
            return st.Seed["messages"].Cast<JObject>().Where(m => exchanges.Contains((string)m["exch"])).OrderByDescending(Time);
        }

        private static DateTime Time(JObject message)
        {
            return DateTime.Now.AddMinutes(double.Parse((string)message["time"], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Messages as "n::EXCH::dd-MMM-yyyy HH:mm:ss text", each followed by the "/n" separator.
        /// </summary>
        private JToken ExchangeMessages(Call c)
        {
            List<JObject> list = Messages(new[] { Str(c.Req, "ExchC", "Exchange") }).ToList();
            string text = list.Count == 0 ? "No Data"
                : string.Concat(list.Select((m, i) => (i + 1) + "::" + m["exch"] + "::" + Time(m).ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " " + m["text"] + "/n"));
            return Ok(new JObject { ["Exchmsg"] = text });
        }

        private JToken MarketWatch(Call c)
        {
            List<Scrip> list = c.U.Watchlist(Str(c.Req, "WatchListName", "MWName"));
            if (list == null)
            {
                return No("Watchlist not found");
            }
            return Ok(new JObject
            {
                ["values"] = new JArray(list.Select(s => s.Quote())),
                ["indexvalues"] = new JArray(st.Indices.Select(i => i.Row()))
            });
        }

        /// <summary>
        /// Adds or removes one scrip (Exchange and Symbol) or several ("EXCH|token#EXCH|token"); adding
        /// to a name that does not exist yet creates that watchlist.
        /// </summary>
        private JToken Watch(Call c, bool multi, bool remove)
        {
            string name = Str(c.Req, multi ? "MultiCWatchListName" : remove ? "CWatchListName" : "WatchListName", "WatchListName", "MWName").Trim();
            IEnumerable<string[]> pairs = multi
                ? Str(c.Req, "MultiWatchList").Split('#').Select(p => p.Split('|')).Where(p => p.Length == 2)
                : new[] { new[] { Str(c.Req, "Exchange"), Str(c.Req, "Symbol") } };
            List<Scrip> scrips = pairs.Select(p => st.Find(p[0], p[1])).ToList();
            if (name.Length == 0 || scrips.Count == 0 || scrips.Contains(null))
            {
                return No(name.Length == 0 ? "Please enter a watchlist name" : "Invalid scrip");
            }
            List<Scrip> list = c.U.Watchlist(name);
            if (remove)
            {
                if (list == null || scrips.Any(s => !list.Contains(s)))
                {
                    return No("Scrip not found in the watchlist");
                }
                list.RemoveAll(scrips.Contains);
                return Ok(new JObject { ["Result"] = scrips.Count + " scrip(s) deleted" });
            }
            if (list == null)
            {
                if (c.U.Watchlists.Count >= MaxWatchlists)
                {
                    return No("Maximum " + MaxWatchlists + " watchlists allowed");
                }
                list = new List<Scrip>();
                c.U.Watchlists.Add(new KeyValuePair<string, List<Scrip>>(name, list));
            }
            if (scrips.Any(list.Contains))
            {
                return No("Scrip already exists in the watchlist");
            }
            if (list.Count + scrips.Count > MaxWatchlistScrips)
            {
                return No("Maximum " + MaxWatchlistScrips + " scrips allowed in a watchlist");
            }
            list.AddRange(scrips.Distinct());
            return Ok(new JObject { ["Result"] = scrips.Count + " scrip(s) added" });
        }

        private JToken DeleteWatchlist(Call c)
        {
            string name = Str(c.Req, "CWatchListName", "WatchListName");
            int removed = c.U.Watchlists.RemoveAll(w => string.Equals(w.Key, name, StringComparison.OrdinalIgnoreCase));
            if (removed == 0)
            {
                return No("Watchlist not found");
            }
            if (string.Equals(c.U.DefaultWatchlist, name, StringComparison.OrdinalIgnoreCase))
            {
                c.U.DefaultWatchlist = c.U.Watchlists.Select(w => w.Key).FirstOrDefault() ?? "";
            }
            return Ok(new JObject { ["Result"] = "Watchlist deleted", ["values"] = new JArray(c.U.Watchlists.Select(w => w.Key)) });
        }

        private JToken SetDefaultWatchlist(Call c)
        {
            string name = Str(c.Req, "MWName", "WatchListName");
            if (c.U.Watchlist(name) == null)
            {
                return No("Watchlist not found");
            }
            c.U.DefaultWatchlist = c.U.Watchlists.First(w => string.Equals(w.Key, name, StringComparison.OrdinalIgnoreCase)).Key;
            return Ok(new JObject { ["Result"] = "Default watchlist set" });
        }

        /// <summary>
        /// "name|EXCH|token|EXCH|token..." gives the new order; it must hold the same scrips.
        /// </summary>
        private JToken SortWatchlist(Call c)
        {
            string name = Str(c.Req, "MWname", "MWName");
            List<Scrip> list = c.U.Watchlist(name);
            string[] parts = Str(c.Req, "list").Split('|');
            List<Scrip> order = new List<Scrip>();
            for (int i = 1; i + 1 < parts.Length; i += 2)
            {
                order.Add(st.Find(parts[i], parts[i + 1]));
            }
            if (list == null || order.Contains(null) || order.Count != list.Count || order.Except(list).Any())
            {
                return No("The list does not match the watchlist");
            }
            list.Clear();
            list.AddRange(order);
            return Ok(new JObject { ["Result"] = "Watchlist order saved" });
        }
    }
}
