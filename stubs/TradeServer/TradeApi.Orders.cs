// Stands in for the broker's trading server: order checks, regular/AMO/CO/BO orders, books, positions and conversions, holdings and limits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TradeServer
{
    public sealed partial class TradeApi
    {
        private void AddOrders()
        {
            Add(Auth.Session, ConfirmMessage, "Orders/ConfirmMsg");
            Add(Auth.Session, c => Ok(new JObject { ["Ret"] = (st.Seed["retention"][Str(c.Req, "Exchange")] ?? new JArray()).DeepClone() }), "LoadRetentionType");
            Add(Auth.Session, c => Quoted(c, s => Num(c.Req, "Price") < s.Lower || Num(c.Req, "Price") > s.Upper
                ? No("Price should be within the circuit range " + s.P(s.Lower) + " - " + s.P(s.Upper))
                : Ok(new JObject { ["lcl"] = s.P(s.Lower), ["ucl"] = s.P(s.Upper) })), "checkCrktPriceRange");
            Add(Auth.Session, ValidateGtd, "ValidateGTD");
            Add(Auth.Session, c => Quoted(c, s => Ok(new JObject { ["msg"] = TriggerError(s, Str(c.Req, "sOrderType"), Num(c.Req, "sSLPrice"), 0) ?? "Y" })), "validateSLMPrice");
            Add(Auth.Session, c => st.Seed["coverPercent"][Str(c.Req, "Exchange")] is JToken p ? Ok(new JObject { ["Coverprc"] = (double)p }) : No("Cover orders are not allowed on this exchange"), "LTPCoverpercentage");
            Add(Auth.Session, c => Ok(new JObject { ["Result"] = "ENABLED" }), "GetCOPriceFlag");
            Add(Auth.Session, PlaceOrder, "PlaceOrder");
            Add(Auth.Session, PlaceBracket, "user/bo/placeorder");
            Add(Auth.Session, ModifyOrder, "ModifyOrder");
            Add(Auth.Session, CancelOrder, "CancelOrder");
            Add(Auth.Session, c => ExitOrder(c, Str(c.Req, "NestOrd", "nestordernumber")), "ExecuteExitOrder", "user/bo/exitorder");
            Add(Auth.Session, c => Rows(st.Orders.Where(o => o.Uid == c.U.Uid && o.Spread == null).OrderByDescending(o => o.Placed).Select(OrderRow)), "OrderBook");
            Add(Auth.Session, c => Rows(MyOrder(c, Str(c.Req, "NOrdNo"))?.History.AsEnumerable().Reverse() ?? new JObject[0]), "OrderHistory");
            Add(Auth.Session, c => Rows(st.Fills.Where(f => f.O.Uid == c.U.Uid).OrderByDescending(f => f.Time).Select(TradeRow)), "TradeBook");
            Add(Auth.Session, c => Rows(st.Positions.Where(p => p.Uid == c.U.Uid && (p.BuyQty + p.SellQty + p.CfBuyQty + p.CfSellQty) > 0).Select(p => PositionRow(p, Str(c.Req, "type")))), "PositionBook");
            Add(Auth.Session, SquareOff, "SquareOffPosition");
            Add(Auth.Session, c => st.Find(Str(c.Req, "Exchange"), Str(c.Req, "Token", "Tsym")) is Scrip s
                ? ConvertPosition(c, s, Str(c.Req, "Pcode"), Str(c.Req, "Ptocode"), (int)Num(c.Req, "Qty") * Units(c.U.Uid, s)) : No("Position not found"), "PartialPositionconvertion");
            Add(Auth.Session, TradeConversion, "PositionConvertion");
            Add(Auth.Session, Holdings, "Holding");
            Add(Auth.Session, SquareOffCollateral, "SqrOffColletral");
            Add(Auth.Session, c => Rows(Segments(Str(c.Req, "segment", "Segment", "type")).Select(s => LimitRow(c.U, s))), "Limits");
        }

        /// <summary>
        /// Shares per unit of quantity the user trades in on the scrip's exchange: its lot where
        /// the user's lot weight is "L" (quantities are sent and shown in lots), else 1.
        /// </summary>
        private int Units(string uid, Scrip s)
        {
            return s != null && st.Users.TryGetValue(uid, out User u) && u.LotWeight.TryGetValue(s.Exch, out string weight) && weight == "L" ? s.Lot : 1;
        }

        private Order MyOrder(Call c, string id)
        {
            return st.Orders.FirstOrDefault(o => o.Id == id && o.Uid == c.U.Uid);
        }

        private JToken ConfirmMessage(Call c)
        {
            Scrip s = st.Find(Str(c.Req, "Exchange"), Str(c.Req, "TradSym"));
            if (s == null)
            {
                return No("Invalid symbol");
            }
            string market = st.MarketStatus[s.Exch] == "Open" ? "" : s.Exch + " market is closed, the order will be an after market order. ";
            return Ok(new JObject { ["confirmMsg"] = market + s.Tsym + " last traded at " + s.P(s.Ltp) + " (" + s.PerChange.ToString("F2", CultureInfo.InvariantCulture) + "%). " });
        }

        private JToken ValidateGtd(Call c)
        {
            if (Str(c.Req, "Retention") != "GTD")
            {
                return Ok(new JObject { ["Date"] = "NA" });
            }
            string given = Str(c.Req, "Gtdval");
            DateTime date;
            if (int.TryParse(given, out int days))
            {
                date = DateTime.Today.AddDays(days);
            }
            else if (!DateTime.TryParseExact(given, new[] { "dd-MM-yyyy", "MM/dd/yyyy", "dd/MM/yyyy", "dd MMM yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return No("Invalid GTD date");
            }
            DateTime expiry;
            bool hasExpiry = DateTime.TryParseExact(Str(c.Req, "Expdate"), "dd MMM yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiry);
            if (date <= DateTime.Today || date > DateTime.Today.AddDays(365) || (hasExpiry && date > expiry))
            {
                return No("GTD date must be after today and not later than " + (hasExpiry ? "the contract expiry" : "one year"));
            }
            return Ok(new JObject { ["Date"] = date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) });
        }

        private static string TriggerError(Scrip s, string side, double trigger, double price)
        {
            if (trigger <= 0 || !s.OnTick(trigger))
            {
                return "Trigger price should be a positive multiple of the tick size " + s.P(s.TickValue);
            }
            if (trigger > s.Upper || trigger < s.Lower)
            {
                return "Trigger price should be within the circuit range " + s.P(s.Lower) + " - " + s.P(s.Upper);
            }
            if (side == "B" ? trigger <= s.Ltp : trigger >= s.Ltp)
            {
                return "Trigger price should be " + (side == "B" ? "above" : "below") + " the last traded price " + s.P(s.Ltp);
            }
            if (price > 0 && (side == "B" ? trigger > price : trigger < price))
            {
                return "Trigger price should be " + (side == "B" ? "at or below" : "at or above") + " the limit price";
            }
            return null;
        }

        private static string Side(string text)
        {
            return text.StartsWith("B", StringComparison.OrdinalIgnoreCase) ? "B" : text.StartsWith("S", StringComparison.OrdinalIgnoreCase) ? "S" : text;
        }

        private static string PriceType(string text)
        {
            return text == "M" ? "MKT" : text;
        }

        /// <summary>
        /// The exchange's rules for an order: products, order types, retention, lot, tick, circuit,
        /// trigger, market session and, for cover orders, the stop-loss range.
        /// </summary>
        private string Check(User u, Order o)
        {
            Scrip s = o.S;
            if (s == null)
            {
                return "Invalid symbol";
            }
            if (!u.Exchanges.Contains(s.Exch))
            {
                return s.Exch + " is not enabled for your account";
            }
            if (!st.Seed["products"][s.Exch].Any(p => (string)p == o.Product))
            {
                return "Product " + o.Product + " is not allowed on " + s.Exch;
            }
            if (o.Side != "B" && o.Side != "S")
            {
                return "Invalid transaction type";
            }
            if (!st.Seed["orderTypes"].Any(p => (string)p == o.PriceType))
            {
                return "Invalid order type " + o.PriceType;
            }
            if (!st.Seed["retention"][s.Exch].Any(p => (string)p == o.Validity))
            {
                return "Invalid retention " + o.Validity + " for " + s.Exch;
            }
            if (o.Qty <= 0 || o.Qty % s.Lot != 0)
            {
                return "Quantity should be a positive multiple of the lot size " + s.Lot;
            }
            if (o.DiscQty < 0 || o.DiscQty > o.Qty)
            {
                return "Disclosed quantity should not exceed the quantity";
            }
            if (o.PriceType == "L" || o.PriceType == "SL")
            {
                if (o.Price <= 0 || !s.OnTick(o.Price))
                {
                    return "Price should be a positive multiple of the tick size " + s.P(s.TickValue);
                }
                if (o.Price > s.Upper || o.Price < s.Lower)
                {
                    return "Price should be within the circuit range " + s.P(s.Lower) + " - " + s.P(s.Upper);
                }
            }
            if (o.PriceType.StartsWith("SL"))
            {
                string error = TriggerError(s, o.Side, o.Trigger, o.PriceType == "SL" ? o.Price : 0);
                if (error != null)
                {
                    return error;
                }
            }
            if (o.Product == "CO" && o.Leg == "")
            {
                double cover = (double?)st.Seed["coverPercent"][s.Exch] ?? 0;
                double far = s.Ltp * (1 + (o.Side == "B" ? -cover : cover) / 100);
                if (o.Trigger <= 0 || (o.Side == "B" ? o.Trigger >= s.Ltp || o.Trigger < far : o.Trigger <= s.Ltp || o.Trigger > far))
                {
                    return "Stop loss trigger should be between " + s.P(s.Round(far)) + " and " + s.P(s.Ltp);
                }
            }
            bool open = st.MarketStatus[s.Exch] == "Open";
            if (o.Amo == open)
            {
                return open ? "After market orders are accepted only when the market is closed" : s.Exch + " market is closed, please place an after market order";
            }
            return null;
        }

        private JToken Submit(Call c, Order o)
        {
            string error = Check(c.U, o);
            if (error != null)
            {
                return No(error);
            }
            st.Submit(o);
            return o.Status == "rejected" ? No(o.RejReason) : Ok(new JObject { ["NOrdNo"] = o.Id, ["Result"] = o.Id });
        }

        private Order NewOrder(Call c, Scrip s, string product)
        {
            JObject r = c.Req;
            int unit = Units(c.U.Uid, s);
            return new Order
            {
                Uid = c.U.Uid, Account = c.S.Account, S = s, Product = product, Side = Side(Str(r, "Ttranstype", "Transtype")), PriceType = PriceType(Str(r, "prctyp", "Prctype")),
                Validity = Str(r, "Ret", "Validity"), Qty = (int)Num(r, "qty", "Qty") * unit, DiscQty = (int)Num(r, "discqty", "Dscqty") * unit, Price = Num(r, "Price"),
                Trigger = Num(r, "TrigPrice", "Trgprc"), Amo = Str(r, "AMO") == "YES", GtdDate = Str(r, "DateDays") is string d && d.Length > 0 ? d : "NA",
                Source = Str(r, "orderSource") is string src && src.Length > 0 ? src : "MOB"
            };
        }

        private JToken PlaceOrder(Call c)
        {
            Order o = NewOrder(c, st.Find(Str(c.Req, "exch"), Str(c.Req, "Tsym")), Str(c.Req, "Pcode"));
            if (o.PriceType == "MKT" || o.PriceType == "SL-M")
            {
                o.Price = 0;
            }
            return Submit(c, o);
        }

        /// <summary>
        /// A bracket order is a limit entry with a target and a stop loss, each absolute or in ticks.
        /// </summary>
        private JToken PlaceBracket(Call c)
        {
            Scrip s = st.Find(Str(c.Req, "exch"), Str(c.Req, "TokenNo"));
            Order o = NewOrder(c, s, "BO");
            o.PriceType = "L";
            if (s != null)
            {
                double unit = Str(c.Req, "SqrOffAbsOrticks").StartsWith("T", StringComparison.OrdinalIgnoreCase) ? s.TickValue : 1;
                o.Target = Num(c.Req, "SqrOffvalue") * unit;
                unit = Str(c.Req, "SLAbsOrticks").StartsWith("T", StringComparison.OrdinalIgnoreCase) ? s.TickValue : 1;
                o.StopLoss = Num(c.Req, "SLvalue") * unit;
                if (o.Target <= 0 || o.StopLoss <= 0 || !s.OnTick(o.Target) || !s.OnTick(o.StopLoss))
                {
                    return No("Target and stop loss should be positive multiples of the tick size " + s.P(s.TickValue));
                }
            }
            return Submit(c, o);
        }

        private JToken ModifyOrder(Call c)
        {
            Order o = MyOrder(c, Str(c.Req, "Nstordno"));
            if (o == null || !o.Live)
            {
                return No(o == null ? "Order not found" : "Order is " + o.Status + " and cannot be modified");
            }
            int unit = Units(o.Uid, o.S);
            Order changed = new Order
            {
                Uid = o.Uid, S = o.S, Product = o.Product, Side = o.Side, PriceType = PriceType(Str(c.Req, "Prctype")), Validity = Str(c.Req, "Validity"),
                Qty = (int)Num(c.Req, "Qty") * unit, DiscQty = (int)Num(c.Req, "Dscqty") * unit, Price = Num(c.Req, "Price"), Trigger = Num(c.Req, "Trgprc"), Amo = o.Amo, Leg = o.Leg
            };
            if (o.Leg == "" && o.Product == "CO")
            {
                changed.Trigger = o.Trigger;
            }
            string error = changed.Qty < o.Filled ? "Quantity cannot be less than the filled quantity " + o.Filled : Check(c.U, changed);
            if (error != null)
            {
                return No(error);
            }
            o.PriceType = changed.PriceType;
            o.Validity = changed.Validity;
            o.Qty = changed.Qty;
            o.DiscQty = changed.DiscQty;
            o.Price = changed.PriceType == "MKT" || changed.PriceType == "SL-M" ? 0 : changed.Price;
            o.Trigger = changed.Trigger;
            o.ModifiedBy = c.U.Uid;
            if (o.Amo)
            {
                st.Changed(o, "modify after market order req received");
            }
            st.Changed(o, o.Amo ? "after market order req received" : o.PriceType.StartsWith("SL") && o.Status == "trigger pending" ? "trigger pending" : "open");
            st.Match(o);
            return Ok(new JObject { ["Result"] = o.Id, ["NOrdNo"] = o.Id });
        }

        private JToken CancelOrder(Call c)
        {
            Order o = MyOrder(c, Str(c.Req, "NestOrd", "nestordernumber"));
            if (o == null || !o.Live)
            {
                return No(o == null ? "Order not found" : "Order is " + o.Status + " and cannot be cancelled");
            }
            st.Cancel(o);
            return Ok(new JObject { ["Result"] = o.Id });
        }

        /// <summary>
        /// Exits a cover or bracket order: an unfilled entry is cancelled, a filled one has its live
        /// legs cancelled and is squared off at market.
        /// </summary>
        private JToken ExitOrder(Call c, string id)
        {
            Order o = MyOrder(c, id);
            if (o != null && o.Leg != "")
            {
                o = MyOrder(c, o.Parent);
            }
            if (o == null || (o.Product != "CO" && o.Product != "BO"))
            {
                return No("Cover or bracket order not found");
            }
            if (o.Live)
            {
                st.Cancel(o);
                return Ok(new JObject { ["Result"] = o.Id });
            }
            List<Order> legs = st.Orders.Where(x => x.Parent == o.Id && x.Live).ToList();
            if (o.Status != "complete" || legs.Count == 0)
            {
                return No("Order is already closed");
            }
            foreach (Order leg in legs)
            {
                st.Cancel(leg);
            }
            st.Submit(new Order
            {
                Uid = o.Uid, Account = o.Account, S = o.S, Product = o.Product, Side = o.Side == "B" ? "S" : "B", PriceType = "MKT", Validity = "DAY",
                Qty = legs[0].Qty, Parent = o.Id, Leg = "EXIT"
            });
            return Ok(new JObject { ["Result"] = o.Id });
        }

        private JObject OrderRow(Order o)
        {
            Scrip s = o.S;
            int unit = Units(o.Uid, s);
            return new JObject
            {
                ["Nstordno"] = o.Id, ["Exchange"] = s.Exch, ["Exseg"] = s.Seg, ["Trsym"] = s.Tsym, ["Sym"] = s.Symbol, ["Scripname"] = s.Name, ["token"] = s.Token,
                ["ExchOrdID"] = o.ExchOrdId, ["Trantype"] = o.Side, ["Prctype"] = o.PriceType, ["Pcode"] = o.Product, ["Validity"] = o.Validity, ["Status"] = o.Status,
                ["Qty"] = (o.Qty / unit).ToString(), ["Dscqty"] = (o.DiscQty / unit).ToString(), ["Fillshares"] = (o.Filled / unit).ToString(), ["Unfilledsize"] = (o.Pending / unit).ToString(),
                ["Cancelqty"] = (o.Cancelled / unit).ToString(), ["Prc"] = s.P(o.Price), ["Trgprc"] = s.P(o.Trigger), ["Avgprc"] = s.P(o.AvgPrice), ["RefLmtPrice"] = s.P(o.Price),
                ["ExchConfrmtime"] = o.Updated.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture), ["OrderedTime"] = o.Placed.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                ["RejReason"] = o.RejReason, ["Ordvaldate"] = o.GtdDate, ["Mktpro"] = "NA", ["accountId"] = o.Account, ["user"] = o.Uid, ["BrokerClient"] = "--",
                ["ExpSsbDate"] = s.ExpiryText, ["ExpDate"] = s.ExpiryText, ["COPercentage"] = o.Product == "CO" ? ((double?)st.Seed["coverPercent"][s.Exch] ?? 0) / 100 : 0,
                ["RequestID"] = o.RequestId, ["ticksize"] = s.Tick.ToString(), ["noMktPro"] = "0", ["bqty"] = s.Lot.ToString(), ["mpro"] = "1", ["multiplier"] = "1",
                ["discQtyPerc"] = "10", ["SyomOrderId"] = o.Parent, ["defmktproval"] = "3", ["Minqty"] = "0", ["decprec"] = s.Decimals.ToString(), ["InstName"] = s.Inst,
                ["PriceNumerator"] = "1", ["GeneralNumerator"] = "1", ["PriceDenomenator"] = "1", ["GeneralDenomenator"] = "1", ["series"] = s.Series,
                ["ordergenerationtype"] = o.Leg == "" ? "--" : o.Leg, ["sipindicator"] = "N", ["modifiedBy"] = o.ModifiedBy, ["optionType"] = s.Opt,
                ["strikePrice"] = s.P(s.Strike), ["Usercomments"] = o.Remarks, ["orderSource"] = o.Source
            };
        }

        private JObject TradeRow(Fill f)
        {
            Order o = f.O;
            Scrip s = o.S;
            int unit = Units(o.Uid, s);
            return new JObject
            {
                ["Nstordno"] = o.Id, ["FillId"] = f.Id, ["FillLeg"] = 1, ["Exchange"] = s.Exch, ["Exchseg"] = s.Seg, ["Tsym"] = s.Tsym, ["Symbol"] = s.Symbol,
                ["symbolname"] = s.Symbol, ["companyname"] = s.Name, ["Trantype"] = o.Side, ["Prctype"] = o.PriceType, ["Pcode"] = o.Product, ["Ordduration"] = o.Validity,
                ["Qty"] = o.Qty / unit, ["Fillqty"] = f.Qty / unit, ["Filledqty"] = o.Filled / unit, ["Minqty"] = 0, ["Price"] = s.P(f.Price), ["AvgPrice"] = s.P(o.AvgPrice),
                ["Filldate"] = f.Time.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), ["Filltime"] = f.Time.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                ["Time"] = f.Time.ToString("HH:mm:ss", CultureInfo.InvariantCulture), ["Exchtime"] = f.Time.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                ["ExchordID"] = o.ExchOrdId, ["NOReqID"] = o.RequestId, ["Custofrm"] = "C", ["BrokerClient"] = "--", ["accountId"] = o.Account, ["user"] = o.Uid,
                ["posflag"] = true, ["Expiry"] = s.ExpiryText, ["strikeprice"] = s.P(s.Strike), ["optiontype"] = s.Opt, ["series"] = s.Series
            };
        }

        private JObject PositionRow(Position p, string type)
        {
            Scrip s = p.S;
            int unit = Units(p.Uid, s);
            return new JObject
            {
                ["Type"] = type.Length > 0 ? type : "NET", ["Exchange"] = s.Exch, ["Exchangeseg"] = s.Seg, ["Tsym"] = s.Tsym, ["Token"] = s.Token, ["Symbol"] = s.Symbol,
                ["companyname"] = s.Name, ["Instname"] = s.Inst, ["Series"] = s.Series, ["Opttype"] = s.Opt, ["Stikeprc"] = s.P(s.Strike), ["Expdate"] = s.ExpiryText,
                ["Pcode"] = p.Product, ["BLQty"] = s.Lot.ToString(), ["Bqty"] = (p.BuyQty / unit).ToString(), ["Sqty"] = (p.SellQty / unit).ToString(), ["Netqty"] = (p.Net / unit).ToString(),
                ["Fillbuyqty"] = (p.BuyQty / unit).ToString(), ["Fillsellqty"] = (p.SellQty / unit).ToString(), ["CFbuyqty"] = (p.CfBuyQty / unit).ToString(), ["CFsellqty"] = (p.CfSellQty / unit).ToString(),
                ["netbuyqty"] = ((p.BuyQty + p.CfBuyQty) / unit).ToString(), ["netsellqty"] = ((p.SellQty + p.CfSellQty) / unit).ToString(),
                ["Fillbuyamt"] = s.P(p.BuyAmt), ["Fillsellamt"] = s.P(p.SellAmt), ["FillbuyamtCF"] = s.P(p.CfBuyAmt), ["FillsellamtCF"] = s.P(p.CfSellAmt),
                ["Buyavgprc"] = s.P(p.BuyAvg), ["Sellavgprc"] = s.P(p.SellAvg), ["NetBuyavgprc"] = s.P(p.NetBuyAvg), ["NetSellavgprc"] = s.P(p.NetSellAvg),
                ["CFBuyavgprc"] = s.P(p.CfBuyQty == 0 ? 0 : p.CfBuyAmt / p.CfBuyQty), ["CFSellavgprc"] = s.P(p.CfSellQty == 0 ? 0 : p.CfSellAmt / p.CfSellQty),
                ["Netamt"] = s.P(p.SellAmt + p.CfSellAmt - p.BuyAmt - p.CfBuyAmt), ["LTP"] = s.P(s.Ltp), ["BEP"] = s.P(p.Net > 0 ? p.NetBuyAvg : p.Net < 0 ? p.NetSellAvg : 0),
                ["realisedprofitloss"] = s.P(p.Realised), ["unrealisedprofitloss"] = s.P(p.Unrealised), ["MtoM"] = s.P(p.Realised + p.Unrealised),
                ["s_NetQtyPosConv"] = p.Net != 0 ? "Y" : "N", ["sSqrflg"] = p.Net != 0 ? "Y" : "N", ["posflag"] = p.Net != 0,
                ["GeneralNumerator"] = "1", ["GeneralDenomenator"] = "1", ["PriceNumerator"] = "1", ["PriceDenomenator"] = "1"
            };
        }

        private JToken SquareOff(Call c)
        {
            Scrip s = st.Find(Str(c.Req, "Exchangeseg"), Str(c.Req, "Token"));
            Position p = st.Positions.FirstOrDefault(x => x.Uid == c.U.Uid && x.S == s && x.Product == Str(c.Req, "Pcode"));
            if (p == null || p.Net == 0)
            {
                return No("No open position to square off");
            }
            Order o = new Order
            {
                Uid = c.U.Uid, Account = c.S.Account, S = s, Product = p.Product, Side = p.Net > 0 ? "S" : "B", PriceType = "MKT", Validity = "DAY", Qty = Math.Abs(p.Net),
                Amo = st.MarketStatus[s.Exch] != "Open", Source = Str(c.Req, "orderSource")
            };
            return Submit(c, o);
        }

        /// <summary>
        /// Moves open quantity, at its average price, from one product to another of the same scrip.
        /// </summary>
        private JToken ConvertPosition(Call c, Scrip s, string from, string to, int qty)
        {
            Position p = st.Positions.FirstOrDefault(x => x.Uid == c.U.Uid && x.S == s && x.Product == from);
            if (p == null || s == null)
            {
                return No("Position not found");
            }
            if (to == from || to == "CO" || to == "BO" || !st.Seed["products"][s.Exch].Any(x => (string)x == to))
            {
                return No("Cannot convert " + from + " to " + to);
            }
            if (qty <= 0 || qty % s.Lot != 0 || qty > Math.Abs(p.Net))
            {
                return No("Quantity should be a multiple of " + s.Lot + " up to the open quantity " + Math.Abs(p.Net));
            }
            Position target = st.Positions.FirstOrDefault(x => x.Uid == c.U.Uid && x.S == s && x.Product == to);
            if (target == null)
            {
                target = new Position { Uid = c.U.Uid, S = s, Product = to };
                st.Positions.Add(target);
            }
            double extra = st.Margin(new Order { Product = to, S = s }, qty, s.Ltp) - st.Margin(new Order { Product = from, S = s }, qty, s.Ltp);
            if (extra > st.Available(c.U, st.LimitSegment(s.Exch)))
            {
                return No("Insufficient margin to convert, required " + extra.ToString("F2", CultureInfo.InvariantCulture));
            }
            if (p.Net > 0)
            {
                double amount = qty * p.NetBuyAvg;
                p.BuyQty -= qty;
                p.BuyAmt -= amount;
                target.BuyQty += qty;
                target.BuyAmt += amount;
            }
            else
            {
                double amount = qty * p.NetSellAvg;
                p.SellQty -= qty;
                p.SellAmt -= amount;
                target.SellQty += qty;
                target.SellAmt += amount;
            }
            c.U.Note("Converted " + qty + " " + s.Tsym + " from " + from + " to " + to);
            return Ok(new JObject { ["Result"] = "Position converted successfully" });
        }

        private JToken TradeConversion(Call c)
        {
            Fill f = st.Fills.FirstOrDefault(x => x.O.Uid == c.U.Uid && x.Id == Str(c.Req, "FillID", "FillId") && x.O.Id == Str(c.Req, "Nstordno"));
            return f == null ? No("Trade not found") : ConvertPosition(c, f.O.S, f.O.Product, Str(c.Req, "Pchange"), Math.Min(f.Qty, (int)Num(c.Req, "Fillqty") * Units(c.U.Uid, f.O.S)));
        }

        private JToken Holdings(Call c)
        {
            List<JObject> rows = c.U.Holdings.Where(h => Str(c.Req, "Pcode").Length == 0 || Str(c.Req, "Pcode") == "CNC").Select(HoldingRow).ToList();
            if (rows.Count == 0)
            {
                return No("No Data");
            }
            return Ok(new JObject
            {
                ["HoldingVal"] = new JArray(rows),
                ["Totalval"] = new JObject
                {
                    ["TotalNSEHoldingValue"] = rows.Sum(r => (double)r["NSEHOldingValue"]).ToString("F2", CultureInfo.InvariantCulture),
                    ["TotalBSEHoldingValue"] = rows.Sum(r => (double)r["BSEHOldingValue"]).ToString("F2", CultureInfo.InvariantCulture),
                    ["TotalMCXHoldingValue"] = "0.00", ["TotalYSXHoldingValue"] = "0.00"
                }
            });
        }

        private JObject HoldingRow(Holding h)
        {
            Scrip nse = h.Scrips.FirstOrDefault(s => s.Exch == "NSE"), bse = h.Scrips.FirstOrDefault(s => s.Exch == "BSE");
            Scrip main = nse ?? bse;
            Func<Scrip, double> value = s => s == null ? 0 : Math.Round(h.Qty * s.Ltp, 2);
            // Quantity pledged from the DP as margin for derivatives (HUqty) and currency (WHqty) stands apart from Holdqty.
            Func<string, int> pledged = seg => h.BlockedBySegment.TryGetValue(seg, out int q) ? q : 0;
            return new JObject
            {
                ["isin"] = h.Isin, ["Pcode"] = "CNC", ["Tprod"] = "CNC", ["Series"] = main.Series, ["Holdqty"] = (h.Qty - pledged("FO") - pledged("CUR")).ToString(),
                ["HUqty"] = pledged("FO").ToString(), ["WHqty"] = pledged("CUR").ToString(), ["Btst"] = "0",
                ["Usedqty"] = h.Used.ToString(), ["SellableQty"] = (h.Qty - h.Used - h.Blocked).ToString(), ["Colqty"] = h.Collateral.ToString(), ["CUqty"] = "0", ["WCqty"] = "0",
                ["Price"] = main.P(h.Price), ["Ltp"] = main.P(main.Ltp), ["Haircut"] = "20", ["Coltype"] = "HC", ["csflag"] = "N", ["Ttrind"] = "N", ["LTPValuation"] = "1",
                ["Token1"] = nse?.Token ?? "0", ["Exch1"] = nse?.Seg ?? "0", ["ExchSeg1"] = nse?.Exch ?? "0", ["Nsetsym"] = nse?.Tsym ?? "0", ["LTnse"] = nse?.P(nse.Ltp) ?? "0.00",
                ["NSEHOldingValue"] = value(nse).ToString("F2", CultureInfo.InvariantCulture),
                ["Token2"] = bse?.Token ?? "0", ["Exch2"] = bse?.Seg ?? "0", ["ExchSeg2"] = bse?.Exch ?? "0", ["Bsetsym"] = bse?.Tsym ?? "0", ["LTbse"] = bse?.P(bse.Ltp) ?? "0.00",
                ["BSEHOldingValue"] = value(bse).ToString("F2", CultureInfo.InvariantCulture), ["Scripcode"] = bse?.Token ?? "0",
                ["Token3"] = "0", ["Exch3"] = "0", ["ExchSeg3"] = "0", ["Mcxsxcmsym"] = "0", ["LTmcxsxcm"] = "0.00", ["MCXHOldingValue"] = "0.00",
                ["Token5"] = "0", ["Exch5"] = "0", ["ExchSeg5"] = "0", ["Ysxtsym"] = "0", ["LTysx"] = "0.00", ["YSXHOldingValue"] = "0.00"
            };
        }

        /// <summary>
        /// Sells the pledged (collateral) quantity of every holding at market.
        /// </summary>
        private JToken SquareOffCollateral(Call c)
        {
            List<Holding> pledged = c.U.Holdings.Where(h => h.Collateral > 0).ToList();
            if (pledged.Count == 0)
            {
                return No("No collateral holdings to square off");
            }
            int placed = 0;
            foreach (Holding h in pledged)
            {
                Scrip s = h.Scrips.First();
                Order o = new Order { Uid = c.U.Uid, Account = c.S.Account, S = s, Product = "CNC", Side = "S", PriceType = "MKT", Validity = "DAY", Qty = h.Collateral, Amo = st.MarketStatus[s.Exch] != "Open" };
                if (Check(c.U, o) == null)
                {
                    st.Submit(o);
                    h.Collateral = 0;
                    placed++;
                }
            }
            return placed == 0 ? No("Collateral square off failed") : Ok(new JObject { ["Result"] = placed + " order(s) placed" });
        }

        private IEnumerable<string> Segments(string wanted)
        {
            IEnumerable<string> all = ((JObject)st.Seed["limitSegments"]).Properties().Select(p => p.Name);
            return wanted.Length == 0 || wanted == "ALL" ? all : all.Where(s => s == wanted);
        }

        private JObject LimitRow(User u, string segment)
        {
            Func<double, string> f = v => v.ToString("F2", CultureInfo.InvariantCulture);
            double collateral = segment == "CASH" ? u.Holdings.Sum(h => h.Collateral * h.Scrips.First().Ltp * 0.8) : 0;
            double unrealised = st.Positions.Where(p => p.Uid == u.Uid && st.LimitSegment(p.S.Exch) == segment).Sum(p => p.Unrealised);
            double available = st.Available(u, segment);
            return new JObject
            {
                ["Segment"] = segment, ["OpeningBalance"] = f(u.Funds[segment]), ["PayinAmt"] = f(Store.Get(u.Payin, segment)), ["PayoutAmt"] = f(Store.Get(u.Payout, segment)),
                ["Utilizedamount"] = f(st.Used(u, segment)), ["BookedPNL"] = f(st.Realised(u, segment)), ["UnbookedPNL"] = f(unrealised), ["StockValuation"] = f(collateral),
                ["DirectCollVal"] = f(collateral), ["Netcashavailable"] = f(available + collateral), ["CashMargin"] = f(available), ["NonCashMargin"] = f(collateral),
                ["NotionalCash"] = f(Store.Get(u.Allocated, segment)), ["IPOAmount"] = "0.00", ["Adhoc"] = "0.00", ["AdhocMargin"] = "0.00", ["LienFunds"] = f(Store.Get(u.Payout, segment + ":lien")),
                ["CreditForDematSell"] = "0.00", ["FinanceLimit"] = "0.00", ["MarginAvailableForUnlienFo"] = f(Math.Max(0, available)), ["MarginAvaolableForUnlienCash"] = f(Math.Max(0, available)),
                ["MarginAvailableForFundWithdrawal"] = Math.Max(0, Math.Round(available, 2))
            };
        }
    }
}
