// Stand-in for the trading server that CSNest talks to: its users, accounts, scrips and books, seeded from data/nest-seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace OmneServer
{
    public class NestUser
    {
        public string Id, Password, Type, SecondFactor, Otp, Email, Cell, Pan, Broker, Branch, ClientOverview, Image, MwGroups, DefaultMw;
        public bool Blocked;
        public int PasswordDays;
        public Dictionary<string, string> Answers = new Dictionary<string, string>();
        public List<string> Products = new List<string>(), Exchanges = new List<string>(), Accounts = new List<string>();
        public string SessionId = "", Reserved = "", OtpPurpose = "";
        public bool PasswordExpired, OtpVerified;
        public int iLoginCount;
    }

    public class NestAccount
    {
        public string Id, Name, Type, Member, DpAccount;
        public double Cash, Adhoc;
    }

    public class NestScrip
    {
        public string ExchSeg, Token, Symbol, Name, Series, InstType, Isin, Expiry = "";
        public int Lot, Tick;
        public double Ltp, Open, High, Low, PrevClose, YearHigh, YearLow, CoTriggerPct, OpenInterest;
        public long Volume, LastQty;
        public double Turnover;
        public List<(DateTime tTime, double dPrice, long lQty)> Ticks = new List<(DateTime, double, long)>();
    }

    public class NestIndex
    {
        public string ExchSeg, Name;
        public double Value, Open, High, Low, PrevClose, YearHigh, YearLow;
    }

    public class NestHolding
    {
        public string Account, ExchSeg, Token;
        public long Qty, T1Qty, CollateralQty, UsedQty;
        public double HairCut;
    }

    public class NestIssue
    {
        public string ExchSeg, Id, Symbol, Name, Isin, OpenDate, CloseDate, ListingDate;
        public double PriceLow, PriceHigh;
        public int Lot, Tick;
    }

    public class NestText
    {
        public string ExchSeg, Text, Market, Status, Name, Scrips, Index;
    }

    public class NestSeed
    {
        public List<NestText> Questions, ExchangeMessages, Markets, DefaultWatchLists;
        public List<string> Images, AsbaBanks;
        public List<NestUser> Users;
        public List<NestAccount> Accounts;
        public List<NestScrip> Scrips;
        public List<NestIndex> Indices;
        public List<NestHolding> Holdings;
        public List<NestIssue> Ipos, Ofs;
        public Dictionary<string, string> Custodians;
        public Dictionary<string, double> MarginPct;
        public int TickMs;
    }

    // One state of an order, as the order book and its history show it.
    public class NestOrder
    {
        public string OrdNo, ExchOrdNo = "", User, Account, ExchSeg, Token, Symbol, Side, OrdType, Duration, Product, CustFirm, Status, Remarks = "", RejectReason = "", Source = "", ParentNo = "", Leg = "", GuiOrdId = "";
        public long Qty, DiscQty, FilledQty;
        public double Price, Trigger, AvgPrice, TargetTicks, StopTicks, TrailTicks;
        public bool bAmo;
        public DateTime tPlaced, tUpdated;
        public List<NestOrder> History = new List<NestOrder>();

        public long Pending => Status == "open" || Status == "trigger pending" || Status == "after market order req received" ? Qty - FilledQty : 0;

        public NestOrder Snap()
        {
            NestOrder oSnap = (NestOrder)MemberwiseClone();
            oSnap.History = null;
            return oSnap;
        }
    }

    public class NestTrade
    {
        public string FillId, OrdNo, ExchOrdNo, User, Account, ExchSeg, Token, Symbol, Side, Product, OrdType, CustFirm;
        public long Qty;
        public double Price;
        public DateTime tTime;
    }

    public class NestPosition
    {
        public string Account, ExchSeg, Token, Symbol, Product;
        public double BuyQty, SellQty, BuyAmt, SellAmt, CfBuyQty, CfSellQty, CfBuyAmt, CfSellAmt;
    }

    public class NestAlert
    {
        public string Id, User, ExchSeg, Token, Source, Target, Operation, Validity, Email, Cell, OrdNo, Modes, Created, Triggered = "";
        public bool bOrderAlert;
    }

    public class NestIpoOrder
    {
        public string Kind, AppNo, OrdNo, User, Account, IssueId, ExchSeg, Status, Side, BidRef, Bank, Upi = "";
        public long Qty;
        public double Price;
        public bool bCutoff;
        public DateTime tTime;
        public List<string> History = new List<string>();
    }

    public class NestSip
    {
        public string SeqNo, User, Account, ExchSeg, Token, Symbol, Side, Product, Frequency, Status, StartDate;
        public long Qty, Periods;
        public double Price;
    }

    public class NestState
    {
        public readonly object oLock = new object();
        public NestSeed Seed;
        public Dictionary<string, NestUser> dctUsers;
        public Dictionary<string, NestAccount> dctAccounts;
        public List<NestOrder> lstOrders = new List<NestOrder>();
        public List<NestTrade> lstTrades = new List<NestTrade>();
        public List<NestPosition> lstPositions = new List<NestPosition>();
        public List<NestAlert> lstAlerts = new List<NestAlert>();
        public List<NestIpoOrder> lstIpoOrders = new List<NestIpoOrder>();
        public List<NestSip> lstSips = new List<NestSip>();
        public Dictionary<string, string> dctGroupSettings = new Dictionary<string, string>();
        public Dictionary<string, string> dctImages = new Dictionary<string, string>();
        private int _iSeq = 1000;

        public static NestState Load(string sPath)
        {
            JsonSerializerOptions oOpt = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
            NestState oState = new NestState();
            oState.Seed = JsonSerializer.Deserialize<NestSeed>(File.ReadAllText(sPath), oOpt);
            oState.dctUsers = oState.Seed.Users.ToDictionary(u => u.Id, StringComparer.OrdinalIgnoreCase);
            oState.dctAccounts = oState.Seed.Accounts.ToDictionary(a => a.Id);
            foreach (NestScrip oScrip in oState.Seed.Scrips)
            {
                oScrip.Ticks.Add((DateTime.Now.Date.AddHours(9.25), oScrip.Open, 0));
                oScrip.Ticks.Add((DateTime.Now, oScrip.Ltp, 0));
                oScrip.Turnover = oScrip.Volume * (oScrip.Open + oScrip.Ltp) / 2;
            }
            return oState;
        }

        public string Next(string sPrefix)
        {
            return sPrefix + (++_iSeq).ToString();
        }

        public NestScrip Scrip(string sExchSeg, string sTokenOrSymbol)
        {
            return Seed.Scrips.FirstOrDefault(s => s.ExchSeg == sExchSeg && (s.Token == sTokenOrSymbol || s.Symbol == sTokenOrSymbol));
        }

        public NestIndex Index(string sExchSeg, string sName)
        {
            return Seed.Indices.FirstOrDefault(i => i.ExchSeg == sExchSeg && i.Name == sName);
        }

        public NestPosition Position(string sAccount, string sExchSeg, string sToken, string sProduct)
        {
            NestPosition oPos = lstPositions.FirstOrDefault(p => p.Account == sAccount && p.ExchSeg == sExchSeg && p.Token == sToken && p.Product == sProduct);
            if (oPos == null)
            {
                oPos = new NestPosition { Account = sAccount, ExchSeg = sExchSeg, Token = sToken, Product = sProduct, Symbol = Scrip(sExchSeg, sToken)?.Symbol ?? "" };
                lstPositions.Add(oPos);
            }
            return oPos;
        }

        // Funds an account has left: cash and ad hoc limit less the margin its open orders and positions block.
        public double Available(string sAccount)
        {
            NestAccount oAcct;
            if (!dctAccounts.TryGetValue(sAccount, out oAcct))
                return 0;
            double dUsed = lstOrders.Where(o => o.Account == sAccount && o.Side == "B").Sum(o => Margin(o.Product, o.Pending * Math.Max(o.Price, o.Trigger)));
            dUsed += lstPositions.Where(p => p.Account == sAccount).Sum(p => Margin(p.Product, Math.Abs(p.BuyAmt - p.SellAmt) / 100.0));
            return oAcct.Cash + oAcct.Adhoc - dUsed;
        }

        public double Margin(string sProduct, double dValue)
        {
            double dPct;
            if (!Seed.MarginPct.TryGetValue(sProduct ?? "", out dPct))
                dPct = 100;
            return dValue * dPct / 100.0;
        }
    }
}
