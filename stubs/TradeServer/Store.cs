// Stands in for the broker's trading server: the in-memory state seeded from data/seed.json, the moving prices and the order engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProTrade;

namespace TradeServer
{
    public sealed class Store
    {
        public readonly object Sync = new object();
        public readonly Crypto Crypto = new Crypto();
        public readonly string Key1;
        public readonly JObject Seed;
        public TimeSpan SessionTimeout;
        public readonly List<Scrip> Scrips = new List<Scrip>();
        public readonly List<MarketIndex> Indices = new List<MarketIndex>();
        public readonly Dictionary<string, User> Users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Handshake> Handshakes = new Dictionary<string, Handshake>();
        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public readonly List<Order> Orders = new List<Order>();
        public readonly List<Fill> Fills = new List<Fill>();
        public readonly List<Position> Positions = new List<Position>();
        public readonly List<JObject> Outbox = new List<JObject>();
        public readonly Dictionary<string, string> MarketStatus = new Dictionary<string, string>();
        public event Action<Order> OrderChanged;
        public event Action Ticked;
        private readonly Random rng = new Random(7);
        private long counter;
        private Timer timer;

        public Store(JObject seed)
        {
            Seed = seed;
            Key1 = Crypto.GetPublicKey2Str();
            SessionTimeout = TimeSpan.FromSeconds((double)seed["sessionTimeoutSeconds"]);
            foreach (JProperty market in seed["markets"])
            {
                MarketStatus[market.Name] = market.Value[1].ToString();
            }
            foreach (JObject j in seed["scrips"])
            {
                Scrips.Add(NewScrip(j));
            }
            foreach (JObject j in seed["indices"])
            {
                MarketIndex index = new MarketIndex { Name = (string)j["name"], Seg = (string)j["exch"], Close = (double)j["close"] };
                index.Members.AddRange(j["tokens"].Select(t => Scrips.First(s => s.Token == (string)t)));
                index.Value = index.Close;
                Indices.Add(index);
            }
            foreach (JObject j in seed["users"])
            {
                User u = NewUser(j);
                Users[u.Uid] = u;
            }
        }

        public static Store Load(string path = null)
        {
            string text;
            if (path != null)
            {
                text = File.ReadAllText(path);
            }
            else
            {
                using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("seed.json")))
                {
                    text = reader.ReadToEnd();
                }
            }
            return new Store(JObject.Parse(text));
        }

        /// <summary>
        /// What users' actions change: their records (lists, funds, alerts, devices), their sessions, and the
        /// orders, fills and positions these made; a scrip is kept as exchange|token, so prices start again from the seed.
        /// </summary>
        private sealed class State
        {
            public Dictionary<string, User> Users;
            public Dictionary<string, Session> Sessions;
            public List<Order> Orders;
            public List<Fill> Fills;
            public List<Position> Positions;
            public List<JObject> Outbox;
            public long Counter;
        }

        private sealed class ScripKey : JsonConverter<Scrip>
        {
            private readonly Store st;

            public ScripKey(Store store)
            {
                st = store;
            }

            public override void WriteJson(JsonWriter writer, Scrip value, JsonSerializer serializer)
            {
                writer.WriteValue(value.Exch + "|" + value.Token);
            }

            public override Scrip ReadJson(JsonReader reader, Type objectType, Scrip existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                string[] key = ((string)reader.Value).Split('|');
                return st.Find(key[0], key[1]);
            }
        }

        private JsonSerializerSettings StateSettings => new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects, Converters = { new ScripKey(this) } };

        public void Save(string path)
        {
            lock (Sync)
            {
                State state = new State { Users = Users, Sessions = Sessions, Orders = Orders, Fills = Fills, Positions = Positions, Outbox = Outbox, Counter = counter };
                File.WriteAllText(path, JsonConvert.SerializeObject(state, StateSettings));
            }
        }

        /// <summary>
        /// Takes back what Save kept, over the seed's users.
        /// </summary>
        public void Restore(string path)
        {
            State state = JsonConvert.DeserializeObject<State>(File.ReadAllText(path), StateSettings);
            lock (Sync)
            {
                foreach (User u in state.Users.Values)
                {
                    Users[u.Uid] = u;
                }
                foreach (KeyValuePair<string, Session> s in state.Sessions)
                {
                    Sessions[s.Key] = s.Value;
                }
                Orders.AddRange(state.Orders);
                Fills.AddRange(state.Fills);
                Positions.AddRange(state.Positions);
                Outbox.AddRange(state.Outbox);
                counter = state.Counter;
            }
        }

        public string Tomcat => (string)Seed["tomcat"];

        public string Segment(string exch)
        {
            JToken seg = Seed["segments"][exch ?? ""];
            return seg != null ? (string)seg : exch;
        }

        public string LimitSegment(string exch)
        {
            return ((JObject)Seed["limitSegments"]).Properties().First(p => p.Value.Any(e => (string)e == exch)).Name;
        }

        /// <summary>
        /// Finds a scrip by exchange (its name or its segment) and token or trading symbol.
        /// </summary>
        public Scrip Find(string exch, string tokenOrSymbol)
        {
            return Scrips.FirstOrDefault(s => (string.Equals(s.Exch, exch, StringComparison.OrdinalIgnoreCase) || string.Equals(s.Seg, exch, StringComparison.OrdinalIgnoreCase))
                && (s.Token == tokenOrSymbol || string.Equals(s.Tsym, tokenOrSymbol, StringComparison.OrdinalIgnoreCase)));
        }

        public MarketIndex FindIndex(string name)
        {
            return Indices.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public string NextId(string prefix)
        {
            return prefix + DateTime.Now.ToString("yyMMdd", CultureInfo.InvariantCulture) + Interlocked.Increment(ref counter).ToString("D7");
        }

        public void Mail(User u, string subject, string body)
        {
            Outbox.Add(new JObject { ["to"] = u.Email, ["uid"] = u.Uid, ["subject"] = subject, ["body"] = body, ["time"] = DateTime.Now });
            Console.Error.WriteLine("mail to " + u.Uid + ": " + subject + ": " + body);
        }

        private Scrip NewScrip(JObject j)
        {
            Scrip s = new Scrip
            {
                Exch = (string)j["exch"], Token = (string)j["token"], Symbol = (string)j["symbol"], Name = (string)j["name"], Inst = (string)j["inst"],
                Series = (string)j["series"] ?? "XX", Isin = (string)j["isin"], Opt = (string)j["opt"] ?? "XX", Strike = (double?)j["strike"] ?? 0,
                Lot = (int?)j["lot"] ?? 1, Decimals = (int?)j["decimals"] ?? 2, Close = (double)j["close"], Circuit = (double)Seed["circuitPercent"], Freeze = (int?)j["freeze"] ?? 0
            };
            s.Tick = (int?)j["tick"] ?? (s.Exch == "MCX" ? 100 : 5);
            s.Seg = Segment(s.Exch);
            if (j["expiry"] != null)
            {
                s.Expiry = DateTime.Today.AddDays(int.Parse((string)j["expiry"], CultureInfo.InvariantCulture));
                string month = s.Expiry.Value.ToString("yyMMM", CultureInfo.InvariantCulture).ToUpperInvariant();
                s.Tsym = j["legs"] != null ? string.Join("-", j["legs"].Select(t => Scrips.First(l => l.Token == (string)t).Tsym))
                    : s.Symbol + month + (s.Opt == "XX" ? "FUT" : s.Strike.ToString(CultureInfo.InvariantCulture) + s.Opt);
            }
            else
            {
                s.Tsym = (string)j["tsym"];
            }
            s.Close = s.Round(s.Close);
            s.Ltp = s.Open = s.High = s.Low = s.Close;
            s.YearHigh = s.Round(s.Close * 1.3);
            s.YearLow = s.Round(s.Close * 0.7);
            return s;
        }

        private User NewUser(JObject j)
        {
            User u = new User
            {
                Uid = (string)j["uid"], Password = (string)j["password"], Name = (string)j["name"], Email = (string)j["email"], Pan = (string)j["pan"],
                Dob = (string)j["dob"], Mobile = (string)j["mobile"], Bank = (string)j["bank"], Dp = (string)j["dp"], DefaultWatchlist = (string)j["defaultWatchlist"]
            };
            u.BankBalance = (double)j["bankBalance"];
            u.Accounts.AddRange(j["accounts"].Select(a => (string)a));
            u.Exchanges.AddRange(j["exchanges"].Select(a => (string)a));
            foreach (JProperty p in j["answers"])
            {
                u.Answers[p.Name] = (string)p.Value;
            }
            foreach (JProperty p in j["funds"])
            {
                u.Funds[p.Name] = (double)p.Value;
            }
            foreach (JProperty p in j["lotWeight"])
            {
                u.LotWeight[p.Name] = (string)p.Value;
            }
            foreach (JObject h in j["holdings"])
            {
                Holding holding = new Holding { Isin = (string)h["isin"], Qty = (int)h["qty"], Price = (double)h["price"], Collateral = (int)h["collateral"] };
                holding.Scrips.AddRange(Scrips.Where(s => s.Isin == holding.Isin && !s.Derivative));
                u.Holdings.Add(holding);
            }
            u.Devices.AddRange(j["devices"].Cast<JObject>());
            foreach (JProperty p in j["watchlists"])
            {
                u.Watchlists.Add(new KeyValuePair<string, List<Scrip>>(p.Name, p.Value.Select(e => ((string)e).Split('|')).Select(e => Find(e[0], e[1])).ToList()));
            }
            u.PasswordHistory.Add(u.Password);
            return u;
        }

        public void Start(int milliseconds)
        {
            timer = new Timer(o => Tick(), null, milliseconds, milliseconds);
        }

        /// <summary>
        /// Moves every price of an open market a few ticks within its circuit, updates the indices,
        /// then lets resting orders meet the new prices.
        /// </summary>
        public void Tick()
        {
            lock (Sync)
            {
                foreach (Scrip s in Scrips.Where(s => MarketStatus[s.Exch] == "Open"))
                {
                    int ticks = rng.Next(-3, 4);
                    Trade(s, Math.Min(s.Upper, Math.Max(s.Lower, s.Round(s.Ltp + ticks * Math.Max(s.TickValue, s.Round(s.Ltp * 0.0005))))));
                }
                foreach (Order o in Orders.Where(o => o.Live).ToList())
                {
                    Match(o);
                }
            }
            Ticked?.Invoke();
        }

        public void Trade(Scrip s, double price)
        {
            lock (Sync)
            {
                s.Ltp = price;
                s.High = Math.Max(s.High, price);
                s.Low = Math.Min(s.Low, price);
                s.Ltq = s.Lot * rng.Next(1, 20);
                s.Volume += s.Ltq;
                s.Turnover += (long)(s.Ltq * price * 100);
                s.LastTrade = DateTime.Now;
                foreach (MarketIndex index in Indices.Where(i => i.Members.Contains(s)))
                {
                    index.Value = index.Close * index.Members.Average(m => m.Ltp / m.Close);
                }
            }
        }

        public void Changed(Order o, string status)
        {
            o.Status = status;
            o.Updated = DateTime.Now;
            o.History.Add(new JObject
            {
                ["Trsym"] = o.S.Tsym, ["Qty"] = o.Qty.ToString(), ["unfilledSize"] = o.Pending.ToString(), ["Prc"] = o.S.P(o.Price), ["Action"] = o.Side,
                ["Ordtype"] = o.PriceType, ["rejectionreason"] = o.RejReason, ["Status"] = status, ["filledShares"] = o.Filled.ToString(),
                ["ExchTimeStamp"] = o.Updated.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture), ["avgPrice"] = o.S.P(o.AvgPrice), ["stat"] = "Ok"
            });
            OrderChanged?.Invoke(o);
        }

        /// <summary>
        /// Accepts a checked order: it rests, waits for its trigger or the market's opening, or fills.
        /// </summary>
        public void Submit(Order o)
        {
            lock (Sync)
            {
                o.Id = NextId("");
                o.RequestId = o.Id.Substring(6);
                o.Placed = DateTime.Now;
                string reject = FundsCheck(o);
                Orders.Add(o);
                if (reject != null)
                {
                    o.RejReason = reject;
                    Changed(o, "rejected");
                    return;
                }
                o.ExchOrdId = "1100" + o.RequestId;
                Changed(o, "validation pending");
                Changed(o, o.Amo ? "after market order req received" : o.PriceType.StartsWith("SL") ? "trigger pending" : "open");
                Match(o);
            }
        }

        public void Cancel(Order o)
        {
            lock (Sync)
            {
                o.Cancelled = o.Qty - o.Filled;
                Changed(o, o.Amo ? "cancelled after market order" : "cancelled");
            }
        }

        public void Match(Order o)
        {
            Scrip s = o.S;
            if (!o.Live || o.Amo || MarketStatus[s.Exch] != "Open")
            {
                return;
            }
            bool buy = o.Side == "B";
            if (o.Status == "trigger pending")
            {
                if (buy ? s.Ltp < o.Trigger : s.Ltp > o.Trigger)
                {
                    return;
                }
                Changed(o, "open");
            }
            bool market = o.PriceType == "MKT" || o.PriceType == "SL-M";
            if (!market && (buy ? s.Ltp > o.Price : s.Ltp < o.Price))
            {
                if (o.Validity == "IOC")
                {
                    Cancel(o);
                }
                return;
            }
            double price = market ? (buy ? s.Ask(0) : s.Bid(0)) : s.Ltp;
            Fill fill = new Fill { Id = NextId("F"), O = o, Qty = o.Qty - o.Filled, Price = price, Time = DateTime.Now };
            Fills.Add(fill);
            o.AvgPrice = (o.AvgPrice * o.Filled + price * fill.Qty) / (o.Filled + fill.Qty);
            o.Filled += fill.Qty;
            Book(o, fill);
            Changed(o, "complete");
            Legs(o, price);
        }

        private void Book(Order o, Fill fill)
        {
            Position p = Positions.FirstOrDefault(x => x.Uid == o.Uid && x.S == o.S && x.Product == o.Product);
            if (p == null)
            {
                p = new Position { Uid = o.Uid, S = o.S, Product = o.Product };
                Positions.Add(p);
            }
            if (o.Side == "B")
            {
                p.BuyQty += fill.Qty;
                p.BuyAmt += fill.Qty * fill.Price;
            }
            else
            {
                p.SellQty += fill.Qty;
                p.SellAmt += fill.Qty * fill.Price;
                Holding h = o.Product == "CNC" ? Users[o.Uid].Holdings.FirstOrDefault(x => x.Isin == o.S.Isin) : null;
                if (h != null)
                {
                    h.Used += fill.Qty;
                }
            }
        }

        /// <summary>
        /// A filled cover order gets its stop-loss leg; a filled bracket order gets its target and
        /// stop-loss legs, and a filled leg cancels its sibling.
        /// </summary>
        private void Legs(Order o, double price)
        {
            bool buy = o.Side == "B";
            int sign = buy ? 1 : -1;
            if (o.Leg != "")
            {
                foreach (Order sibling in Orders.Where(x => x.Parent == o.Parent && x != o && x.Live).ToList())
                {
                    Cancel(sibling);
                }
                return;
            }
            if (o.Product == "CO")
            {
                Child(o, "SL", "SL-M", 0, o.Trigger);
            }
            else if (o.Product == "BO")
            {
                Child(o, "TGT", "L", o.S.Round(price + sign * o.Target), 0);
                Child(o, "SL", "SL-M", 0, o.S.Round(price - sign * o.StopLoss));
            }
        }

        private void Child(Order parent, string leg, string priceType, double price, double trigger)
        {
            Order child = new Order
            {
                Uid = parent.Uid, Account = parent.Account, Product = parent.Product, Side = parent.Side == "B" ? "S" : "B", PriceType = priceType,
                Validity = "DAY", S = parent.S, Qty = parent.Qty, Price = price, Trigger = trigger, Parent = parent.Id, Leg = leg, Source = parent.Source
            };
            Submit(child);
        }

        public double Margin(Order o, int qty, double price)
        {
            double rate = o.Product == "CNC" ? 1 : o.Product == "CO" || o.Product == "BO" ? 0.05 : o.Product == "MIS" ? (o.S.Derivative ? 0.075 : 0.2) : (o.S.Derivative ? 0.15 : 1);
            return qty * price * rate;
        }

        public double Used(User u, string segment)
        {
            double orders = Orders.Where(o => o.Uid == u.Uid && o.Live && o.Leg == "" && LimitSegment(o.S.Exch) == segment && !(o.Side == "S" && o.Product == "CNC"))
                .Sum(o => Margin(o, o.Pending, o.PriceType == "MKT" || o.Price == 0 ? o.S.Ltp : o.Price));
            double positions = Positions.Where(p => p.Uid == u.Uid && LimitSegment(p.S.Exch) == segment)
                .Sum(p => Margin(new Order { Product = p.Product, S = p.S }, Math.Abs(p.Net), p.Net > 0 ? p.NetBuyAvg : p.NetSellAvg));
            return Math.Round(orders + positions, 2);
        }

        public double Realised(User u, string segment)
        {
            return Math.Round(Positions.Where(p => p.Uid == u.Uid && LimitSegment(p.S.Exch) == segment).Sum(p => p.Realised), 2);
        }

        public double Available(User u, string segment)
        {
            return Math.Round(u.Funds[segment] + Get(u.Payin, segment) - Get(u.Payout, segment) + Get(u.Allocated, segment) + Realised(u, segment) - Used(u, segment)
                - u.Holds.Values.Where(h => h.Key == segment).Sum(h => h.Value), 2);
        }

        public static double Get(Dictionary<string, double> map, string key)
        {
            double value;
            return map.TryGetValue(key, out value) ? value : 0;
        }

        private string FundsCheck(Order o)
        {
            User u = Users[o.Uid];
            if (o.Leg != "")
            {
                return null;
            }
            if (o.Side == "S" && o.Product == "CNC")
            {
                Holding h = u.Holdings.FirstOrDefault(x => x.Isin == o.S.Isin);
                int open = Orders.Where(x => x != o && x.Uid == o.Uid && x.Live && x.Side == "S" && x.Product == "CNC" && x.S.Isin == o.S.Isin).Sum(x => x.Pending);
                return h == null || h.Qty - h.Used - h.Blocked - open < o.Qty ? "RMS:Insufficient holdings to sell " + o.S.Tsym : null;
            }
            double price = o.PriceType == "MKT" || o.PriceType == "SL-M" ? o.S.Ltp : o.Price;
            double need = Margin(o, o.Qty, price);
            string segment = LimitSegment(o.S.Exch);
            double available = Available(u, segment);
            return need > available
                ? string.Format(CultureInfo.InvariantCulture, "RMS:Margin Exceeds,Required:{0:F2}, Available:{1:F2}", need, available)
                : null;
        }
    }
}
