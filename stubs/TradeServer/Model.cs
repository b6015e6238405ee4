// Stands in for the broker's trading server records: scrips with moving prices, indices, users, sessions, orders, fills and positions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed class Scrip
    {
        public string Exch, Seg, Token, Tsym, Symbol, Name, Inst, Series, Isin, Opt;
        public DateTime? Expiry;
        public double Strike, Close, Ltp, Open, High, Low, YearHigh, YearLow, Circuit;
        public int Lot = 1, Tick = 5, Decimals = 2, Ltq, Freeze;
        public long Volume, Turnover;
        public DateTime LastTrade = DateTime.Now;

        public double TickValue => Tick / Math.Pow(10, Decimals);
        public double Change => Ltp - Close;
        public double PerChange => Close == 0 ? 0 : Math.Round(Change / Close * 100, 2);
        public double Upper => Round(Close * (1 + Circuit / 100));
        public double Lower => Round(Close * (1 - Circuit / 100));
        public double Vwap => Volume == 0 ? Ltp : Round(Turnover / (double)Volume / 100);
        public bool Derivative => Expiry != null;
        public string ExpiryText => Expiry == null ? "NA" : Expiry.Value.ToString("dd MMM yyyy", CultureInfo.InvariantCulture).ToUpperInvariant();

        public double Round(double price)
        {
            return Math.Round(Math.Round(price / TickValue) * TickValue, Decimals);
        }

        public bool OnTick(double price)
        {
            return Math.Abs(Round(price) - price) < TickValue / 1000;
        }

        public string P(double price)
        {
            return price.ToString("F" + Decimals, CultureInfo.InvariantCulture);
        }

        public List<Candle> Candles(int minutes, int count) => Candle.Walk(Token, Ltp, minutes, count, Round, TickValue, Lot);

        public double Bid(int level) => Round(Ltp - (level + 1) * TickValue);
        public double Ask(int level) => Round(Ltp + (level + 1) * TickValue);
        public int Size(int level, bool buy) => (int)((Token.Sum(c => (long)c) + Volume / 3 + level * 37 + (buy ? 11 : 29)) % 50 + 1) * Lot;

        /// <summary>
        /// One row with every name the app reads a scrip under (market watch, top-N, search and quote
        /// replies), so each endpoint answers from the same record.
        /// </summary>
        public JObject Quote()
        {
            JObject o = new JObject
            {
                ["Exchange"] = Exch, ["Exch"] = Exch, ["ExchSeg"] = Seg, ["token"] = Token, ["Token"] = Token, ["Symbol"] = Token,
                ["TradSym"] = Tsym, ["Tsym"] = Tsym, ["Scripname"] = Name, ["companyname"] = Name, ["symbolname"] = Symbol,
                ["Instrument"] = Inst, ["Series"] = Series, ["isin"] = Isin ?? "NA", ["optiontype"] = Opt, ["strikeprice"] = P(Strike),
                ["expdate"] = ExpiryText, ["Expiry"] = ExpiryText, ["decimalPrecision"] = Decimals.ToString(), ["Dec_Precision"] = Decimals.ToString(),
                ["bodlot"] = Lot.ToString(), ["BodLot"] = Lot.ToString(), ["tcksize"] = Tick.ToString(), ["TickSize"] = Tick.ToString(),
                ["multiplier"] = "1", ["Multiplier"] = "1", ["minQty"] = Lot.ToString(), ["maxQty"] = (Lot * 10000).ToString(), ["discQty"] = "0",
                ["mktpro"] = "5", ["MKTpro"] = "5", ["noMktPro"] = "0", ["defmktproval"] = "3", ["UniqueKey"] = Symbol, ["CombinedSymbol"] = "NA",
                ["ltp"] = P(Ltp), ["TradPrice"] = P(Ltp), ["close"] = P(Close), ["ClosePrice"] = P(Close), ["open"] = P(Open),
                ["high"] = P(High), ["low"] = P(Low), ["Change"] = P(Change), ["PerChange"] = PerChange.ToString("F2", CultureInfo.InvariantCulture),
                ["TradeVolume"] = Volume.ToString(), ["volume"] = Volume.ToString(), ["ltq"] = Ltq.ToString(), ["ltt"] = LastTrade.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                ["BestBuyPrice"] = P(Bid(0)), ["BestBuySize"] = Size(0, true).ToString(), ["BestSellPrice"] = P(Ask(0)), ["BestSellSize"] = Size(0, false).ToString(),
                ["ucl"] = P(Upper), ["lcl"] = P(Lower), ["yh"] = P(YearHigh), ["yl"] = P(YearLow), ["ap"] = P(Vwap),
                ["tbq"] = Enumerable.Range(0, 5).Sum(i => Size(i, true)).ToString(), ["tsq"] = Enumerable.Range(0, 5).Sum(i => Size(i, false)).ToString()
            };
            return o;
        }

        public JObject Feed()
        {
            return new JObject
            {
                ["name"] = "sf", ["tk"] = Token, ["e"] = Seg, ["ltp"] = P(Ltp), ["c"] = P(Close), ["nc"] = PerChange.ToString("F2", CultureInfo.InvariantCulture),
                ["cng"] = P(Change), ["v"] = Volume.ToString(), ["bq"] = Size(0, true), ["bp"] = P(Bid(0)), ["bs"] = Size(0, false), ["sp"] = P(Ask(0)),
                ["ltq"] = Ltq.ToString(), ["tsq"] = Enumerable.Range(0, 5).Sum(i => Size(i, false)).ToString(), ["tbq"] = Enumerable.Range(0, 5).Sum(i => Size(i, true)).ToString(),
                ["yh"] = P(YearHigh), ["yl"] = P(YearLow), ["ucl"] = P(Upper), ["lcl"] = P(Lower), ["lo"] = P(Low), ["h"] = P(High), ["ap"] = P(Vwap), ["op"] = P(Open),
                ["ltt"] = LastTrade.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)
            };
        }

        public JObject Depth()
        {
            JObject o = new JObject { ["name"] = "dp", ["tk"] = Token, ["e"] = Seg };
            for (int i = 0; i < 5; i++)
            {
                string n = i == 0 ? "" : i.ToString();
                o["bp" + n] = P(Bid(i));
                o["sp" + n] = P(Ask(i));
                o["bq" + n] = Size(i, true).ToString();
                o["bs" + n] = Size(i, false).ToString();
                o["bno" + n] = (Size(i, true) / Lot % 9 + 1).ToString();
                o["sno" + n] = (Size(i, false) / Lot % 9 + 1).ToString();
            }
            return o;
        }
    }

    public sealed class Candle
    {
        public DateTime Time;
        public double Open, High, Low, Close;
        public long Volume;

        /// <summary>
        /// Bars walked back from the last price, oldest first; the same key always takes the same
        /// path, so a series only moves with its last price.
        /// </summary>
        public static List<Candle> Walk(string key, double last, int minutes, int count, Func<double, double> round, double tick, int lot)
        {
            Random walk = new Random(key.Sum(ch => ch));
            List<Candle> bars = new List<Candle>();
            double close = last;
            DateTime time = DateTime.Now;
            for (int i = 0; i < count; i++)
            {
                double open = round(close * (1 + (walk.NextDouble() - 0.5) / 100));
                bars.Add(new Candle
                {
                    Time = time, Open = open, Close = close, High = Math.Max(open, close) + tick * walk.Next(0, 5), Low = Math.Min(open, close) - tick * walk.Next(0, 5),
                    Volume = lot * walk.Next(100, 5000)
                });
                close = open;
                time = time.AddMinutes(-minutes);
            }
            bars.Reverse();
            return bars;
        }
    }

    public sealed class MarketIndex
    {
        public string Name, Seg;
        public double Close, Value;
        public List<Scrip> Members = new List<Scrip>();

        public List<Candle> Candles(int minutes, int count) => Candle.Walk(Name, Value, minutes, count, v => Math.Round(v, 2), 0.05, 1);

        public double Change => Math.Round(Value - Close, 2);
        public double PerChange => Math.Round((Value - Close) / Close * 100, 2);

        public JObject Feed()
        {
            return new JObject
            {
                ["name"] = "if", ["tk"] = Name, ["e"] = Seg, ["iv"] = Value.ToString("F2", CultureInfo.InvariantCulture),
                ["tvalue"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture)
            };
        }

        public JObject Row()
        {
            return new JObject
            {
                ["indexName"] = Name, ["indexExch"] = Seg, ["indexVal"] = Math.Round(Value, 2), ["indexChange"] = Change, ["indexPerChange"] = PerChange,
                ["indexCloseValue"] = Close, ["Name"] = Name, ["Token"] = Name, ["ExchangeSegment"] = Seg, ["Exchange"] = Seg,
                ["IndexValue"] = Math.Round(Value, 2), ["IndxCloseValue"] = Close, ["Change"] = Change, ["PerCng"] = PerChange
            };
        }
    }

    public sealed class Holding
    {
        public string Isin;
        public int Qty, Collateral, Used, Blocked;
        public double Price;
        public Dictionary<string, int> BlockedBySegment = new Dictionary<string, int>();
        public List<Scrip> Scrips = new List<Scrip>();
    }

    public sealed class User
    {
        public string Uid, Password, Name, Email, Pan, Dob, Mobile, Bank, Dp, DefaultWatchlist, Fcm;
        public bool Blocked, PasswordReset;
        public int Fails;
        public List<string> PasswordHistory = new List<string>();
        public List<string> Accounts = new List<string>(), Exchanges = new List<string>();
        public Dictionary<string, string> Answers = new Dictionary<string, string>();
        public Dictionary<string, double> Funds = new Dictionary<string, double>();
        public Dictionary<string, double> Payin = new Dictionary<string, double>(), Payout = new Dictionary<string, double>();
        public Dictionary<string, double> Allocated = new Dictionary<string, double>();
        public List<Holding> Holdings = new List<Holding>();
        public List<JObject> Devices = new List<JObject>();
        public Dictionary<string, string> LotWeight = new Dictionary<string, string>();
        public List<KeyValuePair<string, List<Scrip>>> Watchlists = new List<KeyValuePair<string, List<Scrip>>>();
        public List<JObject> Alerts = new List<JObject>(), Log = new List<JObject>(), FundTxns = new List<JObject>();
        public double BankBalance, Lien;
        public Dictionary<string, KeyValuePair<string, double>> Holds = new Dictionary<string, KeyValuePair<string, double>>();
        public string TpinOtp;
        public DateTime TpinOtpUntil;

        public List<Scrip> Watchlist(string name)
        {
            return Watchlists.FirstOrDefault(w => string.Equals(w.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
        }

        public void Note(string text)
        {
            Log.Add(new JObject { ["time"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture), ["text"] = text });
        }
    }

    public sealed class Handshake
    {
        public string Key3, Key2, PwdUid, Imei, Otp, OtpUid, AuthUid;
        public DateTime OtpUntil;
    }

    public sealed class Session
    {
        public string Token, SessionId, Key2, Account, Imei, OmToken;
        public User User;
        public DateTime LastSeen;
    }

    public sealed class Order
    {
        public string Id, Uid, Account, Product, Side, PriceType, Validity, Status, RejReason = "--", ExchOrdId = "", Parent = "", Leg = "", Source = "MOB",
            Remarks = "NA", GtdDate = "NA", ModifiedBy = "--", RequestId, Spread, SpreadType;
        public Scrip S;
        public int Qty, Filled, DiscQty, Cancelled;
        public double Price, Trigger, AvgPrice, Target, StopLoss, CoverPercent;
        public bool Amo;
        public DateTime Placed, Updated;
        public List<JObject> History = new List<JObject>();

        public int Pending => Status == "complete" || Status == "cancelled" || Status == "rejected" || Status == "cancelled after market order" ? 0 : Qty - Filled;
        public bool Live => Pending > 0;
    }

    public sealed class Fill
    {
        public string Id;
        public Order O;
        public int Qty;
        public double Price;
        public DateTime Time;
    }

    public sealed class Position
    {
        public string Uid, Product;
        public Scrip S;
        public int BuyQty, SellQty, CfBuyQty, CfSellQty;
        public double BuyAmt, SellAmt, CfBuyAmt, CfSellAmt;

        public int Net => BuyQty + CfBuyQty - SellQty - CfSellQty;
        public double BuyAvg => BuyQty == 0 ? 0 : BuyAmt / BuyQty;
        public double SellAvg => SellQty == 0 ? 0 : SellAmt / SellQty;
        public double NetBuyAvg => BuyQty + CfBuyQty == 0 ? 0 : (BuyAmt + CfBuyAmt) / (BuyQty + CfBuyQty);
        public double NetSellAvg => SellQty + CfSellQty == 0 ? 0 : (SellAmt + CfSellAmt) / (SellQty + CfSellQty);

        /// <summary>
        /// Realised on the matched quantity, unrealised on the open rest at the last price.
        /// </summary>
        public double Realised
        {
            get
            {
                int matched = Math.Min(BuyQty + CfBuyQty, SellQty + CfSellQty);
                return matched * (NetSellAvg - NetBuyAvg);
            }
        }

        public double Unrealised => Net > 0 ? Net * (S.Ltp - NetBuyAvg) : Net < 0 ? -Net * (NetSellAvg - S.Ltp) : 0;
    }
}
