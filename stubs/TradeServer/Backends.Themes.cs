// Stands in for ProTrade's theme investing: the content server's baskets, detail and benchmark, and the data connector's theme buy, sell, portfolio, view, adjust, no-alert, rebalance and compare.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed partial class Backends
    {
        private sealed class Member
        {
            public Scrip S;
            public double W;
            public string Ins;
        }

        private sealed class Line
        {
            public string Ins;
            public Scrip S;
            public int Qty;
            public double Price;
        }

        private sealed class Theme
        {
            public string Id, Basket, Operation;
            public DateTime Created, Updated;
            public List<Line> Lines = new List<Line>();
        }

        /// <summary>
        /// One part of a value path: daily bars (the count asked for, oldest first) times a weight.
        /// </summary>
        private sealed class Part
        {
            public Func<int, List<Candle>> Bars;
            public double Weight;
        }

        private readonly List<Theme> themes = new List<Theme>();
        private int themeCount;

        private void AddThemes()
        {
            content["api/content/basket/getallbasket"] = c => R(new JObject { ["status"] = "SUCCESS", ["code"] = 200, ["data"] = new JArray(Items("baskets").Select(BasketRow)) });
            content["api/noquoteapi/nqbasketdetail/getbasketdetailNQ"] = c => Basket((string)c.Req["basket_id"]) is JObject b
                ? R(new JObject
                {
                    ["status"] = "SUCCESS", ["code"] = 200,
                    ["data"] = new JArray(Members(b).Select(m => new JObject { ["exchange_segment"] = m.S.Seg, ["scrip_token"] = m.S.Token, ["company_name"] = m.S.Name, ["percent_weight"] = m.W, ["ins_id"] = m.Ins }))
                })
                : R(Code(404, "No basket " + c.Req["basket_id"]));
            content["api/content/basketdetail/getbenchmark"] = Benchmark;
            trkd["theme/buybasket"] = Buy;
            trkd["theme/sellbasket"] = c => Held(c.Arg(1), null) is Theme t ? Sell(t, c.Arg(0)) : R(Code(404, "No transaction " + c.Arg(1)));
            trkd["theme/myportfolio"] = c => R(new JObject { ["code"] = 200, ["message"] = "", ["data"] = new JObject { ["basket_data"] = new JArray(themes.Select(PortfolioRow)) } });
            trkd["theme/vieworsellbasket"] = c => Held(c.Arg(0), c.Arg(1)) is Theme t ? R(new JObject { ["code"] = 200, ["message"] = "", ["data"] = Holding(t) }) : R(Code(404, "No transaction " + c.Arg(0)));
            trkd["theme/adjustbasket"] = c => Held(c.Arg(0), c.Arg(1)) is Theme t ? Adjust(t, c.Arg(2)) : R(Code(404, "No transaction " + c.Arg(0)));
            trkd["theme/noalert"] = c => Held(c.Arg(0), null) is Theme t ? Touch(t, t.Operation, "You will not be reminded of this change") : R(Code(404, "No transaction " + c.Arg(0)));
            trkd["rest/rebalance"] = c => Held((string)c.Req["tr_id"], (string)c.Req["basket_id"]) is Theme t ? Rebalance(t, c.Req) : R(Code(404, "No transaction " + c.Req["tr_id"]));
            trkd["api/theme/getDataForCompairTheme"] = c => R(new JObject
            {
                ["code"] = 200, ["message"] = "",
                ["data"] = new JArray(Items("baskets").Select(b => new JObject { ["id"] = b["id"], ["name"] = b["name"], ["type"] = "basket" })
                    .Concat(st.Indices.Select(i => new JObject { ["id"] = i.Name, ["name"] = i.Name, ["type"] = "index" })))
            });
            trkd["api/theme/compairTheme"] = c => Mix(c.Arg(0), "basket") is List<Part> mine && Mix(c.Arg(1), c.Arg(2)) is List<Part> other
                ? R(new JObject { ["code"] = 200, ["message"] = "", ["data"] = new JObject { ["compair"] = new JObject { ["data1"] = Returns(mine), ["data2"] = Returns(other) } } })
                : R(Code(404, "Nothing to compare for " + string.Join("/", c.Args)));
        }

        private static JObject Code(int code, string message)
        {
            return new JObject { ["status"] = code == 200 ? "SUCCESS" : "ERROR", ["code"] = code, ["message"] = message };
        }

        private JObject Basket(string id)
        {
            return Items("baskets").FirstOrDefault(b => (string)b["id"] == id);
        }

        private DateTime Updated(JObject basket)
        {
            return started.AddDays((double)basket["updatedDays"]);
        }

        private List<Member> Members(JObject basket)
        {
            return basket["stocks"].Select(m => st.Find((string)m["exch"], (string)m["token"]) is Scrip s
                ? new Member { S = s, W = (double)m["weight"], Ins = (string)Items("instruments").FirstOrDefault(i => Of(i) == s)?["id"] ?? s.Token } : null).Where(m => m != null).ToList();
        }

        private Theme Held(string id, string basket)
        {
            return themes.FirstOrDefault(t => t.Id == id && (basket == null || t.Basket == basket));
        }

        private JObject BasketRow(JObject b)
        {
            List<Member> members = Members(b);
            return new JObject
            {
                ["id"] = b["id"], ["name"] = b["name"], ["description"] = b["description"], ["category"] = b["category"], ["rationale"] = b["rationale"], ["image"] = b["image"],
                ["min_investment"] = b["minInvestment"], ["creation_time"] = started.AddDays((double)b["createdDays"]).ToString(Stamp, CultureInfo.InvariantCulture),
                ["update_time"] = Updated(b).ToString(Stamp, CultureInfo.InvariantCulture), ["percent_change"] = F(members.Sum(m => m.W * m.S.PerChange) / 100),
                ["percentChange365"] = F(Change(Path(Mix((string)b["id"], "basket"), 365), 365))
            };
        }

        /// <summary>
        /// The value path of a basket (weights of today's prices, so it is worth 100 now) or of an
        /// index; null when there is no such basket or index.
        /// </summary>
        private List<Part> Mix(string id, string type)
        {
            if (type == "index")
            {
                MarketIndex i = st.Indices.FirstOrDefault(x => x.Name.StartsWith(id ?? "", StringComparison.OrdinalIgnoreCase) && (id ?? "").Length > 0);
                return i == null ? null : new List<Part> { new Part { Bars = n => i.Candles(1440, n), Weight = 1 } };
            }
            JObject b = Basket(id);
            return b == null ? null : Members(b).Select(m => new Part { Bars = n => m.S.Candles(1440, n), Weight = m.W / m.S.Ltp }).ToList();
        }

        private static double[] Path(List<Part> mix, int days)
        {
            double[] v = new double[days + 1];
            foreach (Part part in mix)
            {
                List<Candle> bars = part.Bars(days + 1);
                for (int k = 0; k <= days; k++)
                {
                    v[k] += part.Weight * bars[k].Close;
                }
            }
            return v;
        }

        private static double Change(double[] path, int days)
        {
            return (path[path.Length - 1] / path[path.Length - 1 - days] - 1) * 100;
        }

        private static JObject Returns(List<Part> mix)
        {
            double[] path = Path(mix, 360);
            return new JObject(new[] { 30, 90, 180, 360 }.Select(d => new JProperty("basket" + d, F(Change(path, d)))));
        }

        /// <summary>
        /// A basket's or an index's daily values from the given date (within the last year when the
        /// yearly flag is set), scaled to 100 on the first day.
        /// </summary>
        private Reply Benchmark(Call c)
        {
            string type = (string)c.Req["type"] ?? "";
            List<Part> mix = Mix((string)c.Req[type == "index" ? "name" : "basket_id"], type);
            if (mix == null)
            {
                return R(Code(404, "No " + type + " to chart"));
            }
            DateTime from = DateTime.TryParseExact((string)c.Req["date"] ?? "", new[] { "dd MMM, yyyy", Stamp, "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)
                ? d : DateTime.Today.AddYears(-1);
            if (string.Equals((string)c.Req["yearlydataflag"], "true", StringComparison.OrdinalIgnoreCase) && from < DateTime.Today.AddDays(-365))
            {
                from = DateTime.Today.AddDays(-365);
            }
            int days = Math.Clamp((DateTime.Today - from.Date).Days, 1, 730);
            double[] path = Path(mix, days);
            JObject reply = Code(200, "");
            reply["data"] = new JArray(path.Select((v, k) => new JObject { ["date"] = DateTime.Today.AddDays(k - days).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), ["value"] = Math.Round(v / path[0] * 100, 2) }));
            return R(reply);
        }

        private static JArray List(JObject req, string name)
        {
            return req[name] is JArray a ? a : new JArray(((string)req[name] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Records a basket bought at the given prices. A line without an instrument id (the basket
        /// screen does not carry it) stands for the basket's stock at the same place.
        /// </summary>
        private Reply Buy(Call c)
        {
            JObject b = Basket((string)c.Req["basket_id"]);
            JArray ins = List(c.Req, "ins_id"), qty = List(c.Req, "qty"), price = List(c.Req, "price");
            if (b == null || qty.Count == 0 || ins.Count != qty.Count || price.Count != qty.Count)
            {
                return R(Code(400, b == null ? "No basket " + c.Req["basket_id"] : "Give an instrument, quantity and price for each stock"));
            }
            List<Member> members = Members(b);
            Theme t = new Theme { Id = "T" + (++themeCount + 5000), Basket = (string)b["id"], Created = DateTime.Now, Updated = DateTime.Now, Operation = "BUY" };
            for (int k = 0; k < qty.Count; k++)
            {
                string id = (string)ins[k];
                Member m = string.IsNullOrEmpty(id) ? (k < members.Count ? members[k] : null) : members.FirstOrDefault(x => x.Ins == id || x.S.Token == id);
                if (m == null || (double)qty[k] < 1 || (double)price[k] <= 0)
                {
                    return R(Code(400, "Line " + (k + 1) + " is not a stock of the basket with a quantity and price"));
                }
                t.Lines.Add(new Line { Ins = m.Ins, S = m.S, Qty = (int)(double)qty[k], Price = (double)price[k] });
            }
            themes.Add(t);
            JObject reply = Code(200, "Basket bought, transaction " + t.Id);
            reply["data"] = new JObject { ["transaction_id"] = t.Id };
            return R(reply);
        }

        private Reply Touch(Theme t, string operation, string message)
        {
            t.Updated = DateTime.Now;
            t.Operation = operation;
            if (t.Lines.Count == 0)
            {
                themes.Remove(t);
            }
            return R(Code(200, message));
        }

        private Reply Sell(Theme t, string ins)
        {
            int sold = t.Lines.RemoveAll(l => ins == "0" || l.Ins == ins);
            return sold == 0 ? R(Code(404, "No stock " + ins + " in transaction " + t.Id)) : Touch(t, "SELL", sold + " stock(s) sold");
        }

        private JObject PortfolioRow(Theme t)
        {
            JObject b = Basket(t.Basket);
            double current = t.Lines.Sum(l => l.Qty * l.S.Ltp), purchased = t.Lines.Sum(l => l.Qty * l.Price), close = t.Lines.Sum(l => l.Qty * l.S.Close);
            return new JObject
            {
                ["transaction_id"] = t.Id, ["basket_id"] = t.Basket, ["name"] = b["name"], ["user_id"] = "anonymous", ["operation"] = t.Operation, ["current"] = F(current),
                ["purchased"] = F(purchased), ["perChange"] = F((current / close - 1) * 100), ["up_time"] = t.Created.ToString(Stamp, CultureInfo.InvariantCulture),
                ["creation_time"] = t.Created.ToString(Stamp, CultureInfo.InvariantCulture), ["update_time"] = t.Updated.ToString(Stamp, CultureInfo.InvariantCulture),
                ["update1"] = Updated(b).ToString(Stamp, CultureInfo.InvariantCulture), ["iserror"] = Updated(b) > t.Updated ? "1" : "0"
            };
        }

        /// <summary>
        /// The held stocks at today's prices, the holding's, the index's and the basket's returns,
        /// and the basket's picture and description.
        /// </summary>
        private JObject Holding(Theme t)
        {
            JObject b = Basket(t.Basket);
            double total = t.Lines.Sum(l => l.Qty * l.S.Ltp);
            return new JObject
            {
                ["data1"] = new JObject
                {
                    ["basket_quote"] = new JArray(t.Lines.Select(l => new JObject
                    {
                        ["instrument_id"] = l.Ins, ["transaction_id"] = t.Id, ["company_name"] = l.S.Name, ["last_price"] = F(l.S.Ltp), ["open_price"] = F(l.S.Open), ["close_price"] = F(l.S.Close),
                        ["percent_weight"] = F(l.Qty * l.S.Ltp / total * 100), ["perChange"] = F(l.S.PerChange), ["total_amount"] = F(l.Qty * l.Price), ["quantity"] = l.Qty.ToString(),
                        ["exchange_segment"] = l.S.Seg, ["omnisys_code"] = l.S.Tsym
                    }))
                },
                ["compair"] = new JObject
                {
                    ["data1"] = Returns(t.Lines.Select(l => new Part { Bars = n => l.S.Candles(1440, n), Weight = l.Qty }).ToList()), ["data2"] = Returns(Mix("Nifty", "index")),
                    ["data3"] = Returns(Mix(t.Basket, "basket"))
                },
                ["basket"] = new JObject { ["id"] = b["id"], ["image"] = b["image"], ["description"] = b["description"] }
            };
        }

        /// <summary>
        /// The trades that bring the holding to the basket's present weights for the given amount.
        /// </summary>
        private Reply Adjust(Theme t, string amountText)
        {
            if (!double.TryParse(amountText, NumberStyles.Float, CultureInfo.InvariantCulture, out double amount) || amount <= 0)
            {
                return R(Code(400, "Give a positive amount"));
            }
            List<Member> members = Members(Basket(t.Basket));
            IEnumerable<JObject> rows = members.Select(m => new { m.S, m.Ins, m.W, Target = (int)(amount * m.W / 100 / m.S.Ltp) })
                .Concat(t.Lines.Where(l => members.All(m => m.S != l.S)).Select(l => new { l.S, l.Ins, W = 0.0, Target = 0 }))
                .Select(x => new { x, Diff = x.Target - t.Lines.Where(l => l.S == x.S).Sum(l => l.Qty) }).Where(x => x.Diff != 0).Select(x => new JObject
                {
                    ["transection_type"] = x.Diff > 0 ? "B" : "S", ["ins_id"] = x.x.Ins, ["new_qty"] = Math.Abs(x.Diff).ToString(), ["last_price"] = F(x.x.S.Ltp), ["token"] = x.x.S.Token,
                    ["exchange_segment"] = x.x.S.Seg, ["percent_weight"] = F(x.x.W)
                });
            JObject reply = Code(200, "");
            reply["data"] = new JArray(rows);
            return R(reply);
        }

        /// <summary>
        /// Applies the rebalancing trades to the holding, all or none: a buy adds at today's price,
        /// a sell takes no more than is held.
        /// </summary>
        private Reply Rebalance(Theme t, JObject req)
        {
            JArray ins = List(req, "ins_id"), type = List(req, "tr_type"), qty = List(req, "qty");
            List<Line> lines = t.Lines.Select(l => new Line { Ins = l.Ins, S = l.S, Qty = l.Qty, Price = l.Price }).ToList();
            List<Member> members = Members(Basket(t.Basket));
            for (int k = 0; k < ins.Count; k++)
            {
                int q = k < qty.Count ? (int)(double)qty[k] : 0;
                bool buy = k < type.Count && ((string)type[k]).StartsWith("B", StringComparison.OrdinalIgnoreCase);
                Line line = lines.FirstOrDefault(l => l.Ins == (string)ins[k]);
                Member m = members.FirstOrDefault(x => x.Ins == (string)ins[k]);
                if (q < 1 || (buy ? line == null && m == null : line == null || line.Qty < q))
                {
                    return R(Code(400, "Line " + (k + 1) + " cannot be " + (buy ? "bought" : "sold")));
                }
                if (line == null)
                {
                    lines.Add(line = new Line { Ins = m.Ins, S = m.S });
                }
                line.Price = buy ? (line.Price * line.Qty + line.S.Ltp * q) / (line.Qty + q) : line.Price;
                line.Qty += buy ? q : -q;
            }
            if (ins.Count == 0)
            {
                return R(Code(400, "Nothing to rebalance"));
            }
            t.Lines = lines.Where(l => l.Qty > 0).ToList();
            return Touch(t, "REBALANCE", "Basket rebalanced");
        }
    }
}
